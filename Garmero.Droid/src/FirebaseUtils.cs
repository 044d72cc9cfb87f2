/*
 * Connects the app to Firebase Analytics and Remote Config, and turns push-notification intents
 * into navigation. CheckIntent reads the "action", "objectId" and "description" extras. It stops
 * when there are no extras, the action is unknown or no NavigationActivity is given, and otherwise
 * closes every activity except home. A mandatory update and a description dialog take precedence.
 * After them comes a chain of checks in which the first match navigates and returns. The payment
 * and installment helpers fetch the record, open its detail screen and, one second later, switch
 * the list fragment behind it. ConfigureRemoteSettings prepares Remote Config, and
 * GetRemoteConfigValue reads typed values from it.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Utils.UserImpersonationRequest;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.Authorization.Activities;
using Garmero.Droid.Views.Pix.AddressKey.Activities;
using Garmero.Droid.Views.Pix.Transactions.Activities;
using Firebase.Analytics;
using Firebase.RemoteConfig;
using Newtonsoft.Json;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Activities;

namespace Garmero.Droid
{
    public class FirebaseUtils : IFirebaseUtils
    {
        public void LogEvent(string eventName, Map parameters)
        {
            FirebaseAnalytics firebaseAnalytics = FirebaseAnalytics.GetInstance(GarmeroAndroid.Context);
            Bundle bundle = new Bundle();
            // Each Map entry is copied into the Bundle by BundleUtils.Put, which handles the value
            // types that Bundle accepts.
            foreach (var item in parameters.GetValues())
            {
                BundleUtils.Put(bundle, item.Key, item.Value);
            }

            firebaseAnalytics.LogEvent(eventName, bundle);
        }

        public void SetUserId(string id)
        {
            FirebaseAnalytics
                .GetInstance(Application.Context)
                .SetUserId(id);
        }

        public void SetUserProperty(string property, string propertyValue)
        {
            FirebaseAnalytics
                .GetInstance(Application.Context)
                .SetUserProperty(property, propertyValue);
        }

        public static void CheckIntent(Intent intent, NavigationActivity navigationActivity)
        {
            // A launch without extras, such as a normal app start, returns here with no
            // navigation.
            Bundle bundle = intent.Extras;

            if (bundle == null)
            {
                return;
            }

            var actionNotification = bundle.GetString("action");
            var objectId = bundle.GetString("objectId");
            var description = bundle.GetString("description");

            // Actions unknown to FirebaseActionMethods are ignored. So is any intent when no
            // NavigationActivity is available to navigate from.
            if (!FirebaseActionMethods.ExistsFirebaseAction(actionNotification) || navigationActivity == null)
            {
                return;
            }

            // The action string is parsed only after the existence check above, so GetEnum
            // receives a known name.
            var firebaseAction = EnumUtils.GetEnum<FirebaseActionEnum>(actionNotification);

            // Closing every activity except home first means each target screen opens on top of
            // the home screen, not over whatever was open.
            BaseCompatActivity.CloseAllExceptHome();

            // While an update is mandatory, a notification only opens the default fragment,
            // whatever its action.
            if (AppVersionManager.IsUpdateMandatory())
            {
                navigationActivity.OpenDefaultFragment();
                return;
            }

            // A non-blank description shows a plain dialog instead of navigating, even when the
            // action has its own target.
            if (!string.IsNullOrWhiteSpace(description))
            {
                MaterialDialogManager.Create(navigationActivity, null, description).SetPositiveButton(Resource.String.atendimento_ok_title);
                return;
            }

            if (FirebaseActionMethods.IsCommercialInformation(firebaseAction))
            {
                // The flag arrives as a string extra, and a missing flag counts as false, which
                // routes to INFORMATIONS.
                if (BundleUtils.GetBoolString(bundle, "hasPendingDocuments", false))
                {
                    navigationActivity.ChangeFragment(SideBarTabId.DOCUMENT);
                }
                else
                {
                    navigationActivity.ChangeFragment(SideBarTabId.INFORMATIONS);
                }

                return;
            }

            if (FirebaseActionMethods.IsBankAccountInformation(firebaseAction))
            {
                // The 1 passed here opens the bank-account part of INFORMATIONS, unlike the plain
                // INFORMATIONS branches.
                navigationActivity.ChangeFragment(SideBarTabId.INFORMATIONS, 1);
                return;
            }

            if (FirebaseActionMethods.IsDocumentAnalysis(firebaseAction))
            {
                navigationActivity.ChangeFragment(SideBarTabId.DOCUMENT);
                return;
            }

            if (firebaseAction == FirebaseActionEnum.ACCOUNT_PENDING_REGISTER)
            {
                navigationActivity.ChangeFragment(SideBarTabId.INFORMATIONS);
                return;
            }

            if (firebaseAction == FirebaseActionEnum.GENERAL_APPROVAL_REJECTED)
            {
                navigationActivity.ChangeFragment(SideBarTabId.INFORMATIONS);
                return;
            }

            // Each branch returns, so only the first matching check runs. PAYMENT_CREATED and
            // PAYMENT_OVERDUE both filter by PENDING.
            if (firebaseAction == FirebaseActionEnum.PAYMENT_CREATED)
            {
                OpenPaymentFragment(navigationActivity, bundle, StatusEnum.PENDING);
                return;
            }

            if (firebaseAction == FirebaseActionEnum.PAYMENT_CONFIRMED)
            {
                OpenPaymentFragment(navigationActivity, bundle, StatusEnum.CONFIRMED);
                return;
            }

            if (firebaseAction == FirebaseActionEnum.INSTALLMENT_CREATED)
            {
                OpenInstallmentFragment(navigationActivity, bundle);
                return;
            }

            if (firebaseAction == FirebaseActionEnum.PAYMENT_OVERDUE)
            {
                OpenPaymentFragment(navigationActivity, bundle, StatusEnum.PENDING);
                return;
            }

            if (firebaseAction == FirebaseActionEnum.RECEIVABLE_ANTICIPATION_AVAILABLE)
            {
                navigationActivity.ChangeFragment(SideBarTabId.ANTICIPATION);
                return;
            }

            // All four critical-action alerts open the same CriticalActionActivity.
            if (firebaseAction == FirebaseActionEnum.CRITICAL_ACTION_UNLOCK_ALERT)
            {
                ActivityUtils.StartActivityForResult(typeof(CriticalActionActivity));
                return;
            }

            if (firebaseAction == FirebaseActionEnum.CRITICAL_ACTIONS_AWAITING_AUTHORIZATION)
            {
                ActivityUtils.StartActivityForResult(typeof(CriticalActionActivity));
                return;
            }

            if (firebaseAction == FirebaseActionEnum.CRITICAL_ACTION_QUEUE_ALERT)
            {
                ActivityUtils.StartActivityForResult(typeof(CriticalActionActivity));
                return;
            }

            if (firebaseAction == FirebaseActionEnum.CRITICAL_ACTION_QUEUE_UNLOCK_ALERT)
            {
                ActivityUtils.StartActivityForResult(typeof(CriticalActionActivity));
                return;
            }

            if (FirebaseActionMethods.IsReferral(firebaseAction))
            {
                navigationActivity.ChangeFragment(SideBarTabId.REFERRAL);
                return;
            }

            // A PIX receipt opens the payment list filtered by RECEIVED, while PAYMENT_RECEIVED
            // below opens the installment path.
            if (firebaseAction == FirebaseActionEnum.PAYMENT_RECEIVED_PIX)
            {
                OpenPaymentFragment(navigationActivity, bundle, StatusEnum.RECEIVED);
                return;
            }

            if (firebaseAction == FirebaseActionEnum.PAYMENT_RECEIVED)
            {
                OpenInstallmentFragment(navigationActivity, bundle);
                return;
            }

            if (FirebaseActionMethods.IsAnticipation(firebaseAction))
            {
                OpenAnticipation(navigationActivity, bundle);
                return;
            }

            if (firebaseAction == FirebaseActionEnum.GARMERO_CARD_DELIVERY_FAILED)
            {
                // The card is fetched asynchronously on the main thread. The dialog opens only
                // when a card model comes back, so a failed lookup shows nothing.
                GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
                {
                    var garmeroCardModel = await GarmeroCardUtils.Get(navigationActivity, bundle.GetString("garmeroCardId"));
                    if (ObjectUtils.IsNotNull(garmeroCardModel))
                    {
                        GarmeroCardDeliveryFailedDialog.Create(garmeroCardModel).Show(navigationActivity.SupportFragmentManager);
                    }
                });

                return;
            }

            if (firebaseAction == FirebaseActionEnum.PAYMENT_DUNNING)
            {
                // These direct-start branches pass objectId as it came from the extras, without
                // checking it.
                PaymentDunningViewActivity.Start(navigationActivity, objectId);
                return;
            }

            if (firebaseAction == FirebaseActionEnum.PAYMENT_SPLIT_DEBIT)
            {
                PaymentViewActivity.Start(navigationActivity, objectId);
                return;
            }

            if (firebaseAction == FirebaseActionEnum.INSTALLMENT_SPLIT_DEBIT)
            {
                InstallmentDetailActivity.Start(navigationActivity, objectId);
                return;
            }

            if (FirebaseActionMethods.IsAuthorizationDeviceUpdateRequestApproved(firebaseAction))
            {
                navigationActivity.ChangeFragment(SideBarTabId.CRITICAL_ACTION);
                return;
            }

            if (FirebaseActionMethods.IsAuthorizationDeviceUpdateRequestRejected(firebaseAction))
            {
                DeviceUpdateRequestDetailActivity.Start(navigationActivity);
                return;
            }

            if (FirebaseActionMethods.IsPixAddressKey(firebaseAction))
            {
                PixAddressKeyIndexActivity.Start(navigationActivity, true);
                return;
            }

            if (FirebaseActionMethods.IsPixTransaction(firebaseAction))
            {
                PixTransactionDetailActivity.Start(navigationActivity, objectId);
                return;
            }

            if (FirebaseActionMethods.IsGarmeroCardTransaction(firebaseAction))
            {
                // Card transactions need two ids: the card from "garmeroCardId" and the
                // transaction from objectId.
                var garmeroCardId = bundle.GetString("garmeroCardId");
                GarmeroCardStatementDetailActivity.Start(navigationActivity, garmeroCardId, objectId);
                return;
            }

            if (firebaseAction == FirebaseActionEnum.USER_IMPERSONATION_REQUEST)
            {
                // objectId is parsed as a long, so this action expects a numeric id in the extras.
                UserImpersonationRequestDialog.Show(navigationActivity, long.Parse(objectId));
                return;
            }
        }

        /// <summary>
        /// With a paymentId, the payment is fetched and its view started, then the list is switched
        /// one second later. Without one, the list is switched at once. In both cases the list goes
        /// to PAYMENT_ALL with the given status filter, plus the date filter when "paymentDate" is
        /// present.
        /// </summary>
        private static void OpenPaymentFragment(NavigationActivity navigationActivity, Bundle bundle, StatusEnum filter)
        {
            var paymentId = bundle.GetString("paymentId");
            var paymentDate = bundle.GetString("paymentDate");

            // The dialog is declared outside the callback so the single dismiss at 628 covers both
            // branches. It stays null on the branch without a paymentId.
            GarmeroProgressDialog progressDialog = null;

            Action changeFragment = () =>
            {
                navigationActivity.ChangeFragment<PaymentFragment>(
                    SideBarTabId.PAYMENT_ALL,
                    (fragment) =>
                    {
                        fragment.SetFilterStatus(filter);

                        if (!string.IsNullOrEmpty(paymentDate))
                        {
                            fragment.SetPaymentDateFilter(paymentDate);
                        }
                    });
            };

            navigationActivity.RunOnUiThread(async () =>
            {
                if (!string.IsNullOrEmpty(paymentId))
                {
                    progressDialog = GarmeroProgressDialog.Create(navigationActivity, Resource.String.generating_payment_page);
                    var request = await ApiPaymentActions.Get(paymentId);
                    if (request.ResponseRequest)
                    {
                        var coreModel = (PaymentModel) request.ResponseGet;
                        PaymentViewActivity.Start(navigationActivity, coreModel, true);
                    }

                    // The delayed switch runs whether the fetch succeeded or not, so the list is
                    // shown either way.
                    ActionUtils.RunAfter(changeFragment, 1000);
                }
                else
                {
                    changeFragment();
                }

                DialogUtils.TryDismiss(progressDialog);
            });
        }

        private static void OpenInstallmentFragment(NavigationActivity navigationActivity, Bundle bundle)
        {
            var installmentId = bundle.GetString("installmentId");
            // Without an installmentId there is nothing to open, and no navigation happens.
            if (string.IsNullOrEmpty(installmentId))
            {
                return;
            }

            navigationActivity.RunOnUiThread(async () =>
            {
                var progressDialog = GarmeroProgressDialog.Create(navigationActivity, Resource.String.generating_installment_page);
                var request = await ApiInstallmentActions.Get(installmentId);
                if (request.ResponseRequest)
                {
                    var coreModel = (InstallmentModel) request.ResponseGet;
                    var intent = new Intent(navigationActivity, typeof(InstallmentDetailActivity));
                    // The fetched model is passed to the detail activity as JSON in the
                    // "installment" extra.
                    intent.PutExtra("installment", JsonConvert.SerializeObject(coreModel));
                    navigationActivity.StartActivityFromHome(intent);
                }

                Action action = () =>
                {
                    MobileAlertManager.TrackAction(nameof(FirebaseUtils), nameof(OpenInstallmentFragment));
                    navigationActivity.ChangeFragment(SideBarTabId.INSTALLMENT);
                };

                // The dialog is dismissed right after scheduling, before the delayed switch to
                // INSTALLMENT runs.
                ActionUtils.RunAfter(action, 1000);
                DialogUtils.TryDismiss(progressDialog);
            });
        }

        private static void OpenAnticipation(NavigationActivity navigationActivity, Bundle bundle)
        {
            // The anticipation list is opened first, so the screen chosen by
            // ResolveAnticipationActivity sits on top of it.
            navigationActivity.ChangeFragment(SideBarTabId.ANTICIPATION);
            var anticipationId = bundle.GetString("anticipationId");
            AnticipationHelper.ResolveAnticipationActivity(navigationActivity, anticipationId);
        }

        public void ConfigureRemoteSettings()
        {
            var configSettings = new FirebaseRemoteConfigSettings.Builder();

            if (App.DebugMode)
            {
                // Only debug builds set a one-hour (3600-second) minimum fetch interval. Other
                // builds keep the builder's default.
                configSettings.SetMinimumFetchIntervalInSeconds((long) TimeSpan.FromHours(1).TotalSeconds);
            }

            // Settings, then XML defaults, then fetch-and-activate are started in that order
            // without awaiting. Until activation completes, reads return the defaults or
            // previously activated values.
            FirebaseRemoteConfig remoteConfig = FirebaseRemoteConfig.Instance;
            remoteConfig.SetConfigSettingsAsync(configSettings.Build());
            remoteConfig.SetDefaultsAsync(Resource.Xml.firebase_remote_config_defaults);
            remoteConfig.FetchAndActivate();
        }

        public T GetRemoteConfigValue<T>(string key)
        {
            // The type is checked in order: bool, int, then string. Any other T is deserialized
            // from the string value as JSON.
            if (typeof(T) == typeof(bool))
            {
                return ObjectUtils.Cast<T>(FirebaseRemoteConfig.Instance.GetBoolean(key));
            }

            if (typeof(T) == typeof(int))
            {
                // An int request is read with GetLong, and ObjectUtils.Cast converts the result to
                // T.
                return ObjectUtils.Cast<T>(FirebaseRemoteConfig.Instance.GetLong(key));
            }

            if (typeof(T) == typeof(string))
            {
                return ObjectUtils.Cast<T>(FirebaseRemoteConfig.Instance.GetString(key));
            }

            // For a type such as List<string> with a stored value of ["a","b"], this returns the
            // deserialized list. Text that fails to deserialize falls through to default(T).
            if (JsonUtils.TryDeserializeObject(FirebaseRemoteConfig.Instance.GetString(key), out T result))
            {
                return result;
            }

            return default(T);
        }
    }
}
