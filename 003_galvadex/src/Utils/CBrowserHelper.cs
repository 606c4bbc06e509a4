using System;
using System.Diagnostics;

using Microsoft.Win32;

namespace galvadex.Utils
{
   /// <summary>
   /// CBrowserHelper gets browser information
   /// </summary>
   public sealed class CBrowserHelper
   {
      // Start the user's default browser and navigate to a URL
      static public void OpenDefaultBrowser(string sUrl)
      {
         // Do not start the browser if the URL is empty
         if(sUrl == null || sUrl.Length == 0)
         {
            // A null or empty URL does nothing, rather than starting a process with no target.
            return;
         }

      
         try
         {
            // The URL is handed to the shell, which opens it with its associated program. Any
            // failure is swallowed, so callers get no feedback.
            System.Diagnostics.Process.Start(new ProcessStartInfo(sUrl));
         }
         catch(Exception)
         {
         }
      }
   }
}
