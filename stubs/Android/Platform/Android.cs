// Stands in for Mono.Android's namespace Android: the Manifest permission names and the
// framework's Resource ids (android.R) the app reads.
namespace Android
{
    public sealed partial class Manifest
    {
        public sealed partial class Permission
        {
            public const string Camera = "android.permission.CAMERA";
            public const string ReadPhoneState = "android.permission.READ_PHONE_STATE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }

    public sealed partial class Resource
    {
        public sealed partial class Animation
        {
            public const int AccelerateDecelerateInterpolator = 0x010a0004;
            public const int LinearInterpolator = 0x010a0006;
        }

        public sealed partial class Attribute
        {
            public const int LineSpacingExtra = 0x01010217;
            public const int SelectableItemBackground = 0x0101030e;
            public const int StatePressed = 0x010100a7;
        }

        public sealed partial class Color
        {
            public const int Transparent = 0x0106000d;
        }

        public sealed partial class Id
        {
            public const int Content = 0x01020002;
            public const int Home = 0x0102002c;
            public const int Progress = 0x0102000d;
        }
    }
}
