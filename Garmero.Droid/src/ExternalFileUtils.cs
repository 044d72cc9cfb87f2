/*
 * Builds a preview bitmap for a file path. Image files are decoded, video files get a thumbnail,
 * and other types yield null. In that case BuildPreviewOrDefaultFromFile falls back to an icon
 * chosen by file type and tinted with the given color.
 */
using System;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Provider;
using Garmero.Core;

namespace Garmero.Droid
{
    public static class ExternalFileUtils
    {
        public static async Task<Bitmap> BuildPreviewOrDefaultFromFile(String path, Color color)
        {
            // A null preview covers non-image, non-video paths and any decode or thumbnail call
            // that returns null.
            Bitmap preview = await BuildPreviewFromFile(path);
            if (ObjectUtils.IsNull(preview))
            {
                return BuildDefaultPreviewFromFile(path, color).ToBitmap();
            }

            return preview;
        }

        public static async Task<Bitmap> BuildPreviewFromFile(String path)
        {
            if (FileExtensionUtils.IsImagePath(path))
            {
                return await BitmapUtils.DecodeFileAsync(path);
            }

            if (FileExtensionUtils.IsVideoPath(path))
            {
                return await ThumbnailUtils.CreateVideoThumbnailAsync(path, ThumbnailKind.MiniKind);
            }

            // PDFs and other types have no real preview, so the caller must handle null or use the
            // default-icon path.
            return null;
        }

        public static Drawable BuildDefaultPreviewFromFile(String path, Color color)
        {
            if (FileExtensionUtils.IsImagePath(path))
            {
                return DrawableUtils.GetDrawable(Resource.Drawable.icon_image, color);
            }

            if (FileExtensionUtils.IsPdfPath(path))
            {
                return DrawableUtils.GetDrawable(Resource.Drawable.icon_pdf, color);
            }

            if (FileExtensionUtils.IsVideoPath(path))
            {
                return DrawableUtils.GetDrawable(Resource.Drawable.icon_video, color);
            }

            // The generic file icon is returned for any path that matches no known type.
            return DrawableUtils.GetDrawable(Resource.Drawable.icon_file, color);
        }
    }
}
