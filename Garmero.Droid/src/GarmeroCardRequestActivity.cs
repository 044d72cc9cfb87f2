/*
 * Screen for ordering a card. Start fetches the holder's info from the API first, then opens the
 * screen with that info and the card type in the intent. OnCreate builds a request model from the
 * info, pre-fills the form and keeps the editable fields' handlers writing cleaned values into the
 * model, applying masks and looking up the address when the postal code is complete. The request
 * button validates every enabled field plus the city, then posts the model; on success the screen
 * closes with an OK result.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils;
using System;

namespace Garmero.Droid
{
	[Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
	public class GarmeroCardRequestActivity : BaseCompatActivity
	{
		/// <summary>
		/// Intent extra key for the card type; Start writes it and OnCreate reads it back.
		/// </summary>
		public const string GARMERO_CARD_TYPE = "garmeroCardType";

		private EditText mNameText;
		private EditText mCpfText;
		private EditText mEmailText;
		private EditText mMobilePhoneText;
		private EditText mBirthDayText;
		private EditText mPostalCodeText;
		private EditText mAddressText;
		private EditText mAddressNumberText;
		private EditText mProvinceText;
		private EditText mCardNameText;
		private EditText mComplementText;

		private GarmeroButton mRequestButton;
		private CitySearchView mCitySearchView;

		private GarmeroCardRequestModel mGarmeroCardRequestModel;
		/// <summary>
		/// Holder info taken from the intent; besides seeding the form and model, it receives the
		/// id of the selected city.
		/// </summary>
		private GarmeroCardRequestHolderInfo mGarmeroCardRequestHolderInfo;

		protected override int LayoutResource => Resource.Layout.activity_garmero_card_request;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			this.OpenFromTheLeft();
			SetToolbarTitle(Resource.String.order_garmero_card);

			mGarmeroCardRequestHolderInfo = IntentUtils.GetModel<GarmeroCardRequestHolderInfo>(Intent);
			mGarmeroCardRequestModel = new GarmeroCardRequestModel(mGarmeroCardRequestHolderInfo);
			// The card type travels as an enum extra and is stored in the model as its name
			// string.
			mGarmeroCardRequestModel.Type = IntentUtils.GetEnum<GarmeroCardType>(Intent, GARMERO_CARD_TYPE).ToString();

			mNameText = FindViewById<EditText>(Resource.Id.nameEditText);
			mCpfText = FindViewById<EditText>(Resource.Id.cpfEditText);
			mEmailText = FindViewById<EditText>(Resource.Id.emailEditText);
			mMobilePhoneText = FindViewById<EditText>(Resource.Id.mobilePhoneEditText);
			mBirthDayText = FindViewById<EditText>(Resource.Id.birthdayEditText);
			mPostalCodeText = FindViewById<EditText>(Resource.Id.postalCodeEditText);
			mAddressText = FindViewById<EditText>(Resource.Id.addressEditText);
			mAddressNumberText = FindViewById<EditText>(Resource.Id.addressNumberEditText);
			mComplementText = FindViewById<EditText>(Resource.Id.complementEditText);
			mProvinceText = FindViewById<EditText>(Resource.Id.provinceEditText);
			mCardNameText = FindViewById<EditText>(Resource.Id.cardNameEditText);
			mCitySearchView = FindViewById<CitySearchView>(Resource.Id.citySearchView);
			mRequestButton = FindViewById<GarmeroButton>(Resource.Id.requestButton);

			// Legal persons can always edit name, CPF and birth date; other users can edit each of
			// them only when the holder info lacks it. Disabled fields are skipped by
			// ExecuteValidation.
			bool isLegalPerson = UserSharedSettings.CommercialInfo.PersonTypeEnum.IsLegalPerson();
			mNameText.SetEnabled(isLegalPerson || mGarmeroCardRequestHolderInfo.Name.IsNullOrWhiteSpace());
			mCpfText.SetEnabled(isLegalPerson || mGarmeroCardRequestHolderInfo.Cpf.IsNullOrWhiteSpace());
			mBirthDayText.SetEnabled(isLegalPerson || mGarmeroCardRequestHolderInfo.BirthDate.IsNullOrWhiteSpace());

			// Validation runs synchronously and stops here on failure; only a valid form starts
			// the asynchronous post on the main thread.
			mRequestButton.OnClick = () =>
			{
				if (!IsFormValid())
				{
					return;
				}
				GarmeroMainThread.InvokeOnMainThreadAsync(async () => await RequestCard());
			};

			// The date format hint appears only while the birth date field has focus.
			mBirthDayText.FocusChange += (sender, e) =>
			{
				if (e.HasFocus)
				{
					mBirthDayText.Hint = "DD/MM/AAAA";
				}
				else
				{
					mBirthDayText.Hint = "";
				}
			};

			// The city id goes to both the model and the holder info, and the city's required
			// error is cleared.
			mCitySearchView.OnCitySelected = (cityModel) =>
			{
				mGarmeroCardRequestModel.CityId = cityModel.Id;
				mGarmeroCardRequestModel.Uf = cityModel.State;
				mGarmeroCardRequestHolderInfo.Address.CityId = cityModel.Id;
				mCitySearchView.GetGarmeroEditText().RemoveError();
			};

			mComplementText.EditorAction += (s, e) =>
			{
				if (e.ActionId == ImeAction.Go)
					mCardNameText.RequestFocus();
			};

			// The form is filled before the TextChanged handlers are attached, so pre-filling
			// neither runs OnTextChanged nor starts a postal code lookup.
			FillHolderInfo();

			mNameText.TextChanged += OnTextChanged;
			mCpfText.TextChanged += OnTextChanged;
			mEmailText.TextChanged += OnTextChanged;
			mMobilePhoneText.TextChanged += OnTextChanged;
			mBirthDayText.TextChanged += OnTextChanged;
			mPostalCodeText.TextChanged += OnTextChanged;
			mAddressText.TextChanged += OnTextChanged;
			mAddressNumberText.TextChanged += OnTextChanged;
			mComplementText.TextChanged += OnTextChanged;
			mProvinceText.TextChanged += OnTextChanged;
			mCardNameText.TextChanged += OnTextChanged;
		}

		private void FillHolderInfo()
		{
			mNameText.Text = mGarmeroCardRequestHolderInfo.Name;
			mCpfText.Text = CpfCnpjMaskViewModel.MaskCpf(mGarmeroCardRequestHolderInfo.Cpf);
			mEmailText.Text = mGarmeroCardRequestHolderInfo.Email;
			mMobilePhoneText.Text = PhoneMaskViewModel.Mask(mGarmeroCardRequestHolderInfo.MobilePhone);

			// An empty birth date leaves the field untouched instead of formatting a missing
			// value.
			if (!string.IsNullOrWhiteSpace(mGarmeroCardRequestHolderInfo.BirthDate))
			{
				mBirthDayText.Text = DateFormat.GetDateStringFormatted(mGarmeroCardRequestHolderInfo.BirthDate);
			}

			mPostalCodeText.Text = PostalCodeMaskViewModel.Mask(mGarmeroCardRequestHolderInfo.Address.PostalCode);
			mAddressText.Text = mGarmeroCardRequestHolderInfo.Address.Address;
			mAddressNumberText.Text = mGarmeroCardRequestHolderInfo.Address.Number;
			mComplementText.Text = mGarmeroCardRequestHolderInfo.Address.Complement;
			mProvinceText.Text = mGarmeroCardRequestHolderInfo.Address.Province;
			mCitySearchView.SetSelectedCity(mGarmeroCardRequestHolderInfo.Address.CityId);
		}

		/// <summary>
		/// Shared handler for all eleven text fields. It dispatches on the sender, copies the field
		/// into the request model (digits only for CPF, phone and postal code) and clears that
		/// field's error at the end.
		/// </summary>
		private void OnTextChanged(object sender, Android.Text.TextChangedEventArgs e)
		{
			if (sender == mNameText) { mGarmeroCardRequestModel.Name = mNameText.Text; }
			if (sender == mCpfText)
			{
				mGarmeroCardRequestModel.CpfCnpj = mCpfText.Text.RemoveAllExceptNumbers();
				mCpfText.ApplyCpfMask(OnTextChanged, e);
			}
			if (sender == mEmailText) { mGarmeroCardRequestModel.Email = mEmailText.Text; }

			if (sender == mMobilePhoneText)
			{
				mGarmeroCardRequestModel.MobilePhone = mMobilePhoneText.Text.RemoveAllExceptNumbers();
				mMobilePhoneText.ApplyPhoneMask(OnTextChanged, e);
			};

			if (sender == mBirthDayText)
			{
				// The mask is applied first, and the model takes the date only when the masked
				// text is a valid date; a partial or invalid date leaves the model's previous
				// value in place.
				mBirthDayText.ApplyBirthDateMask(OnTextChanged, e);
				if (DateValidator.Validate(mBirthDayText.Text))
				{
					mGarmeroCardRequestModel.BirthDateTime = DateFormat.GetDateFromString(mBirthDayText.Text);
				}
			}

			if (sender == mPostalCodeText)
			{
				// The lookup fires whenever the masked text is exactly 9 characters long, so
				// editing back to that length triggers it again.
				mPostalCodeText.ApplyPostalCodeMask(OnTextChanged, e);

				mGarmeroCardRequestModel.PostalCode = mPostalCodeText.Text.RemoveAllExceptNumbers();
				if (mPostalCodeText.Text.Length == 9)
				{
					GarmeroMainThread.InvokeOnMainThreadAsync(() => SearchAddress(mPostalCodeText.Text));
				}
			}

			if (sender == mAddressText) { mGarmeroCardRequestModel.Address = mAddressText.Text; }
			if (sender == mAddressNumberText) { mGarmeroCardRequestModel.AddressNumber = mAddressNumberText.Text; }
			if (sender == mProvinceText) { mGarmeroCardRequestModel.Province = mProvinceText.Text; }
			if (sender == mComplementText) { mGarmeroCardRequestModel.Complement = mComplementText.Text; }
			if (sender == mCardNameText) { mGarmeroCardRequestModel.CardName = mCardNameText.Text; }

			(sender as EditText)?.SetErrorMessage(false);
		}

		/// <summary>
		/// Every field is checked even after a failure, so all errors show at once; only the first
		/// failing field in this order is kept as the focus target.
		/// </summary>
		private bool IsFormValid()
		{
			View viewToFocus = null;

			viewToFocus = ExecuteValidation(mNameText, null, viewToFocus);
			viewToFocus = ExecuteValidation(mBirthDayText, DateValidator.Validate, viewToFocus);
			viewToFocus = ExecuteValidation(mCpfText, CpfValidator.Validate, viewToFocus);
			viewToFocus = ExecuteValidation(mMobilePhoneText, MobilePhoneValidator.Validate, viewToFocus);
			viewToFocus = ExecuteValidation(mEmailText, EmailValidator.Validate, viewToFocus);
			viewToFocus = ExecuteValidation(mPostalCodeText, PostalCodeValidator.Validate, viewToFocus);
			viewToFocus = ExecuteValidation(mAddressText, null, viewToFocus);
			viewToFocus = ExecuteValidation(mAddressNumberText, null, viewToFocus);
			viewToFocus = ExecuteValidation(mProvinceText, null, viewToFocus);
			// A missing city model or a city with Id 0 is flagged.
			if (mCitySearchView.CityModel == null || mCitySearchView.CityModel.Id == 0)
			{
				// The city is checked whether or not other fields failed, but it becomes the focus
				// target only if nothing earlier did.
				mCitySearchView.GetGarmeroEditText().SetError(AndroidString.Get(Resource.String.city_required));
				if (viewToFocus == null)
				{
					viewToFocus = mCitySearchView;
				}
			}

			if (viewToFocus != null)
			{
				// Only an EditText is focused; when the city view is the only failure, the form
				// fails without moving focus.
				if (viewToFocus is EditText)
				{
					((EditText)viewToFocus).ForceFocus();
				}

				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Returns the existing focus target unchanged when one is already set; otherwise it
		/// returns this field if the field is enabled and fails. Example: if name passes and birth
		/// date then CPF fail, the result stays on birth date.
		/// </summary>
		private View ExecuteValidation(EditText editText, System.Func<string, bool> validationFunc, View viewToFocus)
		{
			if (editText.Enabled)
			{
				if (!EditTextValidator.ValidateField(editText, validationFunc))
				{
					if (viewToFocus == null)
					{
						viewToFocus = editText;
					}
				}
			}

			return viewToFocus;
		}

		/// <summary>
		/// The lookup fills address, province and city only with non-empty values, so anything the
		/// user typed remains otherwise. Setting these texts runs OnTextChanged, which updates the
		/// model. A failed request fills nothing and shows no message; the dialog is dismissed in
		/// every case.
		/// </summary>
		private async System.Threading.Tasks.Task SearchAddress(string postalCode)
		{
			var progressDialog = GarmeroProgressDialog.Create(this);
			var result = await ApiAddressActions.Get(postalCode);
			var postalCodeSearchResponseModel = (PostalCodeSearchResponseModel)result.ResponseGet;
			if (result.ResponseRequest)
			{
				var postalCodeModel = postalCodeSearchResponseModel.PostalCode;
				if (postalCodeSearchResponseModel.Success)
				{
					if (!string.IsNullOrEmpty(postalCodeModel.Address)) { mAddressText.Text = postalCodeModel.Address; }
					if (!string.IsNullOrEmpty(postalCodeModel.Province)) { mProvinceText.Text = postalCodeModel.Province; }
					if (!string.IsNullOrEmpty(postalCodeModel.CityId)) { mCitySearchView.SetSelectedCity(postalCodeModel.CityId); }
				}
			}
			progressDialog.TryDismiss();
		}

		/// <summary>
		/// On success the screen reports Result.Ok with an empty bundle and closes downward; on
		/// failure the snackbar shows the error and the form stays open for another try.
		/// </summary>
		private async System.Threading.Tasks.Task RequestCard()
		{
			var progressDialog = GarmeroProgressDialog.Create(this);
			var response = await ApiGarmeroCardActions.Post(mGarmeroCardRequestModel);

			if (response.ResponseRequest)
			{
				CloseActivityWithResult<GarmeroCardRequestTypeSelectActivity>(Result.Ok, new Bundle());
				this.CloseActivityToDown();
			}
			else
			{
				GarmeroSnackbar.Show(this, response);
			}
			progressDialog.TryDismiss();
		}

		/// <summary>
		/// Routes the toolbar home button through OnBackPressed, so the city search view gets the
		/// first chance to handle it.
		/// </summary>
		public override void OnHomeButtonClick()
		{
			base.OnHomeButtonClick();
			OnBackPressed();
		}

		/// <summary>
		/// The city search view gets the back event before the base handling; if it consumes it, the
		/// screen stays open.
		/// </summary>
		public override void OnBackPressed()
		{
			if (mCitySearchView.OnBackPressedEvent())
			{
				return;
			}

			base.OnBackPressed();

			this.CloseActivityToRight();
		}

		/// <summary>
		/// The holder info is fetched before the screen opens; if the fetch fails, a snackbar is
		/// shown and the screen is not opened. The activity is started for a result so the caller
		/// can learn of a successful order.
		/// </summary>
		public static void Start(BaseCompatActivity activity, GarmeroCardType garmeroCardType)
		{
			GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
			{
				GarmeroProgressDialog garmeroProgressDialog = GarmeroProgressDialog.Create(activity);

				var response = await ApiGarmeroCardActions.GetHolderInfoForCardRequest();
				garmeroProgressDialog.TryDismiss();
				if (response.GetResponse<GarmeroCardRequestHolderInfo>(out GarmeroCardRequestHolderInfo garmeroCardRequestHolderInfo))
				{
					Intent intent = new Intent(activity, typeof(GarmeroCardRequestActivity));
					IntentUtils.PutModel(intent, garmeroCardRequestHolderInfo);
					IntentUtils.PutEnum(intent, GARMERO_CARD_TYPE, garmeroCardType);
					activity.StartActivityForResult(intent, 654);
				}
				else
				{
					GarmeroSnackbar.Show(activity, response);
				}
			});
		}
	}
}
