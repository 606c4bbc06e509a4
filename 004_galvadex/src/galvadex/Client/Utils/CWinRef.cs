/*
 * Lets a raw window handle be passed wherever Windows Forms takes an IWin32Window.
 */
using System;

namespace galvadex.Client.Utils

{
  public class CWinRef: System.Windows.Forms.IWin32Window
  {
    private IntPtr _handle;
    public CWinRef(IntPtr handle)
    {
      _handle = handle;
    }

    public IntPtr Handle{ get{ return _handle;}  }
  }
}
