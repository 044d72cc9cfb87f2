/*
 * Loads, scales, blurs, orients and saves Android bitmaps. File decoding shrinks large images by a
 * power-of-two factor so the longer side is at most 700 pixels. On failure it logs through
 * MobileAlertManager, then falls back to a full decode and then to a bundled profile icon. The
 * view extensions Blur and RemoveBlur add and remove an ImageView holding a blurred snapshot, and
 * the last blurred bitmap lives in one static field that each new blur recycles. Blur(Context…)
 * uses RenderScript on newer SDKs and the managed box blur in BlurBitmap otherwise.
 */
using Android.Graphics;
using Android.Widget;
using Garmero.Core.Managers;
using Garmero.Droid.Utils.Views;
using Java.Nio;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Garmero.Droid
{
    public static class BitmapUtils
    {
        [Obsolete("Use the async overload for loading bitmaps")]
        public static Bitmap DecodeFile(string filePath)
        {
            try
            {
                int REQUIRED_SIZE = 700;

                int scale = 1;

                // Decode image size
                BitmapFactory.Options option = new BitmapFactory.Options { InJustDecodeBounds = true };

                // InJustDecodeBounds reads only the header into OutWidth/OutHeight and allocates
                // no pixels. This pass consumes the stream, so the second decode reopens the file.
                // The open also asks for write access, so a file that can't be opened that way
                // goes to the fallback below.
                using (var s = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    BitmapFactory.DecodeStream(s, null, option);

                    // Find the correct scale value. It should be the power of 2.
                    if (option.OutHeight > REQUIRED_SIZE || option.OutWidth > REQUIRED_SIZE)
                    {
                        // Picks the smallest power of two that brings the longer side to 700 or
                        // below. For 3000 px, log(700/3000)/log(0.5) ≈ 2.1, which rounds up to 3,
                        // giving scale 8 and about 375 px. For exactly 1400 the exponent is 1,
                        // giving scale 2 and 700 px. Images of 700 or less keep scale 1.
                        scale = (int)Math.Pow(2,
                             (int)Math.Ceiling(Math.Log(REQUIRED_SIZE /
                                       (double)Math.Max(option.OutHeight, option.OutWidth)) / Math
                                .Log(0.5)));
                    }
                    //Decode with inSampleSize
                }
                var option2 = new BitmapFactory.Options { InSampleSize = scale };

                Bitmap result;
                using (var s = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    result = BitmapFactory.DecodeStream(s, null, option2);
                }

                return result;
            }
            catch (Exception ex)
            {
                // A failure in the sampled path is reported, then a plain full-size decode is
                // tried. As a last resort the bundled profile icon is returned, and that icon
                // decode is not itself guarded.
                MobileAlertManager.Alert(ex, "BitmapUtils.DecodeFile", MobileAlertManager.ValidateParameters(filePath));
                try
                {
                    return BitmapFactory.DecodeFile(filePath);
                }
                catch (Exception ex1)
                {
                    MobileAlertManager.Alert(ex1, "BitmapUtils.DecodeFile 2", MobileAlertManager.ValidateParameters(filePath));
                    return BitmapFactory.DecodeResource(GarmeroAndroid.Context.Resources, Garmero.Droid.Resource.Mipmap.icon_profile);
                }
            }
        }

        public static async Task<Bitmap> DecodeFileAsync(string filePath)
        {
            try
            {
                int REQUIRED_SIZE = 700;

                int scale = 1;

                // The numbered TrackAction markers are logged before each step, so the last one
                // recorded shows how far a failing decode got.
                MobileAlertManager.TrackAction("BitmapUtils.DecodeFileAsync", "1");

                // Decode image size
                await using (var s = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    MobileAlertManager.TrackAction("BitmapUtils.DecodeFileAsync", "2");
                    var option = new BitmapFactory.Options { InJustDecodeBounds = true };

                    // This is a bounds-only decode as in DecodeFile, and the scale below uses the
                    // same formula.
                    await BitmapFactory.DecodeStreamAsync(s, null, option);

                    // Find the correct scale value. It should be the power of 2.
                    if (option.OutHeight > REQUIRED_SIZE || option.OutWidth > REQUIRED_SIZE)
                    {
                        scale = (int)Math.Pow(2,
                             (int)Math.Ceiling(Math.Log(REQUIRED_SIZE /
                                       (double)Math.Max(option.OutHeight, option.OutWidth)) / Math
                                .Log(0.5)));
                    }
                    //Decode with inSampleSize
                }

                MobileAlertManager.TrackAction("BitmapUtils.DecodeFileAsync", "3");
                await using (var s = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    MobileAlertManager.TrackAction("BitmapUtils.DecodeFileAsync", "4");
                    var option2 = new BitmapFactory.Options { InSampleSize = scale };
                    MobileAlertManager.TrackAction("BitmapUtils.DecodeFileAsync", "5");
                    return await BitmapFactory.DecodeStreamAsync(s, null, option2);
                }
            }
            catch (Exception ex)
            {
                MobileAlertManager.Alert(ex, "BitmapUtils.DecodeFileAsync", MobileAlertManager.ValidateParameters(filePath));
                try
                {
                    // The fallbacks mirror DecodeFile: a full-size decode first, then the profile
                    // icon.
                    return await BitmapFactory.DecodeFileAsync(filePath);
                }
                catch (Exception ex1)
                {
                    MobileAlertManager.Alert(ex1, "BitmapUtils.DecodeFileAsync 2", MobileAlertManager.ValidateParameters(filePath));
                    return await BitmapFactory.DecodeResourceAsync(GarmeroAndroid.Context.Resources, Garmero.Droid.Resource.Mipmap.icon_profile);
                }
            }
        }

        /// <summary>
        /// Two-pass box blur over RGB. Each pass keeps a running sum over a window of 2·radius+1
        /// pixels, adding the pixel that enters and subtracting the one that leaves, so the cost
        /// per pixel does not grow with radius. Alpha is discarded and the result is opaque RGB565.
        /// A radius below 1 throws before any work; any error inside the blur returns the original
        /// bitmap.
        /// </summary>
        public static Bitmap BlurBitmap(Bitmap original, int radius)
        {
            if (radius < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(radius), "Radius must be > =1.");
            }

            try
            {
                int width = original.Width;
                int height = original.Height;
                int widthMinus1 = width - 1;
                int heightMinus1 = height - 1;
                int size = width * height;
                int diameter = radius + radius + 1;

                int[] red = new int[size];
                int[] green = new int[size];
                int[] blue = new int[size];
                int sum, sumgin, sumbin, yw, p;
                int[] vmin = new int[Math.Max(width, height)];
                int[] vmax = new int[Math.Max(width, height)];

                // Division lookup: a channel sum is at most 255·diameter, so table[sum] is the
                // window average. With radius 2, diameter is 5, the table has 1280 entries, and a
                // sum of 1000 maps to 200.
                int[] table = new int[256 * diameter];
                for (int i = 0; i < 256 * diameter; i++)
                {
                    table[i] = i / diameter;
                }

                int[] pix = new int[size];
                original.GetPixels(pix, 0, width, 0, 0, width, height);

                yw = 0;
                p = 0;

                for (int y = 0; y < height; y++)
                {
                    sum = sumgin = sumbin = 0;

                    // Seeds the window for x = 0. Indexes left of the row clamp to column 0 and
                    // those past the end to the last column, so edge pixels are counted
                    // repeatedly.
                    for (int i = -radius; i <= radius; i++)
                    {
                        int j = pix[p + Math.Min(widthMinus1, Math.Max(i, 0))];
                        sum += (j & 0xFF0000) >> 16;
                        sumgin += (j & 0x00FF00) >> 8;
                        sumbin += j & 0x0000FF;
                    }
                    for (int x = 0; x < width; x++)
                    {
                        red[p] = table[sum];
                        green[p] = table[sumgin];
                        blue[p] = table[sumbin];

                        // The entering and leaving columns depend only on x, so they are computed
                        // on the first row and reused for every later row.
                        if (y == 0)
                        {
                            vmin[x] = Math.Min(x + radius + 1, widthMinus1);
                            vmax[x] = Math.Max(x - radius, 0);
                        }
                        int p1 = pix[yw + vmin[x]];
                        int p2 = pix[yw + vmax[x]];

                        sum += ((p1 & 0xFF0000) - (p2 & 0xFF0000)) >> 16;
                        sumgin += ((p1 & 0x00FF00) - (p2 & 0x00FF00)) >> 8;
                        sumbin += (p1 & 0x0000FF) - (p2 & 0x0000FF);

                        p++;
                    }
                    yw += width;
                }

                // Vertical pass over the horizontally averaged channels. It reuses vmin/vmax,
                // recomputed on the first column as row offsets already multiplied by width.
                for (int x = 0; x < width; x++)
                {
                    sum = sumgin = sumbin = 0;
                    int yp = -radius * width;
                    for (int i = -radius; i <= radius; i++)
                    {
                        p = Math.Max(0, yp) + x;
                        sum += red[p];
                        sumgin += green[p];
                        sumbin += blue[p];
                        yp += width;
                    }
                    p = x;
                    for (int y = 0; y < height; y++)
                    {
                        // Writes the averaged pixel back with alpha forced to 0xFF.
                        pix[p] = (int)(0xff000000 | (table[sum] << 16) | (table[sumgin] << 8) | table[sumbin]);
                        if (x == 0)
                        {
                            vmin[y] = Math.Min(y + radius + 1, heightMinus1) * width;
                            vmax[y] = Math.Max(y - radius, 0) * width;
                        }

                        int p1 = x + vmin[y];
                        int p2 = x + vmax[y];

                        sum += red[p1] - red[p2];
                        sumgin += green[p1] - green[p2];
                        sumbin += blue[p1] - blue[p2];

                        p += width;
                    }
                }

                var config = Bitmap.Config.Rgb565;
                return Bitmap.CreateBitmap(pix, width, height, config);
            }
            catch
            {
                return original;
            }

        }
		
		
        /// <summary>
        /// Undoes Blur by removing the overlay ImageView from the blur_relativeLayout container and
        /// showing the container's children again. It looks only in that container.
        /// </summary>
        public static void RemoveBlur(this Android.Views.ViewGroup v)
        {
            var v2 = v.FindViewById<Android.Views.ViewGroup>(Resource.Id.blur_relativeLayout);
            var background = v2.FindViewById<ImageView>(Resource.Id.blurView);
            v2.RemoveView(background);

            v2.SetChildrenVisible(true);
        }
		
        public static void Blur(this Android.Views.ViewGroup v, int radius)
        {
            Blur(v, radius, null);
        }
		
        /// <summary>
        /// A supplied bitmap is recycled by Blur(Context…), so the caller can't use it afterwards.
        /// Without one, a snapshot of the container over a light white fill is blurred.
        /// </summary>
        public static void Blur(this Android.Views.ViewGroup v, int radius, Bitmap bitmap)
        {
            var background = new ImageView(v.Context);

            // Kept as a delegate so it can run after layout, when the container has a size for the
            // snapshot.
            Action attachBlur = () =>
            {
                var v2 = v.FindViewById<Android.Views.ViewGroup>(Resource.Id.blur_relativeLayout);
                if (v2 == null)
                    v2 = v;

                // Only one blurred bitmap is kept, so a new blur recycles the previous one before
                // replacing it.
                if (blueredBitmap != null)
                {
                    blueredBitmap.Recycle();
                    blueredBitmap = null;
                }

                if (bitmap == null) 
                    bitmap = GetBitmapColored(v2, Android.Graphics.Color.White, 20);

                blueredBitmap = Blur(v.Context, bitmap, radius);
                background.Id = Resource.Id.blurView;
                background.SetImageBitmap(blueredBitmap);
                background.LayoutParameters = new Android.Views.ViewGroup.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.MatchParent);
                // Children are hidden and the full-size ImageView is added last, so the blurred
                // image stands in for the content until RemoveBlur.
                v2.SetChildrenVisible(false);
                v2.AddView(background);
            };

            // A view not yet laid out reports zero size, and CreateBitmap rejects a zero size. In
            // that case the work is posted to the view's message queue to run after layout.
            if (v.Height == 0 && v.Width == 0)
            {
                v.Post(attachBlur);
            }
            else
            {
                attachBlur.Invoke();
            }
        }
		
        /// <summary>
        /// The colour is filled first and the view drawn on top, so the tint shows only through
        /// transparent parts of the view. Alpha is 2·opacityPercent out of 255, so 20 gives 40,
        /// roughly 16% opacity.
        /// </summary>
        public static Bitmap GetBitmapColored(Android.Views.View v, Android.Graphics.Color color, int opacityPercent)
        {
            var bmp = Bitmap.CreateBitmap(v.Width, v.Height, Bitmap.Config.Argb8888);
            var canvas = new Canvas(bmp);
            canvas.DrawColor(Android.Graphics.Color.Argb(Convert.ToInt32(2 * opacityPercent), color.R, color.G, color.B));
            v.Draw(canvas);

            return bmp;
        }

        /// <summary>
        /// Same as GetBitmapColored without the fill: the view's current drawing at its laid-out
        /// size, with transparent areas left clear.
        /// </summary>
        public static Bitmap GetScreenshot(Android.Views.View v)
        {
            var bmp = Bitmap.CreateBitmap(v.Width, v.Height, Bitmap.Config.Argb8888);
            var canvas = new Canvas(bmp);
            v.Draw(canvas);

            return bmp;
        }

        public static Bitmap Blur(Android.Content.Context context, Bitmap sentBitmap, int radius)
        {
            // Works on a mutable copy so the blur result has somewhere to go. The input is
            // recycled in both branches, so callers must not use it afterwards.
            var bitmap = sentBitmap.Copy(sentBitmap.GetConfig(), true);
            // Above SDK 16 the RenderScript blur intrinsic is used, which accepts radii in (0,
            // 25]. Older devices use BlurBitmap, whose result is opaque RGB565.
            if (int.Parse(Android.OS.Build.VERSION.Sdk) > 16)
            {
                var rs = Android.Renderscripts.RenderScript.Create(context);

                var input = Android.Renderscripts.Allocation.CreateFromBitmap(rs, sentBitmap, Android.Renderscripts.Allocation.MipmapControl.MipmapNone, Android.Renderscripts.AllocationUsage.Script);
                var output = Android.Renderscripts.Allocation.CreateTyped(rs, input.Type);
                // U8_4 matches the four 8-bit channels of an ARGB_8888 bitmap.
                Android.Renderscripts.ScriptIntrinsicBlur script = Android.Renderscripts.ScriptIntrinsicBlur.Create(rs, Android.Renderscripts.Element.U8_4(rs));
                script.SetRadius(radius);
                script.SetInput(input);
                script.ForEach(output);
                output.CopyTo(bitmap);
                sentBitmap.Recycle();
                sentBitmap = null;

                return bitmap;
            }
            else
            {
                sentBitmap.Recycle();
                sentBitmap = null;
                bitmap = BlurBitmap(bitmap, radius);
                return bitmap;
            }
        }

        /// <summary>
        /// Writes the bitmap as JPEG (quality 0–100) to a fresh file and returns its path. On any
        /// failure it logs and returns null, and a compress call that reports false is turned into
        /// such a failure.
        /// </summary>
        public static async Task<string> CompressAndSave(Bitmap bitmap, string destinationFilePath, int quality)
        {
            try
            {
                if (Garmero.Core.FileUtils.Exists(destinationFilePath))
                    Garmero.Core.FileUtils.Delete(destinationFilePath);

                // FileMode.Open needs an existing file, so the old file is deleted and an empty
                // one created first.
                var javaFile = new JavaFile(destinationFilePath);
                javaFile.CreateNewFile();

                await using (var fileOutputStream = new FileStream(destinationFilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    bool isSaved = await bitmap.CompressAsync(Bitmap.CompressFormat.Jpeg, quality, fileOutputStream);
                    if (!isSaved)
                        throw new Exception("Falha ao salvar bitmap");
                    return destinationFilePath;
                }
            }
            catch (Exception ex)
            {
                MobileAlertManager.Alert(ex, "BitmapUtils.CompressAndSave", MobileAlertManager.ValidateParameters(bitmap, destinationFilePath, quality));
                return null;
            }
        }

        /// <summary>
        /// Decodes at full size with no sampling, so large photos take full memory. It returns
        /// null, after logging, if decoding yields nothing or throws. With fixOrientation, an EXIF
        /// transform is applied when one is needed.
        /// </summary>
        public static async Task<Bitmap> ToBitmapAsync(string path, bool fixOrientation)
        {
            try
            {
                var javaFile = new JavaFile(path);
                var bitmap = await BitmapFactory.DecodeFileAsync(javaFile.AbsolutePath);
                if (bitmap == null)
                {
                    MobileAlertManager.TrackAction("BitmapUtils.ToBitmapAsync", $"DecodeFileAsync retornou nulo. {javaFile.AbsoluteFile}, {javaFile.Exists()}");
                    return null;
                }
                if (fixOrientation)
                {
                    MobileAlertManager.TrackAction("BitmapUtils.ToBitmapAsync", $"Vai corrigir orientação");
                    var matrix = GetBitmapMatrix(bitmap, javaFile.AbsolutePath);
                    if (matrix != null)
                    {
                        MobileAlertManager.TrackAction("BitmapUtils.ToBitmapAsync", $"matrix nula");
                        // Filtering is on to smooth the rotated or mirrored pixels. The result is
                        // a new bitmap sized to the transformed image.
                        bitmap = Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, true);
                    }
                }
                MobileAlertManager.TrackAction("BitmapUtils.ToBitmapAsync", $"retornou bitmap >> {bitmap?.ToString()}");
                return bitmap;
            }
            catch (Exception ex)
            {
                MobileAlertManager.TrackAction("BitmapUtils.ToBitmapAsync", $"Exception >> {ex.Message}");
                MobileAlertManager.Alert(ex, "BitmapUtils.ToBitmapAsync");
                return null;
            }
        }

        /// <summary>
        /// Maps the file's EXIF orientation to the transform that shows the image upright. Normal
        /// and any unhandled value return null, which the caller treats as no change. The flip
        /// cases combine a rotation with a horizontal mirror; for example, Transpose rotates 90 and
        /// then mirrors.
        /// </summary>
        public static Android.Graphics.Matrix GetBitmapMatrix(Bitmap bitmap, string path)
        {
            var orientation = Garmero.Core.EnumUtils.GetEnum<Android.Media.Orientation>(new Android.Media.ExifInterface(path).GetAttribute(Android.Media.ExifInterface.TagOrientation));
            var matrix = new Android.Graphics.Matrix();

            switch (orientation)
            {
                case Android.Media.Orientation.Normal:
                    return null;
                case Android.Media.Orientation.FlipHorizontal:
                    matrix.SetScale(-1, 1);
                    break;
                case Android.Media.Orientation.Rotate180:
                    matrix.SetRotate(180);
                    break;
                case Android.Media.Orientation.FlipVertical:
                    matrix.SetRotate(180);
                    matrix.PostScale(-1, 1);
                    break;
                case Android.Media.Orientation.Transpose:
                    matrix.SetRotate(90);
                    matrix.PostScale(-1, 1);
                    break;
                case Android.Media.Orientation.Rotate90:
                    matrix.SetRotate(90);
                    break;
                case Android.Media.Orientation.Transverse:
                    matrix.SetRotate(-90);
                    matrix.PostScale(-1, 1);
                    break;
                case Android.Media.Orientation.Rotate270:
                    matrix.SetRotate(-90);
                    break;
                default:
                    return null;
            }
            return matrix;
        }

        /// <summary>
        /// Decodes standard Base64 (Default flags) into bytes and then into a bitmap. BitmapFactory
        /// returns null when the bytes are not an image.
        /// </summary>
        public static Bitmap DecodeBase64(string base64Image)
        {
            var imageBytes = Android.Util.Base64.Decode(base64Image, Android.Util.Base64Flags.Default);
            return BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
        }

        /// <summary>
        /// Renders the drawable at its intrinsic size. Drawables without one report -1, which
        /// CreateBitmap rejects.
        /// </summary>
        public static Bitmap BuildFrom(Android.Graphics.Drawables.Drawable drawable)
        {
            var bitmap = Bitmap.CreateBitmap(
                            drawable.IntrinsicWidth,
                            drawable.IntrinsicHeight,
                            Bitmap.Config.Argb8888
                        );

            var canvas = new Canvas(bitmap);
            drawable.SetBounds(0, 0, canvas.Width, canvas.Height);
            drawable.Draw(canvas);

            return bitmap;
        }

        /// <summary>
        /// The last blurred overlay bitmap, shared by every Blur call across all views and recycled
        /// then replaced on each new blur.
        /// </summary>
        private static Bitmap blueredBitmap;
    }
}
