/*
 * Shows one card's details and acts as the hub for the card actions, refreshing itself when any of
 * them returns Ok. OnCreate reads the card model and the authorization-device flag from the
 * Intent, binds the views and calls FillFields. FillFields redraws everything from
 * mGarmeroCardModel, recreates mGarmeroCardUtils and rebuilds the options menu. Menu items map to
 * GarmeroCardAction values handled by mGarmeroCardUtils, which starts the other card screens.
 * OnActivityResult shows a success message for the finished action, reloads the card from the
 * server, falls back to the returned model, and calls FillFields again.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.CustomViews;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.Home.Fragments;
using System;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus", WindowSoftInputMode = SoftInput.AdjustNothing)]
    public class GarmeroCardDetailActivity : BaseCompatActivity
    {
        public const int REQUEST_CODE = 564;
        /// <summary>
        /// Key for the flag saying whether the authorization device is active and unlocked; the
        /// flag is forwarded with every menu action.
        /// </summary>
        private const string AUTHORIZATION_DEVICE_AND_UNLOCKED_PARAM = "authorizationDeviceActiveAndUnlocked";

        private StatusView mStatusView;
        private GarmeroDisplayText mBalanceDisplayText;
        private GarmeroDisplayText mCardNumberDisplayText;
        private GarmeroDisplayText mHolderNameDisplayText;
        private GarmeroDisplayText mNicknameDisplayText;

        private GarmeroDisplayText mAddressPostalCodeDisplayText;
        private GarmeroDisplayText mAddressDisplayText;
        private GarmeroDisplayText mAddressNumberDisplayText;
        private GarmeroDisplayText mAddressComplementDisplayText;
        private GarmeroDisplayText mAddressProvinceDisplayText;
        private GarmeroDisplayText mAddressCityDisplayText;

        private GarmeroCardStatementView mStatementView;

        private LinearLayout mDeliveryAddressLayout;

        private GarmeroCardStatusDomainStatusAdapter mCardStatusDomainStatusAdapter;

        #region Models

        private GarmeroCardModel mGarmeroCardModel;
        private GarmeroCardUtils mGarmeroCardUtils;
        private bool mIsAuthorizationDeviceActiveAndUnlocked;
        #endregion

        protected override int LayoutResource => Resource.Layout.activity_garmero_card_detail;

        #region Life Cycle Methods

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActivityUtils.OpenFromTheLeft(this);

            SetToolbarTitle(Resource.String.garmero_card_detail_title);

            mIsAuthorizationDeviceActiveAndUnlocked = IntentUtils.GetBooleanExtra(Intent, AUTHORIZATION_DEVICE_AND_UNLOCKED_PARAM);

            mGarmeroCardModel = IntentUtils.GetModel<GarmeroCardModel>(Intent);
            mCardStatusDomainStatusAdapter = new GarmeroCardStatusDomainStatusAdapter();

            mBalanceDisplayText = FindViewById<GarmeroDisplayText>(Resource.Id.garmeroCardDetailBalanceDisplayText);
            // The balance field is visible only when the card type's IsEloPrepaid is true, though
            // FillFields still writes its text in every case.
            ViewVisibilityUtils.SetVisible(mBalanceDisplayText, mGarmeroCardModel.TypeEnum.IsEloPrepaid());

            mStatusView = FindViewById<StatusView>(Resource.Id.garmeroCardDetailStatusView);

            mCardNumberDisplayText = FindViewById<GarmeroDisplayText>(Resource.Id.garmeroCardDetailCardNumberDisplayText);
            mHolderNameDisplayText = FindViewById<GarmeroDisplayText>(Resource.Id.garmeroCardDetailHolderNameDisplayText);
            mNicknameDisplayText = FindViewById<GarmeroDisplayText>(Resource.Id.garmeroCardDetailNicknameDisplayText);

            mDeliveryAddressLayout = FindViewById<LinearLayout>(Resource.Id.garmeroCardDetailDeliveryAddressLayout);
            mAddressPostalCodeDisplayText = FindViewById<GarmeroDisplayText>(Resource.Id.garmeroCardDetailAddressPostalCode);
            mAddressDisplayText = FindViewById<GarmeroDisplayText>(Resource.Id.garmeroCardDetailAddress);
            mAddressNumberDisplayText = FindViewById<GarmeroDisplayText>(Resource.Id.garmeroCardDetailAddressNumber);
            mAddressComplementDisplayText = FindViewById<GarmeroDisplayText>(Resource.Id.garmeroCardDetailAddressComplement);
            mAddressProvinceDisplayText = FindViewById<GarmeroDisplayText>(Resource.Id.garmeroCardDetailAddressProvince);
            mAddressCityDisplayText = FindViewById<GarmeroDisplayText>(Resource.Id.garmeroCardDetailAddressCity);

            mStatementView = FindViewById<GarmeroCardStatementView>(Resource.Id.garmeroCardDetailStatementView);
            // Tapping a statement entry opens its detail screen, and that screen's result is
            // matched in OnActivityResult by GarmeroCardStatementDetailActivity.REQUEST_CODE.
            mStatementView.OpenStatementDetailAction = statementItem => GarmeroCardStatementDetailActivity.Start(this, statementItem, mGarmeroCardModel);

            FillFields();
        }
        #endregion

        #region Functions
        /// <summary>
        /// Rebuilds every view from mGarmeroCardModel. A new GarmeroCardUtils is created so that
        /// actions use the current model.
        /// </summary>
        private void FillFields()
        {
            mGarmeroCardUtils = new GarmeroCardUtils(this, mGarmeroCardModel);

            // Status text is translated with the garmero_card_ prefix and colored by the status
            // adapter.
            mStatusView.SetStatus(Locales.Translate(mGarmeroCardModel.StatusEnum, "garmero_card_"), mCardStatusDomainStatusAdapter.GetColor(mGarmeroCardModel.StatusEnum));
            mBalanceDisplayText.Text = ValueFormat.FormatWithCurrencySymbol(mGarmeroCardModel.Balance);

            mCardNumberDisplayText.Text = mGarmeroCardModel.Number;
            mHolderNameDisplayText.Text = mGarmeroCardModel.Holder.Name;
            mNicknameDisplayText.SetText(mGarmeroCardModel.GetName());

            // The delivery address block is filled and shown only while the status is in transit;
            // otherwise it is hidden and its fields keep any text they already had.
            if (mGarmeroCardModel.StatusEnum.IsInTransit())
            {
                mAddressPostalCodeDisplayText.SetText(mGarmeroCardModel.Holder.PostalCode, false, true);
                mAddressDisplayText.SetText(mGarmeroCardModel.Holder.Address, false, true);
                mAddressNumberDisplayText.SetText(mGarmeroCardModel.Holder.AddressNumber, false, true);
                mAddressComplementDisplayText.SetText(mGarmeroCardModel.Holder.Complement, false, true);
                mAddressProvinceDisplayText.SetText(mGarmeroCardModel.Holder.Province, false, true);
                mAddressCityDisplayText.SetText(mGarmeroCardModel.Holder.City.NameWithDistrictAndStateName, false, true);

                ViewVisibilityUtils.SetVisible(mDeliveryAddressLayout, true);
            }
            else ViewVisibilityUtils.SetVisible(mDeliveryAddressLayout, false);

            mStatementView.SetGarmeroCard(mGarmeroCardModel);
            // Menu options depend on the card state, so the menu is rebuilt after each refill.
            InvalidateOptionsMenu();
        }
        #endregion

        #region Menu

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // When the model is null, no card actions are added to the menu.
            if (mGarmeroCardModel.IsNotNull())
            {
                GarmeroCardService.BuildSupportedActions(mGarmeroCardModel).ForEach(action => ToolbarMenuUtils.AddDropdownOption(menu, action));
            } 

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The menu item id is cast directly to GarmeroCardAction, so ids added in
            // OnCreateOptionsMenu must be enum values.
            mGarmeroCardUtils.OnActionSelected(item.ItemId.Cast<GarmeroCardAction>(), mIsAuthorizationDeviceActiveAndUnlocked);
            return base.OnOptionsItemSelected(item);
        }
        #endregion

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            ActivityUtils.CloseActivityToRight(this);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Any non-Ok result is ignored here, including the delete screen's device-blocked
            // cancel.
            if (resultCode != Result.Ok) return;

            if (requestCode == GarmeroCardDeleteRequestActivity.REQUEST_CODE)
            {
                // After a delete, an update flag is set when the current fragment is a
                // HomeFragment; otherwise the caller gets Ok with the card model. The return below
                // then keeps this case from reaching the reload.
                if (BaseFragment.CurrentFragment is HomeFragment) SetNecessaryUpdate();
                else ActivityUtils.SetResultOk(this, BundleUtils.CreateModel(mGarmeroCardUtils.GarmeroCardModel));

                OnBackPressed();
                return;
            }

            // Every other Ok result, whether its code is known or not, marks that an update is
            // needed.
            SetNecessaryUpdate();

            string requestMessage = null;
            switch (requestCode)
            {
                case GarmeroCardBlockRequestActivity.REQUEST_CODE:
                    requestMessage = "Cartão bloqueado com sucesso";
                    break;

                case GarmeroCardUnblockRequestActivity.REQUEST_CODE:
                    requestMessage = "Cartão desbloqueado com sucesso.";
                    break;

                case GarmeroCardPinDefinitionActivity.REQUEST_CODE:
                    requestMessage = "Senha do cartão alterada com sucesso.";
                    break;

                // Request code 874 is matched as a literal and gets the activation message.
                case 874:
                    requestMessage = "Cartão ativado com sucesso.";
                    break;

                // This code shows no message; the statement is redrawn with the card below.
                case GarmeroCardStatementDetailActivity.REQUEST_CODE:
                    break;
            }

            // Codes without a message, such as statement detail or unknown ones, skip the
            // snackbar.
            if (!string.IsNullOrEmpty(requestMessage)) GarmeroSnackbar.Build(this).WithText(requestMessage).Show(true);

            // Read before the async reload, so the model returned by the action is available as a
            // fallback.
            GarmeroCardModel settedModel = IntentUtils.GetModel<GarmeroCardModel>(data);

            GarmeroMainThread.InvokeOnMainThread(async () =>
            {
                // The fetch by Id is awaited on the main thread, so FillFields runs only after it
                // completes.
                GarmeroCardModel requestedGarmeroCardModel = await GarmeroCardUtils.Get(this, mGarmeroCardModel.Id);

                // A fresh server copy wins. If the fetch returns null, the returned model's
                // synchronized data is copied into the current model. With neither, the old model
                // is redrawn unchanged.
                if (requestedGarmeroCardModel != null) mGarmeroCardModel = requestedGarmeroCardModel;
                else if (settedModel != null) mGarmeroCardModel = GarmeroCardService.CopySynchronizedDataTo(mGarmeroCardModel, settedModel);

                FillFields();
            });
        }

        #region Start Functions

        /// <summary>
        /// The authorization flag travels as a plain boolean extra next to the model.
        /// </summary>
        public static void Start(Activity activity, GarmeroCardModel garmeroCardModel, bool isAuthorizationDeviceActiveAndUnlocked)
        {
            Intent intent = new Intent(activity, typeof(GarmeroCardDetailActivity));
            intent.PutExtra(AUTHORIZATION_DEVICE_AND_UNLOCKED_PARAM, isAuthorizationDeviceActiveAndUnlocked);
            IntentUtils.PutModel(intent, garmeroCardModel);

            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
        #endregion
    }
}
