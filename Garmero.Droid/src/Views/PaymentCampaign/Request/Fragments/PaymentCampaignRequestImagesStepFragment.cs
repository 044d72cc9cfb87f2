/*
 * Images step of the payment campaign request. The user manages photos in a grid, marks one as the
 * main image or deletes a selection from action-bar items, then proceeds. The grid's selection
 * callback stores how many photos are selected and invalidates the options menu, so
 * OnCreateOptionsMenu recreates both items with visibility derived from that count. The next
 * button copies the grid's temporary ids and image paths into the step host before asking it to
 * advance.
 */
using Android.OS;
using Android.Views;
using Garmero.Core;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Core.Models.PaymentCampaign.Request;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Managers;
using Garmero.Droid.Views.PaymentCampaign.Views;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid.Views.PaymentCampaign.Request.Fragments
{
    public class PaymentCampaignRequestImagesStepFragment : PaymentCampaignRequestBaseStepFragment
    {
        private const int SET_AS_MAIN_MENU_ID = 213;
        private const int DELETE_MENU_ID = 214;
        protected override int LayoutResource => Resource.Layout.fragment_payment_campaign_request_images_step;
        private PaymentCampaignImagesGridView mImagesGridView;
        private int mPhotosSelectedCount = 0;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            mImagesGridView = FindViewById<PaymentCampaignImagesGridView>(Resource.Id.paymentCampaignImagesGridView);
            mImagesGridView.SetOnErrorCallback((string message) => CustomSnackBar.Create(View, message, true));
            mImagesGridView.SetOnSelection((int quantity) =>
            {
                mPhotosSelectedCount = quantity;
                Activity.InvalidateOptionsMenu();
            });
            view.FindViewById(Resource.Id.imagesStepNextButton).SetOnClickListener(action: async () => {
                // The list is rebuilt from scratch on each press, so repeated presses don't
                // duplicate entries. An id is flagged as main when IsFirst reports it as first in
                // the grid's id list.
                StepHost.RequestModel.Images = new System.Collections.Generic.List<PaymentCampaignRequestFile>();
                foreach (var id in mImagesGridView.GetTemporaryListIds())
                {
                    StepHost.RequestModel.Images.Add(new PaymentCampaignRequestFile(id, mImagesGridView.GetTemporaryListIds().IsFirst(id)));
                }
                // The summary step reads these paths to show thumbnails.
                StepHost.ImagesPath = mImagesGridView.GetImagesPaths();
                StepHost.OnProceedRequested();
            });
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            var mainMenu = menu.Add(0, SET_AS_MAIN_MENU_ID, 0, "Definir como imagem principal").SetIcon(DrawableUtils.GetDrawableCompat(Resource.Drawable.baseline_star_white_24dp, Android.Graphics.Color.White));
            mainMenu.SetShowAsAction(ShowAsAction.Always);
            var deleteMenu = menu.Add(0, DELETE_MENU_ID, 1, "Remover").SetIcon(DrawableUtils.GetDrawableCompat(Resource.Drawable.baseline_delete_forever_white_24dp, Android.Graphics.Color.White));
            deleteMenu.SetShowAsAction(ShowAsAction.Always);
            // More than one photo selected shows only delete. One photo shows delete, plus "set as
            // main" unless it is already the main image. Nothing selected hides both items.
            if (mPhotosSelectedCount > 1)
            {
                deleteMenu.SetVisible(true);
                mainMenu.SetVisible(false);
            }
            else if (mPhotosSelectedCount == 1)
            {
                if (mImagesGridView.IsMainImageSelected())
                {
                    deleteMenu.SetVisible(true);
                    mainMenu.SetVisible(false);
                }
                else
                {
                    mainMenu.SetVisible(true);
                    deleteMenu.SetVisible(true);
                }
            }
            else
            {
                deleteMenu.SetVisible(false);
                mainMenu.SetVisible(false);
            }
        }

        public override void OnPause()
        {
            base.OnPause();
            // Invalidating on pause makes the activity rebuild its options menu once this step is
            // no longer active.
            Activity.InvalidateOptionsMenu();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Both custom ids are consumed here by returning true. Any other item goes to the base
            // handling.
            switch (item.ItemId)
            {
                case SET_AS_MAIN_MENU_ID:
                    mImagesGridView.SetSelectedAsMain();
                    return true;
                case DELETE_MENU_ID:
                    mImagesGridView.DeletedSelected();
                    return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        public override void Init()
        {
            base.Init();
            PaymentCampaignRequestTracker.OnImagesStepOpen();
        }

        public override void OnRestored()
        {
            base.OnRestored();
            PaymentCampaignRequestTracker.OnImagesStepOpen();
        }
    }
}
