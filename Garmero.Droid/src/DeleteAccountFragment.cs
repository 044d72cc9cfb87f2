/*
 * Lists what must be settled before the account can be closed, and hands off to
 * DeleteAccountActivity once every item is done. OnViewCreated wires the views and starts
 * FetchData. FetchData first asks the API whether the account can be disabled, builds the info
 * bullets and the required-action rows, and then loads the authorization devices to keep the
 * active one. The continue button reads that device: an unlocked device opens the delete screen,
 * and a locked one only shows a dialog. Pending rows open the screen that resolves their action,
 * and OnUpdateNecessary runs the whole fetch again.
 */
using System;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Models.CriticalAction.Authorization.Device;
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;
using Garmero.Droid.Components;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views.LayoutParams;
using AView = Android.Views.View;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class DeleteAccountFragment : BaseFragment
    {
        GarmeroLoadingLayout? mLoadingLayout;
        /// <summary>
        /// Last answer from the eligibility check. BuildRequiredActions turns it into rows, so it
        /// must be set before that call.
        /// </summary>
        DeleteAccountRequestedActionsModel mDeleteAccountRequestedActionsModel;
        CustomTextView mAccountManagerText;
        GarmeroButton mContinueButton;
        /// <summary>
        /// Taken from the hosting activity by an explicit cast, so the fragment expects a
        /// NavigationActivity host. OnRequiredActionClick uses it to switch tabs in place.
        /// </summary>
        NavigationActivity? mNavigationActivity;
        /// <summary>
        /// Filled from ActiveDevice of the device-list response and read only when the continue
        /// button is tapped.
        /// </summary>
        AuthorizationDeviceModel? mAuthorizationDeviceModel;

        protected override int LayoutResource => Resource.Layout.deleteAccountContentFragment;

        public override void OnViewCreated(AView view, Bundle? savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            mNavigationActivity = (NavigationActivity)Activity;
            mLoadingLayout = FindViewById<GarmeroLoadingLayout>(Resource.Id.loadingLayout);
            // The loading layout's retry runs FetchData again from the first request.
            mLoadingLayout.OnTryAgainAction += FetchData;
            mAccountManagerText = FindViewById<CustomTextView>(Resource.Id.accountManagerText);
            mContinueButton = FindViewById<GarmeroButton>(Resource.Id.continueButton);

            // Opens the configurations screen through FragmentViewActivity with -1, the same call
            // that account-manager action rows make.
            mAccountManagerText.SetOnClickListener(new SafeOnClickListener(() => {
                FragmentViewActivity.Start(Activity, SideBarTabId.CONFIGURATIONS, -1);
            }));

            // Hidden until the required actions are loaded, then enabled only when every action is
            // done.
            ViewVisibilityUtils.SetVisible(mContinueButton, false);

            mContinueButton.OnClick = () =>
            {
                try
                {
                    // mAuthorizationDeviceModel stays null until the second request in FetchData
                    // succeeds. Any exception here, including that one, is reported instead of
                    // crashing.
                    if (!mAuthorizationDeviceModel.Locked)
                    {
                        DeleteAccountActivity.Start(Activity, mAuthorizationDeviceModel);
                    }
                    else
                    {
                        // A locked device only gets an explanatory dialog, and deletion is not
                        // started.
                        MaterialDialogManager.Create(Activity, Resource.String.excludeAccount, Resource.String.authorizationLockedText);
                    }
                }
                catch (Exception exception)
                {
                    // The report carries the activity and the device model so that a null device
                    // can be told apart from other failures.
                    MobileAlertManager.Alert(exception, "DeleteAccountFragment.OnViewCreated", MobileAlertManager.ValidateParameters(Activity, mAuthorizationDeviceModel));
                }
            };

            FetchData();
        }

        /// <summary>
        /// Runs two requests in sequence. The device request is reached only when the eligibility
        /// check succeeded and the fragment is still added, because both other paths return first.
        /// </summary>
        async void FetchData()
        {
            var request = await ApiAccountActions.ValidateIfAccountCanBeDisabled();
            // The loading state is kept active on success because a second request still follows.
            if (mLoadingLayout.GetRequestResponseWithoutFinishLoading(request, out DeleteAccountRequestedActionsModel? requestedActions))
            {
                mDeleteAccountRequestedActionsModel = requestedActions;

                // The model is stored even when the fragment is detached, but views are built only
                // while it is attached.
                if (!IsAdded)
                {
                    return;
                }

                BuildInfoLayout();
                BuildRequiredActions();
            }
            else
            {
                // The device request is skipped here, so on a refresh mAuthorizationDeviceModel
                // keeps the value from an earlier successful fetch.
                mLoadingLayout.NetworkProblem();
                return;
            }


            request = await ApiAuthorizationDeviceActions.Get();
            // Unlike the call above, this variant does not say it keeps loading active. On failure
            // the stored device model is left unchanged.
            if (mLoadingLayout.GetRequestResponse(request, out AuthorizationDeviceModels? authorizationDeviceModels))
            {
                mAuthorizationDeviceModel = authorizationDeviceModels.ActiveDevice;
            }
        }

        /// <summary>
        /// The rows are rebuilt from scratch on every fetch. Old views are removed first so that a
        /// refresh does not stack duplicate rows.
        /// </summary>
        void BuildRequiredActions()
        {
            var layout = FindViewById<LinearLayout>(Resource.Id.actionsLayout);
            var deleteAccountRequiredActionModels = DeleteAccountHelper.BuildRequestedActions(mDeleteAccountRequestedActionsModel);

            // Enabled only when every action is done. An empty list enables it.
            ViewUtils.SetEnabled(mContinueButton, deleteAccountRequiredActionModels.All(action => action.Status.IsDone()));
            // The button is made visible even when it is disabled, so once the actions are known
            // the user sees it alongside the pending rows.
            ViewVisibilityUtils.SetVisible(mContinueButton, true);

            layout.RemoveAllViews();

            foreach (var deleteAccountRequiredActionModel in deleteAccountRequiredActionModels)
            {
                layout.AddView(BuildRequiredAction(deleteAccountRequiredActionModel));
            }
        }

        AView BuildRequiredAction(DeleteAccountRequestActionModel deleteAccountRequiredActionModel)
        {
            // Done actions show a check and no subtitle. Only pending actions are clickable and
            // navigate to the screen that resolves them.
            var view = LayoutInflater.From(Context).Inflate(Resource.Layout.deleteAccountItemLayout, null);
            var actionText = view.FindViewById<CustomTextView>(Resource.Id.actionText);

            if (deleteAccountRequiredActionModel.Status.IsDone())
            {
                view.SetImageViewDrawable(Resource.Id.actionImage, DrawableUtils.GetDrawable(Resource.Drawable.ic_check_outline_rounded, ColorUtils.SUCCESS));
                ViewVisibilityUtils.SetVisible(actionText, false);
            }
            else
            {
                view.SetImageViewDrawable(Resource.Id.actionImage, DrawableUtils.GetDrawable(Resource.Drawable.ic_attention_circle_rounded, ColorUtils.WARNING));
                // Pending rows show a subtitle saying what is missing. The click closure captures
                // this row's model, so each row routes by its own type.
                actionText.Text = deleteAccountRequiredActionModel.GetSubtitle();
                view.SetOnClickListener(new SafeOnClickListener(() =>
                {
                    OnRequiredActionClick(deleteAccountRequiredActionModel);
                }));

                // Clicks fall through to the row's listener rather than being taken by the text.
                actionText.Clickable = false;
            }

            view.SetTextViewText(Resource.Id.actionTitle, deleteAccountRequiredActionModel.GetTitle());
            return view;
        }

        /// <summary>
        /// The type checks run in a fixed order and the first match wins. Account-manager actions
        /// open FragmentViewActivity, awaiting critical actions start CriticalActionActivity for a
        /// result, and the rest switch NavigationActivity tabs with -1. A type that matches none of
        /// the checks makes the tap do nothing.
        /// </summary>
        void OnRequiredActionClick(DeleteAccountRequestActionModel deleteAccountRequestActionModel)
        {
            var type = deleteAccountRequestActionModel.Type;

            if (type.IsAccountManagerAction())
            {
                FragmentViewActivity.Start(Activity, SideBarTabId.CONFIGURATIONS, -1);
            }
            else if (type.IsAnticipationAction())
            {
                mNavigationActivity.ChangeFragment(SideBarTabId.ANTICIPATION, -1);
            }
            else if (type.IsGarmeroCardAction())
            {
                mNavigationActivity.ChangeFragment(SideBarTabId.CARD, -1);
            }
            else if (type.IsBillAction())
            {
                mNavigationActivity.ChangeFragment(SideBarTabId.BILL, -1);
            }
            else if (type.IsTranferAction())
            {
                mNavigationActivity.ChangeFragment(SideBarTabId.TRANSFER, -1);
            }
            else if (type.IsInvoiceAction())
            {
                mNavigationActivity.ChangeFragment(SideBarTabId.CUSTOMER_INVOICE, -1);
            }
            else if (type.IsAwaitingCriticalAction())
            {
                ActivityUtils.StartActivityForResult(typeof(Views.AccountConfiguration.CriticalAction.Authorization.Activities.CriticalActionActivity));
            }
        }

        /// <summary>
        /// The messages come from DeleteAccountHelper, not from the API response. Clearing the
        /// layout first stops repeated fetches from stacking bullets.
        /// </summary>
        void BuildInfoLayout()
        {
            var layout = FindViewById<LinearLayout>(Resource.Id.infoLayout);
            layout.RemoveAllViews();

            var infoMessages = DeleteAccountHelper.GetInfoMessages();
            foreach (var message in infoMessages)
            {
                layout.AddView(CreateInfoView(message));
            }
        }

        TextView CreateInfoView(string infoMessage)
        {
            // Creating the view with the fragment Context can fail when the fragment is detached.
            // The failure is reported with lifecycle flags and the view is rebuilt on the current
            // activity.
            try
            {
                var messageTextView = new TextView(Context);
                messageTextView.SetStyle(Resource.Style.P_Tiny);
                // Each message gets a bullet prefix, so "Pay open bills" is shown as "• Pay open
                // bills", with 8 dp of bottom padding. The fallback below builds it the same way.
                messageTextView.Text = "• " + infoMessage;
                messageTextView.SetPaddingBottomInDp(8);

                return messageTextView;
            }
            catch (Exception)
            {
                // Records six lifecycle flags together with the parameter check on Context and
                // Activity, to show the fragment's state when creation failed.
                MobileAlertManager.Alert("DeleteAccountFragment.CreateInfoView", string.Format("IsRemoving {0}, IsVisible {1}, IsInLayout {2}, IsHidden {3}, IsDetached {4}, IsAdded {5} - {6}", 
                    IsRemoving, IsVisible, IsInLayout, IsHidden, IsDetached, IsAdded, MobileAlertManager.ValidateParameters(Context, Activity)));

                // GarmeroAndroid.CurrentActivity is used as the context instead of the fragment's
                // own.
                var messageTextView = new TextView(GarmeroAndroid.CurrentActivity);
                messageTextView.SetStyle(Resource.Style.P_Tiny);
                messageTextView.Text = "• " + infoMessage;
                messageTextView.SetPaddingBottomInDp(8);

                return messageTextView;
            }
        }

        public override void OnUpdateNecessary()
        {
            base.OnUpdateNecessary();
            // Shows loading again before re-running both requests.
            mLoadingLayout.StartLoading();
            // Runs both requests again, so the rows, the button state and the active device are
            // all rebuilt from fresh data.
            FetchData();
        }
    }
}
