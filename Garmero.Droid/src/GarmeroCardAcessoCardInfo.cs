/*
 * Shows one card's holder and address data as an editable form, with an edit, save and cancel
 * toolbar. SetGarmeroCardModel fills the fields and keeps the model that HasChanges later compares
 * against. OnClick switches the six address fields between view mode and edit mode. Save sends an
 * update only when HasChanges finds a difference, then reloads the model and raises OnSaveAction.
 * While editing, a postal code of formatted length 9 triggers SearchAddress, which fills address,
 * province and city from the lookup response.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using Garmero.Core;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
    {
    public class GarmeroCardAcessoCardInfo : FrameLayout, IOnClickListener
        {
        
        /// <summary>
        /// Only the last six fields (card name through complement) get the OnTextChanged callback
        /// and are switched by SetTextViewMode. Holder name, number, due date and requester are
        /// only filled by SetGarmeroCardModel.
        /// </summary>
        GarmeroEditText
            holderNameText,
            cardNumberText,
            cardDueDateText,
            cardRequestedByText,
            cardNameText,
            postalCodeText,
            addressText,
            addressNumberText,
            provinceText,
            complementText;

        CitySearchView citySearchView;

        GarmeroLoadingLayout
            loadingLayout;

        /// <summary>
        /// Holds the values last loaded by SetGarmeroCardModel. HasChanges compares the screen
        /// against it, and Save uses its Id as the update target.
        /// </summary>
        GarmeroCardModel
            garmeroCardModel;

        ImageView
            saveItem,
            closeItem,
            editItem;

        /// <summary>
        /// Starts in view mode. The edit icon is visible, save and cancel stay as the layout sets
        /// them, the city picker is disabled and the loading layout is finished.
        /// </summary>
        public GarmeroCardAcessoCardInfo(Context context, IAttributeSet attrs) : base(context, attrs)
            {
            View view = Inflate(context, Resource.Layout.GarmeroCardAcessoCardInfo, this);
            garmeroCardModel = new GarmeroCardModel();
            loadingLayout = FindViewById<GarmeroLoadingLayout>(Resource.Id.loadingLayout);
            citySearchView = FindViewById<CitySearchView>(Resource.Id.citySearchView);
            cardDueDateText = FindViewById<GarmeroEditText>(Resource.Id.acesso_card_due_date_edittext);
            holderNameText = FindViewById<GarmeroEditText>(Resource.Id.holder_name_edittext);
            cardNumberText = FindViewById<GarmeroEditText>(Resource.Id.acesso_card_card_number_info_edittext);
            cardRequestedByText = FindViewById<GarmeroEditText>(Resource.Id.acesso_card_requested_by_edittext);
            // This FindViewById overload takes OnTextChanged as the field's change callback, which
            // OnTextChanged itself detaches and reattaches around its own edits.
            cardNameText = view.FindViewById(Resource.Id.card_name_edit_text, OnTextChanged);
            postalCodeText = view.FindViewById(Resource.Id.postal_code_edit_text, OnTextChanged);
            addressText = view.FindViewById(Resource.Id.address_edit_text, OnTextChanged);
            addressNumberText = view.FindViewById(Resource.Id.address_number_edit_text, OnTextChanged);
            provinceText = view.FindViewById(Resource.Id.province_edit_text, OnTextChanged);
            complementText = view.FindViewById(Resource.Id.complement_edit_text, OnTextChanged);
            closeItem = view.FindViewById<ImageView>(Resource.Id.acesso_card_info_close_button, this, true);
            saveItem = view.FindViewById<ImageView>(Resource.Id.acesso_card_info_save_button, this, true);
            editItem = view.FindViewById<ImageView>(Resource.Id.acesso_card_info_edit_button, this, true);
            saveItem.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ic_edit_accept_24, ColorUtils.WHITE));
            closeItem.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ic_edit_cancel_24, ColorUtils.WHITE));
            editItem.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ic_edit_pencil_24, ColorUtils.WHITE));
            ViewVisibilityUtils.SetParentVisible(editItem, true);
            citySearchView.SetEnabled(false);
            citySearchView.GetGarmeroEditText().SetTextViewMode(true);
            SetTextViewMode(true);
            loadingLayout.FinishLoading();
            }

        /// <summary>
        /// Builds the update request from the screen fields, but only calls the API when HasChanges
        /// finds a difference. The saved toast is shown in either case, unless the API call fails.
        /// </summary>
        public async Task Save()
            {
            Map requestMap = new Map();
            requestMap.SetValue("cardName", cardNameText.Text);
            requestMap.SetValue("postalCode", postalCodeText.Text);
            requestMap.SetValue("address", addressText.Text);
            requestMap.SetValue("addressNumber", addressNumberText.Text);
            requestMap.SetValue("province", provinceText.Text);
            // The placeholder that SetGarmeroCardModel shows for an empty complement is sent as
            // null, so the placeholder text is never saved as a real complement.
            requestMap.SetValue("complement", complementText.Text != "(Sem complemento)" ? complementText.Text : null);
            // With no city selected, both city and uf are sent as null.
            requestMap.SetValue("city", citySearchView.CityModel?.Id);
            requestMap.SetValue("uf", citySearchView.CityModel?.State);
            if(HasChanges())
                {
                GarmeroProgressDialog progressDialog = GarmeroProgressDialog.Create(Context);
                ApiGenericRequest request = await ApiGarmeroCardActions.Update(garmeroCardModel.Id, requestMap);
                if(request.ResponseRequest)
                    {
                    var updatedGarmeroCardModel = (GarmeroCardModel)request.ResponsePost;
                    // The response model is merged into the current model by
                    // CopySynchronizedDataTo, and the result is loaded back onto the screen.
                    // OnSaveAction receives the raw response model, not the merged one.
                    SetGarmeroCardModel(GarmeroCardService.CopySynchronizedDataTo(garmeroCardModel, updatedGarmeroCardModel));
                    OnSaveAction?.Invoke(updatedGarmeroCardModel);
                    }
                // The dialog is dismissed before the failure check so it closes on both paths. On
                // failure the method returns early and no saved toast is shown.
                DialogUtils.TryDismiss(progressDialog);
                if(!request.ResponseRequest)
                    return;
                }
            CustomToast.Create(Resource.String.acesso_card_data_saved);
            }

        /// <summary>
        /// Clicks are compared against each icon's parent view, so a click on the bare ImageView
        /// matches none of the branches.
        /// </summary>
        public async void OnClick(View v)
            {
            if(v == saveItem.Parent)
                {
                // The form returns to view mode after Save completes, whether or not the update
                // succeeded.
                await Save();
                ViewVisibilityUtils.SetParentVisible(editItem, true);
                ViewVisibilityUtils.SetParentVisible(saveItem, false);
                ViewVisibilityUtils.SetParentVisible(closeItem, false);
                SetTextViewMode(true);
                }
            if(v == closeItem.Parent)
                {
                ViewVisibilityUtils.SetParentVisible(editItem, true);
                ViewVisibilityUtils.SetParentVisible(saveItem, false);
                ViewVisibilityUtils.SetParentVisible(closeItem, false);
                SetTextViewMode(true);
                }
            if(v == editItem.Parent)
                {
                ViewVisibilityUtils.SetParentVisible(editItem, false);
                ViewVisibilityUtils.SetParentVisible(saveItem, true);
                ViewVisibilityUtils.SetParentVisible(closeItem, true);
                SetTextViewMode(false);
                }
            }

        public Action<GarmeroCardModel> OnSaveAction { get; set; }

        /// <summary>
        /// Detaching the callback first stops the Text assignment below from calling this handler
        /// again. Because it is reattached only after any address search finishes, edits made
        /// during the search are not reformatted.
        /// </summary>
        public async void OnTextChanged(GarmeroEditText garmeroEditText)
            {
            garmeroEditText.OnTextChangedAction = null;
            if(garmeroEditText == postalCodeText)
                {
                postalCodeText.Text = PostalCodeFormat.Format(garmeroEditText.Text);
                // The lookup runs only once the formatted code reaches 9 characters and only in
                // edit mode. Filling the field from SetGarmeroCardModel in view mode therefore
                // never starts a search.
                if(postalCodeText.Text.Length == 9 && !postalCodeText.TextViewMode)
                    {
                    GarmeroProgressDialog progressDialog = GarmeroProgressDialog.Create(Context);
                    await SearchAddress(postalCodeText.Text);
                    DialogUtils.TryDismiss(progressDialog);
                    }
                }
            garmeroEditText.OnTextChangedAction = OnTextChanged;
            }

        public void SetGarmeroCardModel(GarmeroCardModel garmeroCardModel)
            {
            this.garmeroCardModel = garmeroCardModel;
            // Copies the given model's values onto the stored reference before the fields are
            // filled from it.
            ObjectUtils.Clone(garmeroCardModel, this.garmeroCardModel);
            holderNameText.Text = this.garmeroCardModel.Holder.Name;
            cardNumberText.Text = this.garmeroCardModel.Number;
            cardDueDateText.Text = this.garmeroCardModel.DueDate;
            cardRequestedByText.Text = this.garmeroCardModel.Creator;
            cardNameText.Text = this.garmeroCardModel.GetName();
            postalCodeText.Text = this.garmeroCardModel.Holder.PostalCode;
            addressText.Text = this.garmeroCardModel.Holder.Address;
            addressNumberText.Text = this.garmeroCardModel.Holder.AddressNumber;
            provinceText.Text = this.garmeroCardModel.Holder.Province;
            // An empty or null complement is shown as the placeholder text, which Save maps back
            // to null.
            complementText.Text = string.IsNullOrEmpty(this.garmeroCardModel.Holder.Complement) ? "(Sem complemento)" : this.garmeroCardModel.Holder.Complement;
            citySearchView.SetSelectedCity(this.garmeroCardModel.Holder.City);
            // Edit access follows CanEdit, unlike the constructor, which shows the edit icon
            // unconditionally.
            ViewVisibilityUtils.SetParentVisible(editItem, garmeroCardModel.CanEdit);
            }

        public void SetTextViewMode(bool textViewMode)
            {
            cardNameText.SetTextViewMode(textViewMode);
            postalCodeText.SetTextViewMode(textViewMode);
            addressText.SetTextViewMode(textViewMode);
            addressNumberText.SetTextViewMode(textViewMode);
            provinceText.SetTextViewMode(textViewMode);
            complementText.SetTextViewMode(textViewMode);
            }

        public async Task SearchAddress(string postalCode)
            {
            ApiGenericRequest request = await ApiAddressActions.Get(postalCode);
            // The response is cast before ResponseRequest is checked, and is read only when the
            // request succeeded.
            var postalCodeSearchResponse = (PostalCodeSearchResponseModel)request.ResponseGet;
            if(request.ResponseRequest)
                {
                PostalCodeModel postalCodeModel = postalCodeSearchResponse.PostalCode;
                // A reply with Success false changes nothing and shows no message. Only a failed
                // request shows the error toast.
                if(postalCodeSearchResponse.Success)
                    {
                    // Each field is overwritten only when the lookup returned a non-empty value,
                    // so partial results keep what the user typed. Address number and complement
                    // are never touched.
                    if(!string.IsNullOrEmpty(postalCodeModel.Address))
                        {
                        addressText.Text = postalCodeModel.Address;
                        }
                    if(!string.IsNullOrEmpty(postalCodeModel.Province))
                        {
                        provinceText.Text = postalCodeModel.Province;
                        }
                    if(!string.IsNullOrEmpty(postalCodeModel.CityId))
                        {
                        citySearchView.SetSelectedCity(postalCodeModel.CityId);
                        }
                    }
                }
            else
                CustomToast.Create(Resource.String.garmero_card_error_loading_address);
            }

        /// <summary>
        /// Checks the six editable text fields in order and returns at the first difference. The
        /// city is not compared, so changing only the city leaves this false and Save sends no
        /// update.
        /// </summary>
        public bool HasChanges()
            {
            if(cardNameText.Text != garmeroCardModel.GetName())
                return true;
            if(postalCodeText.Text != garmeroCardModel.Holder.PostalCode)
                return true;
            if(addressText.Text != garmeroCardModel.Holder.Address)
                return true;
            if(addressNumberText.Text != garmeroCardModel.Holder.AddressNumber)
                return true;
            if(provinceText.Text != garmeroCardModel.Holder.Province)
                return true;
            // When the stored complement is null or empty, the field holds the placeholder text,
            // and that text is what gets compared here.
            if(complementText.Text != garmeroCardModel.Holder.Complement)
                return true;
            return false;
            }

        
        }
    }
