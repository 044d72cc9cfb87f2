/*
 * Runs the app's media pickers behind a permission check and a progress dialog. Every method asks
 * for permission for the given action first and returns (null, false) when it is refused.
 * Otherwise it shows a dialog, awaits FilePicker or ImagePicker, dismisses the dialog and returns
 * the picker's result with true. Files and images use the write-external-storage permission, and
 * the camera uses the set built by CameraPicturePermissions. The flag tells a refusal apart from a
 * picker that gave back null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Garmero.Droid.Managers.Medias.Pickers;

namespace Garmero.Droid.Managers.Medias
{
    public static class MediaPickerManager
    {
        /// <summary>
        /// Paths can be null even when HasPermission is true, because the picker yields null when
        /// the user cancels or no document could be copied.
        /// </summary>
        public static async Task<(List<string> Paths, bool HasPermission)> PickFiles(Context context, ActionPermission actionPermission)
        {
            var hasPermission = await AndroidUtils.RequestPermission(actionPermission, AppPermission.WRITE_EXTERNAL_STORAGE);
            // Returning here means no progress dialog is ever created when permission is refused.
            if (!hasPermission)
                return (null, false);

            // The dialog stays up while the picker activity is open and the chosen files are
            // copied, and it is dismissed only after the awaited picker finishes.
            var progress = GarmeroProgressDialog.Create(context);
            var paths = await FilePicker.PickMany();
            progress.Dismiss();
            return (paths, true);
        }

        public static async Task<(string path, bool HasPermission)> PickFile(Context context, ActionPermission actionPermission)
        {
            var hasPermission = await AndroidUtils.RequestPermission(actionPermission, AppPermission.WRITE_EXTERNAL_STORAGE);
            if (!hasPermission)
                return (null, false);

            var progress = GarmeroProgressDialog.Create(context);
            var path = await FilePicker.PickSingle();
            progress.Dismiss();
            return (path, true);
        }

        public static async Task<(string path, bool HasPermission)> PickImage(Context context, ActionPermission actionPermission)
        {
            var hasPermission = await AndroidUtils.RequestPermission(actionPermission, AppPermission.WRITE_EXTERNAL_STORAGE);
            if (!hasPermission)
                return (null, false);

            var progress = GarmeroProgressDialog.Create(context);
            var path = await ImagePicker.PickSingle();
            progress.Dismiss();
            return (path, true);
        }

        public static async Task<(List<string> Paths, bool HasPermission)> PickImages(Context context, ActionPermission actionPermission)
        {
            var hasPermission = await AndroidUtils.RequestPermission(actionPermission, AppPermission.WRITE_EXTERNAL_STORAGE);
            if (!hasPermission)
                return (null, false);

            var progress = GarmeroProgressDialog.Create(context);
            var paths = await ImagePicker.PickMany();
            progress.Dismiss();
            return (paths, true);
        }

        public static async Task<(string path, bool HasPermission)> OpenCamera(Context context, ActionPermission actionPermission)
        {
            // The camera asks for the permission set from CameraPicturePermissions, not the single
            // storage permission the other pickers use.
            var hasPermission = await AndroidUtils.RequestPermission(actionPermission, AppPermissionMethods.CameraPicturePermissions());
            if (!hasPermission)
                return (null, false);

            var progress = GarmeroProgressDialog.Create(context);
            var path = await ImagePicker.OpenCamera();
            progress.Dismiss();
            return (path, true);
        }
    }
}
