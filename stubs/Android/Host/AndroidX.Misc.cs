// Stands in for AndroidX.Interpolator and Android.Views.Accessibility (the app only imports the
// latter).
namespace AndroidX.Interpolator.View.Animation
{
    /// <summary>Ease-in-out curve (cubic smoothstep); animations end at once on the plain screen anyway.</summary>
    public class FastOutSlowInInterpolator : Android.Views.Animations.BaseInterpolator
    {
        public override float GetInterpolation(float input)
        {
            return input * input * (3f - 2f * input);
        }
    }
}

namespace Android.Views.Accessibility
{
    /// <summary>The app only imports this namespace: no accessibility services run.</summary>
    public class AccessibilityManager : Java.Lang.Object
    {
        public bool IsEnabled => false;

        public bool IsTouchExplorationEnabled => false;
    }
}
