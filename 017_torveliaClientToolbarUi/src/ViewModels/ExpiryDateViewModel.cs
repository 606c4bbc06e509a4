/*
 * Backs an expiry date picker on a 12-hour clock: a calendar Date plus Hour, Minute and
 * IsAfternoon, split from a DateTime by SetDateAndTime and joined back by GetDateAndTime. The
 * constructor builds circular increment commands that step Hour within 1 to 12 and Minute within 0
 * to 59, toggles for ShowHourPickers and ShowMinutePickers, and a reaction that announces
 * DisplayHour whenever Hour changes.
 */
using System;
using torvelia.Client.ToolbarUi.Commands;
using System.Windows.Input;
using System.Linq.Expressions;
using torvelia.Client.ToolbarUi.Resources;

namespace torvelia.Client.ToolbarUi.ViewModels {
    public class ExpiryDateViewModel : ViewModelBase {

        public ExpiryDateViewModel(DateTime dateTime) {
            SetDateAndTime(dateTime);

            HourPickerCmd = new HourPickerCommand(this);
            MinutePickerCmd = new MinutePickerCommand(this);

            IncHourCmd = new IncrementCommand<int>(() => Hour, this, min: 1, max: 12, increment: 1, circular: true);
            DecHourCmd = new IncrementCommand<int>(() => Hour, this, min: 1, max: 12, increment: -1, circular: true);
            IncMinuteCmd = new IncrementCommand<int>(() => Minute, this, min: 0, max: 59, increment: 1, circular: true);
            DecMinuteCmd = new IncrementCommand<int>(() => Minute, this, min: 0, max: 59, increment: -1, circular: true);

            OpenHourPickerCmd = new ToggleBoolCommand(() => ShowHourPickers, this);
            OpenMinutePickerCmd = new ToggleBoolCommand(() => ShowMinutePickers, this);

            // DisplayHour only mirrors Hour, so without this reaction a bound display would not
            // learn of hour changes.
            React(() => Hour, () => { RaisePropertyChangedEvent(() => DisplayHour); });
        }
        public DateTime Date {
            get { return Get(DateTime.Now); }
            set { Set(value); }
        }
        public DateTime MinimumDate {
            get { return Get(DateTime.Today); }
            set { Set(value); }
        }
        public DateTime MaximumDate {
            get { return Get(DateTime.Today.AddYears(1)); }
            set { Set(value); }
        }
        public int Hour {
            get { return Get(0); }
            set { Set(value); }
        }

        public int DisplayHour { get { return Hour; } }

        public int Minute {
            get { return Get(0); }
            set { Set(value); }
        }
        public bool IsAfternoon {
            get { return Get(false); }
            set { Set(value); }
        }
        /// <summary>
        /// Example: 13:45 gives IsAfternoon true, Hour 1, Minute 45; 12:10 keeps Hour 12 with
        /// IsAfternoon true; 00:05 gives Hour 0, outside the 1 to 12 range of the hour commands.
        /// Seconds are dropped, and the date bounds reset to today through ten years ahead.
        /// </summary>
        public void SetDateAndTime(DateTime d) {
            Date = d.Date;
            IsAfternoon = d.Hour > 11;
            Hour = d.Hour - ((IsAfternoon && d.Hour != 12) ? 12 : 0);
            Minute = d.Minute;
            MinimumDate = DateTime.Today;
            MaximumDate = DateTime.Today.AddYears(10);
        }
        public DateTime GetDateAndTime() {
            var r = Date;
            // Hour 12 adds nothing, so it means noon with IsAfternoon and midnight without.
            // Example: Hour 1 afternoon adds 13 hours, Hour 12 afternoon adds 12, Hour 12 morning
            // adds 0.
            r = r.AddHours((IsAfternoon ? 12 : 0) + (Hour == 12 ? 0 : Hour));
            return r.AddMinutes(Minute);
        }

        public bool ShowHourPickers
        {
            get { return Get(false); }
            set { Set(value); }
        }

        public bool ShowMinutePickers
        {
            get { return Get(false); }
            set { Set(value); }
        }

        public string RemoveCaption
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string SetCaption
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public ICommand HourPickerCmd { get; private set; }
        public ICommand MinutePickerCmd { get; private set; }

        public ICommand IncHourCmd { get; private set; }
        public ICommand DecHourCmd { get; private set; }

        public ICommand IncMinuteCmd { get; private set; }
        public ICommand DecMinuteCmd { get; private set; }

        public ICommand OpenHourPickerCmd { get; private set; }
        public ICommand OpenMinutePickerCmd { get; private set; }

        public ICommand CloseCmd { get; set; }
    }
}
