/*
 * Shows a preview of the customer's invoice and lets the user change three colours (logo
 * background, top band, top-band text), choose a logo and toggle ProviderInfoOnTop. OnCreateView
 * wires the views and starts RetrieveInfos, which loads the config from ApiInvoiceConfig and hands
 * it to ApplyInformations. ApplyInformations paints the preview and clones the config into
 * invoiceConfigOld as a snapshot. Every edit writes into invoiceConfig and calls EnableSave, which
 * compares the two copies to show or hide the save menu item. Save posts invoiceConfig and
 * reapplies the server's answer. Loading or picking a logo goes through PermissionActivity, which
 * calls back into OnPermissionGranted.
 */
using Android.App;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using AndroidX.AppCompat.Widget;
using AndroidX.CardView.Widget;

using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid;
using Garmero.Droid.Managers.Medias.Pickers;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;

using Google.Android.Material.Tabs;

using Java.Interop;

using Android.Content;

using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

using FloatingActionButton = Google.Android.Material.FloatingActionButton.FloatingActionButton;

namespace Garmero.Droid
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Unspecified, Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class InvoiceCustomizationFragment :
        BaseTabFragment,
        IOnItemClickListener<ColorItemView>, ColorPickerView.OnColorChangedListener,
        View.IOnTouchListener, View.IOnClickListener, TabLayout.IOnTabSelectedListener
    {
        private NavigationActivity mNavigationActivity;
        private ScrollView scrollView;
        /// <summary>
        /// Holds logoItem, topItem and textItem in that order. OpenItemsList uses each item's index
        /// here to work out how far to shift the list.
        /// </summary>
        private List<ColorItemView> items = new List<ColorItemView>();
        private LinearLayout colorItemsList;
        private LinearLayout addLogoLayout;
        private LinearLayout colorPickerLayout;
        private LinearLayout topLayout;
        private FrameLayout layoutInformations;
        private FrameLayout logoLayout;
        private RelativeLayout layoutColors;
        private CardView cardColorPicker;
        private SwitchCompat switchEnableCustomization;
        private FloatingActionButton fab;
        private ImageView logoImage, editIcon;
        private ColorPickerView colorPicker;
        /// <summary>
        /// itemSelected is set only by ShowColorPicker and is the swatch that the picker and hex
        /// field write to. Until the picker is first opened it is null, and SetItemColor then
        /// matches no branch.
        /// </summary>
        private ColorItemView itemSelected, logoItem, topItem, textItem;
        private EditText colorHexText;

        private GarmeroLoadingLayout loadingLayout;

        /// <summary>
        /// These are captured at the end of each ApplyInformations call and restored by the FAB.
        /// </summary>
        private Color logoOriginalColor, topOriginalColor, textOriginalColor;

        /// <summary>
        /// This is the local path of the last logo SetLogo loaded from the server. The FAB decodes
        /// it to bring that image back, and it stays null if no download ever succeeded.
        /// </summary>
        private string logoOriginalUrl;

        /// <summary>
        /// invoiceConfig is the working copy that every edit writes to. invoiceConfigOld is the
        /// snapshot, rebuilt on each ApplyInformations call, that EnableSave and OnTabSelected
        /// compare against.
        /// </summary>
        private InvoiceConfigModel invoiceConfig, invoiceConfigOld;

        private TabLayout mainTab;

        /// <summary>
        /// canClick is the 350 ms debounce flag used by OnItemClick.
        /// </summary>
        private bool isNecessarySetLogo, canClick = true;

        /// <summary>
        /// This is the colour list's resting Y position. OpenItemsList only shifts the list while
        /// it sits here, and CloseItemsList moves it back here.
        /// </summary>
        private float originalItemsY;

        protected override int LayoutResource => Resource.Layout.fragment_invoice_customization;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            SetSaveItemTitle(Resource.String.fragment_invoice_customization_action_title);

            mNavigationActivity = (NavigationActivity)Activity;

            fab = view.FindViewById<FloatingActionButton>(Resource.Id.fragment_invoice_customization_fab);
            layoutInformations = view.FindViewById<FrameLayout>(Resource.Id.fragment_invoice_customization_layout_informations);
            layoutColors = view.FindViewById<RelativeLayout>(Resource.Id.fragment_invoice_customization_layout_colors);
            mainTab = Activity.FindViewById<TabLayout>(Resource.Id.activity_navigation_tab);
            switchEnableCustomization = view.FindViewById<SwitchCompat>(Resource.Id.fragment_invoice_customization_switch_enable_customization);
            logoImage = view.FindViewById<ImageView>(Resource.Id.fragment_invoice_customization_logo_image);
            editIcon = view.FindViewById<ImageView>(Resource.Id.fragment_invoice_customization_edit_icon);
            addLogoLayout = view.FindViewById<LinearLayout>(Resource.Id.fragment_invoice_customization_layout_add_logo);
            logoLayout = view.FindViewById<FrameLayout>(Resource.Id.fragment_invoice_customization_layout_logo);
            topLayout = view.FindViewById<LinearLayout>(Resource.Id.fragment_invoice_customization_top_layout);
            colorPickerLayout = view.FindViewById<LinearLayout>(Resource.Id.fragment_invoice_customization_color_picker_layout);
            colorPicker = view.FindViewById<ColorPickerView>(Resource.Id.fragment_invoice_customization_color_picker);
            cardColorPicker = view.FindViewById<CardView>(Resource.Id.fragment_invoice_customization_card_color_picker);
            logoItem = view.FindViewById<ColorItemView>(Resource.Id.fragment_invoice_customization_layout_logo_item);
            topItem = view.FindViewById<ColorItemView>(Resource.Id.fragment_invoice_customization_layout_top_item);
            textItem = view.FindViewById<ColorItemView>(Resource.Id.fragment_invoice_customization_layout_text_item);
            colorItemsList = view.FindViewById<LinearLayout>(Resource.Id.fragment_invoice_customization_colors_list);
            scrollView = view.FindViewById<ScrollView>(Resource.Id.fragment_invoice_customization_scroll);
            colorHexText = view.FindViewById<EditText>(Resource.Id.fragment_invoice_customization_color_hex);
            loadingLayout = view.FindViewById<GarmeroLoadingLayout>(Resource.Id.fragment_invoice_customization_loading);

            // Text is applied only when ColorUtils.ValidateHex accepts it; any exception from
            // parsing or applying is swallowed. Setting colorHexText.Text in code
            // (ShowColorPicker, OnColorChanged) also raises this event, so the shown colour is
            // applied once more through this path.
            colorHexText.TextChanged += new EventHandler<Android.Text.TextChangedEventArgs>((sender, e) =>
            {
                try
                {
                    if(ColorUtils.ValidateHex(colorHexText.Text))
                    {
                        Color color = Color.ParseColor(colorHexText.Text);
                        
                        SetItemColor(itemSelected, color);
                        colorPicker.SetColor((int)color);

                        EnableSave();
                    }    
                }
                catch {}
            });

            items.Add(logoItem);
            items.Add(topItem);
            items.Add(textItem);

            colorPicker.SetOnColorChangedListener(this);

            // The equality check makes the handler do nothing when ApplyInformations sets Checked
            // to the value invoiceConfig already holds. So loading a config does not count as an
            // edit. The handler reads invoiceConfig, which is only assigned once RetrieveInfos
            // succeeds.
            switchEnableCustomization.CheckedChange += new EventHandler<CompoundButton.CheckedChangeEventArgs>((sender, e) => 
            {
                if(invoiceConfig.ProviderInfoOnTop != e.IsChecked)
                {
                    invoiceConfig.ProviderInfoOnTop = e.IsChecked;
                    EnableSave();

                    // When the switch is off, both sections and all their children are disabled,
                    // and an open picker is closed.
                    ViewUtils.ToggleViewAndChildrenEnabled(layoutInformations, e.IsChecked);
                    ViewUtils.ToggleViewAndChildrenEnabled(layoutColors, e.IsChecked);
           
                    if(!e.IsChecked)
                    {
                        HideColorPicker();
                    }
                }
            });

            fab.SetOnClickListener(this);
            addLogoLayout.SetOnClickListener(this);
            editIcon.SetOnClickListener(this);
            logoImage.SetOnClickListener(this);

            foreach(var item in items)
            {
                item.SetOnClickListener(new CustomOnItemClickListener<ColorItemView>(this, item));
            }

            // Post defers the read until after layout, so GetY returns the list's laid-out
            // position rather than the pre-layout value.
            colorItemsList.Post(() => 
            {
                originalItemsY = colorItemsList.GetY();
            });

            // Try-again in the loading layout repeats the whole load, including the logo step.
            loadingLayout.OnTryAgainAction = async () => await RetrieveInfos();

            Activity.RunOnUiThread(async () => await RetrieveInfos());

			return view;
		}

        /// <summary>
        /// The config is assigned before ApplyInformations runs because SetItemColor, called from
        /// it, writes into the invoiceConfig field. The logo step runs whenever isNecessarySetLogo
        /// is set, even if this particular request failed, as long as an earlier load set the flag.
        /// </summary>
        public async Task RetrieveInfos()
        {
            var apiRequest = await ApiInvoiceConfig.Get();

            if (loadingLayout.GetRequestResponse(apiRequest))
            {
                SetViewVisible(true);

                invoiceConfig = (InvoiceConfigModel)apiRequest.ResponseGet;
                ApplyInformations(invoiceConfig);
            }
            else if (!loadingLayout.HasNetworkProblem)
            {
                CustomToast.Create(apiRequest.ErrorMessage);
            }


            if (isNecessarySetLogo)
            {
                // Without the storage permission the download is handed to PermissionActivity and
                // this method stops. The grant callback reaches SetLogo through
                // OnPermissionGranted with READ_DOWNLOAD_LOGO.
                if (!Phone.HasPermission(Android.Manifest.Permission.WriteExternalStorage))
                {
                    PermissionActivity.Create(ActionPermission.READ_DOWNLOAD_LOGO, AppPermission.WRITE_EXTERNAL_STORAGE, async(obj) =>
                    {
                        await OnPermissionGranted(ActionPermission.READ_DOWNLOAD_LOGO);
                    });
                    return;
                }

                await SetLogo();
            }
        }

        /// <summary>
        /// Returns false without calling the API when ValidateSave fails. The result is used by the
        /// exit dialog in OnTabSelected to decide whether to roll back.
        /// </summary>
        public async Task<bool> Save()
        {
            if(!ValidateSave())
            {
                return false;
            }

            var progressDialog = GarmeroProgressDialog.Create(this, Resource.String.fragment_invoice_customization_progress_dialog_save_title);
            var apiResponse = await ApiInvoiceConfig.Post(invoiceConfig);

            if (apiResponse.ResponseRequest)
            {
                HideColorPicker();

                // The server's response replaces the working copy. ApplyInformations then rebuilds
                // the snapshot and the original colours from it, so the FAB afterwards restores
                // the saved state.
                invoiceConfig = (InvoiceConfigModel)apiResponse.ResponsePost;

                SaveItem.SetVisible(false);

                ApplyInformations(invoiceConfig);

                CustomToast.Create("Sua fatura e suas mensagens foram alteradas com sucesso.");

                DialogUtils.TryDismiss(progressDialog);

                return true;
            }

            CustomToast.Create(apiResponse.ErrorMessage);
            DialogUtils.TryDismiss(progressDialog);
            return false;
        }

        /// <summary>
        /// In every call shown, the argument is the invoiceConfig field itself, so the SetItemColor
        /// writes below land on the same object that is being applied.
        /// </summary>
        public void ApplyInformations(InvoiceConfigModel invoiceConfig)
        {
            // A fresh snapshot object is created here and filled only by the Clone at the end. So
            // it captures the config after the null colours below have been filled in.
            invoiceConfigOld = new InvoiceConfigModel();

            var customerName = view.FindViewById<TextView>(Resource.Id.fragment_invoice_customization_client_name);
            var customerCpf = view.FindViewById<TextView>(Resource.Id.fragment_invoice_customization_client_cpf);
            var customerEmail = view.FindViewById<TextView>(Resource.Id.fragment_invoice_customization_client_email);
            var customerPhones = view.FindViewById<TextView>(Resource.Id.fragment_invoice_customization_client_phones);
            var address = view.FindViewById<TextView>(Resource.Id.fragment_invoice_customization_address);
            var zipCode = view.FindViewById<TextView>(Resource.Id.fragment_invoice_customization_zip_code);
            var city = view.FindViewById<TextView>(Resource.Id.fragment_invoice_customization_city);
            var observations = view.FindViewById<TextView>(Resource.Id.fragment_invoice_customization_observations);

            switchEnableCustomization.Checked = invoiceConfig.ProviderInfoOnTop;
            ViewUtils.ToggleViewAndChildrenEnabled(layoutInformations, invoiceConfig.ProviderInfoOnTop);
            ViewUtils.ToggleViewAndChildrenEnabled(layoutColors, invoiceConfig.ProviderInfoOnTop);

            customerName.SetInvisibleCaseNullText(invoiceConfig.CustomerName);
            customerCpf.SetInvisibleCaseNullText(invoiceConfig.CustomerCpfCnpj);
            customerEmail.SetInvisibleCaseNullText(invoiceConfig.CustomerEmail);
            customerPhones.SetInvisibleCaseNullText(invoiceConfig.PhoneNumbers);
            address.SetInvisibleCaseNullText(invoiceConfig.Address);
            zipCode.SetInvisibleCaseNullText(invoiceConfig.PostalCode);
            city.SetInvisibleCaseNullText(invoiceConfig.City);

            // A null colour is filled with the hex of the swatch's current colour. For example,
            // with a null PrimaryColor, the logo swatch's colour is written as hex into both the
            // config and, through the final Clone, the snapshot, so the two still compare alike.
            if (invoiceConfig.PrimaryColor != null)
            {
                SetItemColor(logoItem, ColorUtils.ParseColor(invoiceConfig.PrimaryColor));
            }
            else
            {
                invoiceConfig.PrimaryColor = ColorUtils.GetHex(logoItem.Color);
            }

            if (invoiceConfig.SecondaryColor != null)
            {
                SetItemColor(topItem, ColorUtils.ParseColor(invoiceConfig.SecondaryColor));
            }
            else
            {
                invoiceConfig.SecondaryColor = ColorUtils.GetHex(topItem.Color);
            }

            if (invoiceConfig.CustomerInfoFontColor != null)
            {
                SetItemColor(textItem, ColorUtils.ParseColor(invoiceConfig.CustomerInfoFontColor));
            }
            else
            {
                invoiceConfig.CustomerInfoFontColor = ColorUtils.GetHex(textItem.Color);
            }

            // These are read after the colours above are applied, so the FAB returns to the
            // colours as just loaded or saved.
            logoOriginalColor = logoItem.Color;
            topOriginalColor = topItem.Color;
            textOriginalColor = textItem.Color;

            // The flag is only ever set here, never cleared. Every later permission grant runs
            // SetLogo again unless a picked logo is pending, and the local file check in
            // DownloadLogo keeps that from downloading twice.
            if (invoiceConfig.LogoUrl != null)
            {
                isNecessarySetLogo = true;
            }

            // Status is stored as a string and compared with the enum member's name.
            if (invoiceConfig.Status == StatusEnum.REJECTED.ToString())
            {
                observations.SetVisible(true);
                if (invoiceConfig.Observations != null)
                {
                    observations.Text = string.Format(AndroidString.Get(Resource.String.molde_observacoes), invoiceConfig.Observations);
                }
                else
                {
                    observations.Text = AndroidString.Get(Resource.String.fragment_invoice_customization_rejection_reason);
                }
            }
            else
            {
                observations.SetVisible(false);
            }

            // This must stay last so the snapshot includes every default filled in above.
            ObjectUtils.Clone(invoiceConfig, invoiceConfigOld);
        }

        /// <summary>
        /// Only the logo is required, and only by checking that LogoUrl is non-null.
        /// </summary>
        public bool ValidateSave()
        {
            if (invoiceConfig.LogoUrl == null)
            {
                CustomToast.Create("Por favor, adicione sua logo.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// This acts as a toggle: if the picker is already open it is closed instead. Otherwise the
        /// colour list is shifted, a root touch listener is installed to catch taps outside the
        /// card, and the card slides in.
        /// </summary>
        public void ShowColorPicker(ColorItemView itemView)
        {
            if (colorPickerLayout.IsVisible())
            {
                HideColorPicker();
                return;
            }

            OpenItemsList(itemView);

            View.SetOnTouchListener(this);

            itemSelected = itemView;

            colorPickerLayout.SetVisible(true);
            // Invisible, unlike gone, keeps the card in the layout so colorPickerLayout has a
            // measured height. The posted block uses that height to place the card just below the
            // layout and then slides it up to 0.
            cardColorPicker.Visibility = ViewStates.Invisible;

            cardColorPicker.Post(() => 
            {
                cardColorPicker.SetY((float)colorPickerLayout.Height);

                cardColorPicker.SetVisible(true);
                cardColorPicker.MoveY(0);

                scrollView.FullScroll(FocusSearchDirection.Down);
            });

            // The picker and hex field are seeded with the selected swatch's colour, and the
            // cursor is placed after the last character.
            colorPicker.SetColor(itemSelected.Color);

            colorHexText.Text = ColorUtils.GetHex(itemSelected.Color);
            colorHexText.SetSelection(colorHexText.Text.Length);
        }

        /// <summary>
        /// Returns true only when the picker was open and is now closing. OnClick and OnBackPressed
        /// use this to consume the event that closed it.
        /// </summary>
        public bool HideColorPicker()
        {
            if(!colorPickerLayout.IsVisible())
            {
                return false;
            }

            View.SetOnTouchListener(null);

            Keyboard.Hide(view);

            // The views are hidden 350 ms later, while the slide-out MoveY calls below have
            // already started.
            ActionUtils.RunAfter(() => 
            {
                cardColorPicker.SetVisible(false);
                colorPickerLayout.SetVisible(false);

            }, 350);

            CloseItemsList(itemSelected);

            cardColorPicker.MoveY((float)colorPickerLayout.Height);
            
            return true;
        }

        /// <summary>
        /// The int argument is not used; the colour is read back from colorPicker instead.
        /// </summary>
        public void OnColorChanged(int color)
        {
            SetItemColor(itemSelected, colorPicker.GetColor());

            colorHexText.Text = ColorUtils.GetHex(colorPicker.GetColor());
            colorHexText.SetSelection(colorHexText.Text.Length);

            EnableSave();
        }

        /// <summary>
        /// Dispatches on reference equality with the three swatches, then updates the swatch, its
        /// preview area and the matching hex field in invoiceConfig. Any other item, including
        /// null, changes nothing.
        /// </summary>
        public void SetItemColor(ColorItemView item, Color color)
        {
            if(item == logoItem)
            {
                logoItem.SetColor(color);
                logoLayout.SetBackgroundColor(color);

                invoiceConfig.PrimaryColor = ColorUtils.GetHex(color);

                return;
            }

            if(item == topItem)
            {
                topItem.SetColor(color);
                topLayout.SetBackgroundColor(color);

                invoiceConfig.SecondaryColor = ColorUtils.GetHex(color);

                return;
            }

            if(item == textItem)
            {
                textItem.SetColor(color);
                // The text swatch recolours the text of topLayout's children rather than a
                // background.
                topLayout.SetChildTextColor(color);

                invoiceConfig.CustomerInfoFontColor = ColorUtils.GetHex(color);
            }
        }

        public override bool OnMenuItemSelected(IMenuItem item)
        {
            if(item == SaveItem)
            {
                // Save runs on the UI thread and its result is discarded. The base handler is
                // still called for every item.
                Activity.RunOnUiThread(async () => await Save());
            }

            return base.OnMenuItemSelected(item);
        }

        /// <summary>
        /// Returns a local file path, or null when there is no URL or the download ends in ERROR. A
        /// missing LogoName is filled with a tick-count-based .jpg name and written onto the model.
        /// A file already at the built path is returned without downloading, which is how repeated
        /// SetLogo calls avoid a second download.
        /// </summary>
        public async Task<string> DownloadLogo(InvoiceConfigModel invoiceModel)
        {
            if (string.IsNullOrEmpty(invoiceModel.LogoUrl))
            {
                return null;
            }

            if (string.IsNullOrEmpty(invoiceModel.LogoName))
            {
                invoiceModel.LogoName = DateTime.Now.Ticks.ToString() + ".jpg";
            }

            var filePath = PaymentCheckoutService.BuildLogoFilePath(invoiceModel);

            if(File.Exists(filePath))
            {
                return filePath;
            }

            var progressDialog = GarmeroProgressDialog.Create(this, "Fazendo download do logo...");
            var remoteFileManager = new RemoteFileManager(invoiceModel.LogoUrl, filePath, -1);

            await remoteFileManager.Download();

            // The progress dialog is dismissed after a 1000 ms delay whether or not the download
            // succeeded.
            DialogUtils.DelayedDismiss(progressDialog, 1000);

            if(remoteFileManager.EventArgs.StatusEnum == RemoteFileStatusEnum.ERROR)
            {
                return null;
            }

            return filePath;
        }

        /// <summary>
        /// Returns false when this press closed the colour picker, and true when no picker was
        /// open.
        /// </summary>
        public override bool OnBackPressed()
        {
            return (HideColorPicker()) ? false : true;
        }

        /// <summary>
        /// Raw coordinates are screen-based, which matches the screen rect built by IsViewInBounds.
        /// Any touch on the root outside the card closes the picker. Every touch is reported as
        /// handled while this listener is installed.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            int x = Convert.ToInt32(e.RawX);
            int y = Convert.ToInt32(e.RawY);

            if(!IsViewInBounds(cardColorPicker, x, y))
            {
                HideColorPicker();
            }

            return true;
        }

        /// <summary>
        /// The drawing rect is in the view's own coordinates, so it is offset by the view's screen
        /// position. For example, a card with drawing rect (0,0,1080,600) located at (0,1200)
        /// becomes (0,1200,1080,1800). A touch at y=1000 then falls outside it.
        /// </summary>
        private bool IsViewInBounds(View view, int x, int y)
        {
            Rect outRect = new Rect();
            int[] location = new int[2];

            view.GetDrawingRect(outRect);
            view.GetLocationOnScreen(location);

            outRect.Offset(location[0], location[1]);

            return outRect.Contains(x, y);
        }

        /// <summary>
        /// After a swatch click, further swatch clicks are ignored for 350 ms, so a quick double
        /// tap cannot open and then immediately close the picker through ShowColorPicker's toggle.
        /// </summary>
        public void OnItemClick(View view, ColorItemView item)
        {
            if(!canClick)
            {
                return;
            }

            canClick = false;

            ActionUtils.RunAfter(() => canClick = true, 350);

            ShowColorPicker(item);
        }

        public void OnClick(View v)
        {
            // While the picker is open, any click first closes it and does nothing else.
            if(HideColorPicker())
            {
                return;
            }

            // The FAB restores the colours and logo captured at the last load or save, then
            // updates the save item. invoiceConfig.LogoUrl is reset from the snapshot.
            if(v == fab)
            {
                SetItemColor(logoItem, logoOriginalColor);
                SetItemColor(topItem, topOriginalColor);
                SetItemColor(textItem, textOriginalColor);

                invoiceConfig.LogoUrl = invoiceConfigOld.LogoUrl;

                // If no server logo was ever loaded, the image is cleared and the add-logo prompt
                // is shown again.
                if (logoOriginalUrl != null)
                {
                    logoImage.SetImageBitmap(BitmapUtils.DecodeFile(logoOriginalUrl));
                }
                else
                {
                    logoImage.SetImageBitmap(null);
                    addLogoLayout.SetVisible(true);
                }

                EnableSave();

                return;
            }
            
            // All three logo views lead to the same permission request and then to the gallery
            // pick in OnPermissionGranted.
            if(v == addLogoLayout || v == logoImage || v == editIcon)
            {
                PermissionActivity.Create(ActionPermission.UPLOAD_LOGO, AppPermission.WRITE_EXTERNAL_STORAGE, async(obj) =>
                {
                    await OnPermissionGranted(ActionPermission.UPLOAD_LOGO);
                });
            }
        }

        /// <summary>
        /// The list moves only when it is at its resting Y, so a second open does not shift it
        /// twice. For example, with item height 100, the text swatch at index 2 and a resting Y of
        /// 500, the list moves to 300.
        /// </summary>
        public void OpenItemsList(ColorItemView item)
        {
            if(Convert.ToInt32(colorItemsList.GetY()) != Convert.ToInt32(originalItemsY))
            {
                return;
            }

            int index = items.IndexOf(item);
            colorItemsList.MoveY(colorItemsList.GetY() - (item.Height * index));
        }

        public void CloseItemsList(ColorItemView item)
        {
			// Moves the list back to the Y captured after the first layout, whichever item was
			// passed.
			colorItemsList.MoveY(originalItemsY);
        }

        /// <summary>
        /// The save item is visible exactly when ObjectUtils.Compare returns true for the working
        /// copy and the snapshot, and hidden otherwise.
        /// </summary>
        public void EnableSave()
        {
            if(ObjectUtils.Compare(invoiceConfig, invoiceConfigOld))
            {
                SaveItem.SetVisible(true);
            }
            else
            {
                SaveItem.SetVisible(false);
            }
        }

        public override void OnKeyboardOpen()
        {
            // Scrolls to the bottom, where ShowColorPicker also scrolls when the card opens.
            scrollView.FullScroll(FocusSearchDirection.Down);
            base.OnKeyboardOpen();
        }

        /// <summary>
        /// The add-logo prompt is swapped for the edit icon before the download starts. If
        /// DownloadLogo returns null, the image and all URLs stay as they were.
        /// </summary>
        public async Task SetLogo()
        {
            addLogoLayout.SetVisible(false);
            editIcon.SetVisible(true);

            var path = await DownloadLogo(invoiceConfig);

            if (path != null)
            {
                logoImage.SetImageBitmap(BitmapUtils.DecodeFile(path));

                // The local path is written to both copies, so a downloaded server logo does not
                // register as an edit. It is also kept in logoOriginalUrl for the FAB.
                invoiceConfig.LogoUrl = path;
                invoiceConfigOld.LogoUrl = path;
                logoOriginalUrl = path;
            }
        }

        public async Task OnPermissionGranted(ActionPermission permission)
        {
            // The server logo is reloaded only while LogoUrl still equals the snapshot's, that is,
            // when no picked logo is waiting to be saved.
            if (isNecessarySetLogo && invoiceConfig.LogoUrl == invoiceConfigOld.LogoUrl)
            {
                await SetLogo();
            }

            if (permission == ActionPermission.UPLOAD_LOGO)
            {
                // A null result leaves everything unchanged. Otherwise the file is copied into the
                // payment checkout logo directory and then shown from the picked path.
                var url = await ImagePicker.PickSingle();

                if (url != null)
                {
                    await Core.FileUtils.CopyToAsync(url, DirectoryManager.PaymentCheckoutLogo);

                    logoImage.SetImageBitmap(BitmapUtils.DecodeFile(url));

                    // The picked path now differs from the snapshot's LogoUrl, and EnableSave
                    // below reacts to that difference.
                    invoiceConfig.LogoUrl = url;

                    addLogoLayout.SetVisible(false);

                    EnableSave();
                    editIcon.SetVisible(true);
                }
            }
        }

        public void OnTabSelected(TabLayout.Tab tab)
        {
            // The branch depends on ObjectUtils.Compare over the working copy and the snapshot.
            // When it returns false the tab switches at once; either way the scroll view returns
            // to the top.
            if(ObjectUtils.Compare(invoiceConfig, invoiceConfigOld))
            {
                // When Account.IsDisabled is true, edits are discarded by cloning the snapshot
                // back into the working copy and reapplying it, and the chosen tab is opened.
                if(Account.IsDisabled())
                {

                    ObjectUtils.Clone(invoiceConfigOld, invoiceConfig);

                    ApplyInformations(invoiceConfig);

                    HostFragment.SetTab(tab.Position);
                }
                else
                {
                    // Otherwise tab 0 is forced now and again after 200 ms, and a confirmation
                    // dialog is built. The positive button saves, rolls back if the save fails,
                    // and then opens the chosen tab. The negative button rolls back and stays on
                    // tab 0.
                    HostFragment.SetTab(0);

                    ActionUtils.RunAfter(() => 
                    {
                        HostFragment.SetTab(0);
                    }, 200);
                    
                    var dialog = MaterialDialogManager.Create(Activity, GetString(Resource.String.fragment_invoice_customization_exit_title),
                        GetString(Resource.String.fragment_invoice_customization_exit_content));

                    dialog.SetPositiveButton(GetString(Resource.String.fragment_invoice_customization_exit_confirm), async(a, b) => 
                    {
                        if(!await Save())
                        {
                            ObjectUtils.Clone(invoiceConfigOld, invoiceConfig);
                            ApplyInformations(invoiceConfig);
                        }

                        HostFragment.SetTab(tab.Position);
                    });

                    dialog.SetNegativeButton(GetString(Resource.String.cancel), (s, e) => 
                    {
                        DialogUtils.TryDismiss(dialog);
                        
                        ObjectUtils.Clone(invoiceConfigOld, invoiceConfig);
                        ApplyInformations(invoiceConfig);
                    });
              }
            }
            else
            {
                HostFragment.SetTab(tab.Position);
            }

            scrollView.FullScroll(FocusSearchDirection.Up);
        }

        public void OnTabReselected(TabLayout.Tab tab) { }

        public void OnTabUnselected(TabLayout.Tab tab) { }
    }
}
