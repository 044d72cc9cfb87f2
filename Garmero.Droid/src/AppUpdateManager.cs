/*
 * Sets up the app-update dialog in a mandatory or an optional form. OnUpdateMandatory asks for the
 * mandatory form; DisplayUpdateAvailableIfNecessary asks for the optional form only when
 * AppVersionManager reports that the installed version is not the latest. Both forms get a
 * positive button that opens the app's Google Play page.
 */
using Garmero.Core.Managers;

namespace Garmero.Droid
{
    public class AppUpdateManager
    {
        private readonly BaseCompatActivity mBaseActivity;

        public AppUpdateManager(BaseCompatActivity compatActivity)
        {
            mBaseActivity = compatActivity;
        }

        public void OnUpdateMandatory()
        {
            DisplayUpdateAvailableDialog(true);
        }

        public void DisplayUpdateAvailableIfNecessary()
        {
            if (AppVersionManager.IsLatestVersion())
                return;

            DisplayUpdateAvailableDialog(false);
        }

        private void DisplayUpdateAvailableDialog(bool isMandatory)
        {
            MaterialDialog mErrorDialog = MaterialDialogManager.Create(mBaseActivity, Resource.String.less_then_minimum_version_message, Resource.String.update_available_message);
            // Create may return null, and then nothing is configured.
            if (mErrorDialog == null)
                return;

            if (isMandatory)
            {
                // Mandatory form: it cannot be cancelled, and the dismiss listener calls Show
                // again, so the dialog reopens each time it is dismissed.
                mErrorDialog.SetCancelable(false);
                mErrorDialog.SetOnDismissListener(() => mErrorDialog.Show());
            }
            else
            {
                mErrorDialog.SetNegativeButton(Resource.String.cancel);
            }

            mErrorDialog.SetPositiveButton(Resource.String.update_action_title, () =>
            {
                ExternalAppUtils.OpenGarmeroGooglePlayPage();
            });
        }
    }
}
