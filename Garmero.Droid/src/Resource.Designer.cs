#pragma warning disable 1591

namespace Garmero.Droid {
    
    
    public partial class Resource {

        public partial class Drawable {
            
            public const int abc_ab_share_pack_mtrl_alpha = 2131230731;
            
            public const int abc_action_bar_item_background_material = 2131230732;
            
            public const int abc_btn_borderless_material = 2131230733;
            
            public const int abc_btn_check_material = 2131230734;
            
            public const int abc_btn_check_material_anim = 2131230735;
            
            public const int abc_btn_check_to_on_mtrl_000 = 2131230736;
            
            public const int abc_btn_check_to_on_mtrl_015 = 2131230737;
            
            public const int abc_btn_colored_material = 2131230738;
            
            public const int abc_btn_default_mtrl_shape = 2131230739;
            
            public const int abc_btn_radio_material = 2131230740;
            
            public const int abc_btn_radio_material_anim = 2131230741;
            
            public const int abc_btn_radio_to_on_mtrl_000 = 2131230742;
            
            public const int abc_btn_radio_to_on_mtrl_015 = 2131230743;
            
            public const int abc_btn_switch_to_on_mtrl_00001 = 2131230744;
            
            public const int abc_btn_switch_to_on_mtrl_00012 = 2131230745;
            
            public const int abc_cab_background_internal_bg = 2131230746;
            
            public const int abc_cab_background_top_material = 2131230747;
            
            public const int abc_cab_background_top_mtrl_alpha = 2131230748;
            
            public const int abc_control_background_material = 2131230749;
            
            public const int abc_dialog_material_background = 2131230750;
            
            public const int abc_edit_text_material = 2131230751;
            
            public const int abc_ic_ab_back_material = 2131230752;
            
            public const int abc_ic_arrow_drop_right_black_24dp = 2131230753;
            
            public const int abc_ic_clear_material = 2131230754;
            
            public const int abc_ic_commit_search_api_mtrl_alpha = 2131230755;
            
            public const int abc_ic_go_search_api_material = 2131230756;
            
            public const int abc_ic_menu_copy_mtrl_am_alpha = 2131230757;
            
            public const int abc_ic_menu_cut_mtrl_alpha = 2131230758;
            
            public const int abc_ic_menu_overflow_material = 2131230759;
            
            public const int abc_ic_menu_paste_mtrl_am_alpha = 2131230760;
            
            public const int abc_ic_menu_selectall_mtrl_alpha = 2131230761;
            
            public const int abc_ic_menu_share_mtrl_alpha = 2131230762;
            
            public const int abc_ic_search_api_material = 2131230763;
            
            public const int abc_ic_star_black_16dp = 2131230764;
            
            public const int abc_ic_star_black_36dp = 2131230765;
            
            public const int abc_ic_star_black_48dp = 2131230766;
            
            public const int abc_ic_star_half_black_16dp = 2131230767;
            
            public const int abc_ic_star_half_black_36dp = 2131230768;
            
            public const int abc_ic_star_half_black_48dp = 2131230769;
            
            public const int abc_ic_voice_search_api_material = 2131230770;
            
            public const int abc_item_background_holo_dark = 2131230771;
            
            public const int abc_item_background_holo_light = 2131230772;
            
            public const int abc_list_divider_material = 2131230773;
            
            public const int abc_list_divider_mtrl_alpha = 2131230774;
            
            public const int abc_list_focused_holo = 2131230775;
            
            public const int abc_list_longpressed_holo = 2131230776;
            
            public const int abc_list_pressed_holo_dark = 2131230777;
            
            public const int abc_list_pressed_holo_light = 2131230778;
            
            public const int abc_list_selector_background_transition_holo_dark = 2131230779;
            
            public const int abc_list_selector_background_transition_holo_light = 2131230780;
            
            public const int abc_list_selector_disabled_holo_dark = 2131230781;
            
            public const int abc_list_selector_disabled_holo_light = 2131230782;
            
            public const int abc_list_selector_holo_dark = 2131230783;
            
            public const int abc_list_selector_holo_light = 2131230784;
            
            public const int abc_menu_hardkey_panel_mtrl_mult = 2131230785;
            
            public const int abc_popup_background_mtrl_mult = 2131230786;
            
            public const int abc_ratingbar_indicator_material = 2131230787;
            
            public const int abc_ratingbar_material = 2131230788;
            
            public const int abc_ratingbar_small_material = 2131230789;
            
            public const int abc_scrubber_control_off_mtrl_alpha = 2131230790;
            
            public const int abc_scrubber_control_to_pressed_mtrl_000 = 2131230791;
            
            public const int abc_scrubber_control_to_pressed_mtrl_005 = 2131230792;
            
            public const int abc_scrubber_primary_mtrl_alpha = 2131230793;
            
            public const int abc_scrubber_track_mtrl_alpha = 2131230794;
            
            public const int abc_seekbar_thumb_material = 2131230795;
            
            public const int abc_seekbar_tick_mark_material = 2131230796;
            
            public const int abc_seekbar_track_material = 2131230797;
            
            public const int abc_spinner_mtrl_am_alpha = 2131230798;
            
            public const int abc_spinner_textfield_background_material = 2131230799;
            
            public const int abc_switch_thumb_material = 2131230800;
            
            public const int abc_switch_track_mtrl_alpha = 2131230801;
            
            public const int abc_tab_indicator_material = 2131230802;
            
            public const int abc_tab_indicator_mtrl_alpha = 2131230803;
            
            public const int abc_text_cursor_material = 2131230804;
            
            public const int abc_text_select_handle_left_mtrl_dark = 2131230805;
            
            public const int abc_text_select_handle_left_mtrl_light = 2131230806;
            
            public const int abc_text_select_handle_middle_mtrl_dark = 2131230807;
            
            public const int abc_text_select_handle_middle_mtrl_light = 2131230808;
            
            public const int abc_text_select_handle_right_mtrl_dark = 2131230809;
            
            public const int abc_text_select_handle_right_mtrl_light = 2131230810;
            
            public const int abc_textfield_activated_mtrl_alpha = 2131230811;
            
            public const int abc_textfield_default_mtrl_alpha = 2131230812;
            
            public const int abc_textfield_search_activated_mtrl_alpha = 2131230813;
            
            public const int abc_textfield_search_default_mtrl_alpha = 2131230814;
            
            public const int abc_textfield_search_material = 2131230815;
            
            public const int abc_vector_test = 2131230816;
            
            public const int garmero_card_search_view_cursor = 2131230817;
            
            public const int garmero_spinner_dropdown_background = 2131230818;
            
            public const int avd_hide_password = 2131230819;
            
            public const int avd_show_password = 2131230820;
            
            public const int backgroud_critical_action = 2131230821;
            
            public const int background_garmero_card_acesso = 2131230822;
            
            public const int background_garmero_card_elo = 2131230823;
            
            public const int background_garmero_card_elo_rounded = 2131230824;
            
            public const int background_garmero_skeleton_default = 2131230825;
            
            public const int background_garmero_snackbar = 2131230826;
            
            public const int background_garmero_spinner_dropdown_item = 2131230827;
            
            public const int background_attachment_item_rounded = 2131230828;
            
            public const int background_auto_activation = 2131230829;
            
            public const int background_balon_barcode_copy = 2131230830;
            
            public const int background_balon_barcode_copy_top = 2131230831;
            
            public const int background_bar_code_scanner = 2131230832;
            
            public const int background_barcode_reader = 2131230833;
            
            public const int background_block_edit_text = 2131230834;
            
            public const int background_blue_stroke_blue = 2131230835;
            
            public const int background_chip = 2131230836;
            
            public const int background_dashboard_garmero_card_promotion = 2131230837;
            
            public const int background_dashed_primary_rounded_four = 2131230838;
            
            public const int background_device_change_video_recorder = 2131230839;
            
            public const int background_gray_stroke = 2131230840;
            
            public const int background_main_activity = 2131230841;
            
            public const int background_material_dialog = 2131230842;
            
            public const int background_material_dialog_nos = 2131230843;
            
            public const int background_material_dialog_nos_pressed = 2131230844;
            
            public const int background_material_dialog_window = 2131230845;
            
            public const int background_payment_campaign_spinner = 2131230846;
            
            public const int background_payment_dunning_request_type_selection = 2131230847;
            
            public const int background_payment_tab = 2131230848;
            
            public const int background_progressbar = 2131230849;
            
            public const int background_promotion_value = 2131230850;
            
            public const int background_promotions = 2131230851;
            
            public const int background_ripple_white = 2131230852;
            
            public const int background_shadow_bottom = 2131230853;
            
            public const int background_transparent_stroke_black_54 = 2131230854;
            
            public const int background_transparent_stroke_blue = 2131230855;
            
            public const int background_transparent_stroke_white = 2131230856;
            
            public const int background_update_available = 2131230857;
            
            public const int background_white_bottom_radius_2dp = 2131230858;
            
            public const int background_white_corners_4dp = 2131230859;
            
            public const int background_white_corners_8dp = 2131230860;
            
            public const int background_white_roundered = 2131230861;
            
            public const int background_white_top_radius_2dp = 2131230862;
            
            public const int btn_checkbox_checked_mtrl = 2131230863;
            
            public const int btn_checkbox_checked_to_unchecked_mtrl_animation = 2131230864;
            
            public const int btn_checkbox_unchecked_mtrl = 2131230865;
            
            public const int btn_checkbox_unchecked_to_checked_mtrl_animation = 2131230866;
            
            public const int btn_radio_off_mtrl = 2131230867;
            
            public const int btn_radio_off_to_on_mtrl_animation = 2131230868;
            
            public const int btn_radio_on_mtrl = 2131230869;
            
            public const int btn_radio_on_to_off_mtrl_animation = 2131230870;
            
            public const int button_blue = 2131230871;
            
            public const int button_facebook = 2131230872;
            
            public const int button_green = 2131230873;
            
            public const int button_grey = 2131230874;
            
            public const int button_greyish = 2131230875;
            
            public const int button_material_dialog = 2131230876;
            
            public const int button_pink = 2131230877;
            
            public const int button_pink_gradient = 2131230878;
            
            public const int button_transparent_primary_stroke = 2131230879;
            
            public const int button_transparent_ripple_effect = 2131230880;
            
            public const int button_transparent_white_stroke = 2131230881;
            
            public const int button_white = 2131230882;
            
            public const int color_picker_item_mark = 2131230883;
            
            public const int com_facebook_auth_dialog_background = 2131230884;
            
            public const int com_facebook_auth_dialog_cancel_background = 2131230885;
            
            public const int com_facebook_auth_dialog_header_background = 2131230886;
            
            public const int com_facebook_button_background = 2131230887;
            
            public const int com_facebook_button_icon = 2131230888;
            
            public const int com_facebook_button_like_background = 2131230889;
            
            public const int com_facebook_button_like_icon_selected = 2131230890;
            
            public const int com_facebook_close = 2131230891;
            
            public const int com_facebook_favicon_blue = 2131230892;
            
            public const int com_facebook_profile_picture_blank_portrait = 2131230893;
            
            public const int com_facebook_profile_picture_blank_square = 2131230894;
            
            public const int com_facebook_tooltip_black_background = 2131230895;
            
            public const int com_facebook_tooltip_black_bottomnub = 2131230896;
            
            public const int com_facebook_tooltip_black_topnub = 2131230897;
            
            public const int com_facebook_tooltip_black_xout = 2131230898;
            
            public const int com_facebook_tooltip_blue_background = 2131230899;
            
            public const int com_facebook_tooltip_blue_bottomnub = 2131230900;
            
            public const int com_facebook_tooltip_blue_topnub = 2131230901;
            
            public const int com_facebook_tooltip_blue_xout = 2131230902;
            
            public const int common_full_open_on_phone = 2131230903;
            
            public const int common_google_signin_btn_icon_dark = 2131230904;
            
            public const int common_google_signin_btn_icon_dark_focused = 2131230905;
            
            public const int common_google_signin_btn_icon_dark_normal = 2131230906;
            
            public const int common_google_signin_btn_icon_dark_normal_background = 2131230907;
            
            public const int common_google_signin_btn_icon_disabled = 2131230908;
            
            public const int common_google_signin_btn_icon_light = 2131230909;
            
            public const int common_google_signin_btn_icon_light_focused = 2131230910;
            
            public const int common_google_signin_btn_icon_light_normal = 2131230911;
            
            public const int common_google_signin_btn_icon_light_normal_background = 2131230912;
            
            public const int common_google_signin_btn_text_dark = 2131230913;
            
            public const int common_google_signin_btn_text_dark_focused = 2131230914;
            
            public const int common_google_signin_btn_text_dark_normal = 2131230915;
            
            public const int common_google_signin_btn_text_dark_normal_background = 2131230916;
            
            public const int common_google_signin_btn_text_disabled = 2131230917;
            
            public const int common_google_signin_btn_text_light = 2131230918;
            
            public const int common_google_signin_btn_text_light_focused = 2131230919;
            
            public const int common_google_signin_btn_text_light_normal = 2131230920;
            
            public const int common_google_signin_btn_text_light_normal_background = 2131230921;
            
            public const int cross_edit_text_show_password_selector = 2131230922;
            
            public const int cursor_black = 2131230923;
            
            public const int cursor_white = 2131230924;
            
            public const int custom_edittext_field_default = 2131230925;
            
            public const int custom_edittext_field_default_corner = 2131230926;
            
            public const int design_bottom_navigation_item_background = 2131230927;
            
            public const int design_fab_background = 2131230928;
            
            public const int design_ic_visibility = 2131230929;
            
            public const int design_ic_visibility_off = 2131230930;
            
            public const int design_password_eye = 2131230931;
            
            public const int design_snackbar_background = 2131230932;
            
            public const int document_camera_pick_background_white = 2131230933;
            
            public const int document_camera_pick_background_yellow = 2131230934;
            
            public const int document_pick_image_button_blue = 2131230935;
            
            public const int document_pick_image_button_white = 2131230936;
            
            public const int document_video_background = 2131230937;
            
            public const int drawable_arrow = 2131230938;
            
            public const int drawable_bell = 2131230939;
            
            public const int drawable_circle = 2131230940;
            
            public const int drawable_circle_rippled = 2131230941;
            
            public const int drawable_rectangle_bordered = 2131230942;
            
            public const int drw_anticipation_arrow = 2131230943;
            
            public const int drw_car_side = 2131230944;
            
            public const int drw_card_brand_elo = 2131230945;
            
            public const int drw_check_circle = 2131230946;
            
            public const int drw_circle_dotted = 2131230947;
            
            public const int drw_home_plus = 2131230948;
            
            public const int drw_icon_account_card_details = 2131230949;
            
            public const int drw_icon_account_plus = 2131230950;
            
            public const int drw_icon_add = 2131230951;
            
            public const int drw_icon_alert = 2131230952;
            
            public const int drw_icon_alert_circle_outline = 2131230953;
            
            public const int drw_icon_all_payments = 2131230954;
            
            public const int drw_icon_anticipation = 2131230955;
            
            public const int drw_icon_anticipation_send = 2131230956;
            
            public const int drw_icon_arrow_drop_down = 2131230957;
            
            public const int drw_icon_garmero = 2131230958;
            
            public const int drw_icon_garmero_loading = 2131230959;
            
            public const int drw_icon_assignment = 2131230960;
            
            public const int drw_icon_attachment = 2131230961;
            
            public const int drw_icon_av_tiver = 2131230962;
            
            public const int drw_icon_bank = 2131230963;
            
            public const int drw_icon_barcode = 2131230964;
            
            public const int drw_icon_barcode_scan = 2131230965;
            
            public const int drw_icon_battery_alert = 2131230966;
            
            public const int drw_icon_bell = 2131230967;
            
            public const int drw_icon_books = 2131230968;
            
            public const int drw_icon_briefcase = 2131230969;
            
            public const int drw_icon_bullhorn = 2131230970;
            
            public const int drw_icon_bullhorn_outline = 2131230971;
            
            public const int drw_icon_calendar = 2131230972;
            
            public const int drw_icon_camera = 2131230973;
            
            public const int drw_icon_camera_big = 2131230974;
            
            public const int drw_icon_cancel = 2131230975;
            
            public const int drw_icon_cash = 2131230976;
            
            public const int drw_icon_cellphone = 2131230977;
            
            public const int drw_icon_cellphone_android = 2131230978;
            
            public const int drw_icon_chargeback = 2131230979;
            
            public const int drw_icon_chargenow = 2131230980;
            
            public const int drw_icon_chart_line = 2131230981;
            
            public const int drw_icon_check = 2131230982;
            
            public const int drw_icon_check_circle_outline = 2131230983;
            
            public const int drw_icon_city = 2131230984;
            
            public const int drw_icon_clipboard = 2131230985;
            
            public const int drw_icon_clock = 2131230986;
            
            public const int drw_icon_close = 2131230987;
            
            public const int drw_icon_close_circle = 2131230988;
            
            public const int drw_icon_close_stroke = 2131230989;
            
            public const int drw_icon_cloud_off = 2131230990;
            
            public const int drw_icon_content_save = 2131230991;
            
            public const int drw_icon_credit_card = 2131230992;
            
            public const int drw_icon_cross_edit_text_eye_off = 2131230993;
            
            public const int drw_icon_cross_edit_text_eye_on = 2131230994;
            
            public const int drw_icon_currency_usd = 2131230995;
            
            public const int drw_icon_currency_usd_off = 2131230996;
            
            public const int drw_icon_customer = 2131230997;
            
            public const int drw_icon_dashboard = 2131230998;
            
            public const int drw_icon_delete = 2131230999;
            
            public const int drw_icon_dolar_currency_striked = 2131231000;
            
            public const int drw_icon_download_box = 2131231001;
            
            public const int drw_icon_dunning = 2131231002;
            
            public const int drw_icon_email = 2131231003;
            
            public const int drw_icon_email_outline = 2131231004;
            
            public const int drw_icon_emoticon_smile = 2131231005;
            
            public const int drw_icon_exclamation_thick = 2131231006;
            
            public const int drw_icon_external_onboarding_cap_and_glasses = 2131231007;
            
            public const int drw_icon_external_onboarding_document = 2131231008;
            
            public const int drw_icon_external_onboarding_document_focused = 2131231009;
            
            public const int drw_icon_external_onboarding_document_plastic = 2131231010;
            
            public const int drw_icon_external_onboarding_document_star = 2131231011;
            
            public const int drw_icon_external_onboarding_fisica = 2131231012;
            
            public const int drw_icon_external_onboarding_handshake = 2131231013;
            
            public const int drw_icon_external_onboarding_juridica = 2131231014;
            
            public const int drw_icon_external_onboarding_lamp = 2131231015;
            
            public const int drw_icon_external_onboarding_pen = 2131231016;
            
            public const int drw_icon_external_onboarding_person_with_phone = 2131231017;
            
            public const int drw_icon_external_onboarding_security = 2131231018;
            
            public const int drw_icon_external_onboarding_selfie_focused = 2131231019;
            
            public const int drw_icon_external_onboarding_shopping_cart = 2131231020;
            
            public const int drw_icon_extract = 2131231021;
            
            public const int drw_icon_eye = 2131231022;
            
            public const int drw_icon_eye_hollow = 2131231023;
            
            public const int drw_icon_eye_off = 2131231024;
            
            public const int drw_icon_eye_off_hollow = 2131231025;
            
            public const int drw_icon_facebook_logo = 2131231026;
            
            public const int drw_icon_facebook_messenger = 2131231027;
            
            public const int drw_icon_file = 2131231028;
            
            public const int drw_icon_file_document = 2131231029;
            
            public const int drw_icon_file_document_box = 2131231030;
            
            public const int drw_icon_file_download = 2131231031;
            
            public const int drw_icon_file_multiple = 2131231032;
            
            public const int drw_icon_file_video = 2131231033;
            
            public const int drw_icon_file_with_magnifier = 2131231034;
            
            public const int drw_icon_file_xml = 2131231035;
            
            public const int drw_icon_filter = 2131231036;
            
            public const int drw_icon_filter_outline = 2131231037;
            
            public const int drw_icon_fingerprint = 2131231038;
            
            public const int drw_icon_folder = 2131231039;
            
            public const int drw_icon_folder_open = 2131231040;
            
            public const int drw_icon_google_logo = 2131231041;
            
            public const int drw_icon_grease_pencil = 2131231042;
            
            public const int drw_icon_heart = 2131231043;
            
            public const int drw_icon_help = 2131231044;
            
            public const int drw_icon_home = 2131231045;
            
            public const int drw_icon_image = 2131231046;
            
            public const int drw_icon_image_big = 2131231047;
            
            public const int drw_icon_info = 2131231048;
            
            public const int drw_icon_installment = 2131231049;
            
            public const int drw_icon_invoice = 2131231050;
            
            public const int drw_icon_key = 2131231051;
            
            public const int drw_icon_key_2 = 2131231052;
            
            public const int drw_icon_launcher_foreground = 2131231053;
            
            public const int drw_icon_link = 2131231054;
            
            public const int drw_icon_loading = 2131231055;
            
            public const int drw_icon_location_cellphone = 2131231056;
            
            public const int drw_icon_location_pin = 2131231057;
            
            public const int drw_icon_lock = 2131231058;
            
            public const int drw_icon_lock_open = 2131231059;
            
            public const int drw_icon_map_marker = 2131231060;
            
            public const int drw_icon_menu = 2131231061;
            
            public const int drw_icon_message = 2131231062;
            
            public const int drw_icon_message_processing = 2131231063;
            
            public const int drw_icon_microphone = 2131231064;
            
            public const int drw_icon_network_signal = 2131231065;
            
            public const int drw_icon_padlock = 2131231066;
            
            public const int drw_icon_paste = 2131231067;
            
            public const int drw_icon_pdf = 2131231068;
            
            public const int drw_icon_pencil = 2131231069;
            
            public const int drw_icon_phone = 2131231070;
            
            public const int drw_icon_phone_contacts = 2131231071;
            
            public const int drw_icon_pix = 2131231072;
            
            public const int drw_icon_postal_service = 2131231073;
            
            public const int drw_icon_power = 2131231074;
            
            public const int drw_icon_radio_button_checked = 2131231075;
            
            public const int drw_icon_radio_button_unchecked = 2131231076;
            
            public const int drw_icon_receipt = 2131231077;
            
            public const int drw_icon_redo = 2131231078;
            
            public const int drw_icon_refresh = 2131231079;
            
            public const int drw_icon_replay = 2131231080;
            
            public const int drw_icon_school = 2131231081;
            
            public const int drw_icon_search = 2131231082;
            
            public const int drw_icon_segundavia = 2131231083;
            
            public const int drw_icon_selfie = 2131231084;
            
            public const int drw_icon_send = 2131231085;
            
            public const int drw_icon_settings = 2131231086;
            
            public const int drw_icon_share = 2131231087;
            
            public const int drw_icon_shield_lock = 2131231088;
            
            public const int drw_icon_signature = 2131231089;
            
            public const int drw_icon_star_off = 2131231090;
            
            public const int drw_icon_star_on = 2131231091;
            
            public const int drw_icon_sync = 2131231092;
            
            public const int drw_icon_three_dots_vertical = 2131231093;
            
            public const int drw_icon_transfer = 2131231094;
            
            public const int drw_icon_truck = 2131231095;
            
            public const int drw_icon_undo = 2131231096;
            
            public const int drw_icon_up = 2131231097;
            
            public const int drw_icon_upload = 2131231098;
            
            public const int drw_icon_video_camera = 2131231099;
            
            public const int drw_icon_wallet = 2131231100;
            
            public const int drw_icon_whatsapp = 2131231101;
            
            public const int drw_icon_work = 2131231102;
            
            public const int drw_img_arrow_right = 2131231103;
            
            public const int drw_img_arrow_up = 2131231104;
            
            public const int drw_img_garmero_card_back = 2131231105;
            
            public const int drw_img_garmero_card_brand = 2131231106;
            
            public const int drw_img_garmero_card_circle = 2131231107;
            
            public const int drw_img_bank = 2131231108;
            
            public const int drw_img_bank_account_info_introduction = 2131231109;
            
            public const int drw_img_briefcase = 2131231110;
            
            public const int drw_img_cellphone_cash_transaction = 2131231111;
            
            public const int drw_img_cellphone_touch = 2131231112;
            
            public const int drw_img_check = 2131231113;
            
            public const int drw_img_check_success_rounded = 2131231114;
            
            public const int drw_img_clock_red = 2131231115;
            
            public const int drw_img_clock_speed = 2131231116;
            
            public const int drw_img_close = 2131231117;
            
            public const int drw_img_cnh_mask = 2131231118;
            
            public const int drw_img_contract = 2131231119;
            
            public const int drw_img_document_with_green_background = 2131231120;
            
            public const int drw_img_dot = 2131231121;
            
            public const int drw_img_email = 2131231122;
            
            public const int drw_img_empty_state_anticipation = 2131231123;
            
            public const int drw_img_empty_state_anticipation_without_circle = 2131231124;
            
            public const int drw_img_error_rounded = 2131231125;
            
            public const int drw_img_external_onboarding_account_approved = 2131231126;
            
            public const int drw_img_external_onboarding_account_in_analysis = 2131231127;
            
            public const int drw_img_external_onboarding_check = 2131231128;
            
            public const int drw_img_external_onboarding_doc_circle = 2131231129;
            
            public const int drw_img_external_onboarding_phone_activation_circle = 2131231130;
            
            public const int drw_img_external_onboarding_selfie_mask = 2131231131;
            
            public const int drw_img_external_onboarding_warning = 2131231132;
            
            public const int drw_img_farewall_background = 2131231133;
            
            public const int drw_img_file_search = 2131231134;
            
            public const int drw_img_handshake = 2131231135;
            
            public const int drw_img_happy = 2131231136;
            
            public const int drw_img_holding_key = 2131231137;
            
            public const int drw_img_home_anticipation = 2131231138;
            
            public const int drw_img_home_garmero_card = 2131231139;
            
            public const int drw_img_home_referral_like = 2131231140;
            
            public const int drw_img_internal_onboarding_approved = 2131231141;
            
            public const int drw_img_internal_onboarding_auto_activation = 2131231142;
            
            public const int drw_img_internal_onboarding_bank = 2131231143;
            
            public const int drw_img_internal_onboarding_commercial = 2131231144;
            
            public const int drw_img_internal_onboarding_create_payment = 2131231145;
            
            public const int drw_img_internal_onboarding_document = 2131231146;
            
            public const int drw_img_internal_onboarding_done = 2131231147;
            
            public const int drw_img_internal_onboarding_rejected = 2131231148;
            
            public const int drw_img_internal_onboarding_warning = 2131231149;
            
            public const int drw_img_key = 2131231150;
            
            public const int drw_img_key_exchange = 2131231151;
            
            public const int drw_img_lamp = 2131231152;
            
            public const int drw_img_like = 2131231153;
            
            public const int drw_img_locked_phone = 2131231154;
            
            public const int drw_img_office_employee = 2131231155;
            
            public const int drw_img_outlined_info = 2131231156;
            
            public const int drw_img_padlock_locked = 2131231157;
            
            public const int drw_img_padlock_unlocked = 2131231158;
            
            public const int drw_img_payment_dunning_icon = 2131231159;
            
            public const int drw_img_phone_with_balloon = 2131231160;
            
            public const int drw_img_pix_logo = 2131231161;
            
            public const int drw_img_qr_code_phone = 2131231162;
            
            public const int drw_img_radio_selected = 2131231163;
            
            public const int drw_img_rg_back = 2131231164;
            
            public const int drw_img_rg_back_mask = 2131231165;
            
            public const int drw_img_rg_front = 2131231166;
            
            public const int drw_img_rg_front_mask = 2131231167;
            
            public const int drw_img_sad_face = 2131231168;
            
            public const int drw_img_stroke = 2131231169;
            
            public const int drw_img_time_calendar = 2131231170;
            
            public const int drw_img_token_app_phone_with_padlock = 2131231171;
            
            public const int drw_img_trash = 2131231172;
            
            public const int drw_img_trash_gray = 2131231173;
            
            public const int drw_img_video_recording_guide_start = 2131231174;
            
            public const int drw_img_video_recording_guide_step_one = 2131231175;
            
            public const int drw_img_video_recording_guide_step_three = 2131231176;
            
            public const int drw_img_video_recording_guide_step_two = 2131231177;
            
            public const int drw_img_warning = 2131231178;
            
            public const int drw_launcher_background = 2131231179;
            
            public const int drw_logo_garmero = 2131231180;
            
            public const int drw_triangle_top_right_warning = 2131231181;
            
            public const int external_onboarding_background_block_edit_text = 2131231182;
            
            public const int fab_add = 2131231183;
            
            public const int filter_options_scroll_shadow = 2131231184;
            
            public const int fingerprint_dialog_error = 2131231185;
            
            public const int fingerprint_dialog_fp_icon = 2131231186;
            
            public const int flag_amex = 2131231187;
            
            public const int flag_diners = 2131231188;
            
            public const int flag_discover = 2131231189;
            
            public const int flag_elo = 2131231190;
            
            public const int flag_hipercard = 2131231191;
            
            public const int flag_mastercard = 2131231192;
            
            public const int flag_visa = 2131231193;
            
            public const int googleg_disabled_color_18 = 2131231194;
            
            public const int googleg_standard_color_18 = 2131231195;
            
            public const int ic_account_card_details = 2131231196;
            
            public const int ic_account_plus = 2131231197;
            
            public const int ic_add = 2131231198;
            
            public const int ic_alert = 2131231199;
            
            public const int ic_alert_circle_outline = 2131231200;
            
            public const int ic_all_payments = 2131231201;
            
            public const int ic_anticipation = 2131231202;
            
            public const int ic_anticipation_send = 2131231203;
            
            public const int ic_arrow_drop_down = 2131231204;
            
            public const int ic_garmero = 2131231205;
            
            public const int ic_garmero_mini = 2131231206;
            
            public const int ic_garmero_round = 2131231207;
            
            public const int ic_assignment = 2131231208;
            
            public const int ic_attachment = 2131231209;
            
            public const int ic_av_timer = 2131231210;
            
            public const int ic_bank = 2131231211;
            
            public const int ic_barcode = 2131231212;
            
            public const int ic_barcode_scan = 2131231213;
            
            public const int ic_battery_alert = 2131231214;
            
            public const int ic_bell = 2131231215;
            
            public const int ic_briefcase = 2131231216;
            
            public const int ic_bullhorn = 2131231217;
            
            public const int ic_bullhorn_outline = 2131231218;
            
            public const int ic_calendar = 2131231219;
            
            public const int ic_camera = 2131231220;
            
            public const int ic_camera_big = 2131231221;
            
            public const int ic_cancel = 2131231222;
            
            public const int ic_car_side = 2131231223;
            
            public const int ic_card_brand_elo = 2131231224;
            
            public const int ic_cash = 2131231225;
            
            public const int ic_cellphone = 2131231226;
            
            public const int ic_cellphone_android = 2131231227;
            
            public const int ic_chargeback = 2131231228;
            
            public const int ic_chargenow = 2131231229;
            
            public const int ic_chart_line = 2131231230;
            
            public const int ic_check = 2131231231;
            
            public const int ic_check_circle = 2131231232;
            
            public const int ic_check_circle_outline = 2131231233;
            
            public const int ic_city = 2131231234;
            
            public const int ic_clipboard = 2131231235;
            
            public const int ic_clock = 2131231236;
            
            public const int ic_clock_black_24dp = 2131231237;
            
            public const int ic_close = 2131231238;
            
            public const int ic_close_stroke = 2131231239;
            
            public const int ic_cloud_off = 2131231240;
            
            public const int ic_credit_card = 2131231241;
            
            public const int ic_cross_edit_text_eye_off = 2131231242;
            
            public const int ic_cross_edit_text_eye_on = 2131231243;
            
            public const int ic_currency_usd = 2131231244;
            
            public const int ic_currency_usd_off = 2131231245;
            
            public const int ic_customer = 2131231246;
            
            public const int ic_dashboard = 2131231247;
            
            public const int ic_delete = 2131231248;
            
            public const int ic_dolar_currency_striked = 2131231249;
            
            public const int ic_dunning = 2131231250;
            
            public const int ic_email = 2131231251;
            
            public const int ic_email_outline = 2131231252;
            
            public const int ic_emoticon_smile = 2131231253;
            
            public const int ic_exclamation_thick = 2131231254;
            
            public const int ic_external_onboarding_document = 2131231255;
            
            public const int ic_external_onboarding_fisica = 2131231256;
            
            public const int ic_external_onboarding_handshake = 2131231257;
            
            public const int ic_external_onboarding_juridica = 2131231258;
            
            public const int ic_external_onboarding_security = 2131231259;
            
            public const int ic_extract = 2131231260;
            
            public const int ic_eye = 2131231261;
            
            public const int ic_eye_off = 2131231262;
            
            public const int ic_facebook_logo = 2131231263;
            
            public const int ic_file = 2131231264;
            
            public const int ic_file_document = 2131231265;
            
            public const int ic_file_document_box = 2131231266;
            
            public const int ic_file_download = 2131231267;
            
            public const int ic_file_multiple = 2131231268;
            
            public const int ic_file_video = 2131231269;
            
            public const int ic_file_xml = 2131231270;
            
            public const int ic_filter = 2131231271;
            
            public const int ic_filter_outline = 2131231272;
            
            public const int ic_folder = 2131231273;
            
            public const int ic_folder_open = 2131231274;
            
            public const int ic_google_logo = 2131231275;
            
            public const int ic_grease_pencil = 2131231276;
            
            public const int ic_heart = 2131231277;
            
            public const int ic_help = 2131231278;
            
            public const int ic_home = 2131231279;
            
            public const int ic_home_plus = 2131231280;
            
            public const int ic_image = 2131231281;
            
            public const int ic_image_big = 2131231282;
            
            public const int ic_info = 2131231283;
            
            public const int ic_installment = 2131231284;
            
            public const int ic_invoice = 2131231285;
            
            public const int ic_keyboard_black_24dp = 2131231286;
            
            public const int ic_library_books = 2131231287;
            
            public const int ic_link = 2131231288;
            
            public const int ic_loading = 2131231289;
            
            public const int ic_location_cellphone = 2131231290;
            
            public const int ic_location_pin = 2131231291;
            
            public const int ic_lock = 2131231292;
            
            public const int ic_lock_open = 2131231293;
            
            public const int ic_logout = 2131231294;
            
            public const int ic_map_marker = 2131231295;
            
            public const int ic_menu = 2131231296;
            
            public const int ic_message = 2131231297;
            
            public const int ic_message_processing = 2131231298;
            
            public const int ic_microphone = 2131231299;
            
            public const int ic_mtrl_checked_circle = 2131231300;
            
            public const int ic_mtrl_chip_checked_black = 2131231301;
            
            public const int ic_mtrl_chip_checked_circle = 2131231302;
            
            public const int ic_mtrl_chip_close_circle = 2131231303;
            
            public const int ic_network_signal = 2131231304;
            
            public const int ic_padlock = 2131231305;
            
            public const int ic_paste = 2131231306;
            
            public const int ic_pdf = 2131231307;
            
            public const int ic_pencil = 2131231308;
            
            public const int ic_phone = 2131231309;
            
            public const int ic_phone_contacts = 2131231310;
            
            public const int ic_pix = 2131231311;
            
            public const int ic_postal_service = 2131231312;
            
            public const int ic_radio_button_checked = 2131231313;
            
            public const int ic_radio_button_unchecked = 2131231314;
            
            public const int ic_receipt = 2131231315;
            
            public const int ic_redo = 2131231316;
            
            public const int ic_refresh = 2131231317;
            
            public const int ic_replay = 2131231318;
            
            public const int ic_school = 2131231319;
            
            public const int ic_search = 2131231320;
            
            public const int ic_segundavia = 2131231321;
            
            public const int ic_selfie = 2131231322;
            
            public const int ic_send = 2131231323;
            
            public const int ic_settings = 2131231324;
            
            public const int ic_share = 2131231325;
            
            public const int ic_signature = 2131231326;
            
            public const int ic_star_off = 2131231327;
            
            public const int ic_star_on = 2131231328;
            
            public const int ic_sync = 2131231329;
            
            public const int ic_three_dots_vertical = 2131231330;
            
            public const int ic_transfer = 2131231331;
            
            public const int ic_truck = 2131231332;
            
            public const int ic_undo = 2131231333;
            
            public const int ic_up = 2131231334;
            
            public const int ic_upload = 2131231335;
            
            public const int ic_video_camera = 2131231336;
            
            public const int ic_wallet = 2131231337;
            
            public const int ic_whatsapp = 2131231338;
            
            public const int ic_work = 2131231339;
            
            public const int icon_garmero = 2131231340;
            
            public const int icon_garmero_loading = 2131231341;
            
            public const int img_arrow_right = 2131231342;
            
            public const int img_garmero_card_back = 2131231343;
            
            public const int img_garmero_card_brand = 2131231344;
            
            public const int img_garmero_card_circle = 2131231345;
            
            public const int img_bank = 2131231346;
            
            public const int img_briefcase = 2131231347;
            
            public const int img_check = 2131231348;
            
            public const int img_close = 2131231349;
            
            public const int img_contract = 2131231350;
            
            public const int img_doc = 2131231351;
            
            public const int img_doc_star = 2131231352;
            
            public const int img_empty_state_anticipation = 2131231353;
            
            public const int img_empty_state_anticipation_without_circle = 2131231354;
            
            public const int img_external_onboarding_check = 2131231355;
            
            public const int img_external_onboarding_slider_one = 2131231356;
            
            public const int img_external_onboarding_slider_three = 2131231357;
            
            public const int img_external_onboarding_slider_two = 2131231358;
            
            public const int img_external_onboarding_warning = 2131231359;
            
            public const int img_farewall_backgroung = 2131231360;
            
            public const int img_handshake = 2131231361;
            
            public const int img_happy_bell = 2131231362;
            
            public const int img_internal_onboarding_approved = 2131231363;
            
            public const int img_internal_onboarding_auto_activation = 2131231364;
            
            public const int img_internal_onboarding_bank = 2131231365;
            
            public const int img_internal_onboarding_commercial = 2131231366;
            
            public const int img_internal_onboarding_create_payment = 2131231367;
            
            public const int img_internal_onboarding_document = 2131231368;
            
            public const int img_internal_onboarding_done = 2131231369;
            
            public const int img_internal_onboarding_rejected = 2131231370;
            
            public const int img_internal_onboarding_warning = 2131231371;
            
            public const int img_iphone = 2131231372;
            
            public const int img_lamp = 2131231373;
            
            public const int img_office_employee = 2131231374;
            
            public const int img_padlock_locked = 2131231375;
            
            public const int img_padlock_unlocked = 2131231376;
            
            public const int img_payment_dunning_icon = 2131231377;
            
            public const int img_sad_face = 2131231378;
            
            public const int img_trash = 2131231379;
            
            public const int img_triangle_top_right = 2131231380;
            
            public const int img_video_recording_guide_start = 2131231381;
            
            public const int img_video_recording_guide_step_one = 2131231382;
            
            public const int img_video_recording_guide_step_three = 2131231383;
            
            public const int img_video_recording_guide_step_two = 2131231384;
            
            public const int img_warning = 2131231385;
            
            public const int intercom_article_reaction_background = 2131231386;
            
            public const int intercom_article_title_bar_background = 2131231387;
            
            public const int intercom_article_webview_loading_state = 2131231388;
            
            public const int intercom_attribute_date = 2131231389;
            
            public const int intercom_attribute_spinner = 2131231390;
            
            public const int intercom_attribute_spinner_rotate = 2131231391;
            
            public const int intercom_attribute_submit_arrow = 2131231392;
            
            public const int intercom_attribute_submit_button_background = 2131231393;
            
            public const int intercom_attribute_submit_button_background_ripple = 2131231394;
            
            public const int intercom_attribute_verified_tick = 2131231395;
            
            public const int intercom_back = 2131231396;
            
            public const int intercom_bio = 2131231397;
            
            public const int intercom_boolean_attribute_left = 2131231398;
            
            public const int intercom_boolean_attribute_left_background_ripple = 2131231399;
            
            public const int intercom_boolean_attribute_right = 2131231400;
            
            public const int intercom_boolean_attribute_right_background_ripple = 2131231401;
            
            public const int intercom_border = 2131231402;
            
            public const int intercom_bubble_background = 2131231403;
            
            public const int intercom_bubble_background_admin_bottom = 2131231404;
            
            public const int intercom_bubble_background_admin_middle = 2131231405;
            
            public const int intercom_bubble_background_admin_top = 2131231406;
            
            public const int intercom_bubble_background_user_bottom = 2131231407;
            
            public const int intercom_bubble_background_user_middle = 2131231408;
            
            public const int intercom_bubble_background_user_top = 2131231409;
            
            public const int intercom_carousel_action_button_background = 2131231410;
            
            public const int intercom_carousel_action_button_background_ripple = 2131231411;
            
            public const int intercom_chat_bubble = 2131231412;
            
            public const int intercom_check = 2131231413;
            
            public const int intercom_circular_shadow = 2131231414;
            
            public const int intercom_close = 2131231415;
            
            public const int intercom_close_round = 2131231416;
            
            public const int intercom_compose = 2131231417;
            
            public const int intercom_composer_circular_ripple = 2131231418;
            
            public const int intercom_composer_close_icon = 2131231419;
            
            public const int intercom_composer_dark_circle = 2131231420;
            
            public const int intercom_composer_gallery_expand = 2131231421;
            
            public const int intercom_composer_ic_send = 2131231422;
            
            public const int intercom_composer_progress_wheel = 2131231423;
            
            public const int intercom_composer_send_background = 2131231424;
            
            public const int intercom_composer_send_icon = 2131231425;
            
            public const int intercom_composer_undo_icon = 2131231426;
            
            public const int intercom_composer_white_circle = 2131231427;
            
            public const int intercom_content_loading = 2131231428;
            
            public const int intercom_conversation_card_background = 2131231429;
            
            public const int intercom_conversation_card_question = 2131231430;
            
            public const int intercom_conversation_card_with_top_border = 2131231431;
            
            public const int intercom_default_avatar_icon = 2131231432;
            
            public const int intercom_dot_selected_dark = 2131231433;
            
            public const int intercom_dot_selected_light = 2131231434;
            
            public const int intercom_dot_unselected_dark = 2131231435;
            
            public const int intercom_dot_unselected_light = 2131231436;
            
            public const int intercom_empty_state_fade = 2131231437;
            
            public const int intercom_empty_tall_divider = 2131231438;
            
            public const int intercom_expand_arrow = 2131231439;
            
            public const int intercom_home_composer_background_ripple = 2131231440;
            
            public const int intercom_home_composer_button = 2131231441;
            
            public const int intercom_icn_attachment = 2131231442;
            
            public const int intercom_icn_fb = 2131231443;
            
            public const int intercom_icn_twitter = 2131231444;
            
            public const int intercom_image_load_failed = 2131231445;
            
            public const int intercom_input_gallery = 2131231446;
            
            public const int intercom_input_gif = 2131231447;
            
            public const int intercom_input_text = 2131231448;
            
            public const int intercom_is_typing_grey_dot = 2131231449;
            
            public const int intercom_launcher_icon = 2131231450;
            
            public const int intercom_link_bg = 2131231451;
            
            public const int intercom_link_shadow = 2131231452;
            
            public const int intercom_linkedin = 2131231453;
            
            public const int intercom_list_arrow_down = 2131231454;
            
            public const int intercom_list_divider = 2131231455;
            
            public const int intercom_location = 2131231456;
            
            public const int intercom_logo = 2131231457;
            
            public const int intercom_message_error = 2131231458;
            
            public const int intercom_new_conversation_send_button = 2131231459;
            
            public const int intercom_note_background = 2131231460;
            
            public const int intercom_open_help_center = 2131231461;
            
            public const int intercom_part_fade_bottom = 2131231462;
            
            public const int intercom_play_arrow = 2131231463;
            
            public const int intercom_post_gradient = 2131231464;
            
            public const int intercom_preview_pill = 2131231465;
            
            public const int intercom_progress_wheel = 2131231466;
            
            public const int intercom_push_icon = 2131231467;
            
            public const int intercom_quick_reply_background = 2131231468;
            
            public const int intercom_quick_reply_button_background = 2131231469;
            
            public const int intercom_role = 2131231470;
            
            public const int intercom_rounded_image_preview = 2131231471;
            
            public const int intercom_rounded_rect = 2131231472;
            
            public const int intercom_rounded_toast = 2131231473;
            
            public const int intercom_search_icon = 2131231474;
            
            public const int intercom_search_rect = 2131231475;
            
            public const int intercom_shadow = 2131231476;
            
            public const int intercom_snooze = 2131231477;
            
            public const int intercom_solid_circle = 2131231478;
            
            public const int intercom_spinner = 2131231479;
            
            public const int intercom_square_image_preview = 2131231480;
            
            public const int intercom_tab_dot_selector_dark = 2131231481;
            
            public const int intercom_tab_dot_selector_light = 2131231482;
            
            public const int intercom_text_attribute_input_background = 2131231483;
            
            public const int intercom_top_shadow = 2131231484;
            
            public const int intercom_transparent_dark_circle = 2131231485;
            
            public const int intercom_twitter = 2131231486;
            
            public const int intercom_unread_dot = 2131231487;
            
            public const int intercom_video_thumbnail_fallback = 2131231488;
            
            public const int intercom_warning = 2131231489;
            
            public const int intercom_warning_round = 2131231490;
            
            public const int intercom_white_cursor = 2131231491;
            
            public const int loadingImage = 2131231492;
            
            public const int logo_garmero_white = 2131231493;
            
            public const int material_cursor_drawable = 2131231494;
            
            public const int material_ic_calendar_black_24dp = 2131231495;
            
            public const int material_ic_clear_black_24dp = 2131231496;
            
            public const int material_ic_edit_black_24dp = 2131231497;
            
            public const int material_ic_keyboard_arrow_left_black_24dp = 2131231498;
            
            public const int material_ic_keyboard_arrow_next_black_24dp = 2131231499;
            
            public const int material_ic_keyboard_arrow_previous_black_24dp = 2131231500;
            
            public const int material_ic_keyboard_arrow_right_black_24dp = 2131231501;
            
            public const int material_ic_menu_arrow_down_black_24dp = 2131231502;
            
            public const int material_ic_menu_arrow_up_black_24dp = 2131231503;
            
            public const int mdtp_done_background_color = 2131231504;
            
            public const int mdtp_done_background_color_dark = 2131231505;
            
            public const int mdtp_material_button_background = 2131231506;
            
            public const int mdtp_material_button_selected = 2131231507;
            
            public const int mtrl_dialog_background = 2131231508;
            
            public const int mtrl_dropdown_arrow = 2131231509;
            
            public const int mtrl_ic_arrow_drop_down = 2131231510;
            
            public const int mtrl_ic_arrow_drop_up = 2131231511;
            
            public const int mtrl_ic_cancel = 2131231512;
            
            public const int mtrl_ic_error = 2131231513;
            
            public const int mtrl_popupmenu_background = 2131231514;
            
            public const int mtrl_popupmenu_background_dark = 2131231515;
            
            public const int mtrl_tabs_default_indicator = 2131231516;
            
            public const int navigation_empty_icon = 2131231517;
            
            public const int net_promoter_score_background_viva = 2131231518;
            
            public const int net_promoter_score_dialog_first_background = 2131231519;
            
            public const int net_promoter_score_scroll_shadow = 2131231520;
            
            public const int notification_action_background = 2131231521;
            
            public const int notification_bg = 2131231522;
            
            public const int notification_bg_low = 2131231523;
            
            public const int notification_bg_low_normal = 2131231524;
            
            public const int notification_bg_low_pressed = 2131231525;
            
            public const int notification_bg_normal = 2131231526;
            
            public const int notification_bg_normal_pressed = 2131231527;
            
            public const int notification_icon_background = 2131231528;
            
            public const int notification_template_icon_bg = 2131231529;
            
            public const int notification_template_icon_low_bg = 2131231530;
            
            public const int notification_tile_bg = 2131231531;
            
            public const int notify_panel_notification_icon_bg = 2131231532;
            
            public const int payment_document_upload_progress = 2131231533;
            
            public const int permission_dialog_background = 2131231534;
            
            public const int phone_activation = 2131231535;
            
            public const int rg_back = 2131231536;
            
            public const int rg_front = 2131231537;
            
            public const int shape_blue = 2131231538;
            
            public const int shape_facebook = 2131231539;
            
            public const int shape_green = 2131231540;
            
            public const int shape_greyish = 2131231541;
            
            public const int shape_pink = 2131231542;
            
            public const int shape_pink_gradient = 2131231543;
            
            public const int shape_transparent_oval = 2131231544;
            
            public const int shape_white = 2131231545;
            
            public const int shape_white_ripple = 2131231546;
            
            public const int sms = 2131231547;
            
            public const int splash_screen = 2131231548;
            
            public const int test_custom_background = 2131231549;
            
            public const int tooltip_frame_dark = 2131231550;
            
            public const int tooltip_frame_light = 2131231551;
        }
    }
}
#pragma warning restore 1591
