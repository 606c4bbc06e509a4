/*
 * Wipes the add-in's local data, but only if the user answers Yes to a confirmation box. The steps
 * run in a fixed order: hide every message, remove every account binding, clear the general cache
 * and the sessions, delete files and the registry tree, and then reload the ribbon. CanExecute
 * always returns true, so the command is never disabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Resources;

using galvadex.Client.COMAddin.OL.Dialogs;
using galvadex.Client.COMAddin.OL.Implementation.Messages;
using galvadex.Client.COMAddin.OL.Legacy;
using NLog;
using Newtonsoft.Json;
using System.IO;
using Microsoft.Win32;
using MelraRia.ClientLib;

namespace galvadex.Client.COMAddin.OL.Implementation.Accounts
{
    /// <summary>
    /// Asks for confirmation, then wipes messages, account bindings, caches, sessions, local files
    /// and the "galvadex" registry tree for the current user.
    /// </summary>
    public class ClearAllDataCommand : System.Windows.Input.ICommand
    {
        public bool CanExecute(object parameter){
            return true;
        }
        public void Execute(object parameter){
            MelraRiaResources res = MelraRiaResources.Instance;
            // Any answer other than Yes returns at once and leaves all data untouched.
            if(ToolbarMessage.ShowMessage(res["ClearAllData.Body"], res["ClearAllData.Title"], EMail2MsgBoxType.selretecYesNo)==System.Windows.Forms.DialogResult.Yes) {
                foreach(SecureMessageViewModel svm in SecureMessageViewModel.All) {
                    if (svm == null) continue;
                    // Each message is hidden and marked Hidden before the account bindings are
                    // removed below.
                    MessageHiding.HideMessageIfNeeded(null, svm, null, true);
                    svm.State = PelleMexState.Hidden;
                }

                // ToArray takes a copy, so removing bindings does not change the sequence being
                // enumerated.
                foreach (SecureAccountBinding activation in SecureAccountBinding.All.ToArray()) {
                    SecureAccountBinding.Remove(activation);
                }

                AddinModule module = AddinModule.CurrentInstance;

                // This catch only logs a cache failure, so the sessions, files and registry are
                // still cleared.
                try
                {
                    module.GeneralCache.RemoveAll();
                }
                catch (Exception exc)
                {
                    logger.Error(exc, "Generacl cache failed to clear.");
                }

                module.Sessions.RemoveAll();
                // If listing a folder throws, for example because it is missing, control jumps to
                // the outer catch and the cache-folder and registry steps are skipped.
                try
                {

                    // Distinct stops a folder from being processed twice when both paths are
                    // equal.
                    foreach(string folder in new string[] { AddinModule.PelleMexApplicationDataPath, AddinModule.LocalPelleMexApplicationDataPath }.Distinct())
                    {
                        // Any entry whose path ends with "logs", ignoring case, is kept; all other
                        // files and folders are deleted.
                        foreach (string path in Directory.GetFileSystemEntries(folder).Where(p => !p.EndsWith("logs", StringComparison.CurrentCultureIgnoreCase)))
                        {
                            // A failure on one entry, such as a locked file, is logged as a
                            // warning and the loop goes on.
                            try
                            {
                                if (Directory.Exists(path))
                                    Directory.Delete(path, true);
                                else
                                    File.Delete(path);
                            }
                            catch (Exception exc)
                            {
                                logger.Warn(exc);
                            }
                        }
                    }

                   
                    // The cache folder lies under PelleMex\Toolbar, usually gone with it above.
                    if (Directory.Exists(ZendaVoClient.LocalCacheRootPath))
                        Directory.Delete(ZendaVoClient.LocalCacheRootPath, true);

                    // With the second argument false, DeleteSubKeyTree does not throw when the
                    // "galvadex" key is absent.
                    using (RegistryKey configurationKey = Registry.CurrentUser.OpenSubKey("Software", true))
                        configurationKey.DeleteSubKeyTree("galvadex", false);
                   
                }
                catch (Exception exc)
                {
                    logger.Error(exc,"Error deleting local data.");
                }

                // This runs whether or not the deletion succeeded, so the ribbon reflects the
                // cleared state.
                module.LoadPenIconsAndActivateRibbonButtons();

            }
        }
        public event EventHandler CanExecuteChanged;

        private static Logger logger = LogManager.GetCurrentClassLogger();


    }
}
