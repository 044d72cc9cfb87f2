/*
 * Dialog fragment that shows a DatePickerDialog opened on a given date: a DateTime, a string
 * parsed by DateFormat.GetDateFromString, or the current time. An earliest selectable date is
 * optional.
 */
using System;
using Android.Content;
using Android.OS;
using AndroidX.Fragment.App;
using Garmero.Core;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;
using static Android.App.DatePickerDialog;
using Android.App;

namespace Garmero.Droid.Components
{
    public class DatePickerFragment : DialogFragment
    {
        public EventHandler<DateSetEventArgs> CallBack { get; set; }
        public Action OnDismissAction { get; set; }

        private DatePickerDialog dialog;
        private DateTime minDate;
        private DateTime dateTime;

        public DatePickerFragment(DateTime dateTime)
        {
            this.dateTime = dateTime;
        }

        public DatePickerFragment(String dateTime)
        {
            this.dateTime = DateFormat.GetDateFromString(dateTime);
        }

        public DatePickerFragment()
        {
            this.dateTime = DateTime.Now;
        }

        public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // CallBack is captured when the dialog is built, so it must be set before the fragment
            // is shown. The month is lowered by one because DatePickerDialog counts months from
            // zero.
            this.dialog = new DatePickerDialog(GarmeroAndroid.CurrentActivity, this.CallBack, dateTime.Year, dateTime.Month - 1, dateTime.Day);

            // Year 1 is the default DateTime, so the limit applies only after SetMinDate. It is
            // sent as UTC milliseconds since the Unix epoch; one day after the epoch gives
            // 86,400,000.
            if (this.minDate.Year != 1)
            {
                DateTime Date1970 = new DateTime(1970, 1, 1);
                this.dialog.DatePicker.MinDate = (long)(this.minDate.ToUniversalTime() - Date1970).TotalMilliseconds;
            }

            return this.dialog;
        }

        public void SetCallBack(EventHandler<DateSetEventArgs> callBack)
        {
            this.CallBack = callBack;
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            this.OnDismissAction?.Invoke();
            base.OnDismiss(dialog);
        }

        public void SetMinDate(DateTime date)
        {
            minDate = date;
        }
    }
}
