using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Garmero.Droid.Components.Dialogs.BottomSheet
{
    /// <summary>
    /// Sheet with a list of options (icon and text). Tapping an option runs its listener; the
    /// listener decides whether to close the sheet. OnDismiss runs whenever the sheet closes.
    /// </summary>
    public class BottomSheetOptionsDialog : Dialog
    {
        private readonly LinearLayout mOptionsLayout;

        public Action OnDismiss { get; set; }

        public BottomSheetOptionsDialog(Context context, int themeResId) : base(context, themeResId)
        {
            mOptionsLayout = new LinearLayout(context) { Orientation = Orientation.Vertical };
            SetContentView(mOptionsLayout);
        }

        public void AddOption(int textResId, int iconResId, View.IOnClickListener onClickListener)
        {
            var optionLayout = new LinearLayout(Context) { Orientation = Orientation.Horizontal };

            var iconView = new ImageView(Context);
            iconView.SetImageResource(iconResId);
            optionLayout.AddView(iconView);

            var textView = new TextView(Context);
            textView.SetText(textResId);
            optionLayout.AddView(textView);

            optionLayout.SetOnClickListener(onClickListener);
            mOptionsLayout.AddView(optionLayout);
        }

        public override void Dismiss()
        {
            base.Dismiss();

            OnDismiss?.Invoke();
        }
    }
}
