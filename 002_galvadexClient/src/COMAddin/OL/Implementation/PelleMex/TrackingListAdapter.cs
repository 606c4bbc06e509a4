/*
 * Builds the participant rows of a message's tracking view from the inspector's item. Transform
 * yields a sender row when the item has a sender. It then pairs each tracking entry with a
 * recipient short name by position and turns the tracked actions into flags and localized
 * tooltips. FormatTooltip supplies each tooltip's text from a resource template keyed by a
 * TooltipAction member.
 */
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Views.PelleMexViews.Modules;
using galvadex.Client.COMAddin.OL.Implementation.Models;
using galvadex.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace galvadex.Client.COMAddin.OL.Implementation.PelleMex
{
    /// <summary>
    /// Turns the tracking data of a message into pellemex rows: the sender first, then one row
    /// per tracked recipient.
    /// </summary>
    public class TrackingListAdapter
    {
        /// <summary>
        /// Every ETrackingAction value, in Enum.GetValues order.
        /// </summary>
        List<ETrackingAction> actions;
        /// <summary>
        /// Maps each member name to its value; actionNameLookup below is the reverse mapping.
        /// </summary>
        Dictionary<string, ETrackingAction> actionLookup;
        Dictionary<ETrackingAction, string> actionNameLookup;

        /// <summary>
        /// Member names form part of the resource key in FormatTooltip, so each member needs
        /// matching title and content entries.
        /// </summary>
        internal enum TooltipAction
        {
            REVIEWED,
            RETRIEVED,
            REPLIED,
            FORWARD,
            PRINTED,
            DELETED,
            RECALLED,
            DISABLEDTRACKING,
            NOSHARETRACKING
        }

        public TrackingListAdapter()
        {
            actions = ((ETrackingAction[])Enum.GetValues(typeof(ETrackingAction))).ToList<ETrackingAction>();

            actionLookup = actions.ToDictionary(action => Enum.GetName(typeof(ETrackingAction), action));

            actionNameLookup = actions.ToDictionary(action => action,
                                                    action => Enum.GetName(typeof(ETrackingAction), action));
        }

        public IEnumerable<PelleMexParticipant> Transform(CInspectorInfo info)
        {
            // Nothing here runs until the result is enumerated, because the method is an iterator.
            var trackingList = info.selretecItem.trackingList;
            var realRecipientsList = info.selretecItem.msgRecipientsList;
            var recipientNames = realRecipientsList.Select(msgRecipient => msgRecipient.Value.shortName);

            var messageFrom = info.selretecItem.msgFromMember;
            // The sender row appears only when a sender exists; it carries the fixed type FR: and
            // is not tracked.
            if (messageFrom != null)
            {
                var from = new PelleMexParticipant()
                {
                    RecipientType = "FR:",
                    Name = messageFrom.shortName,
                    EmailAddress = messageFrom.email,
                    IsTracked = false
                };

                yield return from;
            }

            // Zip pairs entries by position and stops at the shorter sequence, so both lists must
            // be in the same order. For example, three tracking entries and two recipients give
            // only two rows. The email comes from the tracking entry and the name from the
            // recipient.
            var tracked = trackingList.Zip(recipientNames, (ti, n) => new { ShortName = n, Info = ti.Value });

            foreach (var track in tracked)
            {
                var trackingInfo = track.Info.trackingActions;

                var participant = new PelleMexParticipant();
                participant.EmailAddress = track.Info.email;
                participant.Name = track.ShortName;
                participant.RecipientType = track.Info.type;
                // Each flag is set when that action's key is present in the tracking dictionary,
                // and its out value supplies the time used in the tooltip. taRetrieve sets
                // IsOpened and taNotification sets IsRetrieved.
                participant.IsDeleted = trackingInfo.TryGetValue(ETrackingAction.taDelete, out var delInfo);
                participant.IsForwarded = trackingInfo.TryGetValue(ETrackingAction.taForward, out var forwardInfo);
                participant.IsReplied = trackingInfo.TryGetValue(ETrackingAction.taReply, out var replyInfo);
                participant.IsOpened = trackingInfo.TryGetValue(ETrackingAction.taRetrieve, out var openInfo);
                participant.IsRetrieved = trackingInfo.TryGetValue(ETrackingAction.taNotification, out var retrInfo);
                participant.IsPrinted = trackingInfo.TryGetValue(ETrackingAction.taPrint, out var printInfo);

                // A tooltip stays null for an action that is absent, so it is filled only for
                // flagged actions. The opened tooltips use the RETRIEVED template and the
                // retrieved tooltips use REVIEWED.
                participant.DeletedTooltip = !participant.IsDeleted ? null : FormatTooltip(TooltipAction.DELETED, false, track.Info.email, delInfo.when);
                participant.DeletedTooltipTitle = !participant.IsDeleted ? null : FormatTooltip(TooltipAction.DELETED, true, track.Info.email, delInfo.when);

                participant.ForwardedTooltip = !participant.IsForwarded ? null : FormatTooltip(TooltipAction.FORWARD, false, track.Info.email, forwardInfo.when);
                participant.ForwardedTooltipTitle = !participant.IsForwarded ? null : FormatTooltip(TooltipAction.FORWARD, true, track.Info.email, forwardInfo.when);

                participant.RepliedTooltip = !participant.IsReplied ? null : FormatTooltip(TooltipAction.REPLIED, false, track.Info.email, replyInfo.when);
                participant.RepliedTooltipTitle = !participant.IsReplied ? null : FormatTooltip(TooltipAction.REPLIED, true, track.Info.email, replyInfo.when);

                participant.OpenedTooltip = !participant.IsOpened ? null : FormatTooltip(TooltipAction.RETRIEVED, false, track.Info.email, openInfo.when);
                participant.OpenedTooltipTitle = !participant.IsOpened ? null : FormatTooltip(TooltipAction.RETRIEVED, true, track.Info.email, openInfo.when);

                participant.RetrievedTooltip = !participant.IsRetrieved ? null : FormatTooltip(TooltipAction.REVIEWED, false, track.Info.email, retrInfo.when);
                participant.RetrievedTooltipTitle = !participant.IsRetrieved ? null : FormatTooltip(TooltipAction.REVIEWED, true, track.Info.email, retrInfo.when);

                participant.PrintedTooltip = !participant.IsPrinted ? null : FormatTooltip(TooltipAction.PRINTED, false, track.Info.email, printInfo.when);
                participant.PrintedTooltipTitle = !participant.IsPrinted ? null : FormatTooltip(TooltipAction.PRINTED, true, track.Info.email, printInfo.when);

                // The disabled and recalled tooltips are set on every row, whatever its tracking
                // state.
                participant.TrackingDisabledTooltip = ViewModelResourceLoader.GetString<ReadingMessageDetails>(nameof(ReadingMessageDetails.TrackingDisabledTooltip));
                participant.TrackingRecalledTooltip = ViewModelResourceLoader.GetString<ReadingMessageDetails>(nameof(ReadingMessageDetails.TrackingRecalledTooltip));

                yield return participant;
            }
        }

        /// <summary>
        /// Looks up a localized title or content template by action name, such as
        /// "pellemex.tooltips.tracking.PRINTED.title", then fills in the placeholders.
        /// </summary>
        private string FormatTooltip(TooltipAction action, bool title, string user, DateTime date)
        {
            // The date and time placeholders use the current culture's short formats, and the user
            // value is the tracking email address. A placeholder missing from the template is left
            // alone, since Replace then finds nothing.
            string retval = "";
            if (title)
            {
                retval = torvelia.Client.ToolbarUi.Resources.MelraRiaResources.Instance.GetString(
                    "pellemex.tooltips.tracking.{0}.title", action);
            }
            else
            {
                retval = torvelia.Client.ToolbarUi.Resources.MelraRiaResources.Instance.GetString(
                    "pellemex.tooltips.tracking.{0}.content", action);
            }

            retval = retval.Replace("<name>", user);
            retval = retval.Replace("<date>", date.ToShortDateString());
            retval = retval.Replace("<time>", date.ToShortTimeString());
            return retval;
        }
    }

}
