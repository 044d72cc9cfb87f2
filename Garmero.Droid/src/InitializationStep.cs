/*
 * Three startup steps; SPLASH_SCREEN is value 0 and so the default.
 */
namespace Garmero.Droid
{
    public enum InitializationStep
    {
        SPLASH_SCREEN,
        REGISTER_PASSWORD,
        AUTHENTICATION
    }
}
