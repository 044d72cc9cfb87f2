#pragma warning disable 1591

namespace Garmero.Droid {
	
	
	public partial class Resource {
		
		/// <summary>
		///  Created by aapt resource tool for fallback support
		/// </summary>
		public partial class Id {
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		/// <summary>
		///  Created by aapt resource tool for fallback support
		/// </summary>
		public partial class Integer {
			
			// aapt resource value: 0x7f0b0000
			public const int abc_config_activityDefaultDur = 2131427328;
			
			// aapt resource value: 0x7f0b0001
			public const int abc_config_activityShortDur = 2131427329;
			
			// aapt resource value: 0x7f0b0002
			public const int app_bar_elevation_anim_duration = 2131427330;
			
			// aapt resource value: 0x7f0b0003
			public const int bottom_sheet_slide_duration = 2131427331;
			
			// aapt resource value: 0x7f0b0004
			public const int cancel_button_image_alpha = 2131427332;
			
			// aapt resource value: 0x7f0b0005
			public const int config_tooltipAnimTime = 2131427333;
			
			// aapt resource value: 0x7f0b0006
			public const int design_snackbar_text_max_lines = 2131427334;
			
			// aapt resource value: 0x7f0b0007
			public const int design_tab_indicator_anim_duration_ms = 2131427335;
			
			// aapt resource value: 0x7f0b0008
			public const int google_play_services_version = 2131427336;
			
			// aapt resource value: 0x7f0b0009
			public const int hide_password_duration = 2131427337;
			
			// aapt resource value: 0x7f0b000a
			public const int intercom_card_slide_in_time = 2131427338;
			
			// aapt resource value: 0x7f0b000b
			public const int intercom_composer_expanded_column_count = 2131427339;
			
			// aapt resource value: 0x7f0b000c
			public const int intercom_composer_slide_up_time = 2131427340;
			
			// aapt resource value: 0x7f0b000d
			public const int intercom_conversation_slide_in_delay = 2131427341;
			
			// aapt resource value: 0x7f0b000e
			public const int intercom_conversation_slide_in_time = 2131427342;
			
			// aapt resource value: 0x7f0b000f
			public const int intercom_header_slide_in_time = 2131427343;
			
			// aapt resource value: 0x7f0b0010
			public const int intercom_max_composer_lines = 2131427344;
			
			// aapt resource value: 0x7f0b0011
			public const int intercom_profile_offset_px = 2131427345;
			
			// aapt resource value: 0x7f0b0012
			public const int intercom_profile_slide_in_time = 2131427346;
			
			// aapt resource value: 0x7f0b0013
			public const int mtrl_badge_max_character_count = 2131427347;
			
			// aapt resource value: 0x7f0b0014
			public const int mtrl_btn_anim_delay_ms = 2131427348;
			
			// aapt resource value: 0x7f0b0015
			public const int mtrl_btn_anim_duration_ms = 2131427349;
			
			// aapt resource value: 0x7f0b0016
			public const int mtrl_calendar_header_orientation = 2131427350;
			
			// aapt resource value: 0x7f0b0017
			public const int mtrl_calendar_selection_text_lines = 2131427351;
			
			// aapt resource value: 0x7f0b0018
			public const int mtrl_calendar_year_selector_span = 2131427352;
			
			// aapt resource value: 0x7f0b0019
			public const int mtrl_card_anim_delay_ms = 2131427353;
			
			// aapt resource value: 0x7f0b001a
			public const int mtrl_card_anim_duration_ms = 2131427354;
			
			// aapt resource value: 0x7f0b001b
			public const int mtrl_chip_anim_duration = 2131427355;
			
			// aapt resource value: 0x7f0b001c
			public const int mtrl_tab_indicator_anim_duration_ms = 2131427356;
			
			// aapt resource value: 0x7f0b001d
			public const int show_password_duration = 2131427357;
			
			// aapt resource value: 0x7f0b001e
			public const int status_bar_notification_info_maxnum = 2131427358;
			
			static Integer() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
		
		/// <summary>
		///  Created by aapt resource tool for fallback support
		/// </summary>
		public partial class Interpolator {
			
			// aapt resource value: 0x7f0c0000
			public const int btn_checkbox_checked_mtrl_animation_interpolator_0 = 2131492864;
			
			// aapt resource value: 0x7f0c0001
			public const int btn_checkbox_checked_mtrl_animation_interpolator_1 = 2131492865;
			
			// aapt resource value: 0x7f0c0002
			public const int btn_checkbox_unchecked_mtrl_animation_interpolator_0 = 2131492866;
			
			// aapt resource value: 0x7f0c0003
			public const int btn_checkbox_unchecked_mtrl_animation_interpolator_1 = 2131492867;
			
			// aapt resource value: 0x7f0c0004
			public const int btn_radio_to_off_mtrl_animation_interpolator_0 = 2131492868;
			
			// aapt resource value: 0x7f0c0005
			public const int btn_radio_to_on_mtrl_animation_interpolator_0 = 2131492869;
			
			// aapt resource value: 0x7f0c0006
			public const int fast_out_slow_in = 2131492870;
			
			// aapt resource value: 0x7f0c0007
			public const int mtrl_fast_out_linear_in = 2131492871;
			
			// aapt resource value: 0x7f0c0008
			public const int mtrl_fast_out_slow_in = 2131492872;
			
			// aapt resource value: 0x7f0c0009
			public const int mtrl_linear = 2131492873;
			
			// aapt resource value: 0x7f0c000a
			public const int mtrl_linear_out_slow_in = 2131492874;
			
			static Interpolator() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Interpolator() {
			}
		}
	}
}
#pragma warning restore 1591
