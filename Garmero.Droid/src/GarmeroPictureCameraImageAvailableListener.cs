/*
 * Saves each image that an ImageReader delivers to a new file and reports that file through
 * OnFileReady. The bytes of the image's first plane are copied as they are into a file at a path
 * from the supplied function. The image is then closed and the file reported. Any failure is
 * reported with the last step reached.
 */
using Android.Media;
using Java.IO;
using Java.Lang;
using System;
using Garmero.Core.Managers;
using Object = Java.Lang.Object;

namespace Garmero.Droid
{
    public class GarmeroPictureCameraImageAvailableListener : Object, ImageReader.IOnImageAvailableListener
    {
        private readonly Func<string> mFilePathFunc;
        
        public Action<JavaFile> OnFileReady;
        
        public GarmeroPictureCameraImageAvailableListener(Func<string> pathFunction)
        {
            this.mFilePathFunc = pathFunction;
        }

        public void OnImageAvailable(ImageReader reader)
        {
            Image image = null;
            // Holds progress for the alerts. For example, 3 means the image was acquired but
            // reading its plane failed.
            var step = 1;
            try
            {
                var file = new JavaFile(mFilePathFunc());
                step = 2;
                image = reader.AcquireNextImage();
                step = 3;
                var buffer = image.GetPlanes()[0].Buffer;
                step = 4;
                var bytes = new byte[buffer.Remaining()];
                step = 5;
                buffer.Get(bytes);
                step = 6;
                using (var output = new Java.IO.FileOutputStream(file))
                {
                    try
                    {
                        step = 7;
                        output.Write(bytes);
                    }
                    catch (IOException e)
                    {
                        step = 8;
                        MobileAlertManager.Alert(e, "GarmeroPictureCameraImageAvailableListener.OnImageAvailable", MobileAlertManager.ValidateParameters(reader, mFilePathFunc, step, file, file?.AbsolutePath));
                    }
                    finally
                    {
                        step = 9;
                        image.Close();
                        step = 10;
                        // If OnFileReady is unset this call throws, and the outer catch reports it
                        // with step 10.
                        OnFileReady(file);
                        step = 11;
                    }
                }
            }
            catch (System.Exception e)
            {
                MobileAlertManager.Alert(e, "GarmeroPictureCameraImageAvailableListener.OnImageAvailable", MobileAlertManager.ValidateParameters(reader, mFilePathFunc, step));
            }
        }
    }
}
