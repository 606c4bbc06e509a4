/*
 * Flips one boolean option of a secure message through a supplied getter and setter, or shows an
 * explanatory dialog when the change is not allowed. OnExecute checks in order: whether options
 * are locked, whether the sender counts as a guest for this feature, and whether the message is
 * secure. Only then does it write the inverted value and raise AfterToggle. ShowDialog builds
 * resource keys from the reader state and the feature, and OpenExpiryFormCommand reuses it for the
 * expiry feature.
 */
using torvelia.Client.ToolbarUi.Dialogs.WPF;
using torvelia.Client.ToolbarUi.Extensions;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.ViewModels;
using galvadex.client.OL.OutlookToolbar.Wpf;
using System;
using System.Linq;

namespace torvelia.Client.ToolbarUi.Commands
{
    public class ToggleMailOptionCommand : BasicCommand
    {
        private Func<bool> getter;
        private Action<bool> setter;
        private readonly SecureMessageViewModel message;
        private readonly ToggleMailOptionFeatureType featureType;

        public ToggleMailOptionCommand(Func<bool> propertyGetter, Action<bool> propertySetter,
            SecureMessageViewModel message, ToggleMailOptionFeatureType featureType)
        {
            getter = propertyGetter;
            setter = propertySetter;
            this.message = message;
            this.featureType = featureType;
        }

        public override void OnExecute(object parameter)
        {
            // val is the option's value before this click.
            var val = getter();
            var secure = message.IsSecure;

            if (!message.CanUserModifyOptions)
            {
                // On each refusal the setter receives the unchanged value, so the property is
                // written back as it was before the dialog explains why.
                setter(val);
                // Locked options use the READ texts.
                ShowDialog(val, message.Options.IsGuest, !message.CanUserModifyOptions);
                return;
            }

            var isGuest = message.Options.IsGuest;

            // Guest status comes from the options. For a regular message, the default activation's
            // flag is used instead when one exists; with no default activation it stays false.
            if (!isGuest && !message.IsSecure)
            {
                var primaryPen = message.UserActivations.FirstOrDefault(pi => pi.IsDefault);
                if (primaryPen != null)
                    isGuest = primaryPen.IsGuest;
            }
            // Guests may change only Tracking and ShareTracking. For example, a guest toggling
            // Fyeo gets the GUEST_COMPOSE dialog and no change.
            var isInvalidForGuest = isGuest && featureType != ToggleMailOptionFeatureType.Tracking && featureType != ToggleMailOptionFeatureType.ShareTracking;
            if (isInvalidForGuest)
            {
                setter(val);
                ShowDialog(val, true);
                return;
            }

            // On a regular message, an option that is off stays off with no dialog, while an
            // option that is on can still be turned off.
            if (!val && !secure) return;

            var isSetting = !val;

            setter(isSetting);
            // The event is raised only when handlers are attached, and they receive the view model
            // after the change.
            AfterToggle?.RaiseEvent(this,
                new AfterToggleEventArgs(message));
        }

        public event EventHandler<AfterToggleEventArgs> AfterToggle;

        public enum ToggleMailOptionFeatureType { Reply, Forward, Fyeo, Confidential, Tracking, ShareTracking, MessageExpiry }

        public class AfterToggleEventArgs : EventArgs
        {
            public SecureMessageViewModel Message { get; private set; }

            public AfterToggleEventArgs(SecureMessageViewModel message)
            {
                Message = message;
            }
        }

        protected void ShowDialog(bool currentVal, bool isGuest, bool isRead = false)
        {
            // The resource key is built from status, feature and state, for example
            // "Pellemex.Tooltips.COMPOSE_OPTIONS.FYEO.ON_TITLE".
            string status = isRead ? "READ" : isGuest ? "GUEST_COMPOSE" : "COMPOSE";
            // A guest clicking Reply while it is off reads
            // Pellemex.Tooltips.GUEST_COMPOSE_OPTIONS.REPLY_FREEZE.OFF_BODY and the matching
            // _TITLE. isRead takes precedence over isGuest.
            string val = currentVal ? ".ON" : ".OFF";
            string key = GetKey(featureType);
            var message = new Message
            {
                Body = MelraRiaResources.Instance[$"Pellemex.Tooltips.{status}_OPTIONS.{key}{val}_BODY"],
                Title = MelraRiaResources.Instance[$"Pellemex.Tooltips.{status}_OPTIONS.{key}{val}_TITLE"],
                ConfirmButtonText = MelraRiaResources.Instance[MelraRiaResourceKey.View.OK],
                IsCancelVisible = false,
                IsAlternateVisible = false
            };

            MessageForm msgForm = new MessageForm() { DataContext = message };
            msgForm.ShowDialog();
        }

        private string GetKey(ToggleMailOptionFeatureType ft)
        {
            switch (ft)
            {
                case ToggleMailOptionFeatureType.Forward:
                    return "FORWARD_FREEZE";
                case ToggleMailOptionFeatureType.Reply:
                    return "REPLY_FREEZE";
                case ToggleMailOptionFeatureType.Confidential:
                    return "CONFIDENTIAL";
                case ToggleMailOptionFeatureType.Fyeo:
                    return "FYEO";
                case ToggleMailOptionFeatureType.Tracking:
                    return "TRACKING";
                case ToggleMailOptionFeatureType.ShareTracking:
                    return "SHARED_TRACKING";
                case ToggleMailOptionFeatureType.MessageExpiry:
                    return "MESSAGE_EXPIRY";
                // Only values outside the enum reach this point; the empty key then yields names
                // like COMPOSE_OPTIONS..ON_BODY.
                default:
                    return string.Empty;
            }
        }
    }
}
