#pragma warning disable 1591

namespace Garmero.Droid
{
	public partial class Resource
	{
		public partial class Layout
		{
			/// <summary>
			/// Lowest value in the class, 2131558400; the entries after it are mostly one apart,
			/// but they do not follow the order in which they are listed. These are const rather
			/// than static readonly, so C# copies the literal into every call site at compile time.
			/// An assembly compiled against this class keeps the old number until it is rebuilt,
			/// even after this file changes. The number must also match the layout table in the
			/// packaged Android app, because Android finds the layout by this integer alone and
			/// throws Resources.NotFoundException for an ID it does not know.
			/// </summary>
			public const int abc_action_bar_title_item = 2131558400;
			public const int abc_action_bar_up_container = 2131558401;
			public const int abc_action_menu_item_layout = 2131558402;
			public const int abc_action_menu_layout = 2131558403;
			public const int abc_action_mode_bar = 2131558404;
			public const int abc_action_mode_close_item_material = 2131558405;
			public const int abc_activity_chooser_view = 2131558406;
			public const int abc_activity_chooser_view_list_item = 2131558407;
			public const int abc_alert_dialog_button_bar_material = 2131558408;
			public const int abc_alert_dialog_material = 2131558409;
			public const int abc_alert_dialog_title_material = 2131558410;
			public const int abc_cascading_menu_item_layout = 2131558411;
			public const int abc_dialog_title_material = 2131558412;
			public const int abc_expanded_menu_layout = 2131558413;
			public const int abc_list_menu_item_checkbox = 2131558414;
			public const int abc_list_menu_item_icon = 2131558415;
			public const int abc_list_menu_item_layout = 2131558416;
			public const int abc_list_menu_item_radio = 2131558417;
			public const int abc_popup_menu_header_item_layout = 2131558418;
			public const int abc_popup_menu_item_layout = 2131558419;
			public const int abc_screen_content_include = 2131558420;
			public const int abc_screen_simple = 2131558421;
			public const int abc_screen_simple_overlay_action_mode = 2131558422;
			public const int abc_screen_toolbar = 2131558423;
			public const int abc_search_dropdown_item_icons_2line = 2131558424;
			public const int abc_search_view = 2131558425;
			public const int abc_select_dialog_material = 2131558426;
			public const int abc_tooltip = 2131558427;
			public const int acquisition_channel_dialog = 2131558428;
			public const int activation_activity = 2131558429;
			public const int activation_fragment = 2131558430;
			public const int android_contact_import_activity = 2131558431;
			public const int android_contact_list_item_layout = 2131558432;
			public const int anticipation_contract = 2131558433;
			public const int anticipation_contract_overview_activity = 2131558434;
			public const int anticipation_fragment = 2131558435;
			public const int anticipation_icon = 2131558436;
			public const int anticipation_information_view = 2131558437;
			public const int anticipation_list_item = 2131558438;
			public const int anticipation_origin_information_view = 2131558439;
			public const int anticipation_promotion_dialog = 2131558440;
			public const int anticipation_request_activity = 2131558441;
			public const int anticipation_view_activity = 2131558442;
			/// <summary>
			/// This run of 55 constants, from 2131558443 here to 2131558497 at garmero_toolbar,
			/// sits between anticipation_view_activity (2131558442) and
			/// asynchronous_operation_feedback_activity (2131558498), both in the listing and in
			/// value. Inside the run, listing order and numeric order agree, so each entry equals
			/// 2131558443 plus its position from zero. For example, garmero_card_fragment is the
			/// twentieth entry, so 2131558443 + 19 = 2131558462, which is the value it holds.
			/// </summary>
			public const int garmero_acesso_card_activate_activity = 2131558443;
			public const int garmero_camera_activity = 2131558444;
			public const int garmero_card_acesso_card_info = 2131558445;
			public const int garmero_card_acesso_detail_activity = 2131558446;
			public const int garmero_card_acesso_extract = 2131558447;
			public const int garmero_card_acesso_extract_group = 2131558448;
			public const int garmero_card_acesso_extract_group_item = 2131558449;
			public const int garmero_card_acesso_view = 2131558450;
			public const int garmero_card_activation_last_four_digits_step = 2131558451;
			public const int garmero_card_block_request_activity = 2131558452;
			public const int garmero_card_delete_request_activity = 2131558453;
			public const int garmero_card_delivery_failed_address_form_fragment = 2131558454;
			public const int garmero_card_delivery_failed_dialog = 2131558455;
			public const int garmero_card_delivery_failed_info_fragment = 2131558456;
			public const int garmero_card_detail_activity = 2131558457;
			public const int garmero_card_dialog_option = 2131558458;
			public const int garmero_card_dialog_option_forgot_password = 2131558459;
			public const int garmero_card_elo_promotion_view = 2131558460;
			public const int garmero_card_elo_view = 2131558461;
			public const int garmero_card_fragment = 2131558462;
			public const int garmero_card_insert_balance_summary_activity = 2131558463;
			public const int garmero_card_invited_friends_item = 2131558464;
			public const int garmero_card_list_item = 2131558465;
			public const int garmero_card_pin_definition_activity = 2131558466;
			public const int garmero_card_prices_item = 2131558467;
			public const int garmero_card_promotion_view = 2131558468;
			public const int garmero_card_recharge_group_view = 2131558469;
			public const int garmero_card_recharge_history = 2131558470;
			public const int garmero_card_recharge_history_all_item = 2131558471;
			public const int garmero_card_recharge_history_item = 2131558472;
			public const int garmero_card_recharge_history_layout = 2131558473;
			public const int garmero_card_recharge_request_activity = 2131558474;
			public const int garmero_card_recharge_request_summary_activity = 2131558475;
			public const int garmero_card_request_activity = 2131558476;
			public const int garmero_card_request_type_select_activity = 2131558477;
			public const int garmero_card_statement_chargeback_request_document_step_fragment = 2131558478;
			public const int garmero_card_statement_chargeback_request_host_activity = 2131558479;
			public const int garmero_card_statement_chargeback_request_info_step_fragment = 2131558480;
			public const int garmero_card_statement_chargeback_request_report_step_fragment = 2131558481;
			public const int garmero_card_statement_detail_activity = 2131558482;
			public const int garmero_card_statement_group_item_view = 2131558483;
			public const int garmero_card_statement_group_view = 2131558484;
			public const int garmero_card_statement_search_view = 2131558485;
			public const int garmero_card_statement_view = 2131558486;
			public const int garmero_card_unblock_request_activity = 2131558487;
			public const int garmero_edit_text = 2131558488;
			public const int garmero_filter = 2131558489;
			public const int garmero_loading_image = 2131558490;
			public const int garmero_loading_layout = 2131558491;
			public const int garmero_network_problem = 2131558492;
			public const int garmero_progress_dialog = 2131558493;
			public const int garmero_recycler_view_default_header_layout = 2131558494;
			public const int garmero_skeleton_item = 2131558495;
			public const int garmero_skeleton_view = 2131558496;
			public const int garmero_toolbar = 2131558497;
			public const int asynchronous_operation_feedback_activity = 2131558498;
			public const int attachment_image_visualize_activity = 2131558499;
			public const int banner_information_white_view = 2131558500;
			public const int barcode_picker_activity = 2131558501;
			public const int barcode_reader_info = 2131558502;
			public const int barcode_reader_screen = 2131558503;
			public const int base_dialog_fragment = 2131558504;
			public const int base_synchronous_authorization_activity = 2131558505;
			public const int batch_anticipation_document_request_activity = 2131558506;
			public const int batch_anticipation_executer_dialog_fragment = 2131558507;
			public const int batch_anticipation_filter_activity = 2131558508;
			/// <summary>
			/// Listed before batch_anticipation_item_list_item, yet one higher: 2131558510 here
			/// against 2131558509 on the next line. Listing order therefore cannot predict a value.
			/// Anyone adding or comparing IDs must read the literal, and a check that assumes a
			/// later entry always has a larger ID, such as a test that an ID falls inside a range,
			/// would misjudge this pair.
			/// </summary>
			public const int batch_anticipation_items_activity = 2131558510;
			public const int batch_anticipation_item_list_item = 2131558509;
			public const int batch_anticipation_summary_activity = 2131558511;
			public const int bill_detail_activity = 2131558512;
			public const int bill_fragment = 2131558513;
			public const int bill_list_item = 2131558514;
			public const int bill_scanner_activity = 2131558515;
			public const int boleto_customization_fragment = 2131558516;
			public const int browser_actions_context_menu_page = 2131558517;
			public const int browser_actions_context_menu_row = 2131558518;
			public const int change_password_fragment = 2131558519;
			public const int charge_now_activity = 2131558520;
			public const int charge_now_summary_activity = 2131558521;
			public const int checkbox_icon = 2131558522;
			public const int chipview = 2131558523;
			public const int color_picker_item_view = 2131558524;
			/// <summary>
			/// The component_ entries begin at 2131558530, but they are not the values that follow
			/// color_picker_item_view's 2131558524. Those are 2131558525 through 2131558529, held
			/// by the five com_ entries listed after component_test. The forty-nine component_
			/// constants then run unbroken from this one to component_test at 2131558578, so within
			/// this group each entry is again 2131558530 plus its position from zero.
			/// </summary>
			public const int component_address = 2131558530;
			public const int component_garmero_card_view = 2131558531;
			public const int component_garmero_display_text = 2131558532;
			public const int component_garmero_search_view = 2131558533;
			public const int component_garmero_snackbar_layout = 2131558534;
			public const int component_attachment = 2131558535;
			public const int component_attachment_item = 2131558536;
			public const int component_batch_anticipation_info_view = 2131558537;
			public const int component_card = 2131558538;
			public const int component_card_information_view = 2131558539;
			public const int component_card_radio_button = 2131558540;
			public const int component_card_view_arrow_button = 2131558541;
			public const int component_check_box_icon = 2131558542;
			public const int component_city_search_activity = 2131558543;
			public const int component_credit_card = 2131558544;
			public const int component_cross_display_text = 2131558545;
			public const int component_cross_edittext = 2131558546;
			public const int component_cross_image_dialog = 2131558547;
			public const int component_cross_radio_button = 2131558548;
			public const int component_cross_select_activity = 2131558549;
			public const int component_dots = 2131558550;
			public const int component_edit_text_search_view_closed = 2131558551;
			public const int component_edit_text_search_view_opened = 2131558552;
			public const int component_empty_state = 2131558553;
			public const int component_expand_collapse_root_view = 2131558554;
			public const int component_header_line_divisor_view = 2131558555;
			public const int component_history_header_view = 2131558556;
			public const int component_history_view = 2131558557;
			public const int component_invoice_creation_period_view = 2131558558;
			public const int component_invoice_service_picker_view = 2131558559;
			public const int component_invoice_taxes_input_view = 2131558560;
			public const int component_notification_banner_view = 2131558561;
			public const int component_payment_charge_fab_menu = 2131558562;
			public const int component_permission_required_card = 2131558563;
			public const int component_permission_required_card_view = 2131558564;
			public const int component_person = 2131558565;
			public const int component_pix_home_action_option_view = 2131558566;
			public const int component_pix_transaction_item_view = 2131558567;
			public const int component_radio_icon = 2131558568;
			public const int component_search_city_item = 2131558569;
			public const int component_search_customer = 2131558570;
			public const int component_search_customer_item = 2131558571;
			public const int component_search_view_default_item = 2131558572;
			public const int component_sheet_options_dialog = 2131558573;
			public const int component_sheet_options_dialog_item = 2131558574;
			public const int component_single_file_upload_view = 2131558575;
			public const int component_spinner_field = 2131558576;
			public const int component_status_view = 2131558577;
			public const int component_test = 2131558578;
			/// <summary>
			/// 2131558525 follows directly from color_picker_item_view's 2131558524, even though
			/// the forty-nine component_ constants are listed in between. This block of five ends
			/// at 2131558529, one below component_address, and the listing then resumes numerically
			/// with confirm_receive_in_cash_dunning_dialog at 2131558579, one above
			/// component_test's 2131558578.
			/// </summary>
			public const int com_facebook_activity_layout = 2131558525;
			public const int com_facebook_device_auth_dialog_fragment = 2131558526;
			public const int com_facebook_login_fragment = 2131558527;
			public const int com_facebook_smart_device_dialog_fragment = 2131558528;
			public const int com_facebook_tooltip_bubble = 2131558529;
			public const int confirm_receive_in_cash_dunning_dialog = 2131558579;
			public const int confirm_receive_in_cash_payment_dialog = 2131558580;
			public const int create_campaign_activity = 2131558581;
			public const int create_campaign_summary_activity = 2131558582;
			public const int create_invoice_summary_activity = 2131558583;
			public const int create_static_qr_code_activity = 2131558584;
			public const int credit_bureau_report_customer_search_result_item_layout = 2131558585;
			public const int credit_bureau_report_host_activity = 2131558586;
			public const int credit_bureau_report_index_fragment = 2131558587;
			public const int credit_bureau_report_legal_person_empty_state_fragment = 2131558588;
			public const int credit_bureau_report_list_fragment = 2131558589;
			public const int credit_bureau_report_list_item_layout = 2131558590;
			public const int credit_bureau_report_natural_person_empty_state_fragment = 2131558591;
			public const int credit_bureau_report_request_customer_step_fragment = 2131558592;
			public const int credit_bureau_report_request_feedback_step_fragment = 2131558593;
			public const int credit_bureau_report_request_person_type_step_fragment = 2131558594;
			public const int credit_bureau_report_request_report_information_step_fragment = 2131558595;
			public const int credit_bureau_report_request_summary_step_fragment = 2131558596;
			public const int credit_bureau_report_request_terms_agreement_step_fragment = 2131558597;
			public const int credit_bureau_report_request_terms_overview_step_fragment = 2131558598;
			public const int credit_card_activity = 2131558599;
			public const int credit_card_holder_activity = 2131558600;
			public const int critical_action_activity = 2131558601;
			public const int critical_action_card = 2131558602;
			public const int critical_action_card_item = 2131558603;
			public const int critical_action_card_subitem = 2131558604;
			public const int critical_action_fragment = 2131558605;
			public const int critical_action_helper_activity = 2131558606;
			public const int critical_action_host_fragment = 2131558607;
			public const int critical_action_single_authorization_blocked_fragment = 2131558608;
			public const int critical_action_single_authorization_request_fragment = 2131558609;
			public const int critical_action_single_authorization_validation_fragment = 2131558610;
			public const int critical_activity_single_authorization_host_activity = 2131558611;
			public const int cross_loading = 2131558612;
			/// <summary>
			/// Starts at 2131558614, not 2131558613, because 2131558613 belongs to custom_dialog,
			/// which is listed after all the customer_ and customization_ entries. Numerically,
			/// then, cross_loading (2131558612), custom_dialog and this entry are consecutive. The
			/// customer_ entries that follow continue up to customer_remove_dialog_body_layout at
			/// 2131558637, apart from the service reordering noted below.
			/// </summary>
			public const int customer_alert_notification_item_layout = 2131558614;
			public const int customer_alert_notification_layout = 2131558615;
			public const int customer_detail_edit_activity = 2131558616;
			public const int customer_detail_information_display = 2131558617;
			public const int customer_detail_item_content_customer_notification = 2131558618;
			public const int customer_detail_view_activity = 2131558619;
			public const int customer_fiscal_configuration_fragment = 2131558620;
			public const int customer_fiscal_information_fragment = 2131558621;
			public const int customer_invoice_fragment = 2131558622;
			public const int customer_invoice_informations_edit_activity = 2131558623;
			public const int customer_invoice_informations_view = 2131558624;
			public const int customer_invoice_list_item_layout = 2131558625;
			public const int customer_invoice_manual_cancel_dialog = 2131558626;
			/// <summary>
			/// Listed first of the three customer_invoice_service entries but numbered last:
			/// 2131558629 here against 2131558627 and 2131558628 on the next two lines. Together
			/// the three still fill 2131558627 to 2131558629 with no gap, and
			/// customer_invoice_taxes_edit_activity resumes the ascending order at 2131558630.
			/// </summary>
			public const int customer_invoice_services_fragment = 2131558629;
			public const int customer_invoice_service_detail_activity = 2131558627;
			public const int customer_invoice_service_list_item_layout = 2131558628;
			public const int customer_invoice_taxes_edit_activity = 2131558630;
			public const int customer_invoice_taxes_view = 2131558631;
			public const int customer_invoice_updated_summary_activity = 2131558632;
			public const int customer_invoice_view_activity = 2131558633;
			public const int customer_list_fragment = 2131558634;
			public const int customer_list_item = 2131558635;
			public const int customer_notification_list_row = 2131558636;
			public const int customer_remove_dialog_body_layout = 2131558637;
			public const int customization_fragment = 2131558638;
			/// <summary>
			/// 2131558613 belongs numerically between cross_loading (2131558612) and
			/// customer_alert_notification_item_layout (2131558614), not between its listed
			/// neighbours customization_fragment (2131558638) and dashboard_garmero_card_view
			/// (2131558639). Anything that assumes neighbouring entries differ by one would go
			/// wrong here in both directions.
			/// </summary>
			public const int custom_dialog = 2131558613;
			public const int dashboard_garmero_card_view = 2131558639;
			public const int dashboard_fragment = 2131558640;
			public const int dashboard_notification_view = 2131558641;
			public const int dashboard_token_app_view = 2131558642;
			public const int date_text_view = 2131558643;
			public const int delete_account_activity = 2131558644;
			public const int delete_account_authorization_activity = 2131558645;
			public const int delete_account_dialog_content_view = 2131558646;
			public const int delete_account_farewall_dialog_fragment = 2131558647;
			public const int delete_account_fragment = 2131558648;
			public const int delete_account_required_action_view = 2131558649;
			public const int design_bottom_navigation_item = 2131558650;
			public const int design_bottom_sheet_dialog = 2131558651;
			public const int design_layout_snackbar = 2131558652;
			public const int design_layout_snackbar_include = 2131558653;
			public const int design_layout_tab_icon = 2131558654;
			public const int design_layout_tab_text = 2131558655;
			public const int design_menu_item_action_area = 2131558656;
			public const int design_navigation_item = 2131558657;
			public const int design_navigation_item_header = 2131558658;
			public const int design_navigation_item_separator = 2131558659;
			public const int design_navigation_item_subheader = 2131558660;
			public const int design_navigation_menu = 2131558661;
			public const int design_navigation_menu_item = 2131558662;
			public const int design_text_input_end_icon = 2131558663;
			public const int design_text_input_start_icon = 2131558664;
			public const int device_update_request_ask_for_secure_device_fragment = 2131558665;
			public const int device_update_request_code_validation_fragment = 2131558666;
			public const int device_update_request_host_activity = 2131558667;
			public const int device_update_request_how_to_selfie_fragment = 2131558668;
			public const int device_update_request_request_new_phone_fragment = 2131558669;
			public const int device_update_request_selfie_camera_overlay = 2131558670;
			public const int device_update_request_selfie_tips_activity = 2131558671;
			public const int device_update_request_token_app_activation_info_fragment = 2131558672;
			public const int device_update_request_token_blocked_fragment = 2131558673;
			public const int device_update_request_update_detail_activity = 2131558674;
			public const int document_camera_view = 2131558675;
			public const int document_fragment = 2131558676;
			public const int document_group_accept_item = 2131558677;
			public const int document_group_detail_activity = 2131558678;
			public const int document_group_detail_tab = 2131558679;
			public const int document_group_item_view = 2131558680;
			public const int document_group_view = 2131558681;
			public const int document_header_item = 2131558682;
			public const int document_how_to_doc_step_one = 2131558683;
			public const int document_how_to_doc_step_three = 2131558684;
			public const int document_how_to_doc_step_two = 2131558685;
			public const int document_how_to_rg_step_one = 2131558686;
			public const int document_how_to_rg_step_three = 2131558687;
			public const int document_how_to_rg_step_two = 2131558688;
			public const int document_how_to_selfie_step_one = 2131558689;
			public const int document_how_to_selfie_step_three = 2131558690;
			public const int document_how_to_selfie_step_two = 2131558691;
			public const int document_how_to_start_view = 2131558692;
			public const int document_how_to_steps = 2131558693;
			public const int document_how_to_video_step_one = 2131558694;
			public const int document_how_to_video_step_three = 2131558695;
			public const int document_how_to_video_step_two = 2131558696;
			public const int document_how_to_view = 2131558697;
			public const int document_preview_background = 2131558698;
			public const int document_selfie_background_layout = 2131558699;
			public const int document_selfie_how_to_steps = 2131558700;
			public const int document_selfie_how_to_view = 2131558701;
			public const int document_video_background_layout = 2131558702;
			public const int document_video_how_to_steps = 2131558703;
			public const int document_video_how_to_view = 2131558704;
			public const int document_video_loop_preview_layout = 2131558705;
			public const int empty_layout = 2131558706;
			public const int external_onboarding_address_step = 2131558707;
			public const int external_onboarding_bank_account_info_data_step = 2131558708;
			public const int external_onboarding_bank_account_info_introduction_step = 2131558709;
			public const int external_onboarding_bank_account_info_saved_step = 2131558710;
			public const int external_onboarding_bank_account_info_select_bank_step = 2131558711;
			public const int external_onboarding_bank_account_info_type_step = 2131558712;
			public const int external_onboarding_bank_account_third_party_select_step = 2131558713;
			public const int external_onboarding_birth_date_step = 2131558714;
			public const int external_onboarding_business_activity_step = 2131558715;
			public const int external_onboarding_business_activity_type_step = 2131558716;
			public const int external_onboarding_cnpj_step = 2131558717;
			public const int external_onboarding_company_step = 2131558718;
			public const int external_onboarding_cpf_step = 2131558719;
			public const int external_onboarding_data_confirmation_step = 2131558720;
			public const int external_onboarding_default_select_item = 2131558721;
			public const int external_onboarding_document_introduction_step = 2131558722;
			public const int external_onboarding_document_overlay_view = 2131558723;
			public const int external_onboarding_document_saved_step = 2131558724;
			public const int external_onboarding_document_selfie_introduction_step = 2131558725;
			public const int external_onboarding_document_selfie_saved_step = 2131558726;
			public const int external_onboarding_document_type_step = 2131558727;
			public const int external_onboarding_email_step = 2131558728;
			public const int external_onboarding_end_step = 2131558729;
			public const int external_onboarding_host_activity = 2131558730;
			public const int external_onboarding_login_register_step = 2131558731;
			public const int external_onboarding_mobile_phone_step = 2131558732;
			public const int external_onboarding_mobile_phone_validation_skipped_step = 2131558733;
			public const int external_onboarding_mobile_phone_validation_step = 2131558734;
			public const int external_onboarding_mobile_phone_validation_success_step = 2131558735;
			public const int external_onboarding_name_step = 2131558736;
			public const int external_onboarding_password_step = 2131558737;
			public const int external_onboarding_person_type_select_box = 2131558738;
			public const int external_onboarding_person_type_step = 2131558739;
			public const int external_onboarding_postal_code_step = 2131558740;
			public const int external_onboarding_step_manager_view = 2131558741;
			public const int external_onboarding_welcome_step = 2131558742;
			public const int extract_fragment = 2131558743;
			public const int extract_list_item = 2131558744;
			public const int facebook_email_request_dialog = 2131558745;
			public const int filter_item = 2131558746;
			public const int filter_options_activity = 2131558747;
			public const int fingerprint_activation_activate_fragment = 2131558748;
			public const int fingerprint_activation_host_activity = 2131558749;
			public const int fingerprint_activation_request_fragment = 2131558750;
			public const int fingerprint_activation_succeeded_fragment = 2131558751;
			public const int fingerprint_dialog_layout = 2131558752;
			public const int fingerprint_manager_dialog = 2131558753;
			public const int fiscal_info_unavailable_dialog = 2131558754;
			public const int forgot_password_activity = 2131558755;
			public const int fragment_view_activity = 2131558756;
			public const int google_bar_code_reader_activity = 2131558757;
			public const int help_center_fragment = 2131558758;
			public const int help_center_list_item = 2131558759;
			public const int home_account_balance_view = 2131558760;
			/// <summary>
			/// Listed before home_action_button but one higher: 2131558762 against 2131558761. The
			/// pattern repeats right below, with home_garmero_cards_view at 2131558764 listed
			/// before home_garmero_card_promotion_card_view at 2131558763. After both swaps,
			/// home_checkout_option_view resumes ascending order at 2131558765.
			/// </summary>
			public const int home_actions_view = 2131558762;
			public const int home_action_button = 2131558761;
			public const int home_garmero_cards_view = 2131558764;
			public const int home_garmero_card_promotion_card_view = 2131558763;
			public const int home_checkout_option_view = 2131558765;
			public const int home_fragment = 2131558766;
			public const int home_promotion_item_view = 2131558767;
			public const int home_promotion_view = 2131558768;
			public const int home_summary_card_view = 2131558769;
			public const int home_token_app_card_view = 2131558770;
			public const int information_bank_detail_activity = 2131558771;
			public const int information_bank_fragment = 2131558772;
			public const int information_bank_list_item = 2131558773;
			public const int information_commercial_fragment = 2131558774;
			public const int information_fragment = 2131558775;
			public const int installment_detail_activity = 2131558776;
			public const int installment_fragment = 2131558777;
			public const int intercom_activity_article = 2131558778;
			public const int intercom_activity_article_web_view = 2131558779;
			public const int intercom_activity_carousel = 2131558780;
			public const int intercom_activity_help_center = 2131558781;
			public const int intercom_activity_help_center_fullscreen = 2131558782;
			public const int intercom_activity_lightbox = 2131558783;
			public const int intercom_activity_messenger = 2131558784;
			public const int intercom_activity_note = 2131558785;
			public const int intercom_activity_post = 2131558786;
			public const int intercom_activity_sheet = 2131558787;
			public const int intercom_activity_video = 2131558788;
			public const int intercom_admin_is_typing = 2131558789;
			public const int intercom_admin_profile = 2131558790;
			public const int intercom_article_webview_placeholder = 2131558791;
			public const int intercom_attribute_error = 2131558792;
			public const int intercom_attribute_name = 2131558793;
			public const int intercom_blocks_admin_layout = 2131558794;
			public const int intercom_blocks_article_layout = 2131558795;
			public const int intercom_blocks_carousel_layout = 2131558796;
			public const int intercom_blocks_container_card_layout = 2131558797;
			public const int intercom_blocks_container_layout = 2131558798;
			public const int intercom_blocks_note_layout = 2131558799;
			public const int intercom_blocks_user_layout = 2131558800;
			public const int intercom_card_list_block = 2131558801;
			public const int intercom_carousel_action_button = 2131558802;
			public const int intercom_carousel_action_button_tick = 2131558803;
			public const int intercom_composer_activity_gallery_lightbox = 2131558804;
			public const int intercom_composer_activity_input_full_screen = 2131558805;
			public const int intercom_composer_edit_text = 2131558806;
			public const int intercom_composer_empty_view = 2131558807;
			public const int intercom_composer_empty_view_layout = 2131558808;
			public const int intercom_composer_expanded_image_list_item = 2131558809;
			public const int intercom_composer_fragment_composer_gallery = 2131558810;
			public const int intercom_composer_fragment_composer_gallery_expanded = 2131558811;
			public const int intercom_composer_fragment_empty = 2131558812;
			public const int intercom_composer_gallery_lightbox_fragment = 2131558813;
			public const int intercom_composer_holder = 2131558814;
			public const int intercom_composer_image_list_item = 2131558815;
			public const int intercom_composer_input_icon_view_layout = 2131558816;
			public const int intercom_composer_layout = 2131558817;
			public const int intercom_composer_loading_view = 2131558818;
			public const int intercom_composer_view_layout = 2131558819;
			public const int intercom_container_layout = 2131558820;
			public const int intercom_conversation_coordinator = 2131558821;
			public const int intercom_conversation_rating_block = 2131558822;
			public const int intercom_day_divider = 2131558823;
			public const int intercom_default_launcher = 2131558824;
			public const int intercom_empty_screen = 2131558825;
			public const int intercom_error_article = 2131558826;
			public const int intercom_error_conversation = 2131558827;
			public const int intercom_error_home_screen = 2131558828;
			public const int intercom_error_inbox = 2131558829;
			public const int intercom_error_sheet = 2131558830;
			public const int intercom_expander_button = 2131558831;
			public const int intercom_fake_composer = 2131558832;
			public const int intercom_fragment_carousel_screen = 2131558833;
			public const int intercom_fragment_conversation = 2131558834;
			public const int intercom_fragment_home = 2131558835;
			public const int intercom_fragment_inbox = 2131558836;
			public const int intercom_gallery_input_toolbar = 2131558837;
			public const int intercom_gif_input_search = 2131558838;
			public const int intercom_gif_input_toolbar = 2131558839;
			public const int intercom_home_error_row = 2131558840;
			public const int intercom_home_toolbar = 2131558841;
			public const int intercom_image_text_block = 2131558842;
			public const int intercom_link_block = 2131558843;
			public const int intercom_messenger_activity_layout = 2131558844;
			public const int intercom_messenger_app_card = 2131558845;
			public const int intercom_messenger_card_block = 2131558846;
			public const int intercom_new_conversation_card = 2131558847;
			public const int intercom_notification_pill = 2131558848;
			public const int intercom_onboarding_layout = 2131558849;
			public const int intercom_preview_chat_full_overlay = 2131558850;
			public const int intercom_preview_chat_snippet_body = 2131558851;
			public const int intercom_preview_chat_snippet_overlay = 2131558852;
			public const int intercom_preview_notification = 2131558853;
			public const int intercom_progress_bar = 2131558854;
			public const int intercom_quick_reply_button = 2131558855;
			public const int intercom_quick_reply_layout = 2131558856;
			public const int intercom_recent_conversation_card = 2131558857;
			public const int intercom_row_admin_part = 2131558858;
			public const int intercom_row_attribute_collector_part = 2131558859;
			public const int intercom_row_card_loading = 2131558860;
			public const int intercom_row_composer_suggestions_part = 2131558861;
			public const int intercom_row_conversation_rating = 2131558862;
			public const int intercom_row_event = 2131558863;
			public const int intercom_row_inbox = 2131558864;
			public const int intercom_row_link = 2131558865;
			public const int intercom_row_link_list = 2131558866;
			public const int intercom_row_link_reply = 2131558867;
			public const int intercom_row_loading = 2131558868;
			public const int intercom_row_note = 2131558869;
			public const int intercom_row_post = 2131558870;
			public const int intercom_row_quick_reply_part = 2131558871;
			public const int intercom_row_temporary_expectations = 2131558872;
			public const int intercom_row_user_part = 2131558873;
			public const int intercom_team_profile = 2131558874;
			public const int intercom_toolbar = 2131558875;
			public const int intercom_view_boolean_attribute = 2131558876;
			public const int intercom_view_conversation_card_avatar = 2131558877;
			public const int intercom_view_list_attribute = 2131558878;
			public const int intercom_view_text_attribute = 2131558879;
			public const int intercom_webview_card_input = 2131558880;
			public const int interest_fine_discount_display_view = 2131558881;
			public const int interest_fine_discount_edit_view = 2131558882;
			public const int interest_fine_view = 2131558883;
			public const int internal_onboarding = 2131558884;
			/// <summary>
			/// invite_contacts_activity holds 2131558886 and the next line's
			/// invite_contact_list_item holds 2131558885, so the pair is listed in reverse numeric
			/// order. The same swap follows with invite_options_activity at 2131558888 listed
			/// before invite_option_list_item at 2131558887. invoice_customization_fragment then
			/// continues at 2131558889.
			/// </summary>
			public const int invite_contacts_activity = 2131558886;
			public const int invite_contact_list_item = 2131558885;
			public const int invite_options_activity = 2131558888;
			public const int invite_option_list_item = 2131558887;
			public const int invoice_customization_fragment = 2131558889;
			public const int invoice_origin_remove_warning_dialog_layout = 2131558890;
			public const int invoice_service_picker_activity = 2131558891;
			public const int invoice_tab_host_fragment = 2131558892;
			public const int location_not_found_activity = 2131558893;
			public const int location_request_activity = 2131558894;
			public const int login_activity = 2131558895;
			public const int manual_invite_activity = 2131558896;
			public const int material_chip_input_combo = 2131558897;
			/// <summary>
			/// The two clockface entries hold 2131558902 and 2131558903, while the four
			/// material_clock_ entries listed below them hold the lower values 2131558898 through
			/// 2131558901. material_dialog then continues at 2131558904. Within this material_
			/// group the listing jumps forward four values and then back.
			/// </summary>
			public const int material_clockface_textview = 2131558902;
			public const int material_clockface_view = 2131558903;
			public const int material_clock_display = 2131558898;
			public const int material_clock_display_divider = 2131558899;
			public const int material_clock_period_toggle = 2131558900;
			public const int material_clock_period_toggle_land = 2131558901;
			public const int material_dialog = 2131558904;
			public const int material_radial_view_group = 2131558905;
			public const int material_textinput_timepicker = 2131558906;
			/// <summary>
			/// material_timepicker and the two entries after it hold 2131558909 to 2131558911, yet
			/// material_time_chip and material_time_input, listed below them, hold 2131558907 and
			/// 2131558908. Reading the group in value order gives material_textinput_timepicker
			/// (2131558906), then the two time_ entries, then these three.
			/// </summary>
			public const int material_timepicker = 2131558909;
			public const int material_timepicker_dialog = 2131558910;
			public const int material_timepicker_textinput_display = 2131558911;
			public const int material_time_chip = 2131558907;
			public const int material_time_input = 2131558908;
			public const int mfa_code_validation_activity = 2131558912;
			public const int mtrl_alert_dialog = 2131558913;
			public const int mtrl_alert_dialog_actions = 2131558914;
			public const int mtrl_alert_dialog_title = 2131558915;
			public const int mtrl_alert_select_dialog_item = 2131558916;
			public const int mtrl_alert_select_dialog_multichoice = 2131558917;
			public const int mtrl_alert_select_dialog_singlechoice = 2131558918;
			public const int mtrl_calendar_day = 2131558919;
			/// <summary>
			/// Listed before mtrl_calendar_day_of_week but one higher: 2131558921 against
			/// 2131558920. A few lines down, mtrl_calendar_months (2131558926) is listed before
			/// mtrl_calendar_month_labeled (2131558924) and mtrl_calendar_month_navigation
			/// (2131558925). mtrl_calendar_vertical then resumes ascending order at 2131558927.
			/// </summary>
			public const int mtrl_calendar_days_of_week = 2131558921;
			public const int mtrl_calendar_day_of_week = 2131558920;
			public const int mtrl_calendar_horizontal = 2131558922;
			public const int mtrl_calendar_month = 2131558923;
			public const int mtrl_calendar_months = 2131558926;
			public const int mtrl_calendar_month_labeled = 2131558924;
			public const int mtrl_calendar_month_navigation = 2131558925;
			public const int mtrl_calendar_vertical = 2131558927;
			public const int mtrl_calendar_year = 2131558928;
			public const int mtrl_layout_snackbar = 2131558929;
			public const int mtrl_layout_snackbar_include = 2131558930;
			public const int mtrl_picker_actions = 2131558931;
			public const int mtrl_picker_dialog = 2131558932;
			public const int mtrl_picker_fullscreen = 2131558933;
			public const int mtrl_picker_header_dialog = 2131558934;
			public const int mtrl_picker_header_fullscreen = 2131558935;
			public const int mtrl_picker_header_selection_text = 2131558936;
			public const int mtrl_picker_header_title_text = 2131558937;
			public const int mtrl_picker_header_toggle = 2131558938;
			public const int mtrl_picker_text_input_date = 2131558939;
			public const int mtrl_picker_text_input_date_range = 2131558940;
			public const int municipal_service_list_item_layout = 2131558941;
			public const int mymoney_button = 2131558942;
			public const int mymoney_fragment = 2131558943;
			public const int navigation_activity = 2131558944;
			public const int navigation_header = 2131558945;
			public const int navigation_list_item = 2131558946;
			public const int net_promoter_score = 2131558947;
			public const int net_promoter_score_first = 2131558948;
			public const int net_promoter_score_item = 2131558949;
			public const int net_promoter_score_referral = 2131558950;
			public const int net_promoter_score_referral_invite = 2131558951;
			public const int net_promoter_score_selected_item = 2131558952;
			public const int notification_action = 2131558953;
			public const int notification_action_tombstone = 2131558954;
			public const int notification_media_action = 2131558955;
			public const int notification_media_cancel_action = 2131558956;
			public const int notification_template_big_media = 2131558957;
			public const int notification_template_big_media_custom = 2131558958;
			public const int notification_template_big_media_narrow = 2131558959;
			public const int notification_template_big_media_narrow_custom = 2131558960;
			public const int notification_template_custom_big = 2131558961;
			public const int notification_template_icon_group = 2131558962;
			public const int notification_template_lines_media = 2131558963;
			public const int notification_template_media = 2131558964;
			public const int notification_template_media_custom = 2131558965;
			public const int notification_template_part_chronometer = 2131558966;
			public const int notification_template_part_time = 2131558967;
			public const int onboarding_timeline_notification_item_layout = 2131558968;
			public const int onboarding_timeline_notification_layout = 2131558969;
			public const int payment_available_for_dunning_list_item = 2131558970;
			public const int payment_campaign_detail_activity = 2131558971;
			public const int payment_campaign_grid_item_layout = 2131558972;
			public const int payment_campaign_images_grid_view_component = 2131558973;
			public const int payment_campaign_item_list_item = 2131558974;
			public const int payment_campaign_item_root_layout = 2131558975;
			public const int payment_campaign_list_fragment = 2131558976;
			public const int payment_campaign_list_item = 2131558977;
			public const int payment_campaign_request_activity = 2131558978;
			public const int payment_campaign_request_configuration_step_fragment = 2131558979;
			public const int payment_campaign_request_images_step_fragment = 2131558980;
			public const int payment_campaign_request_initial_step_fragment = 2131558981;
			public const int payment_campaign_request_summary_step_fragment = 2131558982;
			public const int payment_document_edit_activity = 2131558983;
			public const int payment_document_edit_item = 2131558984;
			public const int payment_document_group = 2131558985;
			public const int payment_document_item = 2131558986;
			public const int payment_document_upload_activity = 2131558987;
			public const int payment_document_upload_group = 2131558988;
			public const int payment_document_upload_item = 2131558989;
			public const int payment_document_view = 2131558990;
			/// <summary>
			/// payment_dunning_documents_view_activity holds 2131558992 and the next line's
			/// payment_dunning_document_item holds 2131558991, so this pair is also reversed.
			/// payment_dunning_fragment then continues at 2131558993, and the dunning entries
			/// ascend by one up to payment_dunning_view_activity at 2131559006.
			/// </summary>
			public const int payment_dunning_documents_view_activity = 2131558992;
			public const int payment_dunning_document_item = 2131558991;
			public const int payment_dunning_fragment = 2131558993;
			public const int payment_dunning_history_item_layout = 2131558994;
			public const int payment_dunning_list_item = 2131558995;
			public const int payment_dunning_partial_item_layout = 2131558996;
			public const int payment_dunning_request_agreement_first_step_activity = 2131558997;
			public const int payment_dunning_request_agreement_second_step_activity = 2131558998;
			public const int payment_dunning_request_customer_info_activity = 2131558999;
			public const int payment_dunning_request_documentation_activity = 2131559000;
			public const int payment_dunning_request_payment_selection_activity = 2131559001;
			public const int payment_dunning_request_selected_payment_view_activity = 2131559002;
			public const int payment_dunning_request_summary_activity = 2131559003;
			public const int payment_dunning_request_type_select_activity = 2131559004;
			public const int payment_dunning_request_type_view = 2131559005;
			public const int payment_dunning_view_activity = 2131559006;
			public const int payment_fragment = 2131559007;
			public const int payment_information_edit_activity = 2131559008;
			public const int payment_information_view = 2131559009;
			public const int payment_interest_fine_edit_activity = 2131559010;
			public const int payment_list_item = 2131559011;
			public const int payment_list_item_layout = 2131559012;
			public const int payment_message_history_item = 2131559013;
			public const int payment_message_history_view = 2131559014;
			public const int payment_remove_dialog_body_layout = 2131559015;
			public const int payment_remove_remaining_payments_dialog_body_layout = 2131559016;
			public const int payment_restore_dialog_body_layout = 2131559017;
			public const int payment_status_tab = 2131559018;
			public const int payment_view_activity = 2131559019;
			public const int permission_dialog = 2131559020;
			public const int permission_dialog_icon = 2131559021;
			/// <summary>
			/// The two pix_address_keys_ entries hold 2131559030 and 2131559031, above the eight
			/// pix_address_key_ entries listed after them, which run from 2131559022 to 2131559029.
			/// pix_base_carrousel_step_fragment then continues at 2131559032, so the ten entries
			/// together fill 2131559022 to 2131559031 but are listed with the top two first.
			/// </summary>
			public const int pix_address_keys_carrousel_activity = 2131559030;
			public const int pix_address_keys_empty_state_fragment = 2131559031;
			public const int pix_address_key_delete_request_activity = 2131559022;
			public const int pix_address_key_external_claim_request_activity = 2131559023;
			public const int pix_address_key_header_view_component = 2131559024;
			public const int pix_address_key_index_activity = 2131559025;
			public const int pix_address_key_item_view_component = 2131559026;
			public const int pix_address_key_list_fragment = 2131559027;
			public const int pix_address_key_ownership_validation_activity = 2131559028;
			public const int pix_address_key_request_activity = 2131559029;
			public const int pix_base_carrousel_step_fragment = 2131559032;
			public const int pix_create_qr_code_dynamic_activity = 2131559033;
			public const int pix_create_qr_code_type_selection_activity = 2131559034;
			public const int pix_external_claim_received_activity = 2131559035;
			public const int pix_home_account_not_fully_approved_fragment = 2131559036;
			public const int pix_home_fragment = 2131559037;
			public const int pix_index_fragment = 2131559038;
			public const int pix_introduction_carrousel_activity = 2131559039;
			public const int pix_manual_transfer_request_activity = 2131559040;
			public const int pix_pay_qr_code_paste_payload_activity = 2131559041;
			public const int pix_pay_qr_code_summary_activity = 2131559042;
			public const int pix_promotion_dialog = 2131559043;
			public const int pix_qr_code_reader_activity = 2131559044;
			public const int pix_qr_code_visualization_activity = 2131559045;
			public const int pix_transaction_detail_activity = 2131559046;
			public const int pix_transfer_institution_list_item = 2131559047;
			public const int pix_transfer_request_activity = 2131559048;
			public const int pix_transfer_request_summary_activity = 2131559049;
			public const int popup = 2131559050;
			public const int popup_dropdown_item = 2131559051;
			public const int read_phone_state_permission_activity = 2131559052;
			public const int reauthenticate_activity = 2131559053;
			public const int referral = 2131559054;
			public const int referral_fragment = 2131559055;
			public const int referral_item = 2131559056;
			public const int referral_notification = 2131559057;
			public const int review_garmero_low_rating = 2131559058;
			public const int review_garmero_star = 2131559059;
			public const int review_garmero_stars = 2131559060;
			public const int score_seek_bar = 2131559061;
			public const int sdrp_dialog = 2131559062;
			public const int sdrp_done_button = 2131559063;
			public const int sdrp_duration = 2131559064;
			public const int sdrp_header_view = 2131559065;
			public const int sdrp_header_view_end = 2131559066;
			public const int sdrp_number_pad = 2131559067;
			public const int sdrp_selected_date = 2131559068;
			public const int sdrp_selected_date_end = 2131559069;
			public const int sdrp_view_animator = 2131559070;
			public const int sdrp_view_animator_end = 2131559071;
			public const int sdrp_year_label_text_view = 2131559072;
			public const int segunda_via_activity = 2131559073;
			public const int select_dialog_item_material = 2131559074;
			public const int select_dialog_multichoice_material = 2131559075;
			public const int select_dialog_singlechoice_material = 2131559076;
			public const int selfie_tips_layout = 2131559077;
			/// <summary>
			/// simple_camerax_fragment holds 2131559079 and the next line's simple_camera_layout
			/// holds 2131559078, so this pair is listed in reverse numeric order. slider_dot then
			/// continues at 2131559080.
			/// </summary>
			public const int simple_camerax_fragment = 2131559079;
			public const int simple_camera_layout = 2131559078;
			public const int slider_dot = 2131559080;
			public const int spinner_item = 2131559081;
			public const int spinner_item_big = 2131559082;
			public const int spinner_item_v3 = 2131559083;
			public const int step_view = 2131559084;
			public const int step_view_item = 2131559085;
			public const int subscription_detail_activity = 2131559086;
			public const int subscription_fragment = 2131559087;
			public const int subscription_invoice_config_activity = 2131559088;
			public const int support_simple_spinner_dropdown_item = 2131559089;
			public const int sys_admin_actions_fragment = 2131559090;
			public const int test = 2131559091;
			public const int test_action_chip = 2131559092;
			public const int test_chip_zero_corner_radius = 2131559093;
			public const int test_design_checkbox = 2131559094;
			public const int test_design_radiobutton = 2131559095;
			public const int test_reflow_chipgroup = 2131559096;
			public const int test_toolbar = 2131559097;
			public const int test_toolbar_custom_background = 2131559098;
			public const int test_toolbar_elevation = 2131559099;
			public const int test_toolbar_surface = 2131559100;
			/// <summary>
			/// text_view_without_line_height holds 2131559105, the highest of the five text_view_
			/// entries, even though it is listed first. The four text_view_with_ entries below it
			/// hold 2131559101 to 2131559104 in listing order, and token_app_about_fragment resumes
			/// at 2131559106.
			/// </summary>
			public const int text_view_without_line_height = 2131559105;
			public const int text_view_with_line_height_from_appearance = 2131559101;
			public const int text_view_with_line_height_from_layout = 2131559102;
			public const int text_view_with_line_height_from_style = 2131559103;
			public const int text_view_with_theme_line_height = 2131559104;
			public const int token_app_about_fragment = 2131559106;
			public const int token_app_code_activity = 2131559107;
			public const int token_app_code_fragment = 2131559108;
			public const int token_app_menu_item_layout = 2131559109;
			public const int token_configuration_fragment = 2131559110;
			public const int transfer_detail_activity = 2131559111;
			public const int transfer_dialog_request = 2131559112;
			public const int transfer_fragment = 2131559113;
			public const int transfer_list_item = 2131559114;
			public const int transfer_request_activity = 2131559115;
			public const int transfer_request_summary_activity = 2131559116;
			public const int video_document_manual_record_dialog_layout = 2131559117;
			public const int web_view_activity = 2131559118;
			public const int wizard_activity = 2131559119;
			public const int wizard_anticipation_view = 2131559120;
			public const int wizard_invoice_activity = 2131559121;
			public const int wizard_notifications_activity = 2131559122;
			public const int wizard_summary = 2131559123;
			public const int zxingscanneractivitylayout = 2131559124;
			/// <summary>
			/// Highest value in the class, 2131559125. The span from the lowest entry is 2131559125
			/// − 2131558400 + 1 = 726 values, and the class lists 726 constants, the same count. A
			/// layout added to the app must take its number from the packaged resource table, not
			/// from the numeric pattern here.
			/// </summary>
			public const int zxingscannerfragmentlayout = 2131559125;
		}
	}
}
#pragma warning restore 1591
