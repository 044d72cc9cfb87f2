/*
 * Declares integer IDs for XML resources as constants on a partial Resource class, alongside a
 * Styleable part with only a private constructor. The static constructor of Xml calls
 * ResourceIdManager.UpdateIdValues when the class is initialized, and private constructors keep
 * either class from being instantiated elsewhere.
 */
namespace Garmero.Droid
{
    public partial class Resource
    {
        public partial class Styleable
        {
            Styleable() { }
        }

        public partial class Xml
        {
            public const int image_share_filepaths = 2132082688;
            public const int network_security_config = 2132082689;
            public const int provider_paths = 2132082690;
            public const int remote_config_defaults = 2132082691;
            public const int standalone_badge = 2132082692;
            public const int standalone_badge_gravity_bottom_end = 2132082693;
            public const int standalone_badge_gravity_bottom_start = 2132082694;
            public const int standalone_badge_gravity_top_start = 2132082695;
            public const int standalone_badge_offset = 2132082696;
            public const int xamarin_essentials_fileprovider_file_paths = 2132082697;

            static Xml()
            {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            Xml() { }
        }
    }
}
