#pragma warning disable 1591

namespace Garmero.Droid {
	
	
	public partial class Resource {
		
		public partial class String {
			
			public const int abc_action_bar_home_description = 2131886183;
			
			public const int abc_action_bar_up_description = 2131886184;
			
			public const int abc_action_menu_overflow_description = 2131886185;
			
			public const int abc_action_mode_done = 2131886186;
			
			public const int abc_activitychooserview_choose_application = 2131886188;
			
			public const int abc_activity_chooser_view_see_all = 2131886187;
			
			public const int abc_capital_off = 2131886189;
			
			public const int abc_capital_on = 2131886190;
			
			public const int abc_menu_alt_shortcut_label = 2131886191;
			
			public const int abc_menu_ctrl_shortcut_label = 2131886192;
			
			public const int abc_menu_delete_shortcut_label = 2131886193;
			
			public const int abc_menu_enter_shortcut_label = 2131886194;
			
			public const int abc_menu_function_shortcut_label = 2131886195;
			
			public const int abc_menu_meta_shortcut_label = 2131886196;
			
			public const int abc_menu_shift_shortcut_label = 2131886197;
			
			public const int abc_menu_space_shortcut_label = 2131886198;
			
			public const int abc_menu_sym_shortcut_label = 2131886199;
			
			public const int abc_prepend_shortcut_label = 2131886200;
			
			public const int abc_searchview_description_clear = 2131886202;
			
			public const int abc_searchview_description_query = 2131886203;
			
			public const int abc_searchview_description_search = 2131886204;
			
			public const int abc_searchview_description_submit = 2131886205;
			
			public const int abc_searchview_description_voice = 2131886206;
			
			public const int abc_search_hint = 2131886201;
			
			public const int abc_shareactionprovider_share_with = 2131886207;
			
			public const int abc_shareactionprovider_share_with_application = 2131886208;
			
			public const int abc_toolbar_collapse_description = 2131886209;
			
			public const int accepted_flag = 2131886210;
			
			public const int accession = 2131886211;
			
			public const int account = 2131886212;
			
			public const int account_auto_activation_description = 2131886213;
			
			public const int account_disabled_message = 2131886214;
			
			public const int account_disabled_message_wizard = 2131886215;
			
			public const int account_name = 2131886216;
			
			public const int activate = 2131886217;
			
			public const int activate_card = 2131886218;
			
			public const int activation = 2131886219;
			
			public const int activation_checking_code = 2131886220;
			
			public const int activation_first_step_information_01 = 2131886221;
			
			public const int activation_first_step_information_02 = 2131886222;
			
			public const int activation_invalid_code = 2131886223;
			
			public const int activation_second_step_information_02 = 2131886224;
			
			public const int activation_sending_code = 2131886225;
			
			public const int activation_sent_code = 2131886226;
			
			public const int activation_third_step_information_01 = 2131886227;
			
			public const int activation_third_step_information_02 = 2131886228;
			
			public const int activation_wrong_number = 2131886229;
			
			public const int ACTIVE = 2131886080;
			
			public const int additionalEmails = 2131886230;
			
			public const int additional_observations = 2131886231;
			
			public const int address = 2131886232;
			
			public const int addressnumber = 2131886234;
			
			public const int address_informations = 2131886233;
			
			public const int administrative_actions = 2131886235;
			
			public const int advance = 2131886236;
			
			public const int agency = 2131886237;
			
			public const int aliquota_iss = 2131886238;
			
			public const int allow = 2131886243;
			
			public const int all_billing_types = 2131886239;
			
			public const int all_dates = 2131886240;
			
			public const int all_f = 2131886241;
			
			public const int all_m = 2131886242;
			
			public const int androidx_camera_default_config_provider = 2131886244;
			
			public const int ANTICIPATE = 2131886081;
			
			public const int ANTICIPATE_INSTALLMENT = 2131886082;
			
			public const int anticipation = 2131886245;
			
			public const int anticipations_title = 2131886248;
			
			public const int anticipation_action_CANCEL = 2131886246;
			
			public const int anticipation_detail_title = 2131886247;
			
			public const int appbar_scrolling_view_behavior = 2131886250;
			
			public const int APPROVED = 2131886083;
			
			public const int app_name = 2131886249;
			
			public const int garmero_card = 2131886251;
			
			public const int garmero_card_acesso_empty_state_body = 2131886258;
			
			public const int garmero_card_acesso_empty_state_request_allowed = 2131886259;
			
			public const int garmero_card_acesso_empty_state_request_not_allowed = 2131886260;
			
			public const int garmero_card_acesso_empty_state_title = 2131886261;
			
			public const int garmero_card_acesso_request_accession_description = 2131886262;
			
			public const int garmero_card_acesso_request_accession_title = 2131886263;
			
			public const int garmero_card_acesso_request_cash_withdrawal_description = 2131886264;
			
			public const int garmero_card_acesso_request_cash_withdrawal_title = 2131886265;
			
			public const int garmero_card_action_ACTIVATE = 2131886266;
			
			public const int garmero_card_action_BLOCK = 2131886267;
			
			public const int garmero_card_action_CHANGE_PIN = 2131886268;
			
			public const int garmero_card_action_EDIT_NAME = 2131886269;
			
			public const int garmero_card_action_FORGOT_PASSWORD = 2131886270;
			
			public const int garmero_card_action_INSERT_BALANCE = 2131886271;
			
			public const int garmero_card_action_REMOVE = 2131886272;
			
			public const int garmero_card_action_REQUEST = 2131886273;
			
			public const int garmero_card_action_UNBLOCK = 2131886274;
			
			public const int garmero_card_action_VIEW_EXTRACT = 2131886275;
			
			public const int garmero_card_activated_successfull = 2131886279;
			
			public const int garmero_card_activate_card_invalid_date = 2131886276;
			
			public const int garmero_card_activate_card_invalid_date_month = 2131886277;
			
			public const int garmero_card_activate_card_invalid_date_year = 2131886278;
			
			public const int garmero_card_activation_steps_title = 2131886280;
			
			public const int garmero_card_ACTIVE = 2131886252;
			
			public const int garmero_card_AWAITING_ACCOUNT_APPROVAL = 2131886253;
			
			public const int garmero_card_BLOCKED = 2131886254;
			
			public const int garmero_card_block_message = 2131886281;
			
			public const int garmero_card_block_request_title = 2131886282;
			
			public const int garmero_card_card_unavailable = 2131886283;
			
			public const int garmero_card_change_password_title = 2131886284;
			
			public const int garmero_card_DELIVERY_FAILED = 2131886255;
			
			public const int garmero_card_detail_card_nick = 2131886285;
			
			public const int garmero_card_detail_card_number = 2131886286;
			
			public const int garmero_card_detail_card_requested_by = 2131886287;
			
			public const int garmero_card_detail_current_balance = 2131886288;
			
			public const int garmero_card_detail_holder = 2131886289;
			
			public const int garmero_card_detail_write_value = 2131886290;
			
			public const int garmero_card_edit_can_be_reverted = 2131886291;
			
			public const int garmero_card_elo_empty_state_request_allowed_business_body = 2131886292;
			
			public const int garmero_card_elo_empty_state_request_allowed_prepaid_body = 2131886293;
			
			public const int garmero_card_elo_empty_state_request_allowed_title = 2131886294;
			
			public const int garmero_card_elo_empty_state_request_not_allowed_body = 2131886295;
			
			public const int garmero_card_elo_empty_state_request_not_allowed_title = 2131886296;
			
			public const int garmero_card_elo_request_accession_description = 2131886297;
			
			public const int garmero_card_elo_request_accession_title = 2131886298;
			
			public const int garmero_card_elo_request_annuity_description = 2131886299;
			
			public const int garmero_card_elo_request_annuity_title = 2131886300;
			
			public const int garmero_card_elo_request_international_purchase_withdrawal_fee_description = 2131886301;
			
			public const int garmero_card_elo_request_international_purchase_withdrawal_fee_title = 2131886302;
			
			public const int garmero_card_elo_request_international_withdrawal_description = 2131886303;
			
			public const int garmero_card_elo_request_international_withdrawal_title = 2131886304;
			
			public const int garmero_card_elo_request_national_withdrawal_description = 2131886305;
			
			public const int garmero_card_elo_request_national_withdrawal_title = 2131886306;
			
			public const int garmero_card_ERROR = 2131886256;
			
			public const int garmero_card_extract = 2131886307;
			
			public const int garmero_card_extract_balance_another_day = 2131886308;
			
			public const int garmero_card_extract_balance_today = 2131886309;
			
			public const int garmero_card_extract_balance_yesterday = 2131886310;
			
			public const int garmero_card_extract_not_found = 2131886311;
			
			public const int garmero_card_informations = 2131886312;
			
			public const int garmero_card_insert_balance_current_balance = 2131886313;
			
			public const int garmero_card_insert_balance_no_card_available = 2131886314;
			
			public const int garmero_card_insert_balance_please_select_card = 2131886315;
			
			public const int garmero_card_insert_balance_select_card = 2131886316;
			
			public const int garmero_card_insert_balance_summary_confirm_recharge = 2131886317;
			
			public const int garmero_card_insert_balance_summary_please_valid_informations = 2131886318;
			
			public const int garmero_card_insert_balance_summary_two_days_message = 2131886319;
			
			public const int garmero_card_insert_balance_title = 2131886320;
			
			public const int garmero_card_insert_balance_value_bigger_than_balance = 2131886321;
			
			public const int garmero_card_insert_balance_value_insert_value = 2131886322;
			
			public const int garmero_card_insert_balance_write_value = 2131886323;
			
			public const int garmero_card_insert_requested_successfull = 2131886324;
			
			public const int garmero_card_IN_TRANSIT = 2131886257;
			
			public const int garmero_card_list_ativar_segunda_via_cartao = 2131886325;
			
			public const int garmero_card_list_ativar_segunda_via_cartao_dialog_message = 2131886326;
			
			public const int garmero_card_list_request_new_card = 2131886327;
			
			public const int garmero_card_list_solicitar_segunda_via_cartao = 2131886328;
			
			public const int garmero_card_name_edit_warning = 2131886329;
			
			public const int garmero_card_password_forgot_help_message = 2131886330;
			
			public const int garmero_card_password_forgot_message = 2131886331;
			
			public const int garmero_card_password_successfull_sent = 2131886332;
			
			public const int garmero_card_rechard_history = 2131886333;
			
			public const int garmero_card_recharge_not_found = 2131886334;
			
			public const int garmero_card_remove_message = 2131886335;
			
			public const int garmero_card_remove_request_title = 2131886336;
			
			public const int garmero_card_request_address_message = 2131886337;
			
			public const int garmero_card_request_authorizaton = 2131886338;
			
			public const int garmero_card_request_card_nick = 2131886339;
			
			public const int garmero_card_request_card_requested_successful = 2131886340;
			
			public const int garmero_card_request_choose_card_type_business_radio_body = 2131886341;
			
			public const int garmero_card_request_choose_card_type_business_radio_title = 2131886342;
			
			public const int garmero_card_request_choose_card_type_prepaid_radio_body = 2131886343;
			
			public const int garmero_card_request_choose_card_type_prepaid_radio_title = 2131886344;
			
			public const int garmero_card_request_choose_card_type_subtitle = 2131886345;
			
			public const int garmero_card_request_delivery_address = 2131886346;
			
			public const int garmero_card_request_delivery_infomation = 2131886347;
			
			public const int garmero_card_request_extract = 2131886348;
			
			public const int garmero_card_request_extract_description = 2131886349;
			
			public const int garmero_card_request_price_table = 2131886350;
			
			public const int garmero_card_request_request_card = 2131886351;
			
			public const int garmero_card_request_request_card_garmero = 2131886352;
			
			public const int garmero_card_request_segunda_via = 2131886353;
			
			public const int garmero_card_request_segunda_via_description = 2131886354;
			
			public const int garmero_card_service_unavailable = 2131886355;
			
			public const int garmero_card_successfull_blocked = 2131886356;
			
			public const int garmero_card_successfull_removed = 2131886357;
			
			public const int garmero_card_unavailable = 2131886358;
			
			public const int garmero_card_unblock_request_title = 2131886359;
			
			public const int ASSOCIATION = 2131886084;
			
			public const int attention = 2131886360;
			
			public const int authenticate = 2131886361;
			
			public const int authorization = 2131886362;
			
			public const int authorization_code = 2131886363;
			
			public const int authorization_device_update_request_status_APPROVED = 2131886364;
			
			public const int authorization_device_update_request_status_AWAITING_APPROVAL = 2131886365;
			
			public const int authorization_device_update_request_status_CANCELLED = 2131886366;
			
			public const int authorization_device_update_request_status_REJECTED = 2131886367;
			
			public const int authorize = 2131886368;
			
			public const int auto_activation_answer_all_questions = 2131886369;
			
			public const int auto_activation_business_description = 2131886370;
			
			public const int auto_activation_step_off = 2131886371;
			
			public const int auto_activation_want_be_exit = 2131886372;
			
			public const int AWAITING_ACTION_AUTHORIZATION = 2131886085;
			
			public const int AWAITING_ACTIVATION = 2131886086;
			
			public const int AWAITING_APPROVAL = 2131886087;
			
			public const int AWAITING_AUTHORIZATION = 2131886088;
			
			public const int back = 2131886373;
			
			public const int balance = 2131886374;
			
			public const int bank = 2131886375;
			
			public const int bank_account_add_title = 2131886376;
			
			public const int bank_account_detail_title = 2131886377;
			
			public const int bank_account_status_APPROVED = 2131886378;
			
			public const int bank_account_status_AWAITING_ACTION_AUTHORIZATION = 2131886379;
			
			public const int bank_account_status_AWAITING_APPROVAL = 2131886380;
			
			public const int bank_account_status_AWAITING_BANK_ACCOUNT_DELETE = 2131886381;
			
			public const int bank_account_status_AWAITING_BANK_ACCOUNT_INSERT = 2131886382;
			
			public const int bank_account_status_AWAITING_BANK_ACCOUNT_UPDATE = 2131886383;
			
			public const int bank_account_status_PENDING = 2131886384;
			
			public const int bank_account_status_REJECTED = 2131886385;
			
			public const int bank_slip = 2131886386;
			
			public const int batch_anticipation_prioritize_type_DUE_DATE_ASC = 2131886387;
			
			public const int batch_anticipation_prioritize_type_DUE_DATE_DESC = 2131886388;
			
			public const int bill = 2131886389;
			
			public const int billing_type = 2131886460;
			
			public const int billing_type_BOLETO = 2131886461;
			
			public const int billing_type_CREDIT_CARD = 2131886462;
			
			public const int billing_type_DEBIT_CARD = 2131886463;
			
			public const int billing_type_DEPOSIT = 2131886464;
			
			public const int billing_type_MUNDIPAGG_CIELO = 2131886465;
			
			public const int billing_type_PIX = 2131886466;
			
			public const int billing_type_TRANSFER = 2131886467;
			
			public const int billing_type_UNDEFINED = 2131886468;
			
			public const int bill_AWAITING_BILL_DELETE = 2131886390;
			
			public const int bill_AWAITING_BILL_INSERT = 2131886391;
			
			public const int bill_bankName = 2131886398;
			
			public const int bill_BANK_PROCESSING = 2131886392;
			
			public const int bill_barcode = 2131886400;
			
			public const int bill_barCode_scan_top_message = 2131886399;
			
			public const int bill_CANCELLED = 2131886393;
			
			public const int bill_cancelling = 2131886403;
			
			public const int bill_cancel_payment = 2131886401;
			
			public const int bill_cancel_payment_message = 2131886402;
			
			public const int bill_company = 2131886404;
			
			public const int bill_date_payment_date = 2131886405;
			
			public const int bill_date_scheduling = 2131886406;
			
			public const int bill_discount = 2131886407;
			
			public const int bill_dueDate = 2131886408;
			
			public const int bill_enter_the_number_copied = 2131886409;
			
			public const int bill_estimated_days_reason = 2131886410;
			
			public const int bill_FAILED = 2131886394;
			
			public const int bill_failed_contact_account_manager = 2131886411;
			
			public const int bill_failed_reason_title = 2131886412;
			
			public const int bill_failed_reason_title_plural = 2131886413;
			
			public const int bill_fee = 2131886414;
			
			public const int bill_fee_information = 2131886415;
			
			public const int bill_fragment_title = 2131886416;
			
			public const int bill_has_payments_critical_actions_pending = 2131886417;
			
			public const int bill_is_waiting_for_authorization = 2131886418;
			
			public const int bill_loading_list = 2131886419;
			
			public const int bill_not_found = 2131886421;
			
			public const int bill_no_description = 2131886420;
			
			public const int bill_open_boleto_file_failed = 2131886422;
			
			public const int bill_original_value = 2131886423;
			
			public const int bill_PAID = 2131886395;
			
			public const int bill_payment_detail = 2131886427;
			
			public const int bill_payment_information = 2131886428;
			
			public const int bill_payment_remove = 2131886429;
			
			public const int bill_payment_schedule = 2131886430;
			
			public const int bill_payment_scheduling_payment = 2131886431;
			
			public const int bill_payment_scheduling_to = 2131886432;
			
			public const int bill_payment_status = 2131886433;
			
			public const int bill_payment_successfully_scheduled = 2131886434;
			
			public const int bill_payment_value = 2131886435;
			
			public const int bill_pay_boleto = 2131886424;
			
			public const int bill_pay_boletos = 2131886425;
			
			public const int bill_pay_boletos2 = 2131886426;
			
			public const int bill_PENDING = 2131886396;
			
			public const int bill_popup_DELETE = 2131886436;
			
			public const int bill_popup_SHARE_RECEIPT = 2131886437;
			
			public const int bill_popup_VIEW = 2131886438;
			
			public const int bill_popup_VIEW_RECEIPT = 2131886439;
			
			public const int bill_request_due_date = 2131886440;
			
			public const int bill_request_no_balance = 2131886441;
			
			public const int bill_request_phone_or_email = 2131886442;
			
			public const int bill_responsible_confirmed_message = 2131886443;
			
			public const int bill_resume = 2131886444;
			
			public const int bill_scanner_info = 2131886446;
			
			public const int bill_scanner_info_question = 2131886447;
			
			public const int bill_scan_boleto = 2131886445;
			
			public const int bill_scheduling_detail = 2131886448;
			
			public const int bill_scheduling_detail_paid = 2131886449;
			
			public const int bill_scheduling_information = 2131886450;
			
			public const int bill_send_receipt_to_third = 2131886451;
			
			public const int bill_share_transaction_receipt_link = 2131886452;
			
			public const int bill_title = 2131886453;
			
			public const int bill_total_value = 2131886454;
			
			public const int bill_total_value_min_value = 2131886455;
			
			public const int bill_upload_file = 2131886456;
			
			public const int bill_value = 2131886457;
			
			public const int bill_WAITING_RISK_AUTHORIZATION = 2131886397;
			
			public const int bill_write_code = 2131886458;
			
			public const int bill_write_or_paste_barcode = 2131886459;
			
			public const int BIMONTHLY = 2131886089;
			
			public const int birthday = 2131886469;
			
			public const int BIWEEKLY = 2131886090;
			
			public const int block = 2131886470;
			
			public const int blocked_card = 2131886476;
			
			public const int block_five = 2131886471;
			
			public const int block_four = 2131886472;
			
			public const int block_one = 2131886473;
			
			public const int block_tree = 2131886474;
			
			public const int block_two = 2131886475;
			
			public const int BOLETO = 2131886091;
			
			public const int boletos_title = 2131886479;
			
			public const int boleto_promotional_value_remaining_days = 2131886477;
			
			public const int boleto_promotional_win_more_time = 2131886478;
			
			public const int bottomsheet_action_expand_halfway = 2131886481;
			
			public const int bottom_sheet_behavior = 2131886480;
			
			public const int BY_HAND = 2131886092;
			
			public const int cadastrar = 2131886482;
			
			public const int call_notification_needs_customer_contact = 2131886483;
			
			public const int call_notification_warning_message = 2131886484;
			
			public const int camera = 2131886485;
			
			public const int camera_reader_message = 2131886486;
			
			public const int campaign = 2131886487;
			
			public const int campaign_add_image_label = 2131886488;
			
			public const int campaign_boleto_overdue_after_generated = 2131886489;
			
			public const int campaign_charge_type = 2131886490;
			
			public const int campaign_charge_type_fixed = 2131886491;
			
			public const int campaign_charge_type_undefined = 2131886492;
			
			public const int campaign_created = 2131886493;
			
			public const int campaign_details = 2131886495;
			
			public const int campaign_detail_installment_count_label = 2131886494;
			
			public const int campaign_disable = 2131886496;
			
			public const int campaign_disabled = 2131886498;
			
			public const int campaign_disable_description = 2131886497;
			
			public const int campaign_enable = 2131886499;
			
			public const int campaign_enabled = 2131886501;
			
			public const int campaign_enable_description = 2131886500;
			
			public const int campaign_filter_deleted_label = 2131886502;
			
			public const int campaign_filter_status_active = 2131886503;
			
			public const int campaign_filter_status_all = 2131886504;
			
			public const int campaign_filter_status_inactive = 2131886505;
			
			public const int campaign_filter_status_label = 2131886506;
			
			public const int campaign_generated_value = 2131886507;
			
			public const int campaign_images = 2131886509;
			
			public const int campaign_images_info = 2131886510;
			
			public const int campaign_image_main = 2131886508;
			
			public const int campaign_installment_value = 2131886511;
			
			public const int campaign_items = 2131886515;
			
			public const int campaign_item_due_date = 2131886512;
			
			public const int campaign_item_search_hint = 2131886513;
			
			public const int campaign_item_sell_date = 2131886514;
			
			public const int campaign_name = 2131886516;
			
			public const int campaign_not_found = 2131886517;
			
			public const int campaign_payed_value = 2131886518;
			
			public const int campaign_payed_visualizations = 2131886519;
			
			public const int campaign_payments_generated = 2131886521;
			
			public const int campaign_payments_payed = 2131886522;
			
			public const int campaign_payment_type = 2131886520;
			
			public const int campaign_remove = 2131886523;
			
			public const int campaign_removed = 2131886525;
			
			public const int campaign_remove_description = 2131886524;
			
			public const int campaign_restore = 2131886526;
			
			public const int campaign_restored = 2131886528;
			
			public const int campaign_restore_description = 2131886527;
			
			public const int campaign_results = 2131886529;
			
			public const int campaign_save_changes_message = 2131886530;
			
			public const int campaign_save_changes_title = 2131886531;
			
			public const int campaign_search_title = 2131886532;
			
			public const int campaign_share = 2131886533;
			
			public const int campaign_share_option_one_without_value = 2131886535;
			
			public const int campaign_share_option_one_with_value = 2131886534;
			
			public const int campaign_title = 2131886536;
			
			public const int campaign_updated = 2131886537;
			
			public const int cancel = 2131886538;
			
			public const int CANCELLED = 2131886093;
			
			public const int CANCEL_SEND_BY_POSTAL_SERVICE = 2131886094;
			
			public const int card = 2131886539;
			
			public const int cardccv = 2131886541;
			
			public const int cardexpirymonth = 2131886542;
			
			public const int cardholdername = 2131886543;
			
			public const int cardnumber = 2131886544;
			
			public const int card_dueDate = 2131886540;
			
			public const int change = 2131886545;
			
			public const int changes_save_succes = 2131886554;
			
			public const int change_number = 2131886546;
			
			public const int change_password_caracters_request = 2131886547;
			
			public const int change_password_current_incorrect = 2131886548;
			
			public const int change_password_enter_current_password = 2131886549;
			
			public const int change_password_enter_new_password = 2131886550;
			
			public const int change_password_new_and_current_different = 2131886551;
			
			public const int change_password_title = 2131886552;
			
			public const int change_secure_device = 2131886553;
			
			public const int character_counter_content_description = 2131886555;
			
			public const int character_counter_overflowed_content_description = 2131886556;
			
			public const int character_counter_pattern = 2131886557;
			
			public const int chip_text = 2131886558;
			
			public const int CHOOSE_FILE = 2131886095;
			
			public const int city = 2131886559;
			
			public const int city_reader_message = 2131886560;
			
			public const int city_state = 2131886561;
			
			public const int clear = 2131886562;
			
			public const int clear_text_end_icon_content_description = 2131886563;
			
			public const int client = 2131886564;
			
			public const int close = 2131886565;
			
			public const int cnpj = 2131886566;
			
			public const int code_resent = 2131886567;
			
			public const int code_sent = 2131886568;
			
			public const int commercial_activity = 2131886594;
			
			public const int commercial_info_approved_account_info_changed_modal_title = 2131886595;
			
			public const int commercial_info_approved_account_type_changed_modal_title = 2131886596;
			
			public const int commercial_info_approved_data_changed_without_pix_modal_body = 2131886598;
			
			public const int commercial_info_approved_data_changed_with_pix_modal_body = 2131886597;
			
			public const int common_google_play_services_enable_button = 2131886599;
			
			public const int common_google_play_services_enable_text = 2131886600;
			
			public const int common_google_play_services_enable_title = 2131886601;
			
			public const int common_google_play_services_install_button = 2131886602;
			
			public const int common_google_play_services_install_text = 2131886603;
			
			public const int common_google_play_services_install_title = 2131886604;
			
			public const int common_google_play_services_notification_channel_name = 2131886605;
			
			public const int common_google_play_services_notification_ticker = 2131886606;
			
			public const int common_google_play_services_unknown_issue = 2131886607;
			
			public const int common_google_play_services_unsupported_text = 2131886608;
			
			public const int common_google_play_services_update_button = 2131886609;
			
			public const int common_google_play_services_update_text = 2131886610;
			
			public const int common_google_play_services_update_title = 2131886611;
			
			public const int common_google_play_services_updating_text = 2131886612;
			
			public const int common_google_play_services_wear_update_text = 2131886613;
			
			public const int common_open_on_phone = 2131886614;
			
			public const int common_signin_button_text = 2131886615;
			
			public const int common_signin_button_text_long = 2131886616;
			
			public const int company = 2131886617;
			
			public const int company_name = 2131886618;
			
			public const int complement = 2131886619;
			
			public const int complete = 2131886620;
			
			public const int COMPLETED = 2131886096;
			
			public const int com_crashlytics_android_build_id = 2131886569;
			
			public const int com_facebook_device_auth_instructions = 2131886570;
			
			public const int com_facebook_image_download_unknown_error = 2131886571;
			
			public const int com_facebook_internet_permission_error_message = 2131886572;
			
			public const int com_facebook_internet_permission_error_title = 2131886573;
			
			public const int com_facebook_like_button_liked = 2131886574;
			
			public const int com_facebook_like_button_not_liked = 2131886575;
			
			public const int com_facebook_loading = 2131886576;
			
			public const int com_facebook_loginview_cancel_action = 2131886577;
			
			public const int com_facebook_loginview_logged_in_as = 2131886583;
			
			public const int com_facebook_loginview_logged_in_using_facebook = 2131886584;
			
			public const int com_facebook_loginview_logged_in_using_facebook_f1gender = 2131886585;
			
			public const int com_facebook_loginview_log_in_button = 2131886578;
			
			public const int com_facebook_loginview_log_in_button_continue = 2131886579;
			
			public const int com_facebook_loginview_log_in_button_long = 2131886580;
			
			public const int com_facebook_loginview_log_out_action = 2131886581;
			
			public const int com_facebook_loginview_log_out_button = 2131886582;
			
			public const int com_facebook_send_button_text = 2131886586;
			
			public const int com_facebook_share_button_text = 2131886587;
			
			public const int com_facebook_smart_device_instructions = 2131886588;
			
			public const int com_facebook_smart_device_instructions_or = 2131886589;
			
			public const int com_facebook_smart_login_confirmation_cancel = 2131886590;
			
			public const int com_facebook_smart_login_confirmation_continue_as = 2131886591;
			
			public const int com_facebook_smart_login_confirmation_title = 2131886592;
			
			public const int com_facebook_tooltip_default = 2131886593;
			
			public const int configurations = 2131886622;
			
			public const int configure = 2131886623;
			
			public const int config_title = 2131886621;
			
			public const int confirm = 2131886624;
			
			public const int CONFIRMED = 2131886097;
			
			public const int confirm_device_credential_password = 2131886625;
			
			public const int CONFIRM_RECEIVING_BY_CASH = 2131886098;
			
			public const int congratulations = 2131886626;
			
			public const int connection_problem = 2131886627;
			
			public const int consult = 2131886628;
			
			public const int contact_import_body = 2131886629;
			
			public const int contact_import_confirm_body = 2131886630;
			
			public const int contact_import_confirm_title = 2131886631;
			
			public const int contact_import_quantity_info = 2131886632;
			
			public const int contact_import_search_by_name = 2131886633;
			
			public const int contact_import_title = 2131886634;
			
			public const int CONTA_CORRENTE = 2131886099;
			
			public const int CONTA_POUPANCA = 2131886100;
			
			public const int copy_toast_msg = 2131886635;
			
			public const int CORREIOS = 2131886101;
			
			public const int cpf = 2131886636;
			
			public const int cpfcnpj = 2131886637;
			
			public const int created_date = 2131886676;
			
			public const int create_account = 2131886638;
			
			public const int create_campaign = 2131886639;
			
			public const int create_campaign_billing_type_is_necessary = 2131886640;
			
			public const int create_campaign_header = 2131886641;
			
			public const int create_campaign_min_value_allow = 2131886642;
			
			public const int create_campaign_more_options_billing_options_title = 2131886643;
			
			public const int create_campaign_more_options_boleto_overdue_in = 2131886644;
			
			public const int create_campaign_more_options_boleto_overdue_in_description = 2131886645;
			
			public const int create_campaign_more_options_end_date_description = 2131886646;
			
			public const int create_campaign_more_options_end_date_enable = 2131886647;
			
			public const int create_campaign_more_options_end_date_title = 2131886648;
			
			public const int create_campaign_more_options_info = 2131886649;
			
			public const int create_campaign_more_options_not_able_to_open = 2131886650;
			
			public const int create_campaign_more_options_payment_options_title = 2131886656;
			
			public const int create_campaign_more_options_payment_option_installment = 2131886651;
			
			public const int create_campaign_more_options_payment_option_installment_in = 2131886652;
			
			public const int create_campaign_more_options_payment_option_installment_info = 2131886654;
			
			public const int create_campaign_more_options_payment_option_installment_in_even = 2131886653;
			
			public const int create_campaign_more_options_payment_option_recurrent = 2131886655;
			
			public const int create_campaign_sub_header = 2131886657;
			
			public const int create_campaign_summary = 2131886658;
			
			public const int create_campaign_summary_billing_type = 2131886659;
			
			public const int create_campaign_summary_billing_value = 2131886660;
			
			public const int create_campaign_summary_boleto_overdue = 2131886661;
			
			public const int CREATE_INVOICE = 2131886102;
			
			public const int create_invoice = 2131886662;
			
			public const int create_invoice_creation_on_custom_date = 2131886663;
			
			public const int create_invoice_creation_on_due_date = 2131886664;
			
			public const int create_invoice_creation_on_next_month = 2131886665;
			
			public const int create_invoice_creation_on_next_mouth_due_date = 2131886666;
			
			public const int create_invoice_creation_on_payment_confirmation = 2131886667;
			
			public const int create_invoice_creation_period_now = 2131886668;
			
			public const int create_invoice_pick_service = 2131886669;
			
			public const int create_invoice_retained_taxes = 2131886670;
			
			public const int create_invoice_sync_even_not_when_payed = 2131886671;
			
			public const int create_invoice_sync_first_installment_now = 2131886672;
			
			public const int create_invoice_total_values = 2131886673;
			
			public const int create_invoice_update_payment_with_discount_taxes = 2131886674;
			
			public const int create_payment = 2131886675;
			
			public const int credit_bureau_report_filter_period_ALL = 2131886677;
			
			public const int credit_bureau_report_filter_period_CUSTOM = 2131886678;
			
			public const int credit_bureau_report_filter_period_THIS_MOUTH = 2131886679;
			
			public const int credit_bureau_report_filter_period_THIS_YEAR = 2131886680;
			
			public const int credit_bureau_report_period_filter_option_title = 2131886681;
			
			public const int credit_bureau_report_request_customer_header_cnpj_without_fee_title = 2131886683;
			
			public const int credit_bureau_report_request_customer_header_cnpj_with_fee_title = 2131886682;
			
			public const int credit_bureau_report_request_customer_header_cpf_without_fee_title = 2131886685;
			
			public const int credit_bureau_report_request_customer_header_cpf_with_fee_title = 2131886684;
			
			public const int credit_bureau_report_request_customer_legal_not_registered_radio_body = 2131886686;
			
			public const int credit_bureau_report_request_customer_legal_person_already_registered_radio_body = 2131886687;
			
			public const int credit_bureau_report_request_customer_natural_not_registered_radio_body = 2131886688;
			
			public const int credit_bureau_report_request_customer_natural_person_already_registered_radio_body = 2131886689;
			
			public const int credit_bureau_report_request_failed_feedback_body = 2131886690;
			
			public const int credit_bureau_report_request_failed_feedback_title = 2131886691;
			
			public const int credit_bureau_report_request_person_type_header_free_report_title = 2131886692;
			
			public const int credit_bureau_report_request_person_type_header_not_free_report_title = 2131886693;
			
			public const int credit_bureau_report_request_report_information_header = 2131886694;
			
			public const int credit_bureau_report_request_report_information_without_free_report_footer = 2131886696;
			
			public const int credit_bureau_report_request_report_information_with_free_report_footer = 2131886695;
			
			public const int credit_bureau_report_request_success_feedback_body = 2131886697;
			
			public const int credit_bureau_report_request_success_feedback_title = 2131886698;
			
			public const int credit_bureau_report_request_title = 2131886699;
			
			public const int credit_bureau_report_search_title = 2131886700;
			
			public const int CREDIT_CARD = 2131886103;
			
			public const int credit_card_information = 2131886701;
			
			public const int credit_date = 2131886702;
			
			public const int critical_action_ACCOUNT_DISABLE = 2131886703;
			
			public const int critical_action_GARMERO_CARD_RECHARGE = 2131886704;
			
			public const int critical_action_attempts = 2131886717;
			
			public const int critical_action_attention_validation_will_be_blocked = 2131886718;
			
			public const int critical_action_authorization_pending = 2131886719;
			
			public const int critical_action_authorizing_operation = 2131886720;
			
			public const int critical_action_AWAITING_AUTHORIZATION = 2131886705;
			
			public const int critical_action_BANK_ACCOUNT_DELETE = 2131886706;
			
			public const int critical_action_BANK_ACCOUNT_INSERT = 2131886707;
			
			public const int critical_action_BANK_ACCOUNT_UPDATE = 2131886708;
			
			public const int critical_action_BILL_DELETE = 2131886709;
			
			public const int critical_action_BILL_INSERT = 2131886710;
			
			public const int critical_action_cancel_action_is_waiting_for_authorization = 2131886721;
			
			public const int critical_action_change_requested_and_is_waiting_for_authorization = 2131886722;
			
			public const int critical_action_code_resend = 2131886723;
			
			public const int critical_action_code_sent = 2131886724;
			
			public const int critical_action_COMMERCIAL_INFO_UPDATE = 2131886711;
			
			public const int critical_action_dialog_message = 2131886725;
			
			public const int critical_action_dialog_message_two = 2131886726;
			
			public const int critical_action_enter_the_code = 2131886727;
			
			public const int critical_action_EXPIRED = 2131886712;
			
			public const int critical_action_expired_events_removed = 2131886729;
			
			public const int critical_action_expired_on = 2131886730;
			
			public const int critical_action_expires = 2131886731;
			
			public const int critical_action_expire_date = 2131886728;
			
			public const int critical_action_group_canceled = 2131886732;
			
			public const int critical_action_group_validated = 2131886733;
			
			public const int critical_action_has_expired = 2131886734;
			
			public const int critical_action_has_pending = 2131886735;
			
			public const int critical_action_have_expired = 2131886736;
			
			public const int critical_action_have_pending = 2131886737;
			
			public const int critical_action_have_pending_actions = 2131886738;
			
			public const int critical_action_helper_contact_manager = 2131886739;
			
			public const int critical_action_INTERNAL_TRANSFER = 2131886713;
			
			public const int critical_action_invalid_code = 2131886740;
			
			public const int critical_action_PENDING = 2131886714;
			
			public const int critical_action_phone_blocked = 2131886741;
			
			public const int critical_action_remove_actions = 2131886742;
			
			public const int critical_action_select_action = 2131886743;
			
			public const int critical_action_sent_to_number = 2131886744;
			
			public const int critical_action_token_blocked = 2131886745;
			
			public const int critical_action_token_is_blocked = 2131886746;
			
			public const int critical_action_token_not_sent_GARMERO_CARD_RECHARGE = 2131886747;
			
			public const int critical_action_token_not_sent_BILL_DELETE = 2131886748;
			
			public const int critical_action_token_not_sent_BILL_INSERT = 2131886749;
			
			public const int critical_action_token_not_sent_TRANSFER = 2131886750;
			
			public const int critical_action_token_not_sent_TRANSFER_CANCELLING = 2131886751;
			
			public const int critical_action_token_sent_GARMERO_CARD_RECHARGE = 2131886752;
			
			public const int critical_action_token_sent_BILL_DELETE = 2131886753;
			
			public const int critical_action_token_sent_BILL_INSERT = 2131886754;
			
			public const int critical_action_token_sent_TRANSFER = 2131886755;
			
			public const int critical_action_token_sent_TRANSFER_CANCELLING = 2131886756;
			
			public const int critical_action_TRANSFER = 2131886715;
			
			public const int critical_action_TRANSFER_CANCELLING = 2131886716;
			
			public const int critical_action_validated_sucessfull = 2131886757;
			
			public const int critical_action_view_message_GARMERO_CARD_RECHARGE = 2131886758;
			
			public const int critical_action_view_message_BILL_DELETE = 2131886759;
			
			public const int critical_action_view_message_BILL_INSERT = 2131886760;
			
			public const int critical_action_view_message_TRANSFER = 2131886761;
			
			public const int critical_action_view_message_TRANSFER_CANCELLING = 2131886762;
			
			public const int critical_action_waiting_for_authorization_GARMERO_CARD_RECHARGE = 2131886763;
			
			public const int critical_action_waiting_for_authorization_BILL_DELETE = 2131886764;
			
			public const int critical_action_waiting_for_authorization_BILL_INSERT = 2131886765;
			
			public const int critical_action_waiting_for_authorization_TRANSFER = 2131886766;
			
			public const int critical_action_waiting_for_authorization_TRANSFER_CANCELLING = 2131886767;
			
			public const int critical_event = 2131886768;
			
			public const int current_number = 2131886769;
			
			public const int current_password = 2131886770;
			
			public const int current_phone = 2131886771;
			
			public const int customerdetail_title = 2131886939;
			
			public const int customer_acocunt_name = 2131886772;
			
			public const int customer_action_DELETE = 2131886773;
			
			public const int customer_action_REQUEST_CREDIT_BUREAU_REPORT = 2131886774;
			
			public const int customer_add = 2131886775;
			
			public const int customer_alert_notification_account_approve = 2131886776;
			
			public const int customer_alert_notification_no_notifications = 2131886777;
			
			public const int customer_alert_notification_problem_occurred_try_again = 2131886778;
			
			public const int customer_alert_notification_title = 2131886779;
			
			public const int customer_create_title = 2131886780;
			
			public const int customer_data = 2131886781;
			
			public const int customer_deleted_restore_body = 2131886782;
			
			public const int customer_deleted_restore_title = 2131886783;
			
			public const int customer_edit_title = 2131886784;
			
			public const int customer_filter_cpf_has = 2131886785;
			
			public const int customer_filter_cpf_has_not = 2131886786;
			
			public const int customer_filter_cpf_status = 2131886787;
			
			public const int customer_filter_filter_by = 2131886788;
			
			public const int customer_filter_group = 2131886789;
			
			public const int customer_filter_include_deleted = 2131886790;
			
			public const int customer_filter_order = 2131886791;
			
			public const int customer_filter_order_asc = 2131886792;
			
			public const int customer_filter_order_by = 2131886793;
			
			public const int customer_filter_order_desc = 2131886794;
			
			public const int customer_filter_order_email = 2131886795;
			
			public const int customer_filter_order_last_update = 2131886796;
			
			public const int customer_filter_order_name = 2131886797;
			
			public const int customer_filter_order_phone = 2131886798;
			
			public const int customer_filter_payment_has_not_overdue = 2131886799;
			
			public const int customer_filter_payment_has_overdue = 2131886800;
			
			public const int customer_filter_payment_status = 2131886801;
			
			public const int customer_filter_period = 2131886802;
			
			public const int customer_filter_period_created = 2131886803;
			
			public const int customer_filter_phone_has = 2131886804;
			
			public const int customer_filter_phone_has_not = 2131886805;
			
			public const int customer_filter_phone_status = 2131886806;
			
			public const int customer_filter_subscription_has = 2131886807;
			
			public const int customer_filter_subscription_has_not = 2131886808;
			
			public const int customer_filter_subscription_status = 2131886809;
			
			public const int customer_fiscal_check_warning = 2131886810;
			
			public const int customer_fiscal_check_your_municipal_register = 2131886811;
			
			public const int customer_fiscal_cnae_code = 2131886812;
			
			public const int customer_fiscal_config_apply_interest_label = 2131886813;
			
			public const int customer_fiscal_config_default_obs_label = 2131886814;
			
			public const int customer_fiscal_config_estimated_taxes_label = 2131886815;
			
			public const int customer_fiscal_config_estimated_taxes_percentege_custom_info = 2131886816;
			
			public const int customer_fiscal_config_estimated_taxes_percentege_label = 2131886817;
			
			public const int customer_fiscal_config_estimated_taxes_percentege_lbpt_info = 2131886818;
			
			public const int customer_fiscal_config_retained_default_csrf_info = 2131886819;
			
			public const int customer_fiscal_config_retained_default_csrf_label = 2131886820;
			
			public const int customer_fiscal_config_retained_default_inss_info = 2131886821;
			
			public const int customer_fiscal_config_retained_default_inss_label = 2131886822;
			
			public const int customer_fiscal_config_retained_default_ir_info = 2131886823;
			
			public const int customer_fiscal_config_retained_default_ir_label = 2131886824;
			
			public const int customer_fiscal_config_retained_title = 2131886825;
			
			public const int customer_fiscal_config_save_success = 2131886826;
			
			public const int customer_fiscal_config_title = 2131886827;
			
			public const int customer_fiscal_cultural_promoter = 2131886828;
			
			public const int customer_fiscal_cultural_promoter_info = 2131886829;
			
			public const int customer_fiscal_info_link = 2131886830;
			
			public const int customer_fiscal_last_invoice = 2131886831;
			
			public const int customer_fiscal_last_invoice_actual_lot = 2131886832;
			
			public const int customer_fiscal_last_invoice_actual_lote_info = 2131886833;
			
			public const int customer_fiscal_last_invoice_actual_rps = 2131886834;
			
			public const int customer_fiscal_last_invoice_actual_rps_info = 2131886835;
			
			public const int customer_fiscal_last_invoice_info = 2131886836;
			
			public const int customer_fiscal_last_invoice_serie = 2131886837;
			
			public const int customer_fiscal_last_invoice_serie_info = 2131886838;
			
			public const int customer_fiscal_municipal_inscription = 2131886839;
			
			public const int customer_fiscal_municipal_register = 2131886840;
			
			public const int customer_fiscal_municipal_register_certificate_disable_warning = 2131886841;
			
			public const int customer_fiscal_municipal_register_certificate_info = 2131886842;
			
			public const int customer_fiscal_municipal_register_certificate_password = 2131886843;
			
			public const int customer_fiscal_municipal_register_token = 2131886844;
			
			public const int customer_fiscal_municipal_register_with_certificate = 2131886845;
			
			public const int customer_fiscal_municipal_register_with_token = 2131886846;
			
			public const int customer_fiscal_municipal_register_with_user_password = 2131886847;
			
			public const int customer_fiscal_optante_simples_nacional = 2131886848;
			
			public const int customer_fiscal_save_success = 2131886849;
			
			public const int customer_fiscal_service_add_title = 2131886850;
			
			public const int customer_fiscal_service_default = 2131886851;
			
			public const int customer_fiscal_service_list_item = 2131886852;
			
			public const int customer_fiscal_service_list_item_info = 2131886853;
			
			public const int customer_fiscal_service_not_found = 2131886854;
			
			public const int customer_fiscal_special_taxation_regime = 2131886855;
			
			public const int customer_fiscal_special_taxation_regime_select_error = 2131886856;
			
			public const int customer_fiscal_special_taxation_regime_select_prompt = 2131886857;
			
			public const int customer_fiscal_state_inscription = 2131886858;
			
			public const int customer_group = 2131886859;
			
			public const int customer_has_overdue_payments = 2131886860;
			
			public const int customer_import_from_phone = 2131886861;
			
			public const int customer_informations = 2131886862;
			
			public const int customer_invoice_action_CANCEL = 2131886863;
			
			public const int customer_invoice_action_DOWNLOAD_PDF = 2131886864;
			
			public const int customer_invoice_action_DOWNLOAD_XML = 2131886865;
			
			public const int customer_invoice_action_SYNCHRONIZE = 2131886866;
			
			public const int customer_invoice_cancel_body = 2131886867;
			
			public const int customer_invoice_cancel_success = 2131886868;
			
			public const int customer_invoice_cancel_title = 2131886869;
			
			public const int customer_invoice_description = 2131886870;
			
			public const int customer_invoice_detail_edit_informations_title = 2131886871;
			
			public const int customer_invoice_detail_edit_taxes_title = 2131886872;
			
			public const int customer_invoice_detail_title = 2131886873;
			
			public const int customer_invoice_filter_date_all = 2131886874;
			
			public const int customer_invoice_filter_date_label = 2131886875;
			
			public const int customer_invoice_filter_effective_date = 2131886876;
			
			public const int customer_invoice_filter_period = 2131886877;
			
			public const int customer_invoice_filter_status_label = 2131886878;
			
			public const int customer_invoice_informations_sync_estimated_date = 2131886879;
			
			public const int customer_invoice_informations_title = 2131886880;
			
			public const int customer_invoice_manual_cancel_body = 2131886881;
			
			public const int customer_invoice_manual_cancel_check = 2131886882;
			
			public const int customer_invoice_manual_cancel_confirm_action = 2131886883;
			
			public const int customer_invoice_manual_cancel_title = 2131886884;
			
			public const int customer_invoice_not_found = 2131886885;
			
			public const int customer_invoice_search_text = 2131886886;
			
			public const int customer_invoice_status_AUTHORIZED = 2131886887;
			
			public const int customer_invoice_status_CANCELED = 2131886888;
			
			public const int customer_invoice_status_CANCELLATION_DENIED = 2131886889;
			
			public const int customer_invoice_status_ERROR = 2131886890;
			
			public const int customer_invoice_status_PROCESSING_CANCELLATION = 2131886891;
			
			public const int customer_invoice_status_SCHEDULED = 2131886892;
			
			public const int customer_invoice_status_SYNCHRONIZED = 2131886893;
			
			public const int customer_invoice_synchronize_body = 2131886894;
			
			public const int customer_invoice_synchronize_confirm = 2131886895;
			
			public const int customer_invoice_synchronize_success = 2131886896;
			
			public const int customer_invoice_synchronize_title = 2131886897;
			
			public const int customer_invoice_taxes_cofins_value = 2131886898;
			
			public const int customer_invoice_taxes_csll_value = 2131886899;
			
			public const int customer_invoice_taxes_inss_value = 2131886900;
			
			public const int customer_invoice_taxes_ir_value = 2131886901;
			
			public const int customer_invoice_taxes_pis_value = 2131886902;
			
			public const int customer_invoice_taxes_retain_iss = 2131886903;
			
			public const int customer_invoice_taxes_title = 2131886904;
			
			public const int customer_invoice_update_dialog_body = 2131886905;
			
			public const int customer_invoice_update_dialog_title = 2131886906;
			
			public const int customer_invoice_update_success = 2131886907;
			
			public const int customer_invoice_update_summary = 2131886908;
			
			public const int customer_invoice_update_summary_client_retatin_iss = 2131886909;
			
			public const int customer_invoice_update_summary_effective_date = 2131886910;
			
			public const int customer_invoice_update_summary_fical_value_base = 2131886911;
			
			public const int customer_invoice_update_summary_instalment_value_not_updated = 2131886912;
			
			public const int customer_invoice_update_summary_instalment_value_updated = 2131886913;
			
			public const int customer_invoice_update_summary_invoce_detail = 2131886914;
			
			public const int customer_invoice_update_summary_keep_payment_same_value = 2131886915;
			
			public const int customer_invoice_update_summary_payment_value_not_updated = 2131886916;
			
			public const int customer_invoice_update_summary_payment_value_updated = 2131886917;
			
			public const int customer_invoice_update_summary_tax_total_value = 2131886918;
			
			public const int customer_invoice_update_summary_title = 2131886919;
			
			public const int customer_invoice_update_summary_will_invoice_not_change_installment_payments = 2131886920;
			
			public const int customer_is_creditcard_holder = 2131886921;
			
			public const int customer_messages_load_failed = 2131886922;
			
			public const int customer_notification_loading = 2131886926;
			
			public const int customer_not_found = 2131886923;
			
			public const int customer_not_informed_email = 2131886924;
			
			public const int customer_not_informed_phone = 2131886925;
			
			public const int customer_remove = 2131886927;
			
			public const int customer_remove_all_pending_payments = 2131886928;
			
			public const int customer_remove_confirmation = 2131886929;
			
			public const int customer_remove_success = 2131886930;
			
			public const int customer_restore = 2131886931;
			
			public const int customer_restore_dialog_body = 2131886932;
			
			public const int customer_restore_success = 2131886933;
			
			public const int customer_search = 2131886934;
			
			public const int customer_see_payment = 2131886935;
			
			public const int customer_see_payments = 2131886936;
			
			public const int customer_send_notification_bymail = 2131886937;
			
			public const int customer_title = 2131886938;
			
			public const int customization = 2131886940;
			
			public const int cycle_BIMONTHLY = 2131886941;
			
			public const int cycle_BIWEEKLY = 2131886942;
			
			public const int cycle_MONTHLY = 2131886943;
			
			public const int cycle_QUARTERLY = 2131886944;
			
			public const int cycle_SEMIANNUALLY = 2131886945;
			
			public const int cycle_WEEKLY = 2131886946;
			
			public const int cycle_YEARLY = 2131886947;
			
			public const int DAILY = 2131886104;
			
			public const int dashboard_account_activation_message = 2131886948;
			
			public const int dashboard_account_auto_activation_message = 2131886949;
			
			public const int dashboard_add_garmero_contact = 2131886950;
			
			public const int dashboard_confirmed = 2131886951;
			
			public const int dashboard_current_balance = 2131886952;
			
			public const int dashboard_expected = 2131886953;
			
			public const int dashboard_expected_ = 2131886954;
			
			public const int dashboard_mycards = 2131886955;
			
			public const int dashboard_mycustomers = 2131886956;
			
			public const int dashboard_mycustomers_defaulters = 2131886957;
			
			public const int dashboard_mycustomers_inday = 2131886958;
			
			public const int dashboard_notifications = 2131886959;
			
			public const int dashboard_overdue = 2131886960;
			
			public const int dashboard_period = 2131886961;
			
			public const int dashboard_received = 2131886962;
			
			public const int dashboard_received_ = 2131886963;
			
			public const int dashboard_revenues = 2131886964;
			
			public const int dashboard_title = 2131886965;
			
			public const int day = 2131886966;
			
			public const int days = 2131886967;
			
			public const int DEBIT_CARD = 2131886105;
			
			public const int deductions = 2131886968;
			
			public const int default_error_msg = 2131886969;
			
			public const int default_service = 2131886970;
			
			public const int default_web_client_id = 2131886971;
			
			public const int DELETE = 2131886106;
			
			public const int delete = 2131886972;
			
			public const int delete_account_account_manager_help = 2131886973;
			
			public const int delete_account_active_device_info = 2131886974;
			
			public const int delete_account_authorization_code_will_be_send_to = 2131886975;
			
			public const int delete_account_authorization_info = 2131886976;
			
			public const int delete_account_authorization_to_exclude_account = 2131886977;
			
			public const int delete_account_dialog_body = 2131886978;
			
			public const int delete_account_dialog_title = 2131886979;
			
			public const int delete_account_exclude_account = 2131886980;
			
			public const int delete_account_exclude_garmero_account = 2131886981;
			
			public const int delete_account_to_exclude_account_is_necessary = 2131886982;
			
			public const int delete_account_warnings_title = 2131886986;
			
			public const int delete_account_warning_one = 2131886983;
			
			public const int delete_account_warning_three = 2131886984;
			
			public const int delete_account_warning_two = 2131886985;
			
			public const int delete_account_why_are_you_excluding_your_account = 2131886987;
			
			public const int delete_account_wrong_number = 2131886988;
			
			public const int DELIVERED = 2131886107;
			
			public const int DEPOSIT = 2131886108;
			
			public const int description = 2131886989;
			
			public const int DETACHED = 2131886109;
			
			public const int device_update_request_detail_title = 2131886990;
			
			public const int dialog_app_update_avaiable_body = 2131886991;
			
			public const int dialog_app_update_avaiable_title = 2131886992;
			
			public const int dialog_app_update_avaiable_update_now = 2131886993;
			
			public const int digit = 2131886994;
			
			public const int disable = 2131886995;
			
			public const int discard = 2131886996;
			
			public const int discard_changes_on_exit_message_generic = 2131886997;
			
			public const int discard_changes_title_generic = 2131886998;
			
			public const int discount = 2131886999;
			
			public const int discount_label = 2131887000;
			
			public const int documents = 2131887048;
			
			public const int documents_title = 2131887049;
			
			public const int document_cant_sent = 2131887001;
			
			public const int document_delete = 2131887002;
			
			public const int document_downloading = 2131887003;
			
			public const int document_group_sent_documents = 2131887004;
			
			public const int document_group_what_is_accept = 2131887005;
			
			public const int document_how_to_step_one_title = 2131887006;
			
			public const int document_how_to_step_three_doc = 2131887007;
			
			public const int document_how_to_step_three_rg = 2131887008;
			
			public const int document_how_to_step_two_brightness = 2131887009;
			
			public const int document_how_to_step_two_plastic = 2131887010;
			
			public const int document_loading = 2131887011;
			
			public const int document_name = 2131887012;
			
			public const int document_not_allowed_delete_approved_document = 2131887013;
			
			public const int document_not_allowed_select_approved_document = 2131887014;
			
			public const int document_rejected = 2131887015;
			
			public const int document_rejected_reasons = 2131887016;
			
			public const int document_removed = 2131887019;
			
			public const int document_remove_document = 2131887017;
			
			public const int document_remove_document_message = 2131887018;
			
			public const int document_removing = 2131887020;
			
			public const int document_resend = 2131887021;
			
			public const int document_searching = 2131887022;
			
			public const int document_selfie_how_to_1_body = 2131887023;
			
			public const int document_status_APPROVED = 2131887024;
			
			public const int document_status_ERROR = 2131887025;
			
			public const int document_status_IGNORED = 2131887026;
			
			public const int document_status_IN_QUEUE = 2131887027;
			
			public const int document_status_NEED_ATTENTION = 2131887028;
			
			public const int document_status_NOT_SENT = 2131887029;
			
			public const int document_status_PENDING = 2131887030;
			
			public const int document_status_REJECTED = 2131887031;
			
			public const int document_status_UPLOADING = 2131887032;
			
			public const int document_video_how_to_1_body = 2131887033;
			
			public const int document_video_how_to_1_title = 2131887034;
			
			public const int document_video_how_to_step_1 = 2131887035;
			
			public const int document_video_how_to_step_2 = 2131887036;
			
			public const int document_video_how_to_step_3 = 2131887037;
			
			public const int document_video_loop_preview_title = 2131887038;
			
			public const int document_video_manual_recording_popup_body1 = 2131887039;
			
			public const int document_video_manual_recording_popup_body2 = 2131887040;
			
			public const int document_video_manual_recording_popup_body3 = 2131887041;
			
			public const int document_video_manual_recording_popup_title = 2131887042;
			
			public const int document_video_record = 2131887043;
			
			public const int document_video_sentence_label = 2131887044;
			
			public const int document_video_unavailable = 2131887045;
			
			public const int document_view = 2131887046;
			
			public const int document_wait_file_upload = 2131887047;
			
			public const int does_not_have = 2131887050;
			
			public const int doubt = 2131887051;
			
			public const int DOWNLOAD_BANK_SLIP = 2131886110;
			
			public const int download_boleto_reader_message = 2131887052;
			
			public const int dueDate = 2131887053;
			
			public const int dueDateComplete = 2131887054;
			
			public const int DUNNING_RECEIVED = 2131886111;
			
			public const int DUNNING_REQUESTED = 2131886112;
			
			public const int duration = 2131887055;
			
			public const int edit = 2131887056;
			
			public const int EDIT = 2131886113;
			
			public const int email = 2131887057;
			
			public const int EMAIL = 2131886114;
			
			public const int email_already_registered = 2131887058;
			
			public const int empty_space = 2131887059;
			
			public const int enable = 2131887060;
			
			public const int enable_token_now = 2131887061;
			
			public const int enter = 2131887062;
			
			public const int enter_with_facebook = 2131887063;
			
			public const int error_icon_content_description = 2131887064;
			
			public const int establishment = 2131887065;
			
			public const int exposed_dropdown_menu_content_description = 2131887066;
			
			public const int external_app_not_installed = 2131887067;
			
			public const int external_app_package_com_facebook_orca = 2131887068;
			
			public const int external_app_package_com_whatsapp = 2131887069;
			
			public const int external_storage_reader_message = 2131887070;
			
			public const int extract = 2131887071;
			
			public const int extract_last_movimentations = 2131887072;
			
			public const int fab_transformation_scrim_behavior = 2131887073;
			
			public const int fab_transformation_sheet_behavior = 2131887074;
			
			public const int facebook = 2131887075;
			
			public const int facebook_app_id = 2131887076;
			
			public const int facebook_app_id_dev = 2131887077;
			
			public const int facebook_email_confirm_email = 2131887078;
			
			public const int facebook_email_failed_get_email = 2131887079;
			
			public const int failed = 2131887080;
			
			public const int fale_conosco_title = 2131887081;
			
			public const int fallback_menu_item_copy_link = 2131887082;
			
			public const int fallback_menu_item_open_in_browser = 2131887083;
			
			public const int fallback_menu_item_share_link = 2131887084;
			
			public const int fcm_fallback_notification_channel_label = 2131887085;
			
			public const int fee = 2131887086;
			
			public const int FIFTEEN = 2131886115;
			
			public const int fifteen_days = 2131887087;
			
			public const int file = 2131887088;
			
			public const int file_downloading = 2131887089;
			
			public const int file_loading = 2131887090;
			
			public const int fill = 2131887091;
			
			public const int filters = 2131887092;
			
			public const int finalize = 2131887093;
			
			public const int fine = 2131887094;
			
			public const int fine_and_discount = 2131887095;
			
			public const int fine_and_interest_save_changes_text = 2131887096;
			
			public const int fine_and_interest_save_changes_title = 2131887097;
			
			public const int fine_label = 2131887098;
			
			public const int fingerprint_dialog_touch_sensor = 2131887099;
			
			public const int fingerprint_error_hw_not_available = 2131887100;
			
			public const int fingerprint_error_hw_not_present = 2131887101;
			
			public const int fingerprint_error_lockout = 2131887102;
			
			public const int fingerprint_error_no_fingerprints = 2131887103;
			
			public const int fingerprint_error_user_canceled = 2131887104;
			
			public const int fingerprint_not_recognized = 2131887105;
			
			public const int firebase_database_url = 2131887106;
			
			public const int fiscal_info_configuration = 2131887107;
			
			public const int fiscal_info_informations = 2131887108;
			
			public const int fiscal_info_services = 2131887109;
			
			public const int fiscal_info_title_plural = 2131887110;
			
			public const int fiscal_info_title_singular = 2131887111;
			
			public const int fiscal_info_unavailable_city_not_informed = 2131887112;
			
			public const int fiscal_info_unavailable_inform_city_now = 2131887113;
			
			public const int fiscal_info_unavailable_municipal_not_enabled = 2131887114;
			
			public const int fiscal_info_unavailable_only_legal_person = 2131887115;
			
			public const int fiscal_info_unavailable_title = 2131887116;
			
			public const int fiscal_invoice_number = 2131887117;
			
			public const int FIVE = 2131886116;
			
			public const int FIXED = 2131886117;
			
			public const int FIXED_VALUE = 2131886118;
			
			public const int fixed_value = 2131887118;
			
			public const int FROM_BEGINNING = 2131886119;
			
			public const int gallery = 2131887119;
			
			public const int gcm_defaultSenderId = 2131887120;
			
			public const int general_analysis = 2131887121;
			
			public const int generate_boleto_now = 2131887122;
			
			public const int generate_boleto_with_facebook = 2131887123;
			
			public const int generic_error_no_device_credential = 2131887124;
			
			public const int generic_error_no_keyguard = 2131887125;
			
			public const int generic_error_user_canceled = 2131887126;
			
			public const int google = 2131887127;
			
			public const int google_api_key = 2131887128;
			
			public const int google_app_id = 2131887129;
			
			public const int google_crash_reporting_api_key = 2131887130;
			
			public const int google_sign_in_web_client_id = 2131887131;
			
			public const int google_storage_bucket = 2131887132;
			
			public const int got_it = 2131887133;
			
			public const int gross_value = 2131887134;
			
			public const int help = 2131887135;
			
			public const int helpcenter_ask_your_questions = 2131887136;
			
			public const int helpcenter_chat = 2131887137;
			
			public const int helpcenter_faq = 2131887138;
			
			public const int helpcenter_frequently_asked_questions = 2131887139;
			
			public const int helpcenter_manager_email = 2131887140;
			
			public const int helpcenter_title = 2131887141;
			
			public const int hide_bottom_view_on_scroll_behavior = 2131887142;
			
			public const int history = 2131887143;
			
			public const int holder = 2131887144;
			
			public const int holderName = 2131887145;
			
			public const int holder_name = 2131887146;
			
			public const int home = 2131887147;
			
			public const int hour = 2131887148;
			
			public const int hours = 2131887149;
			
			public const int icon_content_description = 2131887151;
			
			public const int identification_field = 2131887152;
			
			public const int IGNORED = 2131886120;
			
			public const int important_note = 2131887154;
			
			public const int import_text = 2131887153;
			
			public const int INDIVIDUAL = 2131886121;
			
			public const int inform = 2131887155;
			
			public const int informations_attention_informations_changed = 2131887157;
			
			public const int informations_bank_accounts = 2131887162;
			
			public const int informations_bank_account_create_account_button = 2131887158;
			
			public const int informations_bank_account_last_transfer_failed_title = 2131887159;
			
			public const int informations_bank_account_not_found = 2131887160;
			
			public const int informations_bank_account_not_found_body = 2131887161;
			
			public const int informations_boleto = 2131887163;
			
			public const int informations_boleto_assignor = 2131887168;
			
			public const int informations_boleto_assignor_warning = 2131887169;
			
			public const int informations_boleto_calculate_penalties_and_interest_automatically = 2131887170;
			
			public const int informations_boleto_DAILY = 2131887164;
			
			public const int informations_boleto_fine_b = 2131887171;
			
			public const int informations_boleto_fine_value = 2131887172;
			
			public const int informations_boleto_fine_value_percent = 2131887173;
			
			public const int informations_boleto_FIXED = 2131887165;
			
			public const int informations_boleto_information = 2131887174;
			
			public const int informations_boleto_initial_instruction = 2131887175;
			
			public const int informations_boleto_interest_amount_percent = 2131887176;
			
			public const int informations_boleto_interest_charge = 2131887177;
			
			public const int informations_boleto_interest_charge_b = 2131887178;
			
			public const int informations_boleto_intructions = 2131887179;
			
			public const int informations_boleto_MONTHLY = 2131887166;
			
			public const int informations_boleto_not_receive_after_due_date = 2131887180;
			
			public const int informations_boleto_PERCENTAGE = 2131887167;
			
			public const int informations_boleto_protest_information = 2131887181;
			
			public const int informations_boleto_receive_after_winning = 2131887182;
			
			public const int informations_boleto_report_will_be_sent_to_protest = 2131887183;
			
			public const int informations_boleto_save_changes_text = 2131887184;
			
			public const int informations_boleto_save_changes_title = 2131887185;
			
			public const int informations_boleto_send_to_protest = 2131887186;
			
			public const int informations_business_activity_description_hint = 2131887187;
			
			public const int informations_commercial = 2131887188;
			
			public const int informations_commercial_account_type = 2131887189;
			
			public const int informations_commercial_company_name = 2131887190;
			
			public const int informations_commercial_company_type = 2131887191;
			
			public const int informations_commercial_info_label = 2131887192;
			
			public const int informations_commercial_info_validation = 2131887193;
			
			public const int informations_commercial_person_type_fisica = 2131887194;
			
			public const int informations_commercial_person_type_juridica = 2131887195;
			
			public const int informations_commercial_responsible_name = 2131887196;
			
			public const int informations_commercial_save_changes_text = 2131887197;
			
			public const int informations_commercial_save_changes_title = 2131887198;
			
			public const int informations_commerical_fill_company_information = 2131887199;
			
			public const int informations_continue_without_save = 2131887200;
			
			public const int informations_loading_bank = 2131887201;
			
			public const int informations_loading_commercial = 2131887202;
			
			public const int informations_message_bank_denied_without_reason = 2131887203;
			
			public const int informations_message_denied = 2131887204;
			
			public const int informations_message_denied_bank = 2131887205;
			
			public const int informations_message_denied_without_reason = 2131887206;
			
			public const int informations_message_pending = 2131887207;
			
			public const int informations_save_boleto = 2131887208;
			
			public const int informations_save_success = 2131887209;
			
			public const int informations_save_transfer = 2131887210;
			
			public const int informations_select_city = 2131887211;
			
			public const int informations_title = 2131887212;
			
			public const int informations_transfer = 2131887213;
			
			public const int informations_transfer_bank_account = 2131887214;
			
			public const int informations_transfer_bank_account_type = 2131887215;
			
			public const int informations_transfer_bank_back_to_bankAccounts_list = 2131887216;
			
			public const int informations_transfer_bank_loading = 2131887217;
			
			public const int informations_transfer_bank_main_account_not_approved_message = 2131887218;
			
			public const int informations_transfer_bank_not_found = 2131887219;
			
			public const int informations_transfer_bank_remove = 2131887220;
			
			public const int informations_transfer_bank_remove_confirm = 2131887221;
			
			public const int informations_transfer_bank_remove_main_not_allowed = 2131887222;
			
			public const int informations_transfer_cpf_cpnj = 2131887223;
			
			public const int informations_transfer_save_changes_text = 2131887224;
			
			public const int informations_transfer_save_changes_title = 2131887225;
			
			public const int informations_transfer_send_to = 2131887226;
			
			public const int informations_transfer_warning_14_days_text = 2131887227;
			
			public const int informations_transfer_warning_14_days_title = 2131887228;
			
			public const int information_saved_successfully = 2131887156;
			
			public const int INSTALLMENT = 2131886122;
			
			public const int installments_title = 2131887285;
			
			public const int installment_ = 2131887229;
			
			public const int installment_action_not_allowed = 2131887242;
			
			public const int installment_AWAITING_CHARGEBACK_REVERSAL = 2131887230;
			
			public const int installment_AWAITING_RISK_ANALYSIS = 2131887231;
			
			public const int installment_CHARGEBACK = 2131887232;
			
			public const int installment_CHARGEBACK_DISPUTE = 2131887233;
			
			public const int installment_CHARGEBACK_REQUESTED = 2131887234;
			
			public const int installment_CONFIRMED = 2131887235;
			
			public const int installment_copy_link = 2131887243;
			
			public const int installment_create = 2131887244;
			
			public const int installment_credit_card_charges_remaining_alert = 2131887245;
			
			public const int installment_credit_card_total_value = 2131887246;
			
			public const int installment_detail_title = 2131887247;
			
			public const int installment_dueDate_warning = 2131887248;
			
			public const int installment_due_date = 2131887249;
			
			public const int installment_filter_billing_type = 2131887250;
			
			public const int installment_filter_end_expiration = 2131887251;
			
			public const int installment_filter_group = 2131887252;
			
			public const int installment_filter_start_expiration = 2131887253;
			
			public const int installment_filter_status = 2131887254;
			
			public const int installment_filter_status_postal_service = 2131887255;
			
			public const int installment_filter_status_postal_service_not_scheduled = 2131887256;
			
			public const int installment_filter_status_postal_service_scheduled = 2131887257;
			
			public const int installment_filter_status_with_overdue_parcel = 2131887258;
			
			public const int installment_filter_status_with_pending_parcel = 2131887259;
			
			public const int installment_informations = 2131887260;
			
			public const int installment_loading = 2131887261;
			
			public const int installment_loading_payments = 2131887262;
			
			public const int installment_not_found = 2131887263;
			
			public const int installment_option_allowed_only_for_credit_card = 2131887264;
			
			public const int installment_OVERDUE = 2131887236;
			
			public const int installment_payment_count = 2131887265;
			
			public const int installment_payment_value = 2131887266;
			
			public const int installment_PENDING = 2131887237;
			
			public const int installment_plots = 2131887267;
			
			public const int installment_RECEIVED = 2131887238;
			
			public const int installment_RECEIVED_IN_CASH = 2131887239;
			
			public const int installment_REFUNDED = 2131887240;
			
			public const int installment_refund_message = 2131887268;
			
			public const int installment_refund_success = 2131887269;
			
			public const int installment_refund_title = 2131887270;
			
			public const int installment_remove = 2131887271;
			
			public const int installment_remove_message = 2131887272;
			
			public const int installment_remove_success = 2131887273;
			
			public const int installment_removing = 2131887274;
			
			public const int installment_save_changes_message = 2131887275;
			
			public const int installment_save_changes_onexit_message = 2131887276;
			
			public const int installment_save_changes_title = 2131887277;
			
			public const int installment_search = 2131887278;
			
			public const int installment_searching = 2131887279;
			
			public const int installment_send_by_postal_service_warning = 2131887280;
			
			public const int installment_share_link = 2131887281;
			
			public const int installment_share_transaction_receipt_link = 2131887282;
			
			public const int installment_total_value = 2131887283;
			
			public const int installment_updating = 2131887284;
			
			public const int installment__REFUND_REQUESTED = 2131887241;
			
			public const int institution = 2131887286;
			
			public const int intercom_access_background_location_message = 2131887287;
			
			public const int intercom_access_background_location_title = 2131887288;
			
			public const int intercom_access_photos = 2131887289;
			
			public const int intercom_active_15m_ago = 2131887290;
			
			public const int intercom_active_day_ago = 2131887291;
			
			public const int intercom_active_hour_ago = 2131887292;
			
			public const int intercom_active_minute_ago = 2131887293;
			
			public const int intercom_active_state = 2131887294;
			
			public const int intercom_active_week_ago = 2131887295;
			
			public const int intercom_allow_access = 2131887296;
			
			public const int intercom_allow_storage_access = 2131887297;
			
			public const int intercom_also_in_this_conversation = 2131887298;
			
			public const int intercom_android_activated_message = 2131887299;
			
			public const int intercom_app_settings = 2131887300;
			
			public const int intercom_article_load_error = 2131887301;
			
			public const int intercom_article_question = 2131887302;
			
			public const int intercom_article_response = 2131887303;
			
			public const int intercom_asked_about = 2131887305;
			
			public const int intercom_ask_a_question = 2131887304;
			
			public const int intercom_attribute_collector_negative = 2131887306;
			
			public const int intercom_attribute_collector_positive = 2131887307;
			
			public const int intercom_away_state = 2131887308;
			
			public const int intercom_bot = 2131887309;
			
			public const int intercom_cancel = 2131887310;
			
			public const int intercom_choose_one = 2131887311;
			
			public const int intercom_choose_the_date = 2131887312;
			
			public const int intercom_close = 2131887313;
			
			public const int intercom_composer_send = 2131887314;
			
			public const int intercom_composer_send_button_content_description = 2131887315;
			
			public const int intercom_composer_tap_to_send = 2131887316;
			
			public const int intercom_congratulations = 2131887317;
			
			public const int intercom_connected = 2131887318;
			
			public const int intercom_continue_the_conversation = 2131887319;
			
			public const int intercom_conversations = 2131887323;
			
			public const int intercom_conversations_with_app = 2131887324;
			
			public const int intercom_conversation_card_office_hours_header = 2131887320;
			
			public const int intercom_conversation_card_reply_time_header = 2131887321;
			
			public const int intercom_conversation_has_ended = 2131887322;
			
			public const int intercom_copied_to_clipboard = 2131887325;
			
			public const int intercom_couldnt_complete_action = 2131887326;
			
			public const int intercom_couldnt_load_apps = 2131887327;
			
			public const int intercom_couldnt_load_content = 2131887328;
			
			public const int intercom_couldnt_load_messenger = 2131887329;
			
			public const int intercom_delivered = 2131887330;
			
			public const int intercom_dismiss = 2131887331;
			
			public const int intercom_empty_conversations = 2131887332;
			
			public const int intercom_error_loading_conversation = 2131887333;
			
			public const int intercom_expected_response_delay_10800 = 2131887334;
			
			public const int intercom_expected_response_delay_1200 = 2131887335;
			
			public const int intercom_expected_response_delay_14400 = 2131887336;
			
			public const int intercom_expected_response_delay_172800 = 2131887337;
			
			public const int intercom_expected_response_delay_1800 = 2131887338;
			
			public const int intercom_expected_response_delay_18000 = 2131887339;
			
			public const int intercom_expected_response_delay_21600 = 2131887340;
			
			public const int intercom_expected_response_delay_300 = 2131887341;
			
			public const int intercom_expected_response_delay_3600 = 2131887342;
			
			public const int intercom_expected_response_delay_600 = 2131887343;
			
			public const int intercom_expected_response_delay_604800 = 2131887344;
			
			public const int intercom_expected_response_delay_7200 = 2131887345;
			
			public const int intercom_expected_response_delay_86400 = 2131887346;
			
			public const int intercom_facebook_like = 2131887347;
			
			public const int intercom_failed_delivery = 2131887348;
			
			public const int intercom_failed_to_load_conversation = 2131887349;
			
			public const int intercom_failed_to_send = 2131887350;
			
			public const int intercom_file_access_failed = 2131887351;
			
			public const int intercom_file_too_big = 2131887352;
			
			public const int intercom_gcm_sender_id = 2131887353;
			
			public const int intercom_gifs_load_error = 2131887355;
			
			public const int intercom_gif_attribution = 2131887354;
			
			public const int intercom_give_it_another_try = 2131887356;
			
			public const int intercom_go_to_device_settings = 2131887357;
			
			public const int intercom_help_center = 2131887358;
			
			public const int intercom_how_can_we_help = 2131887359;
			
			public const int intercom_image_attached = 2131887360;
			
			public const int intercom_inbox_error_state_title = 2131887361;
			
			public const int intercom_message_failed_try_again = 2131887362;
			
			public const int intercom_message_seen = 2131887363;
			
			public const int intercom_message_state_sending = 2131887364;
			
			public const int intercom_message_unseen = 2131887365;
			
			public const int intercom_name_and_1_other = 2131887366;
			
			public const int intercom_name_and_x_others = 2131887367;
			
			public const int intercom_new_conversation = 2131887368;
			
			public const int intercom_new_message = 2131887369;
			
			public const int intercom_new_messages = 2131887370;
			
			public const int intercom_new_notifications = 2131887371;
			
			public const int intercom_nothing_to_see_here_yet = 2131887380;
			
			public const int intercom_notification_channel_actions_description = 2131887381;
			
			public const int intercom_notification_channel_actions_title = 2131887382;
			
			public const int intercom_notification_channel_chat_replies_description = 2131887383;
			
			public const int intercom_notification_channel_chat_replies_title = 2131887384;
			
			public const int intercom_notification_channel_new_chats_description = 2131887385;
			
			public const int intercom_notification_channel_new_chats_title = 2131887386;
			
			public const int intercom_not_now = 2131887379;
			
			public const int intercom_no_conversations = 2131887372;
			
			public const int intercom_no_gifs_found = 2131887373;
			
			public const int intercom_no_gifs_matching_query = 2131887374;
			
			public const int intercom_no_messages_from_the_team = 2131887375;
			
			public const int intercom_no_network_connection = 2131887376;
			
			public const int intercom_no_photos = 2131887377;
			
			public const int intercom_no_photos_on_device = 2131887378;
			
			public const int intercom_number_is_incorrect = 2131887387;
			
			public const int intercom_one_new_message = 2131887388;
			
			public const int intercom_page_not_found = 2131887389;
			
			public const int intercom_permission_denied = 2131887390;
			
			public const int intercom_photo_access_denied = 2131887391;
			
			public const int intercom_plus_x_more = 2131887392;
			
			public const int intercom_profile_location = 2131887393;
			
			public const int intercom_rate_your_conversation = 2131887394;
			
			public const int intercom_reload = 2131887395;
			
			public const int intercom_reply = 2131887396;
			
			public const int intercom_reply_from_admin = 2131887397;
			
			public const int intercom_reply_to_conversation = 2131887398;
			
			public const int intercom_retry = 2131887399;
			
			public const int intercom_search_gif = 2131887400;
			
			public const int intercom_see_all = 2131887401;
			
			public const int intercom_see_all_conversations = 2131887402;
			
			public const int intercom_see_past_conversations = 2131887403;
			
			public const int intercom_see_previous_conversations = 2131887404;
			
			public const int intercom_send = 2131887405;
			
			public const int intercom_send_us_a_message = 2131887406;
			
			public const int intercom_something_went_wrong_try_again = 2131887407;
			
			public const int intercom_start_another_conversation = 2131887409;
			
			public const int intercom_start_a_conversation = 2131887408;
			
			public const int intercom_start_conversation = 2131887410;
			
			public const int intercom_storage_access_request = 2131887411;
			
			public const int intercom_string_is_incorrect = 2131887412;
			
			public const int intercom_submit = 2131887413;
			
			public const int intercom_tap_to_send_image = 2131887414;
			
			public const int intercom_teammate_from_company = 2131887418;
			
			public const int intercom_team_name_custom_response_delay_2 = 2131887415;
			
			public const int intercom_team_name_proactive_expected_response_delay_one_business_day = 2131887416;
			
			public const int intercom_team_name_proactive_expected_response_delay_two_business_days = 2131887417;
			
			public const int intercom_tell_us_more = 2131887419;
			
			public const int intercom_tell_us_what_you_need = 2131887420;
			
			public const int intercom_thanks_custom_response_delay_one_business_day = 2131887421;
			
			public const int intercom_thanks_custom_response_delay_two_business_days = 2131887422;
			
			public const int intercom_thanks_for_letting_us_know = 2131887423;
			
			public const int intercom_thanks_proactive_expected_response_delay_unknown = 2131887424;
			
			public const int intercom_that_country_code_doesnt_look_quite_right = 2131887425;
			
			public const int intercom_that_email_address_doesnt_look_quite_right = 2131887426;
			
			public const int intercom_that_number_doesnt_look_quite_right = 2131887427;
			
			public const int intercom_that_number_has_too_many_digits = 2131887428;
			
			public const int intercom_that_number_is_missing_a_few_digits = 2131887429;
			
			public const int intercom_that_number_needs_a_prefix = 2131887430;
			
			public const int intercom_the_team_typically_replies_in_hours = 2131887431;
			
			public const int intercom_the_team_typically_replies_in_one_business_day = 2131887432;
			
			public const int intercom_the_team_typically_replies_in_two_business_days = 2131887433;
			
			public const int intercom_time_day_ago = 2131887434;
			
			public const int intercom_time_future_1h = 2131887435;
			
			public const int intercom_time_future_2h = 2131887436;
			
			public const int intercom_time_future_30m = 2131887437;
			
			public const int intercom_time_future_3h = 2131887438;
			
			public const int intercom_time_future_day_0 = 2131887439;
			
			public const int intercom_time_future_day_1 = 2131887440;
			
			public const int intercom_time_future_day_2 = 2131887441;
			
			public const int intercom_time_future_day_3 = 2131887442;
			
			public const int intercom_time_future_day_4 = 2131887443;
			
			public const int intercom_time_future_day_5 = 2131887444;
			
			public const int intercom_time_future_day_6 = 2131887445;
			
			public const int intercom_time_future_later_today = 2131887446;
			
			public const int intercom_time_future_next_week = 2131887447;
			
			public const int intercom_time_future_tomorrow = 2131887448;
			
			public const int intercom_time_hour_ago = 2131887449;
			
			public const int intercom_time_just_now = 2131887450;
			
			public const int intercom_time_minute_ago = 2131887451;
			
			public const int intercom_time_week_ago = 2131887452;
			
			public const int intercom_time_yesterday = 2131887453;
			
			public const int intercom_try_again = 2131887454;
			
			public const int intercom_try_again_minute = 2131887455;
			
			public const int intercom_twitter_follow = 2131887456;
			
			public const int intercom_two_business_days = 2131887457;
			
			public const int intercom_type_a_number = 2131887458;
			
			public const int intercom_typically_replies_in_one_business_day = 2131887459;
			
			public const int intercom_typically_replies_in_two_business_days = 2131887460;
			
			public const int intercom_upfront_collection_form_close_out = 2131887461;
			
			public const int intercom_upfront_collection_form_introduction = 2131887462;
			
			public const int intercom_upfront_collection_form_submission_confirmation = 2131887463;
			
			public const int intercom_upfront_collection_form_subtitle = 2131887464;
			
			public const int intercom_upfront_collection_form_subtitle_submitted = 2131887465;
			
			public const int intercom_upfront_collection_form_title = 2131887466;
			
			public const int intercom_upfront_collection_form_title_submitted = 2131887467;
			
			public const int intercom_we_run_on_intercom = 2131887468;
			
			public const int intercom_you = 2131887469;
			
			public const int intercom_your_conversations = 2131887471;
			
			public const int intercom_you_rated_the_conversation = 2131887470;
			
			public const int interest_fine_and_discount = 2131887472;
			
			public const int interest_label = 2131887473;
			
			public const int invalid_field = 2131887474;
			
			public const int invalid_field_f = 2131887475;
			
			public const int invalid_postal_code_informed = 2131887476;
			
			public const int invite = 2131887477;
			
			public const int invite_all = 2131887478;
			
			public const int invite_friends = 2131887479;
			
			public const int invoice_account_balance_message = 2131887480;
			
			public const int invoice_account_balance_message_two = 2131887481;
			
			public const int invoice_and_messages = 2131887482;
			
			public const int invoice_customization_add_logo = 2131887483;
			
			public const int invoice_customization_enable = 2131887484;
			
			public const int invoice_customization_logo_color = 2131887485;
			
			public const int invoice_customization_rejected = 2131887486;
			
			public const int invoice_customization_rejected_whitout_reason = 2131887487;
			
			public const int invoice_customization_text_color = 2131887488;
			
			public const int invoice_customization_title = 2131887489;
			
			public const int invoice_customization_top_color = 2131887490;
			
			public const int invoice_customization_your_data = 2131887491;
			
			public const int invoice_estimated_taxes_type_CUSTOM = 2131887492;
			
			public const int invoice_estimated_taxes_type_IBPT = 2131887493;
			
			public const int invoice_estimated_taxes_type_NONE = 2131887494;
			
			public const int invoice_not_viewed = 2131887495;
			
			public const int invoice_number = 2131887496;
			
			public const int invoice_service_action_DELETE = 2131887497;
			
			public const int invoice_service_add_success = 2131887498;
			
			public const int invoice_service_add_title = 2131887499;
			
			public const int invoice_service_alter_pick = 2131887500;
			
			public const int invoice_service_delete_confirm_body = 2131887501;
			
			public const int invoice_service_delete_confirm_title = 2131887502;
			
			public const int invoice_service_delete_success = 2131887503;
			
			public const int invoice_service_iss_info_body = 2131887504;
			
			public const int invoice_service_municipal_services_title = 2131887505;
			
			public const int invoice_service_pick_message = 2131887506;
			
			public const int invoice_service_pick_search = 2131887507;
			
			public const int invoice_service_pick_service = 2131887508;
			
			public const int invoice_service_pick_the_service_above = 2131887509;
			
			public const int invoice_service_update_success = 2131887510;
			
			public const int invoice_situation = 2131887511;
			
			public const int invoice_subcription_config_remove_body = 2131887512;
			
			public const int invoice_subcription_config_remove_title = 2131887513;
			
			public const int invoice_subcription_config_title = 2131887514;
			
			public const int invoice_value = 2131887515;
			
			public const int invoice_viewed = 2131887516;
			
			public const int item_view_role_description = 2131887519;
			
			public const int it_has = 2131887517;
			
			public const int it_was_not = 2131887518;
			
			public const int i_already_requested = 2131887150;
			
			public const int key = 2131887520;
			
			public const int last_fifty_days = 2131887521;
			
			public const int last_seven_days = 2131887522;
			
			public const int later = 2131887523;
			
			public const int leave = 2131887524;
			
			public const int lets_go = 2131887525;
			
			public const int LIMITED = 2131886123;
			
			public const int location_not_found_activate_location = 2131887526;
			
			public const int location_not_found_check_signal = 2131887527;
			
			public const int location_not_found_desactivate_battery_power_saver = 2131887528;
			
			public const int location_not_found_description = 2131887529;
			
			public const int location_not_found_subtitle = 2131887530;
			
			public const int location_not_found_title = 2131887531;
			
			public const int location_request_button_text = 2131887532;
			
			public const int location_request_info_message = 2131887533;
			
			public const int location_request_origin_CHARGE_NOW = 2131887534;
			
			public const int location_request_origin_CREDIT_CARD_PAYMENT = 2131887535;
			
			public const int location_request_origin_NONE = 2131887536;
			
			public const int location_request_title = 2131887537;
			
			public const int location_request_turn_on_guide = 2131887538;
			
			public const int login_already_have_an_account = 2131887539;
			
			public const int login_changing_password = 2131887540;
			
			public const int login_email_or_password_incorrect = 2131887541;
			
			public const int login_expired_session_message = 2131887542;
			
			public const int login_expired_session_title = 2131887543;
			
			public const int login_forgot_password = 2131887544;
			
			public const int login_generate_duplicate = 2131887545;
			
			public const int login_hide_password = 2131887546;
			
			public const int login_logging = 2131887547;
			
			public const int login_login_agree_to_the_terms_of_use = 2131887548;
			
			public const int login_register = 2131887549;
			
			public const int login_register_agree_to_the_terms_of_use = 2131887550;
			
			public const int login_show_password = 2131887551;
			
			public const int login_terms_of_use = 2131887552;
			
			public const int login_want_generate_duplicate = 2131887553;
			
			public const int logout_title = 2131887554;
			
			public const int material_clock_display_divider = 2131887555;
			
			public const int material_clock_toggle_content_description = 2131887556;
			
			public const int material_hour_selection = 2131887557;
			
			public const int material_hour_suffix = 2131887558;
			
			public const int material_minute_selection = 2131887559;
			
			public const int material_minute_suffix = 2131887560;
			
			public const int material_slider_range_end = 2131887561;
			
			public const int material_slider_range_start = 2131887562;
			
			public const int material_timepicker_am = 2131887563;
			
			public const int material_timepicker_clock_mode_description = 2131887564;
			
			public const int material_timepicker_hour = 2131887565;
			
			public const int material_timepicker_minute = 2131887566;
			
			public const int material_timepicker_pm = 2131887567;
			
			public const int material_timepicker_select_time = 2131887568;
			
			public const int material_timepicker_text_input_mode_description = 2131887569;
			
			public const int mdtp_ampm_circle_radius_multiplier = 2131887570;
			
			public const int mdtp_cancel = 2131887571;
			
			public const int mdtp_circle_radius_multiplier = 2131887572;
			
			public const int mdtp_circle_radius_multiplier_24HourMode = 2131887573;
			
			public const int mdtp_day_of_week_label_typeface = 2131887574;
			
			public const int mdtp_day_picker_description = 2131887575;
			
			public const int mdtp_deleted_key = 2131887576;
			
			public const int mdtp_done_label = 2131887577;
			
			public const int mdtp_hour_picker_description = 2131887578;
			
			public const int mdtp_item_is_selected = 2131887579;
			
			public const int mdtp_minute_picker_description = 2131887580;
			
			public const int mdtp_numbers_radius_multiplier_inner = 2131887581;
			
			public const int mdtp_numbers_radius_multiplier_normal = 2131887582;
			
			public const int mdtp_numbers_radius_multiplier_outer = 2131887583;
			
			public const int mdtp_ok = 2131887584;
			
			public const int mdtp_radial_numbers_typeface = 2131887585;
			
			public const int mdtp_sans_serif = 2131887586;
			
			public const int mdtp_selection_radius_multiplier = 2131887591;
			
			public const int mdtp_select_day = 2131887587;
			
			public const int mdtp_select_hours = 2131887588;
			
			public const int mdtp_select_minutes = 2131887589;
			
			public const int mdtp_select_year = 2131887590;
			
			public const int mdtp_text_size_multiplier_inner = 2131887592;
			
			public const int mdtp_text_size_multiplier_normal = 2131887593;
			
			public const int mdtp_text_size_multiplier_outer = 2131887594;
			
			public const int mdtp_time_placeholder = 2131887595;
			
			public const int mdtp_time_separator = 2131887596;
			
			public const int mdtp_year_picker_description = 2131887597;
			
			public const int MEI = 2131886124;
			
			public const int messages = 2131887598;
			
			public const int mobilephone = 2131887599;
			
			public const int MONTHLY = 2131886125;
			
			public const int motherName = 2131887600;
			
			public const int mtrl_badge_numberless_content_description = 2131887601;
			
			public const int mtrl_chip_close_icon_content_description = 2131887602;
			
			public const int mtrl_exceed_max_badge_number_content_description = 2131887603;
			
			public const int mtrl_exceed_max_badge_number_suffix = 2131887604;
			
			public const int mtrl_picker_a11y_next_month = 2131887605;
			
			public const int mtrl_picker_a11y_prev_month = 2131887606;
			
			public const int mtrl_picker_announce_current_selection = 2131887607;
			
			public const int mtrl_picker_cancel = 2131887608;
			
			public const int mtrl_picker_confirm = 2131887609;
			
			public const int mtrl_picker_date_header_selected = 2131887610;
			
			public const int mtrl_picker_date_header_title = 2131887611;
			
			public const int mtrl_picker_date_header_unselected = 2131887612;
			
			public const int mtrl_picker_day_of_week_column_header = 2131887613;
			
			public const int mtrl_picker_invalid_format = 2131887614;
			
			public const int mtrl_picker_invalid_format_example = 2131887615;
			
			public const int mtrl_picker_invalid_format_use = 2131887616;
			
			public const int mtrl_picker_invalid_range = 2131887617;
			
			public const int mtrl_picker_navigate_to_year_description = 2131887618;
			
			public const int mtrl_picker_out_of_range = 2131887619;
			
			public const int mtrl_picker_range_header_only_end_selected = 2131887620;
			
			public const int mtrl_picker_range_header_only_start_selected = 2131887621;
			
			public const int mtrl_picker_range_header_selected = 2131887622;
			
			public const int mtrl_picker_range_header_title = 2131887623;
			
			public const int mtrl_picker_range_header_unselected = 2131887624;
			
			public const int mtrl_picker_save = 2131887625;
			
			public const int mtrl_picker_text_input_date_hint = 2131887626;
			
			public const int mtrl_picker_text_input_date_range_end_hint = 2131887627;
			
			public const int mtrl_picker_text_input_date_range_start_hint = 2131887628;
			
			public const int mtrl_picker_text_input_day_abbr = 2131887629;
			
			public const int mtrl_picker_text_input_month_abbr = 2131887630;
			
			public const int mtrl_picker_text_input_year_abbr = 2131887631;
			
			public const int mtrl_picker_toggle_to_calendar_input_mode = 2131887632;
			
			public const int mtrl_picker_toggle_to_day_selection = 2131887633;
			
			public const int mtrl_picker_toggle_to_text_input_mode = 2131887634;
			
			public const int mtrl_picker_toggle_to_year_selection = 2131887635;
			
			public const int MUNDIPAGG_CIELO = 2131886126;
			
			public const int municipal_service_code = 2131887636;
			
			public const int mymoney_title = 2131887639;
			
			public const int my_garmero_clients = 2131887637;
			
			public const int my_contacts = 2131887638;
			
			public const int name = 2131887640;
			
			public const int name_only = 2131887641;
			
			public const int necessary_field = 2131887642;
			
			public const int NEED_ATTENTION = 2131886127;
			
			public const int net_promoter_score_awnser_registered = 2131887643;
			
			public const int net_promoter_score_dont_invite = 2131887644;
			
			public const int net_promoter_score_facebook_share_success = 2131887645;
			
			public const int net_promoter_score_first_by_email = 2131887646;
			
			public const int net_promoter_score_first_by_postal_service = 2131887647;
			
			public const int net_promoter_score_first_by_sms = 2131887648;
			
			public const int net_promoter_score_first_hours_saved_text = 2131887649;
			
			public const int net_promoter_score_first_hours_saved_text_two = 2131887650;
			
			public const int net_promoter_score_first_payment_title = 2131887651;
			
			public const int net_promoter_score_first_title = 2131887652;
			
			public const int net_promoter_score_first_viva = 2131887653;
			
			public const int net_promoter_score_first_viva_text = 2131887654;
			
			public const int net_promoter_score_invitation_invalid_email = 2131887655;
			
			public const int net_promoter_score_invitation_invalid_phone = 2131887656;
			
			public const int net_promoter_score_invitation_required_emailOrPhone = 2131887657;
			
			public const int net_promoter_score_invitation_required_name = 2131887658;
			
			public const int net_promoter_score_invite_by_email_or_phone = 2131887659;
			
			public const int net_promoter_score_invite_by_facebook = 2131887660;
			
			public const int net_promoter_score_invite_more_friends = 2131887661;
			
			public const int net_promoter_score_invite_your_friends = 2131887662;
			
			public const int net_promoter_score_message_one_first = 2131887663;
			
			public const int net_promoter_score_no_customer_to_invite = 2131887664;
			
			public const int net_promoter_score_please_select_score = 2131887665;
			
			public const int net_promoter_score_rate_text = 2131887666;
			
			public const int net_promoter_score_referral_invite_customers = 2131887667;
			
			public const int net_promoter_score_referral_subtitle = 2131887668;
			
			public const int net_promoter_score_referral_title = 2131887669;
			
			public const int net_promoter_score_send_invitation = 2131887670;
			
			public const int net_promoter_score_send_new_invitation = 2131887671;
			
			public const int net_promoter_score_sent_invitations = 2131887673;
			
			public const int net_promoter_score_sent_invitation_success = 2131887672;
			
			public const int net_promoter_score_subtitle = 2131887674;
			
			public const int net_promoter_score_title = 2131887675;
			
			public const int net_value = 2131887676;
			
			public const int net_value_with_taxes = 2131887677;
			
			public const int new_number = 2131887678;
			
			public const int new_password = 2131887679;
			
			public const int next = 2131887680;
			
			public const int no = 2131887681;
			
			public const int NON_PROFIT_ASSOCIATION = 2131886128;
			
			public const int notifications_account_activation = 2131887697;
			
			public const int notifications_bankaccountinfo_status = 2131887698;
			
			public const int notifications_bankaccountinfo_status_opcional = 2131887699;
			
			public const int notifications_commercial_status = 2131887700;
			
			public const int notifications_document_status = 2131887701;
			
			public const int notification_call_phone_warning = 2131887688;
			
			public const int notification_config_failed = 2131887689;
			
			public const int notification_customer_call = 2131887690;
			
			public const int NOTIFICATION_CUSTOMER_CREATED = 2131886129;
			
			public const int notification_customer_email = 2131887691;
			
			public const int NOTIFICATION_CUSTOMER_SEND_BOLETO = 2131886130;
			
			public const int NOTIFICATION_CUSTOMER_SEND_BOLETO_BEFORE = 2131886131;
			
			public const int NOTIFICATION_CUSTOMER_SEND_BOLETO_IMMEDIATELY = 2131886132;
			
			public const int notification_customer_sms = 2131887692;
			
			public const int NOTIFICATION_PAYMENT_CREATED_IMMEDIATELY = 2131886133;
			
			public const int NOTIFICATION_PAYMENT_DUEDATE_WARNING_BEFORE = 2131886134;
			
			public const int NOTIFICATION_PAYMENT_DUEDATE_WARNING_BEFORE_0 = 2131886135;
			
			public const int NOTIFICATION_PAYMENT_OVERDUE_CALL = 2131886137;
			
			public const int NOTIFICATION_PAYMENT_OVERDUE_IMMEDIATELY = 2131886136;
			
			public const int NOTIFICATION_PAYMENT_RECEIVED_IMMEDIATELY = 2131886138;
			
			public const int NOTIFICATION_PAYMENT_UPDATED_IMMEDIATELY = 2131886139;
			
			public const int notification_provider_email = 2131887693;
			
			public const int notification_provider_sms = 2131887694;
			
			public const int NOTIFICATION_SEND_LINHA_DIGITAVEL_BEFORE = 2131886140;
			
			public const int notification_title = 2131887695;
			
			public const int notification_wizard_title = 2131887696;
			
			public const int not_informed = 2131887686;
			
			public const int not_now = 2131887687;
			
			public const int NOT_SENT = 2131886141;
			
			public const int now = 2131887702;
			
			public const int no_connection = 2131887682;
			
			public const int no_connection_verifiy = 2131887683;
			
			public const int no_description = 2131887684;
			
			public const int no_itens_found = 2131887685;
			
			public const int obrigatory_field = 2131887703;
			
			public const int observations = 2131887704;
			
			public const int ok_got_it = 2131887705;
			
			public const int open = 2131887706;
			
			public const int open_camera = 2131887707;
			
			public const int @or = 2131887708;
			
			public const int other_deductions = 2131887709;
			
			public const int OVERDUE = 2131886142;
			
			public const int overdue_notification_title = 2131887710;
			
			public const int paid = 2131887711;
			
			public const int password = 2131887712;
			
			public const int password_forgot = 2131887713;
			
			public const int password_recover = 2131887714;
			
			public const int password_recover_description = 2131887715;
			
			public const int password_recover_email = 2131887716;
			
			public const int password_recover_email_send_success = 2131887717;
			
			public const int password_toggle_content_description = 2131887718;
			
			public const int path_password_eye = 2131887719;
			
			public const int path_password_eye_mask_strike_through = 2131887720;
			
			public const int path_password_eye_mask_visible = 2131887721;
			
			public const int path_password_strike_through = 2131887722;
			
			public const int payment = 2131887723;
			
			public const int paymentdetail_title = 2131887917;
			
			public const int payments = 2131887918;
			
			public const int payments_detached_title = 2131887919;
			
			public const int payments_installment_title = 2131887920;
			
			public const int payments_title = 2131887921;
			
			public const int payment_AWAITING_CHARGEBACK_REVERSAL = 2131887724;
			
			public const int payment_AWAITING_RISK_ANALYSIS = 2131887725;
			
			public const int payment_back_to_payment_detail = 2131887738;
			
			public const int payment_back_to_payment_list = 2131887739;
			
			public const int payment_boleto_visualization = 2131887740;
			
			public const int payment_campaign_action_DELETE = 2131887741;
			
			public const int payment_campaign_action_DISABLE = 2131887742;
			
			public const int payment_campaign_action_ENABLE = 2131887743;
			
			public const int payment_campaign_action_SHARE = 2131887744;
			
			public const int payment_campaign_bank_slip_due_date_days_info = 2131887745;
			
			public const int payment_campaign_request_title = 2131887746;
			
			public const int payment_campaign_status_ACTIVE = 2131887747;
			
			public const int payment_campaign_status_INACTIVE = 2131887748;
			
			public const int payment_campaign_status_REMOVED = 2131887749;
			
			public const int payment_cancel_received_in_cash = 2131887750;
			
			public const int payment_cancel_received_in_cash_confirm_message = 2131887751;
			
			public const int payment_CHARGEBACK = 2131887726;
			
			public const int payment_CHARGEBACK_DISPUTE = 2131887727;
			
			public const int payment_CHARGEBACK_REQUESTED = 2131887728;
			
			public const int payment_charge_options = 2131887752;
			
			public const int payment_checkout = 2131887753;
			
			public const int payment_checkout_available_on = 2131887754;
			
			public const int payment_CONFIRMED = 2131887729;
			
			public const int payment_confirmed_on = 2131887755;
			
			public const int payment_copy_link = 2131887756;
			
			public const int payment_credit_card_accepted_flag_warning = 2131887757;
			
			public const int payment_credit_card_cardccv = 2131887758;
			
			public const int payment_credit_card_cardexpirymonth = 2131887759;
			
			public const int payment_credit_card_cardholdername = 2131887760;
			
			public const int payment_credit_card_cardnumber = 2131887761;
			
			public const int payment_credit_card_confirm_text = 2131887762;
			
			public const int payment_credit_card_continue = 2131887763;
			
			public const int payment_credit_card_customer = 2131887764;
			
			public const int payment_credit_card_customer_information = 2131887765;
			
			public const int payment_credit_card_description = 2131887766;
			
			public const int payment_credit_card_due_date = 2131887767;
			
			public const int payment_credit_card_make_payment = 2131887768;
			
			public const int payment_credit_card_nodescription = 2131887770;
			
			public const int payment_credit_card_no_description = 2131887769;
			
			public const int payment_credit_card_payment_information = 2131887771;
			
			public const int payment_credit_card_payment_type = 2131887772;
			
			public const int payment_credit_card_subscription_information = 2131887773;
			
			public const int payment_credit_card_unsupported_flag_warning = 2131887774;
			
			public const int payment_credit_card_value = 2131887775;
			
			public const int payment_deleted_restore_body = 2131887777;
			
			public const int payment_deleted_restore_title = 2131887778;
			
			public const int payment_delete_should_notify_customer_about = 2131887776;
			
			public const int payment_delivery_failed = 2131887779;
			
			public const int payment_documents_add_documents_files = 2131887787;
			
			public const int payment_documents_allow_download_after_payment = 2131887788;
			
			public const int payment_documents_allow_download_now = 2131887789;
			
			public const int payment_documents_cancel_uploading = 2131887790;
			
			public const int payment_documents_cancel_uploading_message = 2131887791;
			
			public const int payment_documents_CONTRACT = 2131887780;
			
			public const int payment_documents_dialog_continue_one = 2131887792;
			
			public const int payment_documents_dialog_continue_two = 2131887793;
			
			public const int payment_documents_DOCUMENT = 2131887781;
			
			public const int payment_documents_edit_documents = 2131887794;
			
			public const int payment_documents_group_completed = 2131887795;
			
			public const int payment_documents_group_failed = 2131887796;
			
			public const int payment_documents_group_failed_already_sent = 2131887797;
			
			public const int payment_documents_group_failed_connection = 2131887798;
			
			public const int payment_documents_group_sending = 2131887799;
			
			public const int payment_documents_INVOICE = 2131887782;
			
			public const int payment_documents_loading_documents = 2131887800;
			
			public const int payment_documents_MEDIA = 2131887783;
			
			public const int payment_documents_OTHER = 2131887784;
			
			public const int payment_documents_PROGRAM = 2131887785;
			
			public const int payment_documents_put_document_name = 2131887801;
			
			public const int payment_documents_remove_message = 2131887802;
			
			public const int payment_documents_remove_success = 2131887803;
			
			public const int payment_documents_remove_title = 2131887804;
			
			public const int payment_documents_removing = 2131887805;
			
			public const int payment_documents_select_a_document = 2131887806;
			
			public const int payment_documents_send_documents_files = 2131887807;
			
			public const int payment_documents_snackbar_allow_download_after_payment = 2131887808;
			
			public const int payment_documents_snackbar_allow_download_now = 2131887809;
			
			public const int payment_documents_SPREADSHEET = 2131887786;
			
			public const int payment_documents_title = 2131887810;
			
			public const int payment_documents_title_activity = 2131887811;
			
			public const int payment_documents_upload_exceeded_limit_one = 2131887812;
			
			public const int payment_documents_upload_exceeded_limit_two = 2131887813;
			
			public const int payment_dunnings_not_found = 2131887851;
			
			public const int payment_dunning_action_CANCEL = 2131887814;
			
			public const int payment_dunning_activate = 2131887815;
			
			public const int payment_dunning_cancel_title = 2131887816;
			
			public const int payment_dunning_details = 2131887823;
			
			public const int payment_dunning_detail_dunning_data = 2131887817;
			
			public const int payment_dunning_detail_dunning_number = 2131887818;
			
			public const int payment_dunning_detail_history = 2131887819;
			
			public const int payment_dunning_detail_history_not_found = 2131887820;
			
			public const int payment_dunning_detail_installments_not_found = 2131887821;
			
			public const int payment_dunning_detail_installments_paid = 2131887822;
			
			public const int payment_dunning_document_status_APPROVED = 2131887824;
			
			public const int payment_dunning_document_status_DENIED = 2131887825;
			
			public const int payment_dunning_document_status_PENDING = 2131887826;
			
			public const int payment_dunning_empty_state_title = 2131887827;
			
			public const int payment_dunning_filter_date_all = 2131887828;
			
			public const int payment_dunning_filter_date_by = 2131887829;
			
			public const int payment_dunning_filter_date_request_period = 2131887830;
			
			public const int payment_dunning_filter_period = 2131887831;
			
			public const int payment_dunning_filter_status_label = 2131887832;
			
			public const int payment_dunning_number = 2131887833;
			
			public const int payment_DUNNING_RECEIVED = 2131887730;
			
			public const int payment_dunning_received_in_cash_body = 2131887834;
			
			public const int payment_DUNNING_REQUESTED = 2131887731;
			
			public const int payment_dunning_request_payment_filter_hint = 2131887835;
			
			public const int payment_dunning_request_title = 2131887836;
			
			public const int payment_dunning_search_hint = 2131887837;
			
			public const int payment_dunning_selected_payment_credit_bureau_info = 2131887838;
			
			public const int payment_dunning_status_AWAITING_APPROVAL = 2131887839;
			
			public const int payment_dunning_status_AWAITING_CANCELLATION = 2131887840;
			
			public const int payment_dunning_status_AWAITING_PARTNER_APPROVAL = 2131887841;
			
			public const int payment_dunning_status_CANCELLED = 2131887842;
			
			public const int payment_dunning_status_DENIED = 2131887843;
			
			public const int payment_dunning_status_PAID = 2131887844;
			
			public const int payment_dunning_status_PARTIALLY_PAID = 2131887845;
			
			public const int payment_dunning_status_PENDING = 2131887846;
			
			public const int payment_dunning_status_PROCESSED = 2131887847;
			
			public const int payment_dunning_title = 2131887848;
			
			public const int payment_dunning_type_CREDIT_BUREAU = 2131887849;
			
			public const int payment_dunning_type_DEBT_RECOVERY_ASSISTANCE = 2131887850;
			
			public const int payment_filter_all_dates = 2131887852;
			
			public const int payment_filter_billing_type = 2131887853;
			
			public const int payment_filter_filter_by = 2131887854;
			
			public const int payment_filter_group = 2131887855;
			
			public const int payment_filter_have_any_customer_groups = 2131887856;
			
			public const int payment_filter_period = 2131887857;
			
			public const int payment_filter_period_create = 2131887858;
			
			public const int payment_filter_period_overdue = 2131887859;
			
			public const int payment_filter_period_payment = 2131887860;
			
			public const int payment_filter_period_received = 2131887861;
			
			public const int payment_filter_postal_service_status = 2131887862;
			
			public const int payment_filter_status = 2131887863;
			
			public const int payment_gross_value = 2131887864;
			
			public const int payment_informations = 2131887865;
			
			public const int payment_interest_fine_title = 2131887866;
			
			public const int payment_invoice_visualization = 2131887867;
			
			public const int payment_list_tab_CONFIRMED = 2131887868;
			
			public const int payment_list_tab_NONE = 2131887869;
			
			public const int payment_list_tab_OVERDUE = 2131887870;
			
			public const int payment_list_tab_PENDING = 2131887871;
			
			public const int payment_list_tab_RECEIVED = 2131887872;
			
			public const int payment_loading = 2131887873;
			
			public const int payment_max_value = 2131887874;
			
			public const int payment_messages = 2131887875;
			
			public const int payment_min_payment_in_cash_value = 2131887876;
			
			public const int payment_min_value = 2131887877;
			
			public const int payment_not_found = 2131887878;
			
			public const int payment_open_payment_options = 2131887879;
			
			public const int payment_OVERDUE = 2131887732;
			
			public const int payment_PENDING = 2131887733;
			
			public const int payment_postal_service_status = 2131887880;
			
			public const int payment_prediction_of_delivery = 2131887881;
			
			public const int payment_RECEIVED = 2131887734;
			
			public const int payment_received_and_available_for_checkout_on = 2131887882;
			
			public const int payment_received_confirm_receiving = 2131887883;
			
			public const int payment_RECEIVED_IN_CASH = 2131887735;
			
			public const int payment_received_notify_customer = 2131887884;
			
			public const int payment_received_on = 2131887885;
			
			public const int payment_received_value = 2131887886;
			
			public const int payment_received_warning = 2131887887;
			
			public const int payment_REFUNDED = 2131887736;
			
			public const int payment_refund_message = 2131887888;
			
			public const int payment_refund_pix_modal_body = 2131887889;
			
			public const int payment_refund_pix_modal_title = 2131887890;
			
			public const int payment_refund_pix_success_modal_body = 2131887891;
			
			public const int payment_refund_pix_success_modal_title = 2131887892;
			
			public const int payment_REFUND_REQUESTED = 2131887737;
			
			public const int payment_refund_success = 2131887893;
			
			public const int payment_refund_title = 2131887894;
			
			public const int payment_remove = 2131887895;
			
			public const int payment_remove_message = 2131887896;
			
			public const int payment_remove_success = 2131887897;
			
			public const int payment_restore = 2131887898;
			
			public const int payment_restore_message = 2131887899;
			
			public const int payment_restore_new_due_date_label = 2131887900;
			
			public const int payment_restore_should_notify_customer_about = 2131887901;
			
			public const int payment_restore_success = 2131887902;
			
			public const int payment_save_changes_message = 2131887903;
			
			public const int payment_save_changes_title = 2131887904;
			
			public const int payment_save_validation_billing_type_none = 2131887905;
			
			public const int payment_save_validation_due_date_before_today = 2131887906;
			
			public const int payment_scheduled_for_shipping = 2131887907;
			
			public const int payment_scheduled_parcel_for_shipping = 2131887908;
			
			public const int payment_search = 2131887909;
			
			public const int payment_searching = 2131887910;
			
			public const int payment_select_holder_city = 2131887911;
			
			public const int payment_share_link = 2131887912;
			
			public const int payment_share_transaction_receipt_link = 2131887913;
			
			public const int payment_share_using = 2131887914;
			
			public const int payment_shipping_issues = 2131887915;
			
			public const int payment_successful = 2131887916;
			
			public const int paynow_charge_type_detached = 2131887922;
			
			public const int paynow_charge_type_installment = 2131887923;
			
			public const int paynow_charge_type_recurrent = 2131887924;
			
			public const int paynow_customer = 2131887925;
			
			public const int paynow_information = 2131887926;
			
			public const int paynow_summary_creditcard_info = 2131887927;
			
			public const int paynow_summary_holder_info = 2131887928;
			
			public const int paynow_summary_info = 2131887929;
			
			public const int paynow_summary_title = 2131887930;
			
			public const int paynow_summary_value = 2131887931;
			
			public const int paynow_title = 2131887932;
			
			public const int paynow_value = 2131887933;
			
			public const int PAY_BILLING_WITH_CREDIT_CARD = 2131886143;
			
			public const int PENDING = 2131886144;
			
			public const int pending_authorization = 2131887934;
			
			public const int pending_notification_title = 2131887935;
			
			public const int percentage = 2131887936;
			
			public const int PERCENTAGE = 2131886145;
			
			public const int period = 2131887937;
			
			public const int permission_ACCESS_FINE_LOCATION = 2131887938;
			
			public const int permission_ACCESS_FINE_LOCATION_READ_PHONE_STATE = 2131887939;
			
			public const int permission_CAMERA = 2131887940;
			
			public const int permission_CAMERA_RECORD_AUDIO = 2131887941;
			
			public const int permission_CAMERA_RECORD_AUDIO_WRITE_EXTERNAL_STORAGE = 2131887942;
			
			public const int permission_READ_CONTACTS = 2131887943;
			
			public const int permission_READ_PHONE_STATE = 2131887944;
			
			public const int permission_RECORD_AUDIO = 2131887945;
			
			public const int permission_request_ACCESS_CITIES = 2131887949;
			
			public const int permission_request_ADD_CAMPAIGN_IMAGES = 2131887950;
			
			public const int permission_request_card_view_link = 2131887973;
			
			public const int permission_request_CHARGE_NOW_LOCATION = 2131887951;
			
			public const int permission_request_CREDIT_CARD_PAYMENT_LOCATION = 2131887952;
			
			public const int permission_request_DOWNLOAD_BOLETO = 2131887953;
			
			public const int permission_request_DOWNLOAD_CREDIT_BUREAU_REPORT = 2131887954;
			
			public const int permission_request_DOWNLOAD_GENERIC_FILE = 2131887955;
			
			public const int permission_request_DOWNLOAD_INVOICE_PDF = 2131887956;
			
			public const int permission_request_DOWNLOAD_INVOICE_XML = 2131887957;
			
			public const int permission_request_DOWNLOAD_PIX_QR_CODE = 2131887958;
			
			public const int permission_request_message_ACCESS_FINE_LOCATION = 2131887974;
			
			public const int permission_request_message_ACCESS_FINE_LOCATION_READ_PHONE_STATE = 2131887975;
			
			public const int permission_request_message_CAMERA = 2131887976;
			
			public const int permission_request_message_CAMERA_RECORD_AUDIO = 2131887977;
			
			public const int permission_request_message_CAMERA_RECORD_AUDIO_WRITE_EXTERNAL_STORAGE = 2131887978;
			
			public const int permission_request_message_config = 2131887988;
			
			public const int permission_request_message_READ_CONTACTS = 2131887979;
			
			public const int permission_request_message_READ_PHONE_STATE = 2131887980;
			
			public const int permission_request_message_READ_PHONE_STATE_activity = 2131887981;
			
			public const int permission_request_message_READ_PHONE_STATE_activity_config = 2131887982;
			
			public const int permission_request_message_RECORD_AUDIO = 2131887983;
			
			public const int permission_request_message_RECORD_AUDIO_WRITE_EXTERNAL_STORAGE = 2131887984;
			
			public const int permission_request_message_WRITE_EXTERNAL_STORAGE = 2131887985;
			
			public const int permission_request_message_WRITE_EXTERNAL_STORAGE_CAMERA = 2131887986;
			
			public const int permission_request_message_WRITE_EXTERNAL_STORAGE_READ_PHONE_STATE = 2131887987;
			
			public const int permission_request_READ_CONTACTS = 2131887959;
			
			public const int permission_request_READ_CONTRACT_RECEIPT = 2131887960;
			
			public const int permission_request_READ_DOWNLOAD_LOGO = 2131887961;
			
			public const int permission_request_RECORD_VIDEO = 2131887962;
			
			public const int permission_request_SCAN_BOLETO = 2131887963;
			
			public const int permission_request_SCAN_QR_CODE = 2131887964;
			
			public const int permission_request_TAKE_SELFIE = 2131887965;
			
			public const int permission_request_UPLOAD_BOLETO = 2131887966;
			
			public const int permission_request_UPLOAD_DOCUMENT = 2131887967;
			
			public const int permission_request_UPLOAD_DOCUMENTS = 2131887968;
			
			public const int permission_request_UPLOAD_DOCUMENTS_FILES = 2131887969;
			
			public const int permission_request_UPLOAD_LOGO = 2131887970;
			
			public const int permission_request_UPLOAD_YOUR_DOCUMENT = 2131887971;
			
			public const int permission_request_VIEW_DUNNING_DOCUMENTS = 2131887972;
			
			public const int permission_WRITE_EXTERNAL_STORAGE = 2131887946;
			
			public const int permission_WRITE_EXTERNAL_STORAGE_CAMERA = 2131887947;
			
			public const int permission_WRITE_EXTERNAL_STORAGE_READ_PHONE_STATE = 2131887948;
			
			public const int phone = 2131887989;
			
			public const int PHONE_CALL = 2131886146;
			
			public const int PICK_PHOTO = 2131886147;
			
			public const int pix = 2131887990;
			
			public const int PIX = 2131886148;
			
			public const int pix_address_keys_carrousel_first_step_body = 2131888000;
			
			public const int pix_address_keys_carrousel_first_step_title = 2131888001;
			
			public const int pix_address_keys_carrousel_second_step_body = 2131888002;
			
			public const int pix_address_keys_carrousel_second_step_title = 2131888003;
			
			public const int pix_address_key_awaiting_activation_info_modal_body = 2131887991;
			
			public const int pix_address_key_awaiting_activation_info_modal_title = 2131887992;
			
			public const int pix_address_key_claim_type_OWNERSHIP_CLAIM = 2131887993;
			
			public const int pix_address_key_claim_type_PORTABILITY = 2131887994;
			
			public const int pix_address_key_type_CNPJ = 2131887995;
			
			public const int pix_address_key_type_CPF = 2131887996;
			
			public const int pix_address_key_type_EMAIL = 2131887997;
			
			public const int pix_address_key_type_EVP = 2131887998;
			
			public const int pix_address_key_type_MOBILE_PHONE = 2131887999;
			
			public const int pix_copy_and_paste_title = 2131888004;
			
			public const int pix_create_qr_code_title = 2131888005;
			
			public const int pix_creation_of_automatic_charge_on_receipt = 2131888006;
			
			public const int pix_dynamic_qr_code_optional_fields_help_body = 2131888007;
			
			public const int pix_external_claim_ownership_claim_confirm_body = 2131888008;
			
			public const int pix_external_claim_ownership_claim_request_body = 2131888009;
			
			public const int pix_external_claim_ownership_claim_request_title = 2131888010;
			
			public const int pix_external_claim_portability_confirm_body = 2131888011;
			
			public const int pix_external_claim_portability_request_body = 2131888012;
			
			public const int pix_external_claim_portability_request_title = 2131888013;
			
			public const int pix_external_claim_received_title = 2131888014;
			
			public const int pix_external_key_claimed_info_modal_body = 2131888015;
			
			public const int pix_external_key_claimed_info_modal_title = 2131888016;
			
			public const int pix_feedback_off_sync_ADDRESS_KEY_DELETED_body = 2131888017;
			
			public const int pix_feedback_off_sync_ADDRESS_KEY_DELETED_title = 2131888018;
			
			public const int pix_feedback_off_sync_ADDRESS_KEY_DELETED_toolbar_title = 2131888019;
			
			public const int pix_feedback_off_sync_ADDRESS_KEY_EXTERNAL_OWNERSHIP_CLAIM_APPROVED_body = 2131888020;
			
			public const int pix_feedback_off_sync_ADDRESS_KEY_EXTERNAL_OWNERSHIP_CLAIM_APPROVED_sub_body = 2131888021;
			
			public const int pix_feedback_off_sync_ADDRESS_KEY_EXTERNAL_OWNERSHIP_CLAIM_APPROVED_title = 2131888022;
			
			public const int pix_feedback_off_sync_ADDRESS_KEY_EXTERNAL_OWNERSHIP_CLAIM_APPROVED_toolbar_title = 2131888023;
			
			public const int pix_feedback_off_sync_ADDRESS_KEY_EXTERNAL_OWNERSHIP_CLAIM_REJECTED_body = 2131888024;
			
			public const int pix_feedback_off_sync_ADDRESS_KEY_EXTERNAL_OWNERSHIP_CLAIM_REJECTED_sub_body = 2131888025;
			
			public const int pix_feedback_off_sync_ADDRESS_KEY_EXTERNAL_OWNERSHIP_CLAIM_REJECTED_title = 2131888026;
			
			public const int pix_feedback_off_sync_ADDRESS_KEY_EXTERNAL_OWNERSHIP_CLAIM_REJECTED_toolbar_title = 2131888027;
			
			public const int pix_feedback_off_sync_ADDRESS_KEY_EXTERNAL_PORTABILITY_CLAIM_APPROVED_body = 2131888028;
			
			public const int pix_feedback_off_sync_ADDRESS_KEY_EXTERNAL_PORTABILITY_CLAIM_APPROVED_sub_body = 2131888029;
			
			public const int pix_feedback_off_sync_ADDRESS_KEY_EXTERNAL_PORTABILITY_CLAIM_APPROVED_title = 2131888030;
			
			public const int pix_feedback_off_sync_ADDRESS_KEY_EXTERNAL_PORTABILITY_CLAIM_APPROVED_toolbar_title = 2131888031;
			
			public const int pix_feedback_off_sync_ADDRESS_KEY_EXTERNAL_PORTABILITY_CLAIM_REJECTED_body = 2131888032;
			
			public const int pix_feedback_off_sync_ADDRESS_KEY_EXTERNAL_PORTABILITY_CLAIM_REJECTED_sub_body = 2131888033;
			
			public const int pix_feedback_off_sync_ADDRESS_KEY_EXTERNAL_PORTABILITY_CLAIM_REJECTED_title = 2131888034;
			
			public const int pix_feedback_off_sync_ADDRESS_KEY_EXTERNAL_PORTABILITY_CLAIM_REJECTED_toolbar_title = 2131888035;
			
			public const int pix_feedback_off_sync_ADDRESS_KEY_OWNERSHIP_CLAIM_REQUESTED_body = 2131888036;
			
			public const int pix_feedback_off_sync_ADDRESS_KEY_OWNERSHIP_CLAIM_REQUESTED_sub_body = 2131888037;
			
			public const int pix_feedback_off_sync_ADDRESS_KEY_OWNERSHIP_CLAIM_REQUESTED_title = 2131888038;
			
			public const int pix_feedback_off_sync_ADDRESS_KEY_OWNERSHIP_CLAIM_REQUESTED_toolbar_title = 2131888039;
			
			public const int pix_feedback_off_sync_ADDRESS_KEY_PORTABILITY_CLAIM_REQUESTED_body = 2131888040;
			
			public const int pix_feedback_off_sync_ADDRESS_KEY_PORTABILITY_CLAIM_REQUESTED_sub_body = 2131888041;
			
			public const int pix_feedback_off_sync_ADDRESS_KEY_PORTABILITY_CLAIM_REQUESTED_title = 2131888042;
			
			public const int pix_feedback_off_sync_ADDRESS_KEY_PORTABILITY_CLAIM_REQUESTED_toolbar_title = 2131888043;
			
			public const int pix_feedback_off_sync_ADDRESS_KEY_REQUESTED_body = 2131888044;
			
			public const int pix_feedback_off_sync_ADDRESS_KEY_REQUESTED_sub_body = 2131888045;
			
			public const int pix_feedback_off_sync_ADDRESS_KEY_REQUESTED_title = 2131888046;
			
			public const int pix_feedback_off_sync_ADDRESS_KEY_REQUESTED_toolbar_title = 2131888047;
			
			public const int pix_feedback_on_sync_ADDRESS_KEY_DELETED_body = 2131888048;
			
			public const int pix_feedback_on_sync_ADDRESS_KEY_DELETED_title = 2131888049;
			
			public const int pix_feedback_on_sync_ADDRESS_KEY_DELETED_toolbar_title = 2131888050;
			
			public const int pix_feedback_on_sync_ADDRESS_KEY_EXTERNAL_OWNERSHIP_CLAIM_APPROVED_body = 2131888051;
			
			public const int pix_feedback_on_sync_ADDRESS_KEY_EXTERNAL_OWNERSHIP_CLAIM_APPROVED_sub_body = 2131888052;
			
			public const int pix_feedback_on_sync_ADDRESS_KEY_EXTERNAL_OWNERSHIP_CLAIM_APPROVED_title = 2131888053;
			
			public const int pix_feedback_on_sync_ADDRESS_KEY_EXTERNAL_OWNERSHIP_CLAIM_APPROVED_toolbar_title = 2131888054;
			
			public const int pix_feedback_on_sync_ADDRESS_KEY_EXTERNAL_OWNERSHIP_CLAIM_REJECTED_body = 2131888055;
			
			public const int pix_feedback_on_sync_ADDRESS_KEY_EXTERNAL_OWNERSHIP_CLAIM_REJECTED_sub_body = 2131888056;
			
			public const int pix_feedback_on_sync_ADDRESS_KEY_EXTERNAL_OWNERSHIP_CLAIM_REJECTED_title = 2131888057;
			
			public const int pix_feedback_on_sync_ADDRESS_KEY_EXTERNAL_OWNERSHIP_CLAIM_REJECTED_toolbar_title = 2131888058;
			
			public const int pix_feedback_on_sync_ADDRESS_KEY_EXTERNAL_PORTABILITY_CLAIM_APPROVED_body = 2131888059;
			
			public const int pix_feedback_on_sync_ADDRESS_KEY_EXTERNAL_PORTABILITY_CLAIM_APPROVED_sub_body = 2131888060;
			
			public const int pix_feedback_on_sync_ADDRESS_KEY_EXTERNAL_PORTABILITY_CLAIM_APPROVED_title = 2131888061;
			
			public const int pix_feedback_on_sync_ADDRESS_KEY_EXTERNAL_PORTABILITY_CLAIM_APPROVED_toolbar_title = 2131888062;
			
			public const int pix_feedback_on_sync_ADDRESS_KEY_EXTERNAL_PORTABILITY_CLAIM_REJECTED_body = 2131888063;
			
			public const int pix_feedback_on_sync_ADDRESS_KEY_EXTERNAL_PORTABILITY_CLAIM_REJECTED_sub_body = 2131888064;
			
			public const int pix_feedback_on_sync_ADDRESS_KEY_EXTERNAL_PORTABILITY_CLAIM_REJECTED_title = 2131888065;
			
			public const int pix_feedback_on_sync_ADDRESS_KEY_EXTERNAL_PORTABILITY_CLAIM_REJECTED_toolbar_title = 2131888066;
			
			public const int pix_feedback_on_sync_ADDRESS_KEY_OWNERSHIP_CLAIM_REQUESTED_body = 2131888067;
			
			public const int pix_feedback_on_sync_ADDRESS_KEY_OWNERSHIP_CLAIM_REQUESTED_sub_body = 2131888068;
			
			public const int pix_feedback_on_sync_ADDRESS_KEY_OWNERSHIP_CLAIM_REQUESTED_title = 2131888069;
			
			public const int pix_feedback_on_sync_ADDRESS_KEY_OWNERSHIP_CLAIM_REQUESTED_toolbar_title = 2131888070;
			
			public const int pix_feedback_on_sync_ADDRESS_KEY_PORTABILITY_CLAIM_REQUESTED_body = 2131888071;
			
			public const int pix_feedback_on_sync_ADDRESS_KEY_PORTABILITY_CLAIM_REQUESTED_sub_body = 2131888072;
			
			public const int pix_feedback_on_sync_ADDRESS_KEY_PORTABILITY_CLAIM_REQUESTED_title = 2131888073;
			
			public const int pix_feedback_on_sync_ADDRESS_KEY_PORTABILITY_CLAIM_REQUESTED_toolbar_title = 2131888074;
			
			public const int pix_feedback_on_sync_ADDRESS_KEY_REQUESTED_body = 2131888075;
			
			public const int pix_feedback_on_sync_ADDRESS_KEY_REQUESTED_sub_body = 2131888076;
			
			public const int pix_feedback_on_sync_ADDRESS_KEY_REQUESTED_title = 2131888077;
			
			public const int pix_feedback_on_sync_ADDRESS_KEY_REQUESTED_toolbar_title = 2131888078;
			
			public const int pix_feedback_on_sync_QR_CODE_PAYED_body = 2131888079;
			
			public const int pix_feedback_on_sync_QR_CODE_PAYED_title = 2131888080;
			
			public const int pix_feedback_on_sync_QR_CODE_PAYED_toolbar_title = 2131888081;
			
			public const int pix_feedback_on_sync_TRANSFER_REQUESTED_body = 2131888082;
			
			public const int pix_feedback_on_sync_TRANSFER_REQUESTED_title = 2131888083;
			
			public const int pix_feedback_on_sync_TRANSFER_REQUESTED_toolbar_title = 2131888084;
			
			public const int pix_generic_response_error = 2131888085;
			
			public const int pix_introduction_carrousel_fifth_step_body = 2131888086;
			
			public const int pix_introduction_carrousel_fifth_step_title = 2131888087;
			
			public const int pix_introduction_carrousel_first_step_body = 2131888088;
			
			public const int pix_introduction_carrousel_first_step_title = 2131888089;
			
			public const int pix_introduction_carrousel_fourth_step_body = 2131888090;
			
			public const int pix_introduction_carrousel_fourth_step_title = 2131888091;
			
			public const int pix_introduction_carrousel_second_step_body = 2131888092;
			
			public const int pix_introduction_carrousel_second_step_title = 2131888093;
			
			public const int pix_introduction_carrousel_sixty_step_body_legal_person = 2131888094;
			
			public const int pix_introduction_carrousel_sixty_step_body_natural_person = 2131888095;
			
			public const int pix_introduction_carrousel_sixty_step_title = 2131888096;
			
			public const int pix_introduction_carrousel_third_step_body = 2131888097;
			
			public const int pix_introduction_carrousel_third_step_title = 2131888098;
			
			public const int pix_key_register_title = 2131888099;
			
			public const int pix_key_remove = 2131888100;
			
			public const int pix_key_request_email_validation_body = 2131888101;
			
			public const int pix_key_request_mobile_phone_validation_body = 2131888102;
			
			public const int pix_my_address_keys_title = 2131888103;
			
			public const int pix_not_free_pix_banner_body = 2131888104;
			
			public const int pix_ownership_claim_title = 2131888105;
			
			public const int pix_pay_title = 2131888106;
			
			public const int pix_portability_title = 2131888107;
			
			public const int pix_static_qr_code_create_address_key_help_body = 2131888108;
			
			public const int pix_static_qr_code_optional_fields_help_body = 2131888109;
			
			public const int pix_transaction_detail_title = 2131888110;
			
			public const int pix_transaction_reached_today_max_number_of_transactions = 2131888111;
			
			public const int pix_transaction_special_time_banner_body = 2131888112;
			
			public const int pix_transaction_special_time_dialog = 2131888113;
			
			public const int pix_transaction_status_AWAITING_REQUEST = 2131888114;
			
			public const int pix_transaction_status_DONE = 2131888115;
			
			public const int pix_transaction_status_REFUSED = 2131888116;
			
			public const int pix_transaction_status_REQUESTED = 2131888117;
			
			public const int pix_transfer_title = 2131888118;
			
			public const int postalcode = 2131888119;
			
			public const int POSTAL_SERVICE = 2131886149;
			
			public const int PRE_VALIDATED = 2131886150;
			
			public const int primary_phone = 2131888120;
			
			public const int prioritize_by = 2131888121;
			
			public const int procced = 2131888122;
			
			public const int processing_please_wait = 2131888123;
			
			public const int project_id = 2131888124;
			
			public const int proof_of_sale = 2131888125;
			
			public const int province = 2131888126;
			
			public const int putoff = 2131888127;
			
			public const int QUARTERLY = 2131886151;
			
			public const int rate = 2131888128;
			
			public const int receivable_anticipation_accept_signature_button = 2131888139;
			
			public const int receivable_anticipation_agreement_available = 2131888140;
			
			public const int receivable_anticipation_ALL = 2131888129;
			
			public const int receivable_anticipation_anticipate_days = 2131888141;
			
			public const int receivable_anticipation_APPROVED = 2131888130;
			
			public const int receivable_anticipation_available_for_anticipation = 2131888142;
			
			public const int receivable_anticipation_AWAITING_CONTRACT_AGREEMENT = 2131888131;
			
			public const int receivable_anticipation_CANCELLED = 2131888132;
			
			public const int receivable_anticipation_cancel_schedule_success = 2131888143;
			
			public const int receivable_anticipation_cancel_signature = 2131888144;
			
			public const int receivable_anticipation_cancel_signature_confirm_body = 2131888145;
			
			public const int receivable_anticipation_contract_subscription = 2131888146;
			
			public const int receivable_anticipation_CREDITED = 2131888133;
			
			public const int receivable_anticipation_DEBITED = 2131888134;
			
			public const int receivable_anticipation_DENIED = 2131888135;
			
			public const int receivable_anticipation_empty_state_account_not_approved = 2131888147;
			
			public const int receivable_anticipation_empty_state_create_payment = 2131888148;
			
			public const int receivable_anticipation_empty_state_working_capital = 2131888149;
			
			public const int receivable_anticipation_filter_date_all = 2131888150;
			
			public const int receivable_anticipation_filter_date_by = 2131888151;
			
			public const int receivable_anticipation_filter_date_request_period = 2131888152;
			
			public const int receivable_anticipation_filter_period = 2131888153;
			
			public const int receivable_anticipation_has_been_requested = 2131888154;
			
			public const int receivable_anticipation_my_anticipations = 2131888155;
			
			public const int receivable_anticipation_not_found = 2131888156;
			
			public const int receivable_anticipation_OVERDUE = 2131888136;
			
			public const int receivable_anticipation_PENDING = 2131888137;
			
			public const int receivable_anticipation_read_with_attention = 2131888157;
			
			public const int receivable_anticipation_refuse_signature_button = 2131888158;
			
			public const int receivable_anticipation_SCHEDULED = 2131888138;
			
			public const int receivable_anticipation_status = 2131888159;
			
			public const int RECEIVED = 2131886152;
			
			public const int received_notification_title = 2131888161;
			
			public const int receive_activation_call_success = 2131888160;
			
			public const int recharge = 2131888162;
			
			public const int record_again = 2131888163;
			
			public const int record_video = 2131888164;
			
			public const int RECURRENT = 2131886153;
			
			public const int referral_garmero_clients = 2131888165;
			
			public const int referral_garmero_clients_quantity = 2131888166;
			
			public const int referral_deselect_all = 2131888167;
			
			public const int referral_expired_promotion = 2131888168;
			
			public const int referral_helpcenter = 2131888169;
			
			public const int referral_helpcenter_any_question = 2131888170;
			
			public const int referral_invited_friends = 2131888177;
			
			public const int referral_invites_sent = 2131888178;
			
			public const int referral_invite_clients = 2131888171;
			
			public const int referral_invite_contacts = 2131888172;
			
			public const int referral_invite_options = 2131888173;
			
			public const int referral_invite_send = 2131888174;
			
			public const int referral_invite_send_failed_try_again = 2131888175;
			
			public const int referral_invite_sent_successfully = 2131888176;
			
			public const int referral_manual_fill_friend_data = 2131888179;
			
			public const int referral_no_contacts_to_invite = 2131888180;
			
			public const int referral_promotion_invite = 2131888181;
			
			public const int referral_resend_invite = 2131888182;
			
			public const int referral_select_all = 2131888183;
			
			public const int referral_select_at_last_one_contact = 2131888184;
			
			public const int referral_send_invite_question = 2131888185;
			
			public const int referral_status_payment_received = 2131888186;
			
			public const int referral_status_pending = 2131888187;
			
			public const int referral_status_registered = 2131888188;
			
			public const int referral_status_validated = 2131888189;
			
			public const int referral_status_viewed = 2131888190;
			
			public const int referral_title = 2131888191;
			
			public const int referral_url_invite_message = 2131888192;
			
			public const int refferal_show_complete_list = 2131888193;
			
			public const int refferal_your_friends = 2131888194;
			
			public const int REFUND = 2131886154;
			
			public const int REFUNDED = 2131886155;
			
			public const int refuse = 2131888195;
			
			public const int register = 2131888196;
			
			public const int register_with_facebook = 2131888197;
			
			public const int REJECTED = 2131886156;
			
			public const int reload_card = 2131888198;
			
			public const int remind_later = 2131888199;
			
			public const int @remove = 2131888200;
			
			public const int repeat_new_password = 2131888201;
			
			public const int request = 2131888202;
			
			public const int request_anticipation = 2131888203;
			
			public const int request_code = 2131888204;
			
			public const int REQUEST_DUNNING = 2131886157;
			
			public const int request_recharge = 2131888205;
			
			public const int resend = 2131888206;
			
			public const int RESEND_BY_POSTAL_SERVICE = 2131886158;
			
			public const int RESEND_NOTIFICATION = 2131886159;
			
			public const int restore = 2131888207;
			
			public const int RESTORE_DELETED_PAYMENT = 2131886160;
			
			public const int retained_taxes = 2131888208;
			
			public const int review_garmero = 2131888209;
			
			public const int review_garmero_description = 2131888210;
			
			public const int review_garmero_high_rating_description = 2131888211;
			
			public const int review_garmero_low_rating_description = 2131888212;
			
			public const int review_garmero_select_rate = 2131888213;
			
			public const int review_garmero_thanks = 2131888214;
			
			public const int review_garmero_thanks_description = 2131888215;
			
			public const int review_googleplay_garmero = 2131888216;
			
			public const int rps_conversion = 2131888217;
			
			public const int save = 2131888218;
			
			public const int save_changes = 2131888219;
			
			public const int save_changes_message_generic = 2131888220;
			
			public const int save_changes_title_generic = 2131888221;
			
			public const int saving_changes = 2131888222;
			
			public const int schedule = 2131888223;
			
			public const int schedule_anticipation = 2131888224;
			
			public const int scheduling_date = 2131888225;
			
			public const int search = 2131888226;
			
			public const int search_menu_title = 2131888227;
			
			public const int search_payments = 2131888228;
			
			public const int secondary_phone = 2131888229;
			
			public const int secure_device = 2131888230;
			
			public const int seeking_payments = 2131888231;
			
			public const int seeking_subscriptions = 2131888232;
			
			public const int segundavia_title = 2131888233;
			
			public const int select = 2131888234;
			
			public const int select_bank = 2131888235;
			
			public const int select_period = 2131888236;
			
			public const int select_state = 2131888237;
			
			public const int select_the_period = 2131888238;
			
			public const int SEMIANNUALLY = 2131886161;
			
			public const int send = 2131888239;
			
			public const int SEND_BY_POSTAL_SERVICE = 2131886162;
			
			public const int send_code = 2131888240;
			
			public const int send_file = 2131888241;
			
			public const int send_password = 2131888242;
			
			public const int sent = 2131888243;
			
			public const int SENT = 2131886163;
			
			public const int sent_document = 2131888244;
			
			public const int sent_f = 2131888245;
			
			public const int serie = 2131888246;
			
			public const int service = 2131888247;
			
			public const int services_description = 2131888250;
			
			public const int service_aliquota = 2131888248;
			
			public const int service_description = 2131888249;
			
			public const int seven_days = 2131888251;
			
			public const int SHARE_INVOICE = 2131886164;
			
			public const int share_options_email_or_sms = 2131888252;
			
			public const int share_options_facebook_messenger = 2131888253;
			
			public const int share_options_more_options = 2131888254;
			
			public const int share_options_my_garmero_clients = 2131888255;
			
			public const int share_options_phone_contacts = 2131888256;
			
			public const int SHARE_TRANSACTION_RECEIPT = 2131886165;
			
			public const int show_deleted_payments = 2131888257;
			
			public const int side_bar_credit_bureau_report_index_area_title = 2131888258;
			
			public const int side_bar_customer_area_title = 2131888259;
			
			public const int side_bar_customer_index_area_title = 2131888260;
			
			public const int sign = 2131888261;
			
			public const int signature_read_with_attention = 2131888263;
			
			public const int sign_now = 2131888262;
			
			public const int situation = 2131888264;
			
			public const int skip = 2131888265;
			
			public const int SMS = 2131886166;
			
			public const int social_name = 2131888266;
			
			public const int start = 2131888267;
			
			public const int state = 2131888268;
			
			public const int status_bar_notification_info_overflow = 2131888269;
			
			public const int subscriptions_title = 2131888298;
			
			public const int subscription_confirm_changes = 2131888270;
			
			public const int subscription_copy_link = 2131888271;
			
			public const int subscription_detail = 2131888272;
			
			public const int subscription_filter_billing_type = 2131888273;
			
			public const int subscription_filter_filter_by = 2131888274;
			
			public const int subscription_filter_group = 2131888275;
			
			public const int subscription_filter_interval = 2131888276;
			
			public const int subscription_filter_payment_status = 2131888277;
			
			public const int subscription_filter_period = 2131888278;
			
			public const int subscription_filter_period_created = 2131888279;
			
			public const int subscription_filter_status_postal_service = 2131888280;
			
			public const int subscription_filter_status_postal_service_not_scheduled = 2131888281;
			
			public const int subscription_filter_status_postal_service_scheduled = 2131888282;
			
			public const int subscription_filter_without_overdue_payments = 2131888284;
			
			public const int subscription_filter_with_overdue_payments = 2131888283;
			
			public const int subscription_has_overdue_payments = 2131888285;
			
			public const int subscription_informations = 2131888286;
			
			public const int subscription_max_value = 2131888287;
			
			public const int subscription_min_value = 2131888288;
			
			public const int subscription_next_due_date = 2131888289;
			
			public const int subscription_not_found = 2131888290;
			
			public const int subscription_remove = 2131888291;
			
			public const int subscription_remove_message = 2131888292;
			
			public const int subscription_remove_payments = 2131888293;
			
			public const int subscription_remove_success = 2131888294;
			
			public const int subscription_save_changes_onexit_message = 2131888295;
			
			public const int subscription_save_changes_title = 2131888296;
			
			public const int subscription_title = 2131888297;
			
			public const int summary = 2131888299;
			
			public const int support = 2131888300;
			
			public const int suspend = 2131888301;
			
			public const int SYNC_INVOICE = 2131886167;
			
			public const int TAKE_PHOTO = 2131886168;
			
			public const int talkback_activation_code = 2131888302;
			
			public const int talkback_dashboard_current_balance = 2131888303;
			
			public const int talkback_dashboard_my_customers = 2131888304;
			
			public const int talkback_dashboard_my_payments = 2131888305;
			
			public const int talkback_dashboard_revenues = 2131888306;
			
			public const int talkback_payment_informations = 2131888307;
			
			public const int talkback_transfer_balance = 2131888308;
			
			public const int talkback_transfer_confirmed = 2131888309;
			
			public const int talkback_transfer_history = 2131888310;
			
			public const int talkback_transfer_pending = 2131888311;
			
			public const int TEN = 2131886169;
			
			public const int third = 2131888312;
			
			public const int THIS_MONTH = 2131886170;
			
			public const int THIS_YEAR = 2131886171;
			
			public const int timelineEvent_because = 2131888337;
			
			public const int timelineEvent_CREDIT_CARD_EXPIRED = 2131888313;
			
			public const int timelineEvent_CUSTOMER_PAYMENT_OVERDUE = 2131888314;
			
			public const int timelineEvent_CUSTOMER_PAYMENT_RECEIVED = 2131888315;
			
			public const int timelineEvent_delivery_fail_reason_ADDRESS_NUMBER_NONEXISTENT = 2131888338;
			
			public const int timelineEvent_delivery_fail_reason_INCORRECT_ADDRESS = 2131888339;
			
			public const int timelineEvent_delivery_fail_reason_MOVED = 2131888340;
			
			public const int timelineEvent_delivery_fail_reason_OTHERS = 2131888341;
			
			public const int timelineEvent_delivery_fail_reason_RECIPIENT_AWAY = 2131888342;
			
			public const int timelineEvent_delivery_fail_reason_RECIPIENT_DECEASED = 2131888343;
			
			public const int timelineEvent_delivery_fail_reason_RECIPIENT_REFUSED = 2131888344;
			
			public const int timelineEvent_delivery_fail_reason_RECIPIENT_UNKNOWN = 2131888345;
			
			public const int timelineEvent_delivery_fail_reason_UNSOUGHT = 2131888346;
			
			public const int timelineEvent_EMAIL_BOUNCE = 2131888316;
			
			public const int timelineEvent_EMAIL_DELIVERED = 2131888317;
			
			public const int timelineEvent_EMAIL_DROPPED = 2131888318;
			
			public const int timelineEvent_EMAIL_INVOICE_CLICK = 2131888319;
			
			public const int timelineEvent_EMAIL_OPEN = 2131888320;
			
			public const int timelineEvent_EMAIL_SENT = 2131888321;
			
			public const int timelineEvent_EMAIL_SPAMREPORT = 2131888322;
			
			public const int timelineEvent_failed_email = 2131888347;
			
			public const int timelineEvent_failed_sms = 2131888348;
			
			public const int timelineEvent_fell_into = 2131888349;
			
			public const int timelineEvent_had_the = 2131888350;
			
			public const int timelineEvent_in_payment = 2131888351;
			
			public const int timelineEvent_in_this_payment = 2131888352;
			
			public const int timelineEvent_message_CREDIT_CARD_EXPIRED_EMAIL_BOUNCE = 2131888353;
			
			public const int timelineEvent_message_CREDIT_CARD_EXPIRED_EMAIL_DELIVERED = 2131888354;
			
			public const int timelineEvent_message_CREDIT_CARD_EXPIRED_EMAIL_DROPPED = 2131888355;
			
			public const int timelineEvent_message_CREDIT_CARD_EXPIRED_EMAIL_OPEN = 2131888356;
			
			public const int timelineEvent_message_CREDIT_CARD_EXPIRED_EMAIL_SENT = 2131888357;
			
			public const int timelineEvent_message_CREDIT_CARD_EXPIRED_EMAIL_SPAMREPORT = 2131888358;
			
			public const int timelineEvent_message_CREDIT_CARD_EXPIRED_SMS_FAILED = 2131888359;
			
			public const int timelineEvent_message_CREDIT_CARD_EXPIRED_SMS_SENT = 2131888360;
			
			public const int timelineEvent_message_CUSTOMER_PAYMENT_OVERDUE = 2131888361;
			
			public const int timelineEvent_message_CUSTOMER_PAYMENT_RECEIVED = 2131888362;
			
			public const int timelineEvent_message_EMAIL_BOUNCE = 2131888363;
			
			public const int timelineEvent_message_EMAIL_DELIVERED = 2131888364;
			
			public const int timelineEvent_message_EMAIL_DROPPED = 2131888365;
			
			public const int timelineEvent_message_EMAIL_INVOICE_CLICK = 2131888366;
			
			public const int timelineEvent_message_EMAIL_OPEN = 2131888367;
			
			public const int timelineEvent_message_EMAIL_SENT = 2131888368;
			
			public const int timelineEvent_message_EMAIL_SPAMREPORT = 2131888369;
			
			public const int timelineEvent_message_PAYMENT_CREATED = 2131888370;
			
			public const int timelineEvent_message_PAYMENT_DELETED = 2131888371;
			
			public const int timelineEvent_message_PAYMENT_DEPOSIT_RECEIPT_REMINDER = 2131888372;
			
			public const int timelineEvent_message_PAYMENT_DUEDATE_WARNING = 2131888373;
			
			public const int timelineEvent_message_PAYMENT_POSTAL_SERVICE_DELIVERY_FAIL = 2131888374;
			
			public const int timelineEvent_message_PAYMENT_POSTAL_SERVICE_SENT = 2131888375;
			
			public const int timelineEvent_message_PAYMENT_RESTORED = 2131888376;
			
			public const int timelineEvent_message_PAYMENT_UNEXPECTED_VALUE = 2131888377;
			
			public const int timelineEvent_message_PAYMENT_UPDATED = 2131888378;
			
			public const int timelineEvent_message_REFUND_REQUEST_CREATED = 2131888379;
			
			public const int timelineEvent_message_REFUND_REQUEST_EXPIRED = 2131888380;
			
			public const int timelineEvent_message_SEND_LINHA_DIGITAVEL_EMAIL_BOUNCE = 2131888381;
			
			public const int timelineEvent_message_SEND_LINHA_DIGITAVEL_EMAIL_DELIVERED = 2131888382;
			
			public const int timelineEvent_message_SEND_LINHA_DIGITAVEL_EMAIL_DROPPED = 2131888383;
			
			public const int timelineEvent_message_SEND_LINHA_DIGITAVEL_EMAIL_OPEN = 2131888384;
			
			public const int timelineEvent_message_SEND_LINHA_DIGITAVEL_EMAIL_SENT = 2131888385;
			
			public const int timelineEvent_message_SEND_LINHA_DIGITAVEL_EMAIL_SPAMREPORT = 2131888386;
			
			public const int timelineEvent_message_SEND_LINHA_DIGITAVEL_SMS_FAILED = 2131888387;
			
			public const int timelineEvent_message_SEND_LINHA_DIGITAVEL_SMS_SENT = 2131888388;
			
			public const int timelineEvent_message_SMS_FAILED = 2131888389;
			
			public const int timelineEvent_message_SMS_SENT = 2131888390;
			
			public const int timelineEvent_no_message = 2131888391;
			
			public const int timelineEvent_of_payment = 2131888392;
			
			public const int timelineEvent_of_this_payment = 2131888393;
			
			public const int timelineEvent_PAYMENT_CREATED = 2131888323;
			
			public const int timelineEvent_PAYMENT_DELETED = 2131888324;
			
			public const int timelineEvent_PAYMENT_DEPOSIT_RECEIPT_REMINDER = 2131888325;
			
			public const int timelineEvent_PAYMENT_DUEDATE_WARNING = 2131888326;
			
			public const int timelineEvent_PAYMENT_RESTORED = 2131888327;
			
			public const int timelineEvent_PAYMENT_UPDATED = 2131888328;
			
			public const int timelineEvent_POSTAL_SERVICE_DELIVERY_FAIL = 2131888329;
			
			public const int timelineEvent_POSTAL_SERVICE_SENT = 2131888330;
			
			public const int timelineEvent_REFUND_REQUEST_CREATED = 2131888331;
			
			public const int timelineEvent_REFUND_REQUEST_EXPIRED = 2131888332;
			
			public const int timelineEvent_SEND_LINHA_DIGITAVEL = 2131888333;
			
			public const int timelineEvent_SMS_FAILED = 2131888334;
			
			public const int timelineEvent_SMS_SENT = 2131888335;
			
			public const int timelineEvent_the_payment = 2131888394;
			
			public const int timelineEvent_this_payment = 2131888395;
			
			public const int timelineEvent_UNEXPECTED_VALUE = 2131888336;
			
			public const int timelineEvent_was = 2131888396;
			
			public const int times = 2131888397;
			
			public const int today = 2131888398;
			
			public const int token_app = 2131888399;
			
			public const int token_app_blocked = 2131888400;
			
			public const int token_app_blocked_message = 2131888401;
			
			public const int token_app_change_secure_device_info = 2131888402;
			
			public const int token_app_enable = 2131888403;
			
			public const int token_app_enabled_successful = 2131888404;
			
			public const int token_app_secure_device_info = 2131888405;
			
			public const int token_app_sms_token_locked_instruction = 2131888406;
			
			public const int token_auth_current_phone = 2131888407;
			
			public const int token_auth_current_phone_code = 2131888408;
			
			public const int token_auth_enter_a_valid_cell = 2131888409;
			
			public const int token_auth_enter_code = 2131888410;
			
			public const int token_auth_invalid_code = 2131888411;
			
			public const int token_auth_invalid_code_attempts = 2131888412;
			
			public const int token_auth_invalid_phone = 2131888413;
			
			public const int token_auth_new_phone = 2131888414;
			
			public const int token_auth_new_phone_code = 2131888415;
			
			public const int token_auth_phone_active_instruction = 2131888416;
			
			public const int token_auth_phone_locked_instruction = 2131888417;
			
			public const int token_auth_phone_pending_instruction = 2131888418;
			
			public const int token_code = 2131888419;
			
			public const int token_sms = 2131888420;
			
			public const int token_sms_auto_activation_activating = 2131888421;
			
			public const int token_sms_auto_activation_enable = 2131888422;
			
			public const int token_sms_auto_activation_message = 2131888423;
			
			public const int token_sms_auto_activation_short_message = 2131888424;
			
			public const int token_sms_this_is_the_number_to_receive_authorizations = 2131888425;
			
			public const int TRANSFER = 2131886172;
			
			public const int transfers_title = 2131888486;
			
			public const int transfer_amount_requested = 2131888426;
			
			public const int transfer_amount_to_be_debited = 2131888427;
			
			public const int transfer_amount_to_transfer_message = 2131888428;
			
			public const int transfer_amount_transferred = 2131888429;
			
			public const int transfer_and_bill_not_allowed_general_pending = 2131888430;
			
			public const int transfer_awaiting_liberation = 2131888431;
			
			public const int transfer_awaiting_payment = 2131888432;
			
			public const int transfer_awaiting_transfer = 2131888433;
			
			public const int transfer_balance = 2131888434;
			
			public const int transfer_balance_to_transfer = 2131888435;
			
			public const int transfer_bank_account_digit = 2131888436;
			
			public const int transfer_bank_account_holder = 2131888437;
			
			public const int transfer_bank_account_type = 2131888438;
			
			public const int transfer_bank_holder_cpf_cnpj = 2131888439;
			
			public const int transfer_bank_processing = 2131888440;
			
			public const int transfer_cancel = 2131888441;
			
			public const int transfer_cancelled = 2131888444;
			
			public const int transfer_cancel_confirm = 2131888442;
			
			public const int transfer_cancel_success = 2131888443;
			
			public const int transfer_confirmed = 2131888445;
			
			public const int transfer_date = 2131888446;
			
			public const int transfer_default = 2131888447;
			
			public const int transfer_detail_account_data = 2131888448;
			
			public const int transfer_detail_transfer_data = 2131888449;
			
			public const int transfer_detail_updating_data = 2131888450;
			
			public const int transfer_estimated_days_reason = 2131888451;
			
			public const int transfer_exists_account = 2131888452;
			
			public const int transfer_expected_date = 2131888453;
			
			public const int transfer_failed_check_bank_account_info = 2131888454;
			
			public const int transfer_failed_reason_title = 2131888455;
			
			public const int transfer_fee = 2131888456;
			
			public const int transfer_floating_action_menu = 2131888457;
			
			public const int transfer_head_title = 2131888458;
			
			public const int transfer_informations = 2131888459;
			
			public const int transfer_latest_transfers = 2131888460;
			
			public const int transfer_make_transfer = 2131888461;
			
			public const int transfer_new_account = 2131888462;
			
			public const int transfer_not_allowed_general_pending = 2131888464;
			
			public const int transfer_not_have_any_movement = 2131888465;
			
			public const int transfer_no_transfer_found = 2131888463;
			
			public const int transfer_overview_of_balance = 2131888466;
			
			public const int transfer_put_value_to_transfer = 2131888467;
			
			public const int transfer_request = 2131888468;
			
			public const int transfer_request2 = 2131888469;
			
			public const int transfer_requested_and_is_waiting_for_authorization = 2131888472;
			
			public const int transfer_requested_dialog_message = 2131888473;
			
			public const int transfer_requested_dialog_title = 2131888474;
			
			public const int transfer_requested_successful = 2131888475;
			
			public const int transfer_request_no_balance = 2131888470;
			
			public const int transfer_request_value = 2131888471;
			
			public const int transfer_responsible_confirmed_message = 2131888476;
			
			public const int transfer_responsible_message = 2131888477;
			
			public const int transfer_responsible_name = 2131888478;
			
			public const int transfer_select_bank_account = 2131888479;
			
			public const int transfer_summary_account_title = 2131888480;
			
			public const int transfer_summary_transfer = 2131888481;
			
			public const int transfer_title = 2131888482;
			
			public const int transfer_title_detail = 2131888483;
			
			public const int transfer_transfer_below_warning = 2131888484;
			
			public const int transfer_value_exceeded = 2131888485;
			
			public const int TRANSPORT_COMPANY = 2131886173;
			
			public const int try_again = 2131888487;
			
			public const int UNDEFINED = 2131886174;
			
			public const int UNDO_RECEIVED_IN_CASH = 2131886175;
			
			public const int unexpected_error = 2131888488;
			
			public const int unexpected_error_try_again = 2131888489;
			
			public const int unknown = 2131888490;
			
			public const int unlock = 2131888491;
			
			public const int update = 2131888492;
			
			public const int upload_failed = 2131888493;
			
			public const int upload_success = 2131888494;
			
			public const int user = 2131888495;
			
			public const int user_not_found = 2131888496;
			
			public const int validate = 2131888497;
			
			public const int validation = 2131888498;
			
			public const int validation_code = 2131888499;
			
			public const int validation_required_field = 2131888500;
			
			public const int validation_value_bigger_than_zero = 2131888501;
			
			public const int validity = 2131888502;
			
			public const int value = 2131888503;
			
			public const int value_in_reais = 2131888504;
			
			public const int verify = 2131888505;
			
			public const int VIEW_INVOICE = 2131886176;
			
			public const int view_more_messages = 2131888506;
			
			public const int view_pending = 2131888507;
			
			public const int VIEW_TRANSACTION_RECEIPT = 2131886177;
			
			public const int visualization = 2131888508;
			
			public const int WAITING_COMMERCIAL_AUTHORIZATION = 2131886178;
			
			public const int WAITING_LIBERATION = 2131886179;
			
			public const int WAITING_TRACKING_INFO = 2131886180;
			
			public const int was = 2131888509;
			
			public const int WEEKLY = 2131886181;
			
			public const int whatsapp = 2131888510;
			
			public const int wizard2_ask_customer = 2131888511;
			
			public const int wizard2_customer_name = 2131888512;
			
			public const int wizard2_my_customer_can_pay_with = 2131888513;
			
			public const int wizard2_payment_description = 2131888514;
			
			public const int wizard2_payment_value = 2131888515;
			
			public const int wizard2_summary_select_sendType = 2131888516;
			
			public const int wizard_anticipation_antecipate_boleto = 2131888517;
			
			public const int wizard_anticipation_antecipate_credit_card = 2131888518;
			
			public const int wizard_anticipation_choise_one_payment_option = 2131888519;
			
			public const int wizard_anticipation_information = 2131888520;
			
			public const int wizard_anticipation_no_antecipate_boleto = 2131888521;
			
			public const int wizard_anticipation_no_antecipate_credit_card = 2131888522;
			
			public const int wizard_anticipation_no_antecipate_credit_card_installment = 2131888523;
			
			public const int wizard_anticipation_select_file = 2131888524;
			
			public const int wizard_anticipation_title = 2131888525;
			
			public const int wizard_ask_customer = 2131888526;
			
			public const int wizard_billing_type = 2131888527;
			
			public const int wizard_charge_customer_by = 2131888528;
			
			public const int wizard_charge_type_detached = 2131888529;
			
			public const int wizard_charge_type_installment = 2131888530;
			
			public const int wizard_charge_type_recurrent = 2131888531;
			
			public const int wizard_check_when_customer_pays = 2131888532;
			
			public const int wizard_check_when_payment_create = 2131888533;
			
			public const int wizard_check_when_payment_fails = 2131888534;
			
			public const int wizard_customer_notices = 2131888535;
			
			public const int wizard_discount = 2131888536;
			
			public const int wizard_due_date = 2131888537;
			
			public const int wizard_fee_value = 2131888538;
			
			public const int wizard_interest_discount_not_avaiable = 2131888539;
			
			public const int wizard_interest_monthly = 2131888540;
			
			public const int wizard_max_installments = 2131888541;
			
			public const int wizard_max_installments_credit_card = 2131888542;
			
			public const int wizard_max_payment_value_without_cpf = 2131888543;
			
			public const int wizard_minimum_due_date = 2131888545;
			
			public const int wizard_min_installments = 2131888544;
			
			public const int wizard_my_notices = 2131888546;
			
			public const int wizard_net_value = 2131888547;
			
			public const int wizard_notifications = 2131888552;
			
			public const int wizard_notification_when_customer_pays = 2131888548;
			
			public const int wizard_notification_when_payment_create = 2131888549;
			
			public const int wizard_notification_when_payment_due_date = 2131888550;
			
			public const int wizard_notification_when_payment_fails = 2131888551;
			
			public const int wizard_payment_created = 2131888553;
			
			public const int wizard_payment_resume = 2131888554;
			
			public const int wizard_payment_type = 2131888555;
			
			public const int wizard_payment_value = 2131888556;
			
			public const int wizard_register_email_invalid = 2131888557;
			
			public const int wizard_register_email_put_your_email = 2131888558;
			
			public const int wizard_register_email_terms_of_use = 2131888559;
			
			public const int wizard_register_email_title = 2131888560;
			
			public const int wizard_register_password_facebook_information = 2131888561;
			
			public const int wizard_register_password_subtitle = 2131888562;
			
			public const int wizard_register_password_title = 2131888563;
			
			public const int wizard_resume_charge_type_installment = 2131888564;
			
			public const int wizard_resume_charge_type_recurrent = 2131888565;
			
			public const int wizard_select_billing_type = 2131888566;
			
			public const int wizard_select_customer_city = 2131888567;
			
			public const int wizard_send_type = 2131888568;
			
			public const int wizard_summary_anticipation_fee = 2131888569;
			
			public const int wizard_summary_fee_value = 2131888570;
			
			public const int wizard_summary_invoice_fee = 2131888571;
			
			public const int wizard_summary_net_value = 2131888572;
			
			public const int wizard_summary_net_value_installment = 2131888573;
			
			public const int wizard_summary_net_value_recurrent = 2131888574;
			
			public const int wizard_summary_postal_service_fee = 2131888575;
			
			public const int wizard_summary_subTotal = 2131888576;
			
			public const int wizard_summary_taxes_info_help_link = 2131888577;
			
			public const int write_code = 2131888578;
			
			public const int YEARLY = 2131886182;
			
			public const int yes = 2131888579;
			
			public const int yesterday = 2131888581;
			
			public const int yes_enable_now = 2131888580;
			
			public const int you = 2131888582;
			
			public const int your_customer = 2131888583;
		}
	}
}
#pragma warning restore 1591
