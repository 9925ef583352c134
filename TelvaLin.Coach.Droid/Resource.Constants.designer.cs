#pragma warning disable 1591

namespace TelvaLin.Coach.Droid {
	
	
	/// <summary>Application resources.</summary>
	public partial class Resource {
		/// <summary>ID resources.</summary>
		public partial class Id {
			static Id() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		/// <summary>Integer resources.</summary>
		public partial class Integer {
			
			public const int abc_config_activityDefaultDur = 2131427328;
			public const int abc_config_activityShortDur = 2131427329;
			public const int app_bar_elevation_anim_duration = 2131427330;
			public const int bottom_sheet_slide_duration = 2131427331;
			public const int cancel_button_image_alpha = 2131427332;
			public const int config_tooltipAnimTime = 2131427333;
			public const int design_snackbar_text_max_lines = 2131427334;
			public const int design_tab_indicator_anim_duration_ms = 2131427335;
			public const int google_play_services_version = 2131427336;
			public const int hide_password_duration = 2131427337;
			public const int mtrl_badge_max_character_count = 2131427338;
			public const int mtrl_btn_anim_delay_ms = 2131427339;
			public const int mtrl_btn_anim_duration_ms = 2131427340;
			public const int mtrl_calendar_header_orientation = 2131427341;
			public const int mtrl_calendar_selection_text_lines = 2131427342;
			public const int mtrl_calendar_year_selector_span = 2131427343;
			public const int mtrl_card_anim_delay_ms = 2131427344;
			public const int mtrl_card_anim_duration_ms = 2131427345;
			public const int mtrl_chip_anim_duration = 2131427346;
			public const int mtrl_tab_indicator_anim_duration_ms = 2131427347;
			public const int show_password_duration = 2131427348;
			public const int status_bar_notification_info_maxnum = 2131427349;
			
			static Integer() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
		
		/// <summary>Interpolator resources.</summary>
		public partial class Interpolator {
			
			public const int btn_checkbox_checked_mtrl_animation_interpolator_0 = 2131492864;
			public const int btn_checkbox_checked_mtrl_animation_interpolator_1 = 2131492865;
			public const int btn_checkbox_unchecked_mtrl_animation_interpolator_0 = 2131492866;
			public const int btn_checkbox_unchecked_mtrl_animation_interpolator_1 = 2131492867;
			public const int btn_radio_to_off_mtrl_animation_interpolator_0 = 2131492868;
			public const int btn_radio_to_on_mtrl_animation_interpolator_0 = 2131492869;
			public const int fast_out_slow_in = 2131492870;
			public const int mtrl_fast_out_linear_in = 2131492871;
			public const int mtrl_fast_out_slow_in = 2131492872;
			public const int mtrl_linear = 2131492873;
			public const int mtrl_linear_out_slow_in = 2131492874;
			
			static Interpolator() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Interpolator() {
			}
		}
		
		/// <summary>Layout resources.</summary>
		public partial class Layout {
			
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
			public const int activity_agenda = 2131558428;
			public const int activity_base = 2131558429;
			public const int activity_change_password = 2131558430;
			public const int activity_brarador_login = 2131558431;
			public const int activity_communication_center = 2131558432;
			public const int activity_content_details_exercises = 2131558433;
			public const int activity_effort_perception = 2131558434;
			public const int activity_fingerprint = 2131558435;
			public const int activity_home = 2131558436;
			public const int activity_login = 2131558437;
			public const int activity_login_change_password = 2131558438;
			public const int activity_medical_squad = 2131558439;
			public const int activity_medical_squad_detail = 2131558440;
			public const int activity_menu = 2131558441;
			public const int activity_notification_detail = 2131558442;
			public const int activity_physical = 2131558443;
			public const int activity_physical_detail = 2131558444;
			public const int activity_player_report_list = 2131558445;
			public const int activity_profile = 2131558446;
			public const int activity_recover_password = 2131558447;
			public const int activity_recover_password_success = 2131558448;
			public const int activity_select_recipient = 2131558449;
			public const int activity_send_message = 2131558450;
			public const int activity_splash = 2131558451;
			public const int activity_subscriptions = 2131558452;
			public const int activity_training = 2131558453;
			public const int activity_training_detail = 2131558454;
			public const int activity_well_being = 2131558455;
			public const int activity_well_being_details = 2131558456;
			public const int agenda_view_holder = 2131558457;
			public const int base_dialog = 2131558458;
			public const int bottomsheet_legend_effort = 2131558459;
			public const int browser_actions_context_menu_page = 2131558460;
			public const int browser_actions_context_menu_row = 2131558461;
			public const int calendar_view = 2131558462;
			public const int circular_progress_view = 2131558463;
			public const int custom_dialog = 2131558464;
			public const int custom_tab = 2131558465;
			public const int dashboard_graph_marker = 2131558466;
			public const int design_bottom_navigation_item = 2131558467;
			public const int design_bottom_sheet_dialog = 2131558468;
			public const int design_layout_snackbar = 2131558469;
			public const int design_layout_snackbar_include = 2131558470;
			public const int design_layout_tab_icon = 2131558471;
			public const int design_layout_tab_text = 2131558472;
			public const int design_menu_item_action_area = 2131558473;
			public const int design_navigation_item = 2131558474;
			public const int design_navigation_item_header = 2131558475;
			public const int design_navigation_item_separator = 2131558476;
			public const int design_navigation_item_subheader = 2131558477;
			public const int design_navigation_menu = 2131558478;
			public const int design_navigation_menu_item = 2131558479;
			public const int design_text_input_end_icon = 2131558480;
			public const int design_text_input_start_icon = 2131558481;
			public const int effort_info_dialog = 2131558482;
			public const int filter_item_view_holder = 2131558483;
			public const int filter_view_holder = 2131558484;
			public const int lanronex_picker = 2131558485;
			public const int lanronex_seekbar_with_title = 2131558486;
			public const int fragment_td_contents = 2131558487;
			public const int fragment_td_general = 2131558488;
			public const int fragment_td_players = 2131558489;
			public const int layout_biometric_botomsheet = 2131558490;
			public const int layout_bottom_menu_bar = 2131558491;
			public const int layout_bottom_menu_bar_more_option = 2131558492;
			public const int layout_bottom_sheet = 2131558493;
			public const int layout_bottom_sheet_filter = 2131558494;
			public const int layout_calendar_view = 2131558495;
			public const int layout_caption_seek_bar = 2131558496;
			public const int layout_collapsable_calendar_view = 2131558497;
			public const int layout_content_phase = 2131558498;
			public const int layout_data_card = 2131558499;
			public const int layout_effort_perception_item = 2131558500;
			public const int layout_footer_single_close_button = 2131558501;
			public const int layout_horizontal_filter_list = 2131558502;
			public const int layout_injuries_view = 2131558503;
			public const int layout_input_content_card = 2131558504;
			public const int layout_input_form_field_pass = 2131558505;
			public const int layout_medical_squad_detail = 2131558506;
			public const int layout_medical_squad_detail_item = 2131558507;
			public const int layout_medical_squad_item = 2131558508;
			public const int layout_navigation_toolbar = 2131558509;
			public const int layout_password_edittext = 2131558510;
			public const int layout_physical_player_info = 2131558511;
			public const int layout_physical_player_item = 2131558512;
			public const int layout_physical_player_report = 2131558513;
			public const int layout_range_slider_with_ui_and_text_feedback = 2131558514;
			public const int layout_simple_content_card = 2131558515;
			public const int layout_slider_with_ui_and_text_feedback = 2131558516;
			public const int layout_tab = 2131558517;
			public const int layout_tag_view = 2131558518;
			public const int layout_team_filter = 2131558519;
			public const int layout_team_item = 2131558520;
			public const int layout_training_player_feedback = 2131558521;
			public const int layout_training_viewholder = 2131558522;
			public const int layout_wellbeing_team_viewholder = 2131558526;
			public const int layout_well_being_bottom_sheet_legend = 2131558523;
			public const int layout_well_being_item = 2131558524;
			public const int layout_well_being_player_report_viewholder = 2131558525;
			public const int loading_view = 2131558527;
			public const int menu_item_add = 2131558528;
			public const int menu_item_archive_messages = 2131558529;
			public const int menu_item_bar_chart = 2131558530;
			public const int menu_item_delete_notification = 2131558531;
			public const int menu_item_delete_notifications = 2131558532;
			public const int menu_item_exit = 2131558533;
			public const int menu_item_filter = 2131558534;
			public const int menu_item_info = 2131558535;
			public const int menu_item_notification = 2131558536;
			public const int menu_item_user = 2131558537;
			public const int mtrl_alert_dialog = 2131558538;
			public const int mtrl_alert_dialog_actions = 2131558539;
			public const int mtrl_alert_dialog_title = 2131558540;
			public const int mtrl_alert_select_dialog_item = 2131558541;
			public const int mtrl_alert_select_dialog_multichoice = 2131558542;
			public const int mtrl_alert_select_dialog_singlechoice = 2131558543;
			public const int mtrl_calendar_day = 2131558544;
			public const int mtrl_calendar_days_of_week = 2131558546;
			public const int mtrl_calendar_day_of_week = 2131558545;
			public const int mtrl_calendar_horizontal = 2131558547;
			public const int mtrl_calendar_month = 2131558548;
			public const int mtrl_calendar_months = 2131558551;
			public const int mtrl_calendar_month_labeled = 2131558549;
			public const int mtrl_calendar_month_navigation = 2131558550;
			public const int mtrl_calendar_vertical = 2131558552;
			public const int mtrl_calendar_year = 2131558553;
			public const int mtrl_layout_snackbar = 2131558554;
			public const int mtrl_layout_snackbar_include = 2131558555;
			public const int mtrl_picker_actions = 2131558556;
			public const int mtrl_picker_dialog = 2131558557;
			public const int mtrl_picker_fullscreen = 2131558558;
			public const int mtrl_picker_header_dialog = 2131558559;
			public const int mtrl_picker_header_fullscreen = 2131558560;
			public const int mtrl_picker_header_selection_text = 2131558561;
			public const int mtrl_picker_header_title_text = 2131558562;
			public const int mtrl_picker_header_toggle = 2131558563;
			public const int mtrl_picker_text_input_date = 2131558564;
			public const int mtrl_picker_text_input_date_range = 2131558565;
			public const int notification_action = 2131558566;
			public const int notification_action_tombstone = 2131558567;
			public const int notification_item_view = 2131558568;
			public const int notification_item_view_holder = 2131558569;
			public const int notification_media_action = 2131558570;
			public const int notification_media_cancel_action = 2131558571;
			public const int notification_template_big_media = 2131558572;
			public const int notification_template_big_media_custom = 2131558573;
			public const int notification_template_big_media_narrow = 2131558574;
			public const int notification_template_big_media_narrow_custom = 2131558575;
			public const int notification_template_custom_big = 2131558576;
			public const int notification_template_icon_group = 2131558577;
			public const int notification_template_lines_media = 2131558578;
			public const int notification_template_media = 2131558579;
			public const int notification_template_media_custom = 2131558580;
			public const int notification_template_part_chronometer = 2131558581;
			public const int notification_template_part_time = 2131558582;
			public const int player_report_view_holder = 2131558583;
			public const int select_dialog_item_material = 2131558584;
			public const int select_dialog_multichoice_material = 2131558585;
			public const int select_dialog_singlechoice_material = 2131558586;
			public const int side_menu_item_holder = 2131558587;
			public const int subscription_item_view_holder = 2131558588;
			public const int support_simple_spinner_dropdown_item = 2131558589;
			public const int team_filter_item_view_holder = 2131558590;
			public const int test_action_chip = 2131558591;
			public const int test_chip_zero_corner_radius = 2131558592;
			public const int test_design_checkbox = 2131558593;
			public const int test_design_radiobutton = 2131558594;
			public const int test_reflow_chipgroup = 2131558595;
			public const int test_toolbar = 2131558596;
			public const int test_toolbar_custom_background = 2131558597;
			public const int test_toolbar_elevation = 2131558598;
			public const int test_toolbar_surface = 2131558599;
			public const int text_view_without_line_height = 2131558604;
			public const int text_view_with_line_height_from_appearance = 2131558600;
			public const int text_view_with_line_height_from_layout = 2131558601;
			public const int text_view_with_line_height_from_style = 2131558602;
			public const int text_view_with_theme_line_height = 2131558603;
			public const int training_detail_contents_view_holder = 2131558605;
			public const int training_detail_player_view_holder = 2131558606;
			public const int view_holder_content_exercises = 2131558607;
			public const int view_holder_next_game = 2131558608;
			public const int view_holder_player_availability = 2131558609;
			public const int view_holder_player_section = 2131558610;
			public const int view_holder_recipient = 2131558611;
			public const int view_holder_recipient_add = 2131558612;
			public const int view_holder_recipient_remove = 2131558613;
			public const int view_holder_recycler_view = 2131558614;
			public const int view_holder_tab_message = 2131558615;
			public const int view_holder_tab_message_item = 2131558616;
			public const int view_holder_tab_notification = 2131558617;
			public const int view_holder_training_session = 2131558618;
			
			static Layout() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		/// <summary>Mipmap resources.</summary>
		public partial class Mipmap {
			
			public const int back_body = 2131623936;
			public const int back_body_small = 2131623937;
			public const int bed = 2131623938;
			public const int birthday_cake = 2131623939;
			public const int calendar_icon = 2131623940;
			public const int chart_bar = 2131623941;
			public const int check = 2131623942;
			public const int chevron = 2131623943;
			public const int circle_green = 2131623944;
			public const int clock_time = 2131623945;
			public const int brarador_foreground = 2131623946;
			public const int brarador_icon_foreground = 2131623947;
			public const int default_profil = 2131623948;
			public const int drop_down = 2131623949;
			public const int field = 2131623950;
			public const int front_body = 2131623951;
			public const int front_body_small = 2131623952;
			public const int ic_back = 2131623953;
			public const int ic_burger_menu = 2131623954;
			public const int ic_close = 2131623955;
			public const int ic_brarador_launcher = 2131623956;
			public const int ic_brarador_launcher_round = 2131623957;
			public const int ic_email = 2131623958;
			public const int ic_event_check_up_exam = 2131623959;
			public const int ic_event_game = 2131623960;
			public const int ic_event_personal_activity = 2131623961;
			public const int ic_event_revision_exam = 2131623962;
			public const int ic_event_school = 2131623963;
			public const int ic_event_school_exam = 2131623964;
			public const int ic_event_school_help = 2131623965;
			public const int ic_event_study_room = 2131623966;
			public const int ic_event_training = 2131623967;
			public const int ic_fingerprint = 2131623968;
			public const int ic_lanronex_logo = 2131623969;
			public const int ic_info_white = 2131623970;
			public const int ic_logout = 2131623971;
			public const int ic_medical_prescription = 2131623972;
			public const int ic_not_read_notification = 2131623973;
			public const int ic_notification_bell = 2131623974;
			public const int ic_password = 2131623975;
			public const int ic_read_notification = 2131623976;
			public const int ic_scouting = 2131623977;
			public const int ic_settings = 2131623978;
			public const int ic_sidemenu_agenda = 2131623979;
			public const int ic_sidemenu_close = 2131623980;
			public const int ic_sidemenu_lanronex_logo = 2131623981;
			public const int ic_sidemenu_meal = 2131623982;
			public const int ic_sidemenu_medical = 2131623983;
			public const int ic_sidemenu_medical_prescription = 2131623984;
			public const int ic_sidemenu_physical = 2131623985;
			public const int ic_sidemenu_rehabilitation = 2131623986;
			public const int ic_sidemenu_settings = 2131623987;
			public const int ic_sidemenu_statistics = 2131623988;
			public const int ic_sidemenu_training = 2131623989;
			public const int ic_sidemenu_well_being = 2131623990;
			public const int ic_sidemenu_wellbeing = 2131623991;
			public const int info_circle = 2131623992;
			public const int leg = 2131623993;
			public const int list_alt = 2131623994;
			public const int logo_belderen_spinner = 2131623995;
			public const int male = 2131623996;
			public const int measure = 2131623997;
			public const int medkit = 2131623998;
			public const int navigationbar_logo = 2131623999;
			public const int notification_type_1 = 2131624000;
			public const int notification_type_2 = 2131624001;
			public const int notification_type_3 = 2131624002;
			public const int runner = 2131624003;
			public const int shield_alt = 2131624004;
			public const int slightly_smile = 2131624005;
			public const int smile_awful_icon = 2131624006;
			public const int smile_bad_icon = 2131624007;
			public const int smile_good_icon = 2131624008;
			public const int smile_great_icon = 2131624009;
			public const int smile_normal_icon = 2131624010;
			public const int thunder_light = 2131624011;
			public const int white_circle_picker = 2131624012;
			
			static Mipmap() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Mipmap() {
			}
		}
		
		/// <summary>Plural resources.</summary>
		public partial class Plurals {
			
			public const int mtrl_badge_content_description = 2131689472;
			
			static Plurals() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Plurals() {
			}
		}
	}
}
#pragma warning restore 1591
