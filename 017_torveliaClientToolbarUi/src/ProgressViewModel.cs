/*
 * Holds the state that a progress view reads: a progress value, cancel-button visibility, close
 * and delete flags, and three text lists that each keep at most three entries. Callers report
 * steps through Update, PushMessage, PushSecondaryMessage or AddProgressMessage. Each of these
 * drops the oldest entry of its list before appending when the list is full, so a full list holds
 * the latest three. The constructor creates the collections before any push. In design mode it
 * also fills sample progress and messages.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using galvadex.client.OL.OutlookToolbar.Wpf;
using MelraRia.ClientLib;

namespace torvelia.Client.ToolbarUi
{
    public class ProgressViewModel : ViewModelBase
    {
        /// <summary>
        /// The most entries each message list keeps.
        /// </summary>
        private const int maxMessages = 3;

        public double Progress
        {
            get { return Get(() => Progress, 0.0); }
            set { Set<object>(value, () => Progress); }
        }

        public Visibility CancelVisibility
        {
            get { return Get(Visibility.Visible, "CancelVisibility"); }
            set { Set(value, "CancelVisibility"); }
        }

        public bool ShouldCloseMailItem
        {
            get { return Get(false, "ShouldCloseMailItem"); }
            set { Set(value, "ShouldCloseMailItem"); }
        }

        /// <summary>
        /// Only the constructor assigns this list, unlike Messages and SecondaryMessages, whose
        /// setters are public.
        /// </summary>
        public ObservableCollection<ProgressMessage> ProgressMessages
        {
            get { return Get((ObservableCollection<ProgressMessage>)null, "ProgressMessages"); }
            private set { Set(value, "ProgressMessages"); }
        }

        public ObservableCollection<string> Messages
        {
            get { return Get(() => Messages, (ObservableCollection<string>)null); }
            set { Set(value, () => Messages); }
        }

        public ObservableCollection<string> SecondaryMessages
        {
            get { return Get(() => SecondaryMessages, (ObservableCollection<string>)null); }
            set { Set(value, () => SecondaryMessages); }
        }

        /// <summary>
        /// Session, Cancel, CloseCommand and ShouldDeleteMailItem are plain auto-properties, so
        /// assigning them does not go through Set like the properties above.
        /// </summary>
        public Session Session { get; set; }

        public bool Cancel { get; set; }

        public ICommand CloseCommand { get; set; }

        public bool ShouldDeleteMailItem { get; set; }

        /// <summary>
        /// Returns the new entry, which is the same object held in the list, so the caller can set
        /// its IsDone flag later, as the design-mode sample does.
        /// </summary>
        public ProgressMessage AddProgressMessage(string message)
        {
            if (this.ProgressMessages.Count == maxMessages)
            {
                this.ProgressMessages.RemoveAt(0);
            }

            ProgressMessage newMessage = new ProgressMessage() { Message = message };
            this.ProgressMessages.Add(newMessage);
            return newMessage;
        }

        public ProgressViewModel()
        {
            // These must exist before the design-mode block, since every push and add call reads
            // Count on them.
            this.ProgressMessages = new ObservableCollection<ProgressMessage>();
            this.Messages = new ObservableCollection<string>();
            this.SecondaryMessages = new ObservableCollection<string>();

            // Four pushes into a three-entry list leave only the last three, so "Starting up." is
            // dropped.
            if (ViewModelBase.IsInDesignModeStatic)
            {
                Progress = 10.0;
                PushMessage("Starting up.");
                PushMessage("Doing stuff.");
                PushMessage("Doing more stuff.");
                PushMessage("Cleaning up the stuff.");

                AddProgressMessage("Finding Activation").IsDone = true;
                AddProgressMessage("Preparing forwarded file attachments").IsDone = true;
                AddProgressMessage("Sending secure message").IsDone = false;
            }
        }

        public void PushMessage(string msg)
        {
            if (Messages.Count == maxMessages)
                Messages.RemoveAt(0);
            Messages.Add(msg);
        }

        public void Update(double progress, string msg)
        {
            // Sets the value and appends the step text in one call; the text goes through the same
            // three-entry trimming as PushMessage.
            Progress = progress;
            PushMessage(msg);
        }

        public void PushSecondaryMessage(string msg)
        {
            if (SecondaryMessages.Count == maxMessages)
                SecondaryMessages.RemoveAt(0);
            SecondaryMessages.Add(msg);
        }

        /// <summary>
        /// One checklist line: its text plus a done flag, both stored through the base class's Get
        /// and Set like the outer properties.
        /// </summary>
        public class ProgressMessage : ViewModelBase
        {
            public bool IsDone
            {
                get { return Get(false, "IsDone"); }
                set { Set(value, "IsDone"); }
            }

            public string Message
            {
                get { return Get((string)null, "Message"); }
                set { Set(value, "Message"); }
            }
        }
    }
    
}
