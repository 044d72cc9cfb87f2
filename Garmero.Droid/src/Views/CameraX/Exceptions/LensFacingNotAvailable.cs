/*
 * Exception with a message, thrown by CameraViewFragment when the device reports no lens facing.
 */
using Java.Lang;

namespace Garmero.Droid.Views.CameraX.Exceptions
{
    public class LensFacingNotAvailable : System.Exception
    {
        public LensFacingNotAvailable(string message) : base(message)
        {

        }
    }
}
