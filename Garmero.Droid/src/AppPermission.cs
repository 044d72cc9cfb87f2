/*
 * Names six device permissions, with implicit values counting from zero.
 */
namespace Garmero.Droid
{
    public enum AppPermission
    {
        CAMERA,
        WRITE_EXTERNAL_STORAGE,
        READ_PHONE_STATE,
        READ_CONTACTS,
        ACCESS_FINE_LOCATION,
        RECORD_AUDIO
    }
}
