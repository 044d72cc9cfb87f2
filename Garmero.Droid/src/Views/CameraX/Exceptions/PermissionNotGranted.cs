/*
 * Exception with no message, passed to OnCameraClosed when camera permission turns out to be
 * revoked.
 */
using System;

namespace Garmero.Droid.Views.CameraX.Exceptions
{
    public class PermissionNotGranted : Exception
    {
    }
}
