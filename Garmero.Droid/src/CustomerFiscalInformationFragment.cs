/*
 * Loads the merchant's fiscal information into a form, tracks edits, and saves them. The first
 * OnCreateMenu fetches the data. FillFields then snapshots the loaded model into
 * mOldFiscalInfoModel and writes the views, with mFilling set so those writes are not treated as
 * edits. Each user edit copies the whole form into mFiscalInfoModel through OnFieldChanged, and
 * EnableSave compares the model with the snapshot. A successful save refills from the server's
 * copy, which resets the snapshot. It then runs the fiscal use check and passes HasInconsistencies
 * to the host's callback.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Garmero.Core;
using Garmero.Droid.Components.SnackBar;

namespace Garmero.Droid
{
    /// <summary>
    /// Tab that edits the merchant's fiscal information (e-mail, inscription, RPS and municipal
    /// access). Like the configuration tab, it loads the first time its menu is built and shows
    /// Save only while the edited model differs from the last loaded or saved copy. After a save
    /// the fiscal use is validated again and the host's warning card follows the result.
    /// </summary>
    internal class CustomerFiscalInformationFragment : BaseTabFragment
    {
        /// <summary>
        /// Receives HasInconsistencies after a successful save; it may be null and is invoked with
        /// ?.
        /// </summary>
        private Action<bool> mChangeWarningCardVisibilityAction;
        private CustomerFiscalInfoModel mFiscalInfoModel;
        /// <summary>
        /// Baseline for HasChanges. It is replaced on every FillFields, meaning after each load and
        /// each successful save.
        /// </summary>
        private CustomerFiscalInfoModel mOldFiscalInfoModel;
        private GarmeroLoadingLayout mLoadingLayout;
        private TextView mInscriptionTitleText;
        private EditText mEmailText;
        private EditText mInscriptionText;
        private EditText mRpsSerieText;
        private EditText mRpsNumberText;
        private EditText mLoteNumberText;
        private EditText mUsernameText;
        private EditText mPasswordText;
        private SwitchCompat mSimplesNacionalSwitch;
        /// <summary>
        /// True only while FillFields writes the views, so the change events those writes raise are
        /// ignored.
        /// </summary>
        private bool mFilling;

        protected override int LayoutResource => Resource.Layout.customer_fiscal_information_fragment;

        /// <summary>
        /// The callback is kept only in a field; only shouldDisableFields goes into Arguments.
        /// </summary>
        public static CustomerFiscalInformationFragment Create(Action<bool> changeWarningCardVisibilityAction, bool shouldDisableFields)
        {
            return new CustomerFiscalInformationFragment
            {
                mChangeWarningCardVisibilityAction = changeWarningCardVisibilityAction,
                Arguments = BundleUtils.Create("shouldDisableFields", shouldDisableFields)
            };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            mLoadingLayout = view.FindViewById<GarmeroLoadingLayout>(Resource.Id.loading);
            mInscriptionTitleText = view.FindViewById<TextView>(Resource.Id.customer_fiscal_info_inscription_title);
            mEmailText = view.FindViewById<EditText>(Resource.Id.input_text_customer_fiscal_info_email);
            mInscriptionText = view.FindViewById<EditText>(Resource.Id.input_text_customer_fiscal_info_inscription);
            mRpsSerieText = view.FindViewById<EditText>(Resource.Id.input_text_customer_fiscal_info_rps_serie);
            mRpsNumberText = view.FindViewById<EditText>(Resource.Id.input_text_customer_fiscal_info_rps_number);
            mLoteNumberText = view.FindViewById<EditText>(Resource.Id.input_text_customer_fiscal_info_lote_number);
            mUsernameText = view.FindViewById<EditText>(Resource.Id.input_text_customer_fiscal_info_username);
            mPasswordText = view.FindViewById<EditText>(Resource.Id.input_text_customer_fiscal_info_password);
            mSimplesNacionalSwitch = view.FindViewById<SwitchCompat>(Resource.Id.customer_fiscal_info_simples_nacional_switch);

            // Every field change recopies the whole form, not just the field that changed.
            mEmailText.TextChanged += (sender, e) => OnFieldChanged();
            mInscriptionText.TextChanged += (sender, e) => OnFieldChanged();
            mRpsSerieText.TextChanged += (sender, e) => OnFieldChanged();
            mRpsNumberText.TextChanged += (sender, e) => OnFieldChanged();
            mLoteNumberText.TextChanged += (sender, e) => OnFieldChanged();
            mUsernameText.TextChanged += (sender, e) => OnFieldChanged();
            mPasswordText.TextChanged += (sender, e) => OnFieldChanged();
            mSimplesNacionalSwitch.CheckedChange += (sender, e) => OnFieldChanged();

            // Try again runs the same fetch used on first load.
            mLoadingLayout.OnTryAgainAction = () => FetchFiscalInfo();

            // Disabled fields still receive values from FillFields; only user editing is blocked.
            if (Arguments != null && Arguments.GetBoolean("shouldDisableFields", false))
            {
                mEmailText.Enabled = false;
                mInscriptionText.Enabled = false;
                mRpsSerieText.Enabled = false;
                mRpsNumberText.Enabled = false;
                mLoteNumberText.Enabled = false;
                mUsernameText.Enabled = false;
                mPasswordText.Enabled = false;
                mSimplesNacionalSwitch.Enabled = false;
            }
        }

        /// <summary>
        /// Copies the views into the model; ignored while FillFields writes the views.
        /// </summary>
        private void OnFieldChanged()
        {
            // Also ignored before the first load completes, since there is no model to write into
            // yet.
            if (mFilling || mFiscalInfoModel == null) return;

            mFiscalInfoModel.Email = mEmailText.Text;
            mFiscalInfoModel.SetInscription(mInscriptionText.Text);
            mFiscalInfoModel.RpsSerie = mRpsSerieText.Text;
            // Empty or non-numeric text becomes null. For example "42" gives 42, while "" and
            // "12a" give null.
            mFiscalInfoModel.RpsNumber = ParseLong(mRpsNumberText.Text);
            mFiscalInfoModel.LoteNumber = ParseLong(mLoteNumberText.Text);
            mFiscalInfoModel.Username = mUsernameText.Text;
            // FillFields always clears the password box, so an untouched password is sent as null
            // rather than an empty string.
            mFiscalInfoModel.UserPassword = string.IsNullOrEmpty(mPasswordText.Text) ? null : mPasswordText.Text;
            mFiscalInfoModel.SimplesNacional = mSimplesNacionalSwitch.Checked;

            EnableSave();
        }

        private static long? ParseLong(string text)
        {
            return long.TryParse(text, out long value) ? value : (long?)null;
        }

        private async void FetchFiscalInfo()
        {
            var request = await ApiCustomerFiscalInfoActions.Get();
            // On failure, the error snackbar appears only while this tab's menu is visible.
            if (mLoadingLayout.GetRequestResponse(request))
            {
                mFiscalInfoModel = request.ResponseGet.Cast<CustomerFiscalInfoModel>();
                FillFields();
            }
            else if (IsMenuVisible)
            {
                GarmeroSnackbar.Build(Activity).WithText(request.ErrorMessage).Show(true);
            }
        }

        /// <summary>
        /// Snapshots the loaded values, then fills the views. The password is never shown back.
        /// </summary>
        private void FillFields()
        {
            // The snapshot is taken before the views are written, as a separate instance filled by
            // ObjectUtils.Clone, so later edits to mFiscalInfoModel leave it unchanged.
            mOldFiscalInfoModel = new CustomerFiscalInfoModel();
            ObjectUtils.Clone(mFiscalInfoModel, mOldFiscalInfoModel);

            // Without this flag, each assignment below would run OnFieldChanged and copy
            // half-filled views back into the model.
            mFilling = true;
            mInscriptionTitleText.Text = mFiscalInfoModel.InscriptionTitle;
            mEmailText.Text = mFiscalInfoModel.Email;
            mInscriptionText.Text = mFiscalInfoModel.GetInscription();
            mRpsSerieText.Text = mFiscalInfoModel.RpsSerie;
            mRpsNumberText.Text = mFiscalInfoModel.RpsNumber?.ToString();
            mLoteNumberText.Text = mFiscalInfoModel.LoteNumber?.ToString();
            mUsernameText.Text = mFiscalInfoModel.Username;
            mPasswordText.Text = string.Empty;
            mSimplesNacionalSwitch.Checked = mFiscalInfoModel.SimplesNacional;
            mFilling = false;

            // Save visibility is rechecked against the snapshot that was just taken.
            EnableSave();
        }

        public override void OnCreateMenu(IMenu item)
        {
            base.OnCreateMenu(item);

            // Only the first menu build loads data. Later builds just reapply Save visibility,
            // since SaveItem may be a new menu item.
            if (mFiscalInfoModel.IsNull())
            {
                mLoadingLayout.StartLoading();
                FetchFiscalInfo();
            }
            else
            {
                EnableSave();
            }
        }

        public override bool OnMenuItemSelected(IMenuItem item)
        {
            if (item == SaveItem)
            {
                Save();
                return true;
            }

            return base.OnMenuItemSelected(item);
        }

        private void EnableSave()
        {
            // SaveItem is null until the menu exists, hence the null-conditional call.
            SaveItem?.SetVisible(mFiscalInfoModel != null && mFiscalInfoModel.HasChanges(mOldFiscalInfoModel));
        }

        private async void Save()
        {
            var garmeroProgress = GarmeroProgressDialog.Create(this);
            var request = await ApiCustomerFiscalInfoActions.Post(mFiscalInfoModel);

            if (request.ResponseRequest)
            {
                // The server's returned model replaces the local one when present; otherwise the
                // posted model is kept. Either way FillFields re-snapshots it, so Save hides
                // again.
                if (request.ResponsePost is CustomerFiscalInfoModel saved)
                {
                    mFiscalInfoModel = saved;
                }

                FillFields();

                // The fiscal use check runs only after a successful save. If it fails, the warning
                // card is left as it was.
                var validation = await ApiCustomerFiscalInfoActions.ValidateFiscalUse();
                if (validation.GetResponse(out CustomerFiscalValidationModel validationModel))
                {
                    mChangeWarningCardVisibilityAction?.Invoke(validationModel.HasInconsistencies);
                }

                GarmeroSnackbar.Build(Activity).WithText("Informações fiscais salvas.").Show(true);
            }
            else
            {
                // A save error stays on screen until dismissed, unlike the success message.
                GarmeroSnackbar.Build(Activity).WithText(request.ErrorMessage).WithLength(GarmeroSnackbarLength.INDEFINITE).Show(true);
            }

            // The progress dialog is dismissed on both paths.
            DialogUtils.TryDismiss(garmeroProgress);
        }
    }
}
