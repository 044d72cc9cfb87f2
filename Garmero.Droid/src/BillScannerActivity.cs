/*
 * Runs the screen for paying a bank slip. The user gets a slip code by scanning, pasting or typing
 * it, then the screen loads its payment simulation, shows the details and collects the schedule
 * date, discount and third-party contact before submitting. The static Start method checks a scan
 * result, fetches the model and opens this activity with it in the bundle, and OnCreate reads it
 * back from the Intent. Without a model, the typing handler masks the code and fetches the model
 * once the code is complete. All edits write into one shared model, which FillBillInfo draws and
 * ProceedDialog validates, confirms and posts.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using AndroidX.AppCompat.Widget;
using Xamarin.Essentials;

namespace Garmero.Droid
{
	[Activity(Label = "", Theme = "@style/MyTheme.NoWindowTranslucentStatus", ScreenOrientation = Android.Content.PM.ScreenOrientation.Unspecified, WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
	public partial class BillScannerActivity : BaseCompatActivity
	{
		protected override int LayoutResource => Resource.Layout.BillScannerActivity;

		private TextView valueText;
		private TextView bankNameText;
		private TextView dueDateText;
		private TextView errorText;
		private TextView blockOne;
		private TextView blockTwo;
		private TextView blockTree;
		private TextView blockFour;
		private TextView blockFive;
		private TextView totalValueText;
		private TextView helpTextView;
		private TextView paymentFeeText;
		private TextView suggestedPasteCode;
		private TextView companyNameText;
		private TextView estimatedDaysReasonText;
		private DateTextView schedulingDateTextView;
		private DateTextView dueDateTextView;
		private EditText discountText;
		private EditText valueEditText;
		private EditText identificationFieldText;
		private EditText descriptionText;
		private EditText thirdPartyNameText;
		private EditText thirdPartyEmailText;
		private EditText thirdPartyPhoneText;
		private EditText thirdPartyMessageText;
		/// <summary>
		/// Shared state for every handler. It is null until a slip is loaded from the Intent or
		/// from a code lookup, and most handlers return early while it is null.
		/// </summary>
		private BillSimulationModel mBillSimulationModel;
		/// <summary>
		/// Holds the model FillBillInfo last drew. ShowTooltipPasteCode compares it by reference
		/// with mBillSimulationModel so a bill is drawn only once per model.
		/// </summary>
		private BillSimulationModel filledBillModel;
		private Button proceedButton;
		private LinearLayout layoutBoletoInfo;
		private LinearLayout layoutBoletoValue;
		private LinearLayout layoutBoletoTotalValue;
		private LinearLayout blockLayout;
		private LinearLayout identificationFieldWriteLayout;
		private LinearLayout suggestedPasteLayout;
		private LinearLayout responsibleInfoView;
		private SwitchCompat switchThird;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetToolbarTitle(Resource.String.payments_Pay);
			OverridePendingTransition(Resource.Animation.fadein, Resource.Animation.fadein);

			identificationFieldText = FindViewById<EditText>(Resource.Id.bpcEt_LinhaDigitavel);
			identificationFieldText.TextChanged += LinhaDigitavelText_TextChanged;

			identificationFieldWriteLayout = FindViewById<LinearLayout>(Resource.Id.bpcLl_Linha_Digitavel);
			layoutBoletoInfo = FindViewById<LinearLayout>(Resource.Id.bpc_ll_boleto_info);
			valueText = FindViewById<TextView>(Resource.Id.bpcTv_Value);
			bankNameText = FindViewById<TextView>(Resource.Id.bpcTv_BankName);
			dueDateText = FindViewById<TextView>(Resource.Id.bpcTv_DueDate);
			discountText = FindViewById<EditText>(Resource.Id.bpcEt_Discount);
			schedulingDateTextView = FindViewById<DateTextView>(Resource.Id.bpcEt_SchedulingDate);
			dueDateTextView = FindViewById<DateTextView>(Resource.Id.bpcEt_DueDate);
			helpTextView = FindViewById<TextView>(Resource.Id.bpcTv_Help);
			proceedButton = FindViewById<Button>(Resource.Id.bpcBt_Proceed);
			errorText = FindViewById<TextView>(Resource.Id.bpcTv_Error);
			blockLayout = FindViewById<LinearLayout>(Resource.Id.bpcLl_Linha_Digitavel_Block);
			blockOne = FindViewById<TextView>(Resource.Id.bpcTv_Block_One);
			blockTwo = FindViewById<TextView>(Resource.Id.bpcTv_Block_Two);
			blockTree = FindViewById<TextView>(Resource.Id.bpcTv_Block_Tree);
			blockFour = FindViewById<TextView>(Resource.Id.bpcTv_Block_Four);
			blockFive = FindViewById<TextView>(Resource.Id.bpcTv_Block_Five);
			totalValueText = FindViewById<TextView>(Resource.Id.bpcTv_Total_Value);
			valueEditText = FindViewById<EditText>(Resource.Id.bpcEt_Value);
			layoutBoletoValue = FindViewById<LinearLayout>(Resource.Id.bpc_ll_boleto_value);
			layoutBoletoTotalValue = FindViewById<LinearLayout>(Resource.Id.bpc_ll_boleto_total_value);
			paymentFeeText = FindViewById<TextView>(Resource.Id.bpcTv_PaymentFee);
			descriptionText = FindViewById<EditText>(Resource.Id.bpcEt_Description);
			suggestedPasteLayout = FindViewById<LinearLayout>(Resource.Id.bpc_ll_suggested_paste);
			suggestedPasteCode = FindViewById<TextView>(Resource.Id.bpcTv_SuggestedPaste);
			companyNameText = FindViewById<TextView>(Resource.Id.bpcTv_CompanyName);
			estimatedDaysReasonText = FindViewById<TextView>(Resource.Id.bpcTv_EstimatedDaysReason);
			switchThird = FindViewById<SwitchCompat>(Resource.Id.bpcSc_IsProvider);
			responsibleInfoView = FindViewById<LinearLayout>(Resource.Id.bpcLl_ThirdPartyInfo);
			thirdPartyNameText = FindViewById<EditText>(Resource.Id.bpcEt_ThirdPartyName);
			thirdPartyEmailText = FindViewById<EditText>(Resource.Id.bpcEt_ThirdPartyEmail);
			thirdPartyPhoneText = FindViewById<EditText>(Resource.Id.bpcEt_ThirdPartyPhone);
			thirdPartyMessageText = FindViewById<EditText>(Resource.Id.bpcEt_ThirdPartyMessage);

			var pasteButton = FindViewById<ImageView>(Resource.Id.bpcIv_PasteButton);
			pasteButton.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.garmero_copy_input_paste, ColorString.BLACK_54));
			// The clipboard is read when the button is clicked, not here, so the paste uses
			// whatever is on the clipboard at that moment.
			var clipboard = (Android.Content.ClipboardManager)base.GetSystemService(ClipboardService);

			pasteButton.Click += (sender, e) =>
			{
				// Setting the text raises LinhaDigitavelText_TextChanged, which masks and
				// validates the code and may start the lookup.
				identificationFieldText.Text = clipboard.Text;
				identificationFieldText.SetSelection(identificationFieldText.Text.Length);
			};

			descriptionText.TextChanged += OnTextChanged;
			discountText.TextChanged += DiscountText_TextChanged;
			schedulingDateTextView.OnDateSelected += DateTextView_OnDateSelected;
			dueDateTextView.OnDateSelected += DateTextView_OnDateSelected;
			// ProceedDialog returns early when ValidateFields fails, so the confirmation dialog
			// only opens for valid input.
			proceedButton.SetOnClickListener(ProceedDialog);

			helpTextView.SetOnClickListener(() => WebViewHelper.OpenHelpCenterPaymentAndTransfer(this));
			valueEditText.TextChanged += ValueEditText_TextChanged;
			thirdPartyNameText.TextChanged += OnTextChanged;
			thirdPartyPhoneText.TextChanged += OnTextChanged;
			thirdPartyEmailText.TextChanged += OnTextChanged;
			thirdPartyMessageText.TextChanged += OnTextChanged;

			// Non-null when the activity was opened by Start with a fetched model. Otherwise the
			// user must supply a code here.
			mBillSimulationModel = IntentUtils.GetModel<BillSimulationModel>(Intent);

			// Tapping the read-only code blocks reopens the editable field only while no model is
			// loaded. Once a slip is loaded, the tap does nothing.
			blockLayout.Click += (sender, e) =>
			{
				if (mBillSimulationModel == null)
				{
					ViewVisibilityUtils.SetVisible(identificationFieldWriteLayout);
					ViewVisibilityUtils.SetVisible(blockLayout, false);
					Keyboard.Show(View);
					identificationFieldText.RequestFocus();
					identificationFieldText.SetSelection(identificationFieldText.Text.Length);
				}
			};

			// Toggles the third-party panel and flag. The event is ignored with no model, which is
			// why ValidateFields copies the switch state into the model again.
			switchThird.CheckedChange += (object sender, CompoundButton.CheckedChangeEventArgs e) =>
			{
				if (mBillSimulationModel == null)
					return;

				ViewVisibilityUtils.SetVisible(responsibleInfoView, e.IsChecked);
				mBillSimulationModel.NotifyThirdPartyOnConfirmation = e.IsChecked;
			};
		}

		private void FillBillInfo()
		{
			// Recorded first so OnResume can tell this model has already been drawn.
			filledBillModel = mBillSimulationModel;
			ViewVisibilityUtils.SetVisible(suggestedPasteLayout, false);
			ViewVisibilityUtils.SetVisible(layoutBoletoInfo);
			ViewVisibilityUtils.SetVisible(identificationFieldWriteLayout, false);
			ViewVisibilityUtils.SetVisible(blockLayout);

			// Must run before the dates below are shown: it rewrites DueDate and
			// MinimumScheduleDate into display strings and seeds ScheduleDate with the minimum
			// date.
			FormatIdentificationField();
			valueText.Text = ValueFormat.FormatWithCurrencySymbol(mBillSimulationModel.BankSlipInfo.Value, false);
			totalValueText.Text = ValueFormat.FormatWithCurrencySymbol(mBillSimulationModel.BankSlipInfo.Value, false);
			dueDateText.Text = mBillSimulationModel.BankSlipInfo.DueDate;
			schedulingDateTextView.Text = mBillSimulationModel.MinimumScheduleDate;

			if (string.IsNullOrEmpty(mBillSimulationModel.BankSlipInfo.Bank))
			{
				bankNameText.SetText(Resource.String.text_bank_not_specified);
			}
			else
			{
				bankNameText.Text = BankService.GetBankNameById(mBillSimulationModel.BankSlipInfo.Bank);
			}

			if (mBillSimulationModel.Fee > 0)
			{
				paymentFeeText.Text = ValueFormat.FormatWithCurrencySymbol(mBillSimulationModel.Fee, false);
			}
			else
			{
				ViewVisibilityUtils.SetParentVisible(paymentFeeText, false);
			}

			// The stored code is split into five display blocks by the Block1 to Block5 helpers.
			// The fifth is hidden later for utility bills.
			blockOne.Text = StringUtils.Block1(mBillSimulationModel.BankSlipInfo.IdentificationField);
			blockTwo.Text = StringUtils.Block2(mBillSimulationModel.BankSlipInfo.IdentificationField);
			blockTree.Text = StringUtils.Block3(mBillSimulationModel.BankSlipInfo.IdentificationField);
			blockFour.Text = StringUtils.Block4(mBillSimulationModel.BankSlipInfo.IdentificationField);
			blockFive.Text = StringUtils.Block5(mBillSimulationModel.BankSlipInfo.IdentificationField);

			if (mBillSimulationModel.MinimumScheduleDateReasons != null && mBillSimulationModel.MinimumScheduleDateReasons.Count > 0)
			{
				// Reasons become a bullet list, one per line. For example, a list with A and B
				// gives "• A", a line break, then "• B".
				estimatedDaysReasonText.Text = "• " + string.Join("\n• ", mBillSimulationModel.MinimumScheduleDateReasons);
				ViewVisibilityUtils.SetParentVisible(estimatedDaysReasonText);
			}
			else
			{
				ViewVisibilityUtils.SetParentVisible(estimatedDaysReasonText, false);
			}

			// Convert.ToInt32 on a decimal rounds to the nearest integer, with ties to even. A
			// slip value of 0.40 or 0.50 gives 0 and takes this open-value branch, while 0.51
			// gives 1. In this branch the user types the amount into valueEditText and the
			// discount field is hidden.
			if (Convert.ToInt32(mBillSimulationModel.BankSlipInfo.Value) == 0)
			{
				Keyboard.Show(View);
				ViewVisibilityUtils.SetVisible(layoutBoletoValue, false);
				ViewVisibilityUtils.SetVisible(layoutBoletoTotalValue, false);
				ViewVisibilityUtils.SetParentVisible(discountText, false);
				ViewVisibilityUtils.SetParentVisible(valueEditText);
				valueEditText.RequestFocus();
				valueEditText.SetSelection(valueEditText.Text.Length);
			}
			else
			{
				ViewVisibilityUtils.SetVisible(layoutBoletoValue);
				ViewVisibilityUtils.SetVisible(layoutBoletoTotalValue);
				ViewVisibilityUtils.SetParentVisible(valueEditText, false);

				// Utility bills hide the discount and the fifth block. The due-date picker appears
				// only when the slip has no due date, because ValidateFields rejects a null
				// DueDate.
				if (StringUtils.IsUtilityBill(mBillSimulationModel.BankSlipInfo.IdentificationField))
				{
					ViewVisibilityUtils.SetParentVisible(discountText, false);
					ViewVisibilityUtils.SetParentVisible(blockFive, false);

					if (mBillSimulationModel.BankSlipInfo.CompanyName != null)
					{
						companyNameText.Text = mBillSimulationModel.BankSlipInfo.CompanyName;
						ViewVisibilityUtils.SetParentVisible(companyNameText);
					}
					else
					{
						ViewVisibilityUtils.SetParentVisible(companyNameText, false);
					}

					if (mBillSimulationModel.BankSlipInfo.DueDate == null)
					{
						ViewVisibilityUtils.SetParentVisible(dueDateText, false);
						ViewVisibilityUtils.SetVisible(dueDateTextView);
					}
					else
					{
						ViewVisibilityUtils.SetParentVisible(dueDateText);
						ViewVisibilityUtils.SetVisible(dueDateTextView, false);
					}
				}
				else
				{
					ViewVisibilityUtils.SetParentVisible(discountText);
					ViewVisibilityUtils.SetParentVisible(blockFive);
					ViewVisibilityUtils.SetParentVisible(companyNameText, false);
					// Non-utility slips always carry their due date as text here, so the picker
					// stays hidden.
					ViewVisibilityUtils.SetVisible(dueDateTextView, false);
				}

				Keyboard.Hide(View);
			}

			// MinimumScheduleDate is already in display format at this point, having been
			// rewritten by FormatIdentificationField, and it bounds the scheduling picker.
			var minimumDate = DateFormat.GetDateFromString(mBillSimulationModel.MinimumScheduleDate);
			schedulingDateTextView.SetMinDate(minimumDate);

			if (mBillSimulationModel.MinimumDaysToSchedule > 0)
			{
				ViewVisibilityUtils.SetVisible(helpTextView);
				// The plural label is used for more than one day. For example, 1 gives "1 dia" and
				// 3 gives "3 dias".
				string label = mBillSimulationModel.MinimumDaysToSchedule > 1 ? "dias" : "dia";
				helpTextView.Text = AndroidString.Get(Resource.String.text_data_com_antecedencia, $"{mBillSimulationModel.MinimumDaysToSchedule} {label}");
			}
			else
			{
				ViewVisibilityUtils.SetVisible(helpTextView, false);
			}
		}

		private void ProceedDialog()
		{
			if (!ValidateFields())
			{
				return;
			}

			// The amount shown is the slip value minus the parsed discount text. For example,
			// 150.00 minus 10 gives 140.00, the same figure ValidateFields checked.
			decimal payValue = mBillSimulationModel.BankSlipInfo.Value - DecimalUtils.ToDecimal(discountText.Text);

			string message = "";
			// The message is built with HTML bold and line-break tags, showing the amount and then
			// the schedule date.
			message += GetString(Resource.String.dialog_message_value) + ": <b>" + ValueFormat.FormatWithCurrencySymbol(payValue, false) + "</b><br>";
			message += GetString(Resource.String.dialog_message__scheduling_date) + ": <b>" + mBillSimulationModel.ScheduleDate + "</b><br>";

			var materialDialog = MaterialDialogManager.Create(this, GetString(Resource.String.dialog_message_payable_bank_slip), message);
			// Only the confirm button has an action. It runs Proceed, which posts the shared model
			// as it stands after validation.
			materialDialog.SetPositiveButton(GetString(Resource.String.dialog_button_confirm), async (a, b) => await Proceed());
			materialDialog.SetNegativeButton(GetString(Resource.String.dialog_button_cancel));
		}

		/// <summary>
		/// Schedules the payment; when the server asks for it, the critical action is authorized
		/// before the bill detail opens. This screen then closes, whatever the result.
		/// </summary>
		private async Task Proceed()
		{
			// A full-screen loading overlay covers both the post and any authorization step.
			var progressDialog = FullScreenCrossLoading.Create(this, "Agendando pagamento");
			var response = await ApiBillActions.Post(mBillSimulationModel);

			if (response.GetResponse(out BillModel billModel))
			{
				// The manager is given the overlay's SetMessage so it can update the loading text
				// while it authorizes the critical action.
				var billCriticalActionSingleAuthorizationManager = new Views.Bill.Managers.BillCriticalActionSingleAuthorizationManager(this, billModel, progressDialog.SetMessage);
				await billCriticalActionSingleAuthorizationManager.Authorize(billModel.CriticalAction);
				CloseActivity<BillScannerActivity>();
			}
			else
			{
				// On failure the response is shown in a snackbar and the activity stays open, so
				// the user can try again.
				Components.SnackBar.GarmeroSnackbar.Show(this, response);
			}

			// The overlay is dismissed on both paths, after the close call on success.
			progressDialog.Dismiss();
		}

		private bool ValidateFields()
		{
			// The switch is re-read because its change handler ignores events while no model is
			// loaded.
			mBillSimulationModel.NotifyThirdPartyOnConfirmation = switchThird.Checked;

			// The checks run in order: a positive amount, then a due date, then the third-party
			// contact. For example, a value of 100 with a discount of 100 gives 0 and stops at the
			// first check.
			var payValue = mBillSimulationModel.BankSlipInfo.Value - DecimalUtils.ToDecimal(discountText.Text);

			if (payValue <= 0)
			{
				CustomToast.Create(Resource.String.error_value_can_not_be_zero, ToastLength.Long);
				return false;
			}

			if (mBillSimulationModel.BankSlipInfo.DueDate == null)
			{
				CustomToast.Create(Resource.String.text_due_date_not_supplied, ToastLength.Long);
				return false;
			}

			if (mBillSimulationModel.NotifyThirdPartyOnConfirmation)
			{
				if (!EditTextUtils.ValidateField(thirdPartyNameText))
				{
					return false;
				}

				// When the third party is to be notified, a name is required plus at least one
				// valid contact, either an email or a mobile phone.
				var hasValidEmail = EmailValidator.Validate(thirdPartyEmailText.Text);
				var hasValidPhone = MobilePhoneValidator.Validate(thirdPartyPhoneText.Text);

				if (!hasValidEmail && !hasValidPhone)
				{
					CustomToast.Create(Resource.String.error_phone_email_invalid, ToastLength.Long);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// One handler serves both pickers and tells them apart by sender reference. Both dates are
		/// stored in the format produced by GetDateFormatted.
		/// </summary>
		private void DateTextView_OnDateSelected(object sender, DateTime date)
		{
			if (sender == schedulingDateTextView)
			{
				mBillSimulationModel.ScheduleDate = DateFormat.GetDateFormatted(date);
			}

			if (sender == dueDateTextView)
			{
				mBillSimulationModel.BankSlipInfo.DueDate = DateFormat.GetDateFormatted(date);
			}
		}

		private async void LinhaDigitavelText_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Any edit to the code hides the loaded bill details and shows the editable field
			// again.
			ViewVisibilityUtils.SetVisible(layoutBoletoInfo, false);
			ViewVisibilityUtils.SetVisible(identificationFieldWriteLayout);
			ViewVisibilityUtils.SetVisible(blockLayout, false);

			// Deletions return before masking and lookup, so removed characters are not put back
			// by the mask. The handler is still attached at this point.
			if (e.AfterCount < e.BeforeCount)
			{
				return;
			}

			var editText = (EditText)sender;
			// The handler is detached before Text is assigned, because the assignment raises
			// TextChanged again and would re-enter here. It stays detached through the awaited
			// lookup and is reattached at the end.
			editText.TextChanged -= LinhaDigitavelText_TextChanged;
			editText.Text = IdentificationFieldMaskViewModel.Mask(editText.Text, true);
			var validationResponse = IdentificationFieldValidator.Validate(editText.Text);

			if (!validationResponse.Success)
			{
				errorText.Text = validationResponse.Errors.First();
				ViewVisibilityUtils.SetVisible(errorText);
			}
			else
			{
				ViewVisibilityUtils.SetVisible(errorText, false);
			}

			var numbers = StringUtils.RemoveAllExceptNumbers(editText.Text);
			// A complete code is 47 digits for a standard slip or 48 digits for a utility bill,
			// and it must also pass validation. Any other length only updates the error text.
			bool isLegacyBarCode = numbers.Length == 47 && validationResponse.Success && !StringUtils.IsUtilityBill(numbers);
			bool isUtilityBarCode = numbers.Length == 48 && validationResponse.Success && StringUtils.IsUtilityBill(numbers);

			if (isLegacyBarCode || isUtilityBarCode)
			{
				// If the same code is already loaded, the bill is redrawn without a network call.
				if (mBillSimulationModel != null && mBillSimulationModel.BankSlipInfo.IdentificationField == numbers)
				{
					FillBillInfo();
				}
				else
				{
					var iFieldResponse = await TransferHelper.GetIdentificationField(numbers);

					// The out parameter overwrites the shared model with whatever the lookup
					// returns, and FillBillInfo draws it only on success.
					if (iFieldResponse.GetResponse(out mBillSimulationModel))
					{
						FillBillInfo();
					}
					else
					{
						Keyboard.Hide(View);
					}
				}
			}

			editText.SetSelection(editText.Text.Length);
			editText.TextChanged += LinhaDigitavelText_TextChanged;
		}

		/// <summary>
		/// One handler serves the description field and all four third-party fields. It dispatches
		/// by sender reference and copies the text into the matching property of the model.
		/// </summary>
		private void OnTextChanged(object sender, TextChangedEventArgs e)
		{
			if (ObjectUtils.IsNull(mBillSimulationModel))
				return;

			var editText = ObjectUtils.Cast<EditText>(sender);

			if (sender == descriptionText)
			{
				mBillSimulationModel.Description = editText.Text;
				return;
			}

			if (sender == thirdPartyNameText)
			{
				mBillSimulationModel.ThirdPartyName = editText.Text;
				return;
			}

			if (sender == thirdPartyPhoneText)
			{
				// Same detach, assign and reattach pattern as the code field, so applying the
				// phone mask does not re-trigger this handler. The cursor is then moved to the
				// end.
				editText.TextChanged -= OnTextChanged;
				editText.Text = PhoneMaskViewModel.Mask(editText.Text);
				mBillSimulationModel.ThirdPartyPhone = editText.Text;
				editText.SetSelection(editText.Text.Length);
				editText.TextChanged += OnTextChanged;
				return;
			}

			if (sender == thirdPartyEmailText)
			{
				mBillSimulationModel.ThirdPartyEmail = editText.Text;
				return;
			}

			if (sender == thirdPartyMessageText)
			{
				mBillSimulationModel.ThirdPartyMessage = editText.Text;
				return;
			}
		}

		private void ValueEditText_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (ObjectUtils.IsNull(mBillSimulationModel))
				return;

			var editText = ObjectUtils.Cast<EditText>(sender);
			// The mask is applied first, then the masked text is parsed into the slip value that
			// ValidateFields and ProceedDialog subtract the discount from.
			EditTextUtils.ApplyMoneyMask(editText, ValueEditText_TextChanged);
			mBillSimulationModel.BankSlipInfo.Value = DecimalUtils.ToDecimal(editText.Text);
		}

		private void DiscountText_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (ObjectUtils.IsNull(mBillSimulationModel))
				return;

			var editText = ObjectUtils.Cast<EditText>(sender);
			EditTextUtils.ApplyPercentageMask(editText, DiscountText_TextChanged);
			mBillSimulationModel.Discount = DecimalUtils.ToDecimal(editText.Text);

			// The total is clamped at zero. For example, a value of 100 with a discount of 120
			// gives minus 20, which is shown as 0.
			var totalValue = mBillSimulationModel.BankSlipInfo.Value - mBillSimulationModel.Discount;
			totalValue = totalValue > 0 ? totalValue : 0;
			totalValueText.Text = ValueFormat.FormatWithCurrencySymbol(totalValue, false);
		}

		public override void OnBackPressed()
		{
			// The keyboard is hidden before the activity closes with a transition to the right.
			// The toolbar home button follows this same path.
			Keyboard.Hide(View);
			ActivityUtils.CloseActivityToRight(this);
		}

		public override void OnHomeButtonClick()
		{
			OnBackPressed();
		}

		private void FormatIdentificationField()
		{
			// A null due date stays null, since FillBillInfo and ValidateFields both branch on it.
			// Other dates are converted to display strings.
			mBillSimulationModel.BankSlipInfo.DueDate = mBillSimulationModel.BankSlipInfo.DueDate != null ? DateFormat.GetDateStringFormatted(mBillSimulationModel.BankSlipInfo.DueDate) : null;
			mBillSimulationModel.MinimumScheduleDate = DateFormat.GetDateStringFormatted(mBillSimulationModel.MinimumScheduleDate);
			// The schedule date defaults to the earliest allowed date, so the confirmation always
			// has one even if the user never opens the picker.
			mBillSimulationModel.ScheduleDate = mBillSimulationModel.MinimumScheduleDate;
		}

		protected override void OnResume()
		{
			// Called on every resume. With no model it offers a clipboard code to paste; with a
			// model not yet shown it draws the bill once.
			ShowTooltipPasteCode();
			base.OnResume();
		}

		private void ShowTooltipPasteCode()
		{
			if (mBillSimulationModel == null)
			{
				identificationFieldText.RequestFocus();
				var clipboard = (Android.Content.ClipboardManager)base.GetSystemService(ClipboardService);
				// Only the digits of the clipboard text are checked. An empty result shows no
				// suggestion.
				var numbers = StringUtils.RemoveAllExceptNumbers(clipboard.Text);

				if (string.IsNullOrEmpty(numbers))
				{
					return;
				}

				var validationResponse = IdentificationFieldValidator.Validate(numbers);
				// The suggestion needs 47 or 48 digits that pass validation. It displays the
				// original clipboard text, separators included.
				bool isValidPasteCode = (numbers.Length == 47 || numbers.Length == 48) && validationResponse.Success;

				if (isValidPasteCode)
				{
					ViewVisibilityUtils.SetVisible(suggestedPasteLayout);
					suggestedPasteCode.Text = clipboard.Text;
					suggestedPasteLayout.Click += (sender, e) =>
					{
						// Tapping the suggestion fills the code field, which raises the typing
						// handler and so the lookup.
						identificationFieldText.Text = suggestedPasteCode.Text;
					};
				}
			}
			else if (filledBillModel != mBillSimulationModel)
			{
				FillBillInfo();
			}
		}

		public static async Task Start(string result, Action scanAction = null)
		{
			// A non-null result is rejected unless it is a barcode, an identification field or a
			// directory path. On rejection a dialog offers a retry that runs scanAction.
			if (result != null && !StringUtils.IsBarCode(result) && !StringUtils.IsIdentificationField(result) && !DirectoryUtils.IsDirectory(result))
			{
				MaterialDialogManager.Create(AndroidString.Get(Resource.String.text_backup_codes_warning_title), "O código de barras não foi escaneado corretamente, tente novamente.")
					.SetPositiveButton(Resource.String.text_retry, (sender, e) => scanAction?.Invoke());
				return;
			}

			if (result != null)
			{
				try
				{
					// A failed lookup returns silently without opening the screen.
					var identificationFieldTask = await TransferHelper.GetIdentificationField(result);

					if (identificationFieldTask.GetResponse(out BillSimulationModel simulationModel) == false)
						return;

					// When the dashboard is the current fragment, navigation switches to the bill
					// tab after 2000 ms.
					var hasDashboardFragment = GarmeroAndroid.NavigationActivityInstance.CurrentFragment is DashboardFragment;
					var launchCode = (int)SideBarTabId.BILL;
					if (hasDashboardFragment)
					{
						ActionUtils.RunAfter(() => GarmeroAndroid.NavigationActivityInstance.ChangeFragment((SideBarTabId)launchCode, -1), 2000);
					}

					// The model travels in the bundle and OnCreate reads it back with
					// IntentUtils.GetModel.
					await ActivityUtils.StartActivityForResult<BillScannerActivity>(BundleUtils.CreateModel(simulationModel));
				}
				catch (Exception ex)
				{
					// Exceptions are reported with the result and the size of a JavaFile built
					// from that result.
					MobileAlertManager.Alert(ex, "BillScannerActivity.Start", $"{result} - Size: {new JavaFile(result).Size}");
				}

				return;
			}

			// A null result opens the screen empty, so the user pastes or types the code.
			await ActivityUtils.StartActivityForResult<BillScannerActivity>();
		}
	}
}
