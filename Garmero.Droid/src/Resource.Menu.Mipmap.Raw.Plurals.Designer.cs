#pragma warning disable 1591

namespace Garmero.Droid {
    
    
    /// <summary>
    ///  Helper class that holds all resources for referencing from code.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
    public partial class Resource {
        
        public partial class Layout {
            static Layout() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Layout() {
            }
        }
        
        public partial class Menu {
            
            // aapt resource value: 0x7f0e0000
            public const int action_delete = 2131623936;
            
            // aapt resource value: 0x7f0e0001
            public const int action_filter = 2131623937;
            
            // aapt resource value: 0x7f0e0002
            public const int action_save = 2131623938;
            
            // aapt resource value: 0x7f0e0003
            public const int action_search = 2131623939;
            
            // aapt resource value: 0x7f0e0004
            public const int menu_campaign = 2131623940;
            
            // aapt resource value: 0x7f0e0005
            public const int menu_items = 2131623941;
            
            // aapt resource value: 0x7f0e0006
            public const int menu_transfer_detail = 2131623942;
            
            static Menu() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Menu() {
            }
        }
        
        public partial class Mipmap {
            
            // aapt resource value: 0x7f0f0000
            public const int ic_launcher = 2131689472;
            
            // aapt resource value: 0x7f0f0001
            public const int ic_launcher_round = 2131689473;
            
            static Mipmap() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Mipmap() {
            }
        }
        
        public class Raw {
            
            // aapt resource value: 0x7f110000
            public const int intercom_area_codes = 2131820544;
            
            // aapt resource value: 0x7f110001
            public const int intercom_failed = 2131820545;
            
            // aapt resource value: 0x7f110002
            public const int intercom_operator = 2131820546;
            
            // aapt resource value: 0x7f110003
            public const int intercom_received = 2131820547;
            
            // aapt resource value: 0x7f110004
            public const int intercom_sent = 2131820548;
            
            static Raw() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Raw() {
            }
        }
        
        public class Plurals {
            
            // aapt resource value: 0x7f100000
            public const int mtrl_badge_content_description = 2131755008;
            
            static Plurals() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Plurals() {
            }
        }
    }
}
#pragma warning restore 1591
