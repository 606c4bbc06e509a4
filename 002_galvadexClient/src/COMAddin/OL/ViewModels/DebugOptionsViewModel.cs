using galvadex.Client.COMAddin.OL.Implementation.Commands;
using galvadex.Client.COMAddin.OL.Implementation.Utilities;
using galvadex.client.OL.OutlookToolbar.Wpf;
using System.Windows;
using System.Windows.Input;

namespace galvadex.Client.COMAddin.OL.ViewModels
{
  public class DebugOptionsViewModel : torvelia.Client.ToolbarUi.ViewModelBase
  {
    /// <summary>
    ///   Singleton Instance
    /// </summary>
    private static DebugOptionsViewModel instance;

    /// <summary>
    ///   Access the debug options singleton instance.
    ///   This has the same life as AddinModule.
    /// </summary>
    public static DebugOptionsViewModel Instance
    {
      // Created lazily on first access, and reused from then on.
      get
      {
        if (instance == null)
        {
          instance = new DebugOptionsViewModel();
        }
        return instance;
      }
    }

    /// <summary>
    ///   Command to cause all Encrypt/Decrypt op keys and service sessions to become invalid.
    /// </summary>
    public ICommand ResetSessionsCommand { get; set; }

    /// <summary>
    ///   Command to cause all Encrypt/Decrypt op keys to become invalid.
    /// </summary>
    public ICommand ResetAuthKeysCommand { get; set; }

    /// <summary>
    /// Plain flags that start false. This class only stores them.
    /// </summary>
    public bool SimulateBrokenConnection
    {
      get { return Get(false); }
      set { Set(value); }
    }

    public bool SimulateBrokenAuthUi
    {
      get { return Get(false); }
      set { Set(value); }
    }

    /// <summary>
    ///   Disable ServiceMq tasks.
    /// </summary>
    public ICommand DisableServiceMqTasksCommand { get; set; }

    /// <summary>
    ///   Disable BasicMq tasks.
    /// </summary>
    public ICommand DisableBasicMqTasksCommand { get; set; }

    /// <summary>
    ///   Disable syncing the sent items folder.
    /// </summary>
    public ICommand DisableSyncSentItemsCommand { get; set; }

    public byte[] BigArray { get; set; }

    /// <summary>
    ///   Size of <see cref="BigArray" />.
    /// </summary>
    public long Size
    {
      get { return Get<long>(0); }
      // Runs only when the value changes. Zero or negative leaves BigArray null. Every 2048th byte
      // is written, so Size 5000 writes indices 0, 2048 and 4096.
      set
      {
        var cur = Get<long>(0);
        if (value != cur)
        {
          // Cleared before allocating. If the allocation throws, BigArray stays null and Size
          // keeps its old value.
          BigArray = null;
          if (value > 0)
          {
            BigArray = new byte[value];
          }
          for (long i = 0; BigArray != null && i < BigArray.Length; i += 2048)
          {
            BigArray[i] = (byte) (i%64);
          }
          Set(value);
        }
      }
    }

    public DebugOptionsViewModel()
    {
      ResetSessionsCommand = new ResetSessionsCommand(includeAuthKeys: false);
      ResetAuthKeysCommand = new ResetSessionsCommand(includeAuthKeys: true);

      // AddinModule.CurrentInstance is read when the command runs, not when this object is
      // constructed.
      DisableSyncSentItemsCommand = new ActionCommand(delegate
      {
        AddinModule.CurrentInstance.SentSync.Disable();
      });

      DisableServiceMqTasksCommand = new ActionCommand(delegate
      {
      });
    }

  }
}
