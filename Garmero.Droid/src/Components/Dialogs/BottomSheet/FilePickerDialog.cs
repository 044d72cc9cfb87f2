/*
 * Pick builds a BottomSheetOptionsDialog with one option for each flag in sources and returns the
 * task of a SafeTaskCompletionSource that the sheet settles. A tapped option sets optionChosen,
 * dismisses the sheet, awaits the matching MediaPickerManager call and sets its paths as the
 * result. Dismissing the sheet without choosing sets null instead. PickMany returns Pick's list as
 * it is, and PickSingle reduces that list to its first path.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Garmero.Core;
using Garmero.Droid.Managers.Medias;

namespace Garmero.Droid.Components.Dialogs.BottomSheet
{
    /// <summary>
    /// Asks where a file comes from (gallery, camera or file manager) in a bottom sheet and picks
    /// it. Each source asks for its own permission under the given action. The task gives null
    /// when the sheet is dismissed, a permission is refused or the pick is cancelled.
    /// </summary>
    public class FilePickerDialog
    {
        /// <summary>
        /// All three source flags combined, so a caller passing this gets every option, in the
        /// order gallery, camera, files.
        /// </summary>
        public static readonly FilePickerSourceEnum AllSources = FilePickerSourceEnum.CAMERA | FilePickerSourceEnum.GALLERY | FilePickerSourceEnum.FILES;

        private readonly Context mContext;
        private readonly ActionPermission mActionPermission;

        public FilePickerDialog(Context context, ActionPermission actionPermission)
        {
            mContext = context;
            mActionPermission = actionPermission;
        }

        public async Task<string> PickSingle(FilePickerSourceEnum sources)
        {
            var paths = await Pick(sources, multiple: false);

            // A null or empty list gives null. For example, a cancelled single pick gives null
            // here, because ToList already turned its empty path into null.
            return paths != null && paths.Count > 0 ? paths[0] : null;
        }

        public Task<List<string>> PickMany(FilePickerSourceEnum sources)
        {
            return Pick(sources, multiple: true);
        }

        private Task<List<string>> Pick(FilePickerSourceEnum sources, bool multiple)
        {
            var completionSource = new SafeTaskCompletionSource<List<string>>();
            // Each option sets this before calling Dismiss, because Dismiss runs OnDismiss at
            // once. Without it, that handler would settle the task with null before the picked
            // paths arrive.
            bool optionChosen = false;

            var dialog = new BottomSheetOptionsDialog(mContext, Resource.Style.BottomSheetDialogTheme);

            // Closing the sheet without choosing settles the task with no files.
            dialog.OnDismiss = () =>
            {
                if (!optionChosen)
                    completionSource.SetResult(null);
            };

            // If sources holds none of the three flags, the sheet opens with no options and only
            // dismissing it settles the task, with null.
            if (sources.HasFlag(FilePickerSourceEnum.GALLERY))
            {
                dialog.AddOption(Resource.String.browse_library, Resource.Drawable.ic_gallery, new SafeOnClickListener(async () =>
                {
                    optionChosen = true;
                    dialog.Dismiss();

                    if (multiple)
                    {
                        completionSource.SetResult((await MediaPickerManager.PickImages(mContext, mActionPermission)).Paths);
                    }
                    else
                    {
                        completionSource.SetResult(ToList((await MediaPickerManager.PickImage(mContext, mActionPermission)).path));
                    }
                }));
            }

            if (sources.HasFlag(FilePickerSourceEnum.CAMERA))
            {
                dialog.AddOption(Resource.String.take_picture, Resource.Drawable.ic_camera, new SafeOnClickListener(async () =>
                {
                    optionChosen = true;
                    dialog.Dismiss();

                    // The camera yields one path whether or not multiple is set, so PickMany gets
                    // at most one item from this source.
                    completionSource.SetResult(ToList((await MediaPickerManager.OpenCamera(mContext, mActionPermission)).path));
                }));
            }

            if (sources.HasFlag(FilePickerSourceEnum.FILES))
            {
                dialog.AddOption(Resource.String.choose_file, Resource.Drawable.ic_insert_drive_file, new SafeOnClickListener(async () =>
                {
                    optionChosen = true;
                    dialog.Dismiss();

                    if (multiple)
                    {
                        completionSource.SetResult((await MediaPickerManager.PickFiles(mContext, mActionPermission)).Paths);
                    }
                    else
                    {
                        completionSource.SetResult(ToList((await MediaPickerManager.PickFile(mContext, mActionPermission)).path));
                    }
                }));
            }

            dialog.Show();

            return completionSource.Task;
        }

        private static List<string> ToList(string path)
        {
            // A null or empty path becomes null rather than a one-item list. A path p becomes a
            // list holding only p.
            return string.IsNullOrEmpty(path) ? null : new List<string> { path };
        }
    }
}
