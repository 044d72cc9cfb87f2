/*
 * Runs a card transaction only once location permission and location services are in place, and
 * guards against double submission. Execute requests the permission that matches the request
 * origin. When the permission flow calls back, location is checked, and then either
 * LocationRequestActivity opens or the transaction runs. Results from the location screens come
 * back through the activity's OnActivityResultAction, which the constructor takes over, and they
 * either retry or re-enable Execute. ProcessTransaction wraps the supplied Func<Task> in a
 * progress dialog and sends CreditCardTransactionInvalidLocation back to the location screens.
 */
using Garmero.Core;
using Garmero.Core.Managers;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Garmero.Droid
{
    public class CreditCardTransactionManager
    {
        private readonly BaseCompatActivity mBaseCompatActivity;
        private readonly LocationRequestOriginEnum mLocationRequestOrigin;
        private Func<Task> mExecuteTransactionFunc;
        /// <summary>
        /// Guards ProcessTransaction itself, which can be reached from the permission callback and
        /// from activity results.
        /// </summary>
        private bool mIsProcessingTransaction;
        private bool mCanExecuteAgain = true;

        public CreditCardTransactionManager(BaseCompatActivity compatActivity, LocationRequestOriginEnum requestOrigin, Func<Task> executeTransactionFunc)
        {
            this.mBaseCompatActivity = compatActivity;
            this.mLocationRequestOrigin = requestOrigin;
            this.mExecuteTransactionFunc = executeTransactionFunc;

            // Replaces any handler the activity already had, so only one manager per activity gets
            // results. Request codes 844 and LocationNotFoundActivity.REQUEST_CODE retry on Ok and
            // otherwise re-enable Execute.
            mBaseCompatActivity.OnActivityResultAction = (requestCode, resultCode, intent) =>
            {
                if (requestCode == 844)
                {
                    if (resultCode == Android.App.Result.Ok)
                    {
                        ProcessTransaction();
                    }
                    else
                    {
                        mCanExecuteAgain = true;
                    }
                }
                if (requestCode == LocationNotFoundActivity.REQUEST_CODE)
                {
                    if (resultCode == Android.App.Result.Ok)
                    {
                        ProcessTransaction();
                    }
                    else
                    {
                        mCanExecuteAgain = true;
                    }
                }
            };
        }

        /// <summary>
        /// With location off, the transaction waits for the location screen's activity result to
        /// call ProcessTransaction.
        /// </summary>
        private void OnPermissionGranted()
        {
            if (!LocationUtils.IsLocationEnabled())
            {
                LocationRequestActivity.Start(mBaseCompatActivity);
                return;
            }

            ProcessTransaction();
        }

        private ActionPermission GetActionPermission()
        {
            switch (mLocationRequestOrigin)
            {
                case LocationRequestOriginEnum.CHARGE_NOW:
                    return ActionPermission.CHARGE_NOW_LOCATION;
                case LocationRequestOriginEnum.CREDIT_CARD_PAYMENT:
                    return ActionPermission.CREDIT_CARD_PAYMENT_LOCATION;
                default:
                    // Only CHARGE_NOW and CREDIT_CARD_PAYMENT map to a permission; any other
                    // origin throws here when Execute asks for it.
                    throw new InvalidEnumArgumentException($"ActionPermission not found for origin: {mLocationRequestOrigin}");
            }
        }

        /// <summary>
        /// mCanExecuteAgain blocks repeat taps until the charge has run or failed, or until a
        /// location screen's result resets it.
        /// </summary>
        public void Execute()
        {
            if (!mCanExecuteAgain)
                return;

            mCanExecuteAgain = false;

            Keyboard.Hide();
            PermissionActivity.Create(GetActionPermission(), AppPermissionMethods.CreditCardTransactionPermissions(), (granted) => OnPermissionGranted());
        }

        public void OnDestroy()
        {
            // After this, a later ProcessTransaction awaits a null delegate, which throws and ends
            // in the generic catch with an alert.
            mExecuteTransactionFunc = null;
        }

        private void ProcessTransaction()
        {
            // Posted to the main thread, so the flag checks and the progress dialog run on the UI
            // thread.
            GarmeroMainThread.InvokeOnMainThread(async () =>
            {
                if (mIsProcessingTransaction)
                    return;

                GarmeroProgressDialog progressDialog = null;
                try
                {
                    mIsProcessingTransaction = true;
                    progressDialog = GarmeroProgressDialog.Create(mBaseCompatActivity);
                    await mExecuteTransactionFunc();
                    mCanExecuteAgain = true;
                }
                catch (CreditCardTransactionInvalidLocation)
                {
                    if (LocationUtils.IsLocationEnabled())
                    {
                        LocationNotFoundActivity.Start(mBaseCompatActivity);
                    }
                    else
                    {
                        LocationRequestActivity.Start(mBaseCompatActivity);
                    }
                }
                catch (Exception ex)
                {
                    MobileAlertManager.Alert(ex, "CreditCardTransactionLocationRequestHelper.ProcessTransaction");
                    mCanExecuteAgain = true;
                }
                finally
                {
                    // Runs on every path, so a transaction that fails or is redirected never
                    // leaves the processing flag set or the dialog open.
                    mIsProcessingTransaction = false;
                    progressDialog?.Dismiss();
                }
            });
        }
    }
}
