/*
 * Renders the installment option list, showing each entry's translated name and fading entries
 * whose Enabled flag is false. It reads the same list instance passed to the base class and checks
 * Enabled on every GetView. Flags changed by RefreshInstallmentPopup therefore show on the next
 * redraw.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Garmero.Core;

namespace Garmero.Droid
{
    public class InstallmentPopupAdapter : BasePopupAdapter<InstallmentPopupObject>
    {
        #region Private Attributes

        Activity activity;
        List<InstallmentPopupObject> list;
        View view;

        #endregion

        #region Constructor

        public InstallmentPopupAdapter (Activity activity, List<InstallmentPopupObject> list) : base(list)
        {
            this.list = list;
            this.activity = activity;
        }

        #endregion

        #region Public Methods

        public override InstallmentPopupObject this [int position]
        {
            get { return list [position]; }
        }

        public override int Count
        {
            get { return list.Count; }
        }

        /// <summary>
        /// Item ids are simply the positions.
        /// </summary>
        public override long GetItemId (int position)
        {
            return position;
        }

        public override View GetView (int position, View convertView, ViewGroup parent)
        {
            view = convertView;

            // A recycled row view is reused; a new row is inflated only when none is supplied.
            if (view == null)
            {
                view = activity.LayoutInflater.Inflate (Resource.Layout.list_item_popup_options, parent, false);
            }

            var textView = view.FindViewById<TextView> (Resource.Id.list_item_popup_options_text);

            var itemPopupObject = list [position];

            textView.Text = Locales.Translate (itemPopupObject.ItemName);

            if (itemPopupObject.Enabled)
            {
                view.SetAlpha (1);
            }
            else
            {
                // Disabled entries stay in the list and are drawn at 24% opacity instead of being
                // hidden.
                view.SetAlpha (0.24f);
            }

            return view;
        }

        #endregion
    }
}
