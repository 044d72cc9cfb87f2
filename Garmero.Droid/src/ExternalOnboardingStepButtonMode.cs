/*
 * Button layouts for an onboarding step: none, one, or two set horizontally or vertically.
 */
namespace Garmero.Droid
{    
    public enum ExternalOnboardingStepButtonMode
    {
        NONE,
        TWO_HORIZONTAL,
        TWO_VERTICAL,
        ONE
    }
}
