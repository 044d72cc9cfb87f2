
/*
 * Treats every MFA type as supported except UNKNOWN.
 */
namespace Garmero.Core;

public class MfaService
{
    public static bool IsMfaTypeSupported(MfaType mfaType)
    {
        // The discard arm makes any other enum value, including ones added later, count as
        // supported.
        return mfaType switch
        {
            MfaType.UNKNOWN => false,
            _ => true
        };
    }
}
