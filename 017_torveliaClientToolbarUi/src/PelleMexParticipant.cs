/*
 * Holds one message participant's tracking state for the toolbar view: identity (name, email, user
 * id), a timestamp and a flag for each event kind (received, opened, replied, forwarded, printed,
 * deleted), and tooltip strings. Every property reads and writes through the ViewModelBase Get/Set
 * calls. The constructor uses React to pair Name and EmailAddress with UpdateDisplayName, and each
 * timestamp with UpdateDateText, so derived display strings are rebuilt from their sources. Each
 * *AtText getter also builds its text on first read when the stored text is empty and its
 * timestamp is not default(DateTime).
 */
using System;
using System.Linq.Expressions;

using Newtonsoft.Json;

using torvelia.Client.ToolbarUi.Views;

namespace torvelia.Client.ToolbarUi {
    /// <summary>
    /// Properties here have no backing fields. Each one passes a lambda naming itself to the base
    /// Get/Set, so a new property must follow the same pattern to share that storage.
    /// </summary>
    public class PelleMexParticipant : ViewModelBase {

        public PelleMexParticipant() {
            // New instances start as tracked. When Newtonsoft deserializes, it runs this
            // constructor first and then sets properties, so an IsTracked value in the JSON
            // replaces this default.
            this.IsTracked = true;

            // DisplayName and DisplayTip depend on both Name and EmailAddress, so both are paired
            // with the same method. Pairing only one would leave the tip out of date when the
            // other changes.
            this.React(() => this.Name, this.UpdateDisplayName);
            this.React(() => this.EmailAddress, this.UpdateDisplayName);

            // Each timestamp gets its own lambda because UpdateDateText needs both the source
            // selector and the setter of the matching text property. Swapping a pair would write
            // one event's time into another event's text.
            this.React(() => this.ReceivedAt, () => {
                this.UpdateDateText(() => this.ReceivedAt, x => this.ReceivedAtText = x);
            });
            this.React(() => this.OpenedAt, () => {
                this.UpdateDateText(() => this.OpenedAt, x => this.OpenedAtText = x);
            });
            this.React(() => this.RepliedAt, () => {
                this.UpdateDateText(() => this.RepliedAt, x => this.RepliedAtText = x);
            });
            this.React(() => this.ForwardedAt, () => {
                this.UpdateDateText(() => this.ForwardedAt, x => this.ForwardedAtText = x);
            });
            this.React(() => this.PrintedAt, () => {
                this.UpdateDateText(() => this.PrintedAt, x => this.PrintedAtText = x);
            });
            this.React(() => this.DeletedAt, () => {
                this.UpdateDateText(() => this.DeletedAt, x => this.DeletedAtText = x);
            });
        }

        /// <summary>
        /// Reads the timestamp named by p1, formats it for display and hands the upper-cased result
        /// to p2. p2 is the matching *AtText setter, so the formatted string ends up in property
        /// storage.
        /// </summary>
        void UpdateDateText(Expression<Func<DateTime>> p1, Action<string> p2) {
            var dt = this.Get(p1);

            // DateTime.ToLocalTime treats an Unspecified kind as UTC and returns a Local value
            // unchanged, so callers should store these timestamps as UTC.
            var dtLocal = dt.ToLocalTime();

            // A timestamp from today shows only the time. For example, 14:05 local today formats
            // under "t" as "2:05 PM" in an en-US culture. Times from any earlier or later day fall
            // through to the month-and-time pattern below.
            if (dtLocal.Date == DateTime.Today) {
                // ToUpper runs under the current culture, so lower-case day-period markers from
                // some cultures come out upper-case here.
                p2(String.Format("{0:t}", dtLocal).ToUpper());
                return;
            }

            // Builds a composite format such as "{0:pattern}" from the
            // StandardFormats.ShortMonthDateTime string, then upper-cases the result.
            p2(String.Format("{0:" + StandardFormats.ShortMonthDateTime + "}", dtLocal).ToUpper());
        }

        /// <summary>
        /// Derives the label and its tooltip from Name and EmailAddress, whichever of them are
        /// filled in.
        /// </summary>
        void UpdateDisplayName() {
            // DisplayName prefers Name. When Name is null or empty, it takes EmailAddress as is,
            // which may itself be null or empty.
            if (!String.IsNullOrEmpty(this.Name)) {
                this.DisplayName = this.Name;
            }
            else {
                this.DisplayName = this.EmailAddress;
            }

            // With Name "N" and EmailAddress "E" the tip is "N [E]". With only one of them set,
            // the tip is that value alone. With both empty, the first branch assigns EmailAddress,
            // so the tip is null or empty.
            if (String.IsNullOrEmpty(this.Name)) {
                this.DisplayTip = this.EmailAddress;
            }
            else if (String.IsNullOrEmpty(this.EmailAddress)) {
                this.DisplayTip = this.Name;
            }
            else {
                this.DisplayTip = $"{this.Name} [{this.EmailAddress}]";
            }
        }

        /// <summary>
        /// Derived values are left out of JSON. After deserialization they come back only through
        /// UpdateDisplayName, when Name or EmailAddress is set. The private setter keeps outside
        /// code from writing them.
        /// </summary>
        [JsonIgnore]
        public string DisplayName {
            get { return base.Get(() => this.DisplayName); }
            private set { this.Set(() => this.DisplayName, value); }
        }

        [JsonIgnore]
        public string DisplayTip {
            get { return base.Get(() => this.DisplayTip); }
            private set { this.Set(() => this.DisplayTip, value); }
        }

        /// <summary>
        /// Nullable, so a participant can exist without a user id.
        /// </summary>
        public Guid? UserGuid {
            get { return this.Get(() => this.UserGuid); }
            set { this.Set(() => this.UserGuid, value); }
        }

        public string Name {
            get { return base.Get(() => this.Name); }
            set { this.Set(() => this.Name, value); }
        }

        public string EmailAddress {
            get { return base.Get(() => this.EmailAddress); }
            set { this.Set(() => this.EmailAddress, value); }
        }

        public string RecipientType {
            get { return this.Get(() => this.RecipientType); }
            set { this.Set(() => this.RecipientType, value); }
        }

        /// <summary>
        /// A non-nullable DateTime. The text getters treat default(DateTime) as "event not
        /// recorded" and leave the text empty in that case.
        /// </summary>
        public DateTime ReceivedAt {
            get { return this.Get(() => this.ReceivedAt); }
            set { this.Set(() => this.ReceivedAt, value); }
        }

        public DateTime OpenedAt {
            get { return this.Get(() => this.OpenedAt); }
            set { this.Set(() => this.OpenedAt, value); }
        }

        public DateTime RepliedAt {
            get { return this.Get(() => this.RepliedAt); }
            set { this.Set(() => this.RepliedAt, value); }
        }

        public DateTime ForwardedAt {
            get { return this.Get(() => this.ForwardedAt); }
            set { this.Set(() => this.ForwardedAt, value); }
        }

        public DateTime PrintedAt {
            get { return this.Get(() => this.PrintedAt); }
            set { this.Set(() => this.PrintedAt, value); }
        }

        public DateTime DeletedAt {
            get {
                return this.Get(() => this.DeletedAt);
            }
            set { this.Set(() => this.DeletedAt, value); }
        }

        /// <summary>
        /// Returns the stored text when it has one. If the text is empty but ReceivedAt has been
        /// set, it formats the text on demand, stores it and returns it, so the first read after
        /// deserialization is not blank.
        /// </summary>
        public string ReceivedAtText {
            get {
                var retval = this.Get(() => this.ReceivedAtText);

                if (String.IsNullOrEmpty(retval)) {
                    if (this.ReceivedAt != default(DateTime)) {
                        // Writes through the ReceivedAtText setter, so the formatted value is
                        // saved and later reads return it without formatting again.
                        this.UpdateDateText(() => this.ReceivedAt, x => this.ReceivedAtText = x);

                        // The value is read back from storage rather than rebuilt, so the getter
                        // returns exactly what UpdateDateText stored.
                        retval = this.Get(() => this.ReceivedAtText);
                    }
                }

                return retval;
            }
            // Public so other code can supply its own text. Setting null or empty makes the next
            // read rebuild the text from ReceivedAt.
            set { this.Set(() => this.ReceivedAtText, value); }
        }

        /// <summary>
        /// Same read-or-build rule as ReceivedAtText, applied to OpenedAt.
        /// </summary>
        public string OpenedAtText {
            get {
                var retval = this.Get(() => this.OpenedAtText);

                if (String.IsNullOrEmpty(retval)) {
                    if (this.OpenedAt != default(DateTime)) {
                        this.UpdateDateText(() => this.OpenedAt, x => this.OpenedAtText = x);

                        retval = this.Get(() => this.OpenedAtText);
                    }
                }

                return retval;
            }
            set { this.Set(() => this.OpenedAtText, value); }
        }

        /// <summary>
        /// Same read-or-build rule, applied to RepliedAt.
        /// </summary>
        public string RepliedAtText {
            get {
                var retval = this.Get(() => this.RepliedAtText);

                if (String.IsNullOrEmpty(retval)) {
                    if (this.RepliedAt != default(DateTime)) {
                        this.UpdateDateText(() => this.RepliedAt, x => this.RepliedAtText = x);

                        retval = this.Get(() => this.RepliedAtText);
                    }
                }

                return retval;
            }
            set { this.Set(() => this.RepliedAtText, value); }
        }


        /// <summary>
        /// Same read-or-build rule, applied to ForwardedAt.
        /// </summary>
        public string ForwardedAtText {
            get {
                var retval = this.Get(() => this.ForwardedAtText);

                if (String.IsNullOrEmpty(retval)) {
                    if (this.ForwardedAt != default(DateTime)) {
                        this.UpdateDateText(() => this.ForwardedAt, x => this.ForwardedAtText = x);

                        retval = this.Get(() => this.ForwardedAtText);
                    }
                }

                return retval;
            }
            set { this.Set(() => this.ForwardedAtText, value); }
        }

        /// <summary>
        /// Same read-or-build rule, applied to PrintedAt.
        /// </summary>
        public string PrintedAtText {
            get {
                var retval = this.Get(() => this.PrintedAtText);

                if (String.IsNullOrEmpty(retval)) {
                    if (this.PrintedAt != default(DateTime)) {
                        this.UpdateDateText(() => this.PrintedAt, x => this.PrintedAtText = x);

                        retval = this.Get(() => this.PrintedAtText);
                    }
                }

                return retval;
            }
            set { this.Set(() => this.PrintedAtText, value); }
        }

        /// <summary>
        /// Same read-or-build rule, applied to DeletedAt.
        /// </summary>
        public string DeletedAtText {
            get {
                var retval = this.Get(() => this.DeletedAtText);

                if (String.IsNullOrEmpty(retval)) {
                    if (this.DeletedAt != default(DateTime)) {
                        this.UpdateDateText(() => this.DeletedAt, x => this.DeletedAtText = x);

                        retval = this.Get(() => this.DeletedAtText);
                    }
                }

                return retval;
            }
            set { this.Set(() => this.DeletedAtText, value); }
        }

        /// <summary>
        /// The tooltip and title strings are plain stored values. Nothing in this class sets them,
        /// so they stay null until a caller assigns them.
        /// </summary>
        public string TrackingDisabledTooltip {
            get { return base.Get(() => this.TrackingDisabledTooltip); }
            set { this.Set(() => this.TrackingDisabledTooltip, value); }
        }

        public string TrackingRecalledTooltip {
            get { return base.Get(() => this.TrackingRecalledTooltip); }
            set { this.Set(() => this.TrackingRecalledTooltip, value); }
        }

        public string RetrievedTooltipTitle {
            get { return base.Get(() => this.RetrievedTooltipTitle); }
            set { this.Set(() => this.RetrievedTooltipTitle, value); }
        }

        public string RetrievedTooltip {
            get { return base.Get(() => this.RetrievedTooltip); }
            set { this.Set(() => this.RetrievedTooltip, value); }
        }

        public string OpenedTooltipTitle {
            get { return base.Get(() => this.OpenedTooltipTitle); }
            set { this.Set(() => this.OpenedTooltipTitle, value); }
        }

        public string OpenedTooltip {
            get { return base.Get(() => this.OpenedTooltip); }
            set { this.Set(() => this.OpenedTooltip, value); }
        }

        public string RepliedTooltipTitle {
            get { return base.Get(() => this.RepliedTooltipTitle); }
            set { this.Set(() => this.RepliedTooltipTitle, value); }
        }

        public string RepliedTooltip {
            get { return base.Get(() => this.RepliedTooltip); }
            set { this.Set(() => this.RepliedTooltip, value); }
        }

        public string ForwardedTooltipTitle
        {
            get { return base.Get(() => this.ForwardedTooltipTitle); }
            set { this.Set(() => this.ForwardedTooltipTitle, value); }
        }

        public string ForwardedTooltip
        {
            get { return base.Get(() => this.ForwardedTooltip); }
            set { this.Set(() => this.ForwardedTooltip, value); }
        }

        public string PrintedTooltipTitle
        {
            get { return base.Get(() => this.PrintedTooltipTitle); }
            set { this.Set(() => this.PrintedTooltipTitle, value); }
        }

        public string PrintedTooltip
        {
            get { return base.Get(() => this.PrintedTooltip); }
            set { this.Set(() => this.PrintedTooltip, value); }
        }

        public string DeletedTooltipTitle
        {
            get { return base.Get(() => this.DeletedTooltipTitle); }
            set { this.Set(() => this.DeletedTooltipTitle, value); }
        }

        public string DeletedTooltip
        {
            get { return base.Get(() => this.DeletedTooltip); }
            set { this.Set(() => this.DeletedTooltip, value); }
        }

        /// <summary>
        /// The event flags are stored separately from the timestamps. Setting IsOpened does not
        /// change OpenedAt or OpenedAtText, and the reverse holds too.
        /// </summary>
        public bool IsRetrieved {
            get {
                return this.Get(() => this.IsRetrieved);
            }
            set {
                this.Set(() => this.IsRetrieved, value);
            }
        }

        public bool IsOpened {
            get {
                return this.Get(() => this.IsOpened);
            }
            set {
                this.Set(() => this.IsOpened, value);
            }
        }

        public bool IsReplied {
            get {
                return this.Get(() => this.IsReplied);
            }
            set {
                this.Set(() => this.IsReplied, value);
            }
        }

        public bool IsForwarded {
            get {
                return this.Get(() => this.IsForwarded);
            }
            set {
                this.Set(() => this.IsForwarded, value);
            }
        }

        public bool IsPrinted {
            get {
                return this.Get(() => this.IsPrinted);
            }
            set {
                this.Set(() => this.IsPrinted, value);
            }
        }

        public bool IsDeleted {
            get {
                return this.Get(() => this.IsDeleted);
            }
            set {
                this.Set(() => this.IsDeleted, value);
            }
        }

        /// <summary>
        /// Starts true from the constructor. Like every other property, it can be changed later
        /// through the public setter.
        /// </summary>
        public bool IsTracked {
            get {
                return this.Get(() => this.IsTracked);
            }
            set {
                this.Set(() => this.IsTracked, value);
            }
        }
    }
}
