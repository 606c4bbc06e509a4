/*
 * Holds the state of a prompt that asks what to do with a downloaded attachment: the text shown,
 * the file and save path involved, whether storing in Outlook is allowed, and the outcome kept in
 * Action.
 */
using System;

namespace torvelia.Client.ToolbarUi
{
    public class AttachmentDownloadVm : ViewModelBase
    {
        public String Title
        {
            get { return Get<String>(); }
            set { Set(value); }
        }

        public String FileName
        {
            get { return Get<String>(); }
            set { Set(value); }
        }

        public String SaveAsFullPath
        {
            get { return Get<String>(); }
            set { Set(value); }
        }

        public Boolean IsStoreInOutlookEnabled
        {
            get { return Get(false); }
            set { Set(value); }
        }

        public AttachmentDownloadAction Action
        {
            // Starts as None until a choice is made, so None means that no action was picked.
            get { return Get(AttachmentDownloadAction.None); }
            set { Set(value); }
        }


        public enum AttachmentDownloadAction
        {
            None,
            SaveInOutlook,
            SaveAsFile,
            Open
        }

        public AttachmentDownloadVm()
        {
            // Gives the designer a sample title only.
            if (IsInDesignModeStatic)
            {
                Title = "What would you like to do with 'red.png'?";
            }
        }
    }
}
