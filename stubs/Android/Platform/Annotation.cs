// Stands in for Mono.Android's Android.Annotation: the TargetApi attribute, which only carries
// its value.
using System;

namespace Android.Annotation
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class TargetApiAttribute : Attribute
    {
        public TargetApiAttribute() { }

        public int Value { get; set; }
    }
}
