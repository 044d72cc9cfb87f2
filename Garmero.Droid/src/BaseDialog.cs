/*
 * A dialog that hands back presses and dismissal to optional callbacks. Back does nothing unless
 * the OnBackPressedEvent handler calls BaseOnBackPressed.
 */
namespace Garmero.Droid
{
    using Android.Content;
    using System;

    public class BaseDialog : global::Android.App.Dialog
    {
        private bool mOnDismissCalled;
        
        public Action OnBackPressedEvent { get; set; }
        
        public Action OnDismissEvent { get; set; }

        public BaseDialog(Context context, int themeResId) : base(context, themeResId)
        {
        }

        public override void OnBackPressed()
        {
            OnBackPressedEvent?.Invoke();
        }
        
        public void BaseOnBackPressed()
        {
            base.OnBackPressed();
        }

        public override void Dismiss()
        {
            // OnDismissEvent fires at most once per instance, however often Dismiss is called, but
            // base.Dismiss still runs every time.
            if (!mOnDismissCalled)
            {
                mOnDismissCalled = true;
                OnDismissEvent?.Invoke();
            }
            
            base.Dismiss();
        }
    }
}
