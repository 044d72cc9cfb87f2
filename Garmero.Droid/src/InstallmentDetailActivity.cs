/*
 * An Android screen that shows one installment plan and lets the user edit it. The plan arrives as
 * JSON in the intent and becomes the working copy `installment`. On start the screen loads the
 * plan's payments, fills the fields and takes a snapshot in `installmentOld`. Text handlers, the
 * payment-method checkboxes and the postal switch write edits into the working copy.
 * `HasInstallmentChanges` compares it with the snapshot, and `EnableSave` uses that result to swap
 * the Save and Delete menu items. Saving, removing or a forced reload sets `isNecessaryUpdate`,
 * which `CloseActivity` passes on to the caller.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Managers.Segment;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Core.Model;
using Garmero.Core.Model.Installment;
using Garmero.Core.Services;
using Garmero.Droid;
using Garmero.Droid.Components.CustomViews;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.Spinners;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Phone;
using Garmero.Droid.Utils.Views;
using Clans.Fab;
using Humanizer;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Garmero.Droid
{
    [Activity(Label = "", ScreenOrientation = ScreenOrientation.Unspecified, Icon = "@drawable/icon_garmero", Theme = "@style/MyTheme.NoWindowTranslucentStatus", WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustResize)]
    public class InstallmentDetailActivity : BaseCompatActivity, FloatingActionMenu.IOnMenuToggleListener, OnCheckBoxIconCheckedChangeListener
    {
        /// <summary>
        /// Request code the string-id `Start` overload passes to `StartActivityForResult`.
        /// </summary>
        public static int REQUEST_CODE = 785;
        /// <summary>
        /// Set while the day-picker dialog is being opened and cleared 300 ms later, so repeated
        /// touch-up events on the due-day field don't stack several dialogs.
        /// </summary>
        private bool numberPickOpened;

        /// <summary>
        /// Working copy that every edit handler writes into. `RetrieveFields` and `SaveInstallment`
        /// replace it.
        /// </summary>
        private InstallmentModel installment;
        /// <summary>
        /// Snapshot taken at the end of each `RetrieveFields` and after each successful save.
        /// `HasInstallmentChanges` compares the working copy against it.
        /// </summary>
        private InstallmentModel installmentOld;

        private TextView customerName;
        private TextView totalValue;
        private TextView paymentCount;
        private TextView invoiceValue;
        private EditText paymentValue;
        private EditText dueDateValueText;
        private EditText descriptionText;
        private CheckBoxIcon checkBoleto;
        private CheckBoxIcon checkCreditCard;
        private AndroidX.AppCompat.Widget.SwitchCompat postalServiceCheck;
        private PaymentListAdapter paymentAdapter;
        private TextView hasNotPaymentText;

        private FloatingActionMenu fabMenu;
        private FrameLayout fabBackground;
        private LinearLayout mainLinearLayout;

        protected override int LayoutResource => Resource.Layout.activity_installment_detail;

        private StatusView mStatusView;
        /// <summary>
        /// When true at `CloseActivity`, `SetNecessaryUpdate` is called. It is set by the intent
        /// flag, a successful save, a removal and `OnNecessaryUpdate`. `UpdateInstallment` clears
        /// it.
        /// </summary>
        private bool isNecessaryUpdate;
        /// <summary>
        /// Guard for `OpenPaymentDetail`, cleared by a delayed action, so a double tap doesn't
        /// start two payment screens.
        /// </summary>
        private bool paymentOpened;
        /// <summary>
        /// Options built by `InstallmentHelper.BuildOptions`. `BuildFabMenu` matches them to
        /// buttons by translated label to decide each button's visibility.
        /// </summary>
        private List<InstallmentPopupObject> installmentPopupObjects;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetToolbarTitle(Resource.String.installment_detail);
            OverridePendingTransition(Resource.Animation.slide_in_right, Resource.Animation.slide_in_right);

            // The JSON comes from the `installment` extra that `Start` serializes. Until the
            // payment load finishes, this intent copy is the working model.
            installment = JsonConvert.DeserializeObject<InstallmentModel>(Intent.GetStringExtra("installment"));

            customerName = FindViewById<TextView>(Resource.Id.editCustomerSelected);
            totalValue = FindViewById<TextView>(Resource.Id.valueText);
            paymentValue = FindViewById<EditText>(Resource.Id.paymentValueText);
            invoiceValue = FindViewById<TextView>(Resource.Id.invoiceValueText);
            paymentCount = FindViewById<TextView>(Resource.Id.paymentCountText);
            dueDateValueText = FindViewById<EditText>(Resource.Id.dueDateValueText);
            descriptionText = FindViewById<EditText>(Resource.Id.descriptionText);
            checkBoleto = FindViewById<CheckBoxIcon>(Resource.Id.boletoCheckBoxIcon1);
            checkCreditCard = FindViewById<CheckBoxIcon>(Resource.Id.creditCardCheckBoxIcon1);
            hasNotPaymentText = FindViewById<TextView>(Resource.Id.hasNotPaymentText);
            postalServiceCheck = FindViewById<AndroidX.AppCompat.Widget.SwitchCompat>(Resource.Id.postalServiceCheck);
            fabMenu = FindViewById<FloatingActionMenu>(Resource.Id.fabMenu);
            fabBackground = FindViewById<FrameLayout>(Resource.Id.fabBackground);
            mainLinearLayout = FindViewById<LinearLayout>(Resource.Id.mainLinearLayout);
            mStatusView = FindViewById<StatusView>(Resource.Id.statusView);

            paymentAdapter = new PaymentListAdapter(this);
            // Tapping a payment row goes through `OnItemClick`, which fetches the full payment
            // before opening it.
            paymentAdapter.OnItemClicked += OnItemClick;

            // The dimmed background behind the open FAB menu closes the menu when tapped.
            fabBackground.Click += (sender, e) =>
            {
                fabMenu.Close(true);
            };

            fabMenu.SetOnMenuToggleListener(this);
            FabUtils.SetSpaceBottom(fabMenu, mainLinearLayout);

            fabMenu.SetClosedOnTouchOutside(true);
            fabMenu.IconAnimated = false;

            // The due-day field opens the number picker on finger lift rather than taking typed
            // input.
            dueDateValueText.Touch += (sender, e) =>
            {
                if (e.Event!.Action == MotionEventActions.Up)
                {
                    NumberPickerDialog();
                }
            };

            // All three fields share one handler, which tells them apart by `sender`.
            dueDateValueText.TextChanged += TextChanged;
            descriptionText.TextChanged += TextChanged;
            paymentValue.TextChanged += TextChanged;

            var width = ScreenUtils.GetScreenWidth();

            // On screens 480 or narrower, as reported by `ScreenUtils`, the two payment-method
            // boxes are stacked vertically.
            if (width <= 480)
            {
                ((LinearLayout)checkBoleto.Parent!).Orientation = Orientation.Vertical;
            }

            postalServiceCheck.CheckedChange += (sender, e) =>
            {
                // The model is changed only when the new switch state differs from it. When
                // `RetrieveFields` sets `Checked` to the model's own value, nothing is written and
                // `EnableSave` is not called.
                if (postalServiceCheck.Checked != installment.PostalService)
                {
                    installment.PostalService = e.IsChecked;
                    EnableSave();
                }
            };


            // Built from the intent copy, so the set of buttons reflects the plan as it was passed
            // in. Visibility is refreshed later by `BuildFabMenu`.
            installmentPopupObjects = InstallmentHelper.BuildOptions(installment);

            foreach (var popupObject in installmentPopupObjects)
            {
                // The edit option gets no button, because the fields on this screen are edited
                // directly.
                if (popupObject.ItemName == GetString(Resource.String.action_edit))
                {
                    continue;
                }

                var fab = new FloatingActionButton(this)
                {
                    ButtonSize = FloatingActionButton.SIZE_MINI,
                    LabelText = Locales.Translate(popupObject.ItemName)
                };

                fab.SetColorPressedResId(Resource.Color.primary_dark);
                fab.SetColorRippleResId(Resource.Color.primary_dark);
                // The icon is looked up by the key `installment.action.` plus the option name.
                var actionIcon = DrawableUtils.GetDrawableFromDataWithColor("installment.action." + popupObject.ItemName);
                fab.SetColorNormalResId(Resource.Color.primary_dark);
                fab.SetImageDrawable(actionIcon);
                fab.ContentDescription = fab.LabelText;

                fab.Click += (sender, e) =>
                {
                    // The option name is parsed to an `InstallmentAction` for tracking. The popup
                    // object is then refreshed against the current working copy, which may hold
                    // unsaved edits, before the action runs.
                    InstallmentTracker.OnActionSelected(popupObject.Installment, popupObject.ItemName.GetEnum<InstallmentAction>(), true);
                    InstallmentHelper.RefreshInstallmentPopup(popupObject, installment);

                    InstallmentHelper.OnMenuOptionSelected(this, popupObject);
                    fabMenu.Close(true);
                };

                fabMenu.AddMenuButton(fab);
            }

            // A caller can ask for the update flag up front, so closing reports an update even
            // when nothing was saved here.
            if (Intent.GetBooleanExtra(BaseCompatActivity.PARAM_UPDATE_NECESSARY, false))
            {
                isNecessaryUpdate = true;
            }

            // Runs on the base class's `AfterPosted` event rather than inline in `OnCreate`.
            AfterPosted += () =>
            {
                // With the `changeToParentFragment` extra, the navigation screen switches to the
                // anticipation tab after 1000 ms. If `NavigationActivity` is null, the switch is
                // skipped.
                if (Intent.GetBooleanExtra("changeToParentFragment", false))
                {
                    MobileAlertManager.TrackAction("InstallmentDetailActivity", "changeToParentFragment");

                    ActionUtils.RunAfter(() =>
                    {
                        NavigationActivity?.ChangeFragment(SideBarTabId.ANTICIPATION, -1);
                    }, 1000);
                }


                // Shown only with the financial module on and an anticipation awaiting contract
                // agreement. It checks the intent copy, because the payment load may not have
                // replaced it yet.
                if (SharedModules.HasFinancial() && installment.AnticipationInfo != null && installment.AnticipationInfo.IsAwaitingContractAgreement())
                {
                    MaterialDialogManager.Create(this, Resource.String.pending_anticipation_title)?
                        .SetMessage("Este parcelamento possui uma antecipação aguardando sua assinatura")
                        .SetPositiveButton(Resource.String.see_pending_anticipation_action, () =>
                        {
                            AnticipationHelper.ResolveAnticipationActivity(this, installment.AnticipationInfo.Id);
                        })?.SetNegativeButton(Resource.String.title_remind_later_button);
                }
            };

            // Payments load under a progress dialog. `GetPaymentList` then fills the fields, so
            // until it finishes the views hold their layout defaults.
            RunOnUiThread(async () =>
            {
                var progressDialog = GarmeroProgressDialog.Create(this, Resource.String.loading);

                await GetPaymentList(installment);

                DialogUtils.TryDismiss(progressDialog);
            });
        }

        /// <summary>
        /// Copies a field's text into the working copy and refreshes the Save and Delete items. It
        /// returns early when nothing actually changed, so programmatic writes of the same value
        /// don't mark the plan as edited.
        /// </summary>
        private void TextChanged(object? sender, Android.Text.TextChangedEventArgs e)
        {
            var field = (EditText)sender!;

            // An empty due-day or amount field is ignored, so `int.Parse` and
            // `DecimalUtils.ToDecimal` never see an empty string. Only the description may be
            // cleared.
            if (string.IsNullOrEmpty(field.Text) && field != descriptionText)
            {
                return;
            }

            if (field == descriptionText)
            {
                // Equal text means no edit, and the handler returns before `EnableSave`.
                if (installment.Description == descriptionText.Text)
                {
                    return;
                }

                installment.Description = descriptionText.Text;
            }
            else if (field == dueDateValueText)
            {
                // The text comes from either the picker (1–31) or `ExpirationDay.ToString()` in
                // `RetrieveFields`. For example, picking 15 sets `ExpirationDay` to 15.
                var day = int.Parse(dueDateValueText.Text!);

                // Writing the same day back, as `RetrieveFields` does, is not counted as an edit.
                if (installment.ExpirationDay == day)
                {
                    return;
                }

                installment.ExpirationDay = day;
            }
            else if (field == paymentValue)
            {
                // The mask is applied with this same handler passed in, so the handler can run
                // again for the text the mask writes. The amount follows the masked text.
                EditTextUtils.ApplyMoneyMask(field, TextChanged);
                installment.PaymentValue = DecimalUtils.ToDecimal(paymentValue.Text);
            }

            // Reached only when a field actually changed the model, or after the amount was
            // re-masked.
            EnableSave();
        }

        /// <summary>
        /// Takes a freshly loaded plan as the working copy, fills every view from it, sets the
        /// enabled and visible state, and ends by snapshotting into `installmentOld`. Setting view
        /// text here fires `TextChanged`, and any changes those handlers make, such as the amount
        /// parsed back from its masked text, land in the model before the snapshot.
        /// </summary>
        public void RetrieveFields(InstallmentModel installment)
        {
            // A fresh empty object to receive the snapshot clone at the end of this method.
            installmentOld = new InstallmentModel();

            this.installment = installment;

            // A null description is normalised to empty. Otherwise the empty description field,
            // restored below, would compare unequal to the snapshot.
            if (installment.Description == null) installment.Description = "";

            customerName.Text = installment.CustomerName;
            totalValue.Text = ValueFormat.FormatWithCurrencySymbol(installment.Value);
            paymentValue.Text = ValueFormat.FormatWithCurrencySymbol(installment.PaymentValue);
            paymentCount.Text = installment.InstallmentCount.ToString();
            dueDateValueText.Text = installment.ExpirationDay.ToString();
            // When the description is empty, a placeholder string is shown. That fires TextChanged
            // with the placeholder, so the model's description is restored right after.
            var description = installment.Description;
            descriptionText.Text = !string.IsNullOrEmpty(installment.Description) ? installment.Description : GetString(Resource.String.installment_without_description);
            installment.Description = description;
            postalServiceCheck.Checked = installment.PostalService;

            // The postal-service switch is hidden when billing is by credit card only.
            postalServiceCheck.SetVisible(installment.BillingType != BillingTypeEnum.CREDIT_CARD.ToString());

            // A plan that can't be edited has all inputs disabled. Nothing in this method enables
            // them again.
            if (!installment.CanEdit)
            {
                paymentValue.Enabled = false;
                dueDateValueText.Enabled = false;
                descriptionText.Enabled = false;
                postalServiceCheck.Enabled = false;
                checkCreditCard.Enabled = false;
                checkBoleto.Enabled = false;
            }

            // The boxes follow the same mapping as `OnCheckedChange`: BOLETO checks boleto,
            // CREDIT_CARD checks card, UNDEFINED checks both.
            if (installment.BillingType == BillingTypeEnum.BOLETO.ToString())
            {
                checkBoleto.Checked = true;
            }
            else if (installment.BillingType == BillingTypeEnum.CREDIT_CARD.ToString())
            {
                checkCreditCard.Checked = true;
            }
            else if (installment.BillingType == BillingTypeEnum.UNDEFINED.ToString())
            {
                checkBoleto.Checked = true;
                checkCreditCard.Checked = true;
            }

            // On the first call, listeners are attached only after the initial check state is set,
            // so that setup doesn't go through `OnCheckedChange`.
            checkBoleto.SetOnCheckedChangeListener(this);
            checkCreditCard.SetOnCheckedChangeListener(this);

            // Rebuilt from the loaded plan so `BuildFabMenu` below works from current option
            // states.
            installmentPopupObjects = InstallmentHelper.BuildOptions(installment);

            //Status

            if (!installment.StatusEnum.IsNone())
            {
                mStatusView.SetVisible(true);
                // Both the style key and the label key are derived from the status, such as
                // `installment_` plus the enum name.
                mStatusView.SetStatus($"installment_{installment.StatusEnum}",
                    "installment." + installment.Status);
            }
            else
            {
                mStatusView.SetVisible(false);
            }

            //Fiscal

            var invoiceStatus = FindViewById<TextView>(Resource.Id.fiscalCurrent);

            // Fiscal rows appear only when invoices may be shown and the plan has invoice info.
            // Tapping the status opens that invoice.
            if (InvoiceService.CanShowFiscalInfo() && installment.InvoiceInfo.IsNotNull())
            {
                invoiceStatus.SetParentVisible(true);
                invoiceValue.SetParentVisible(true);

                invoiceStatus.Text = Locales.Translate("customer_invoice_status_" + installment.InvoiceInfo!.Status);
                invoiceStatus.SetOnClickListener(new CustomOnClickListener(() =>
                {
                    CustomerInvoiceViewActivity.Start(this, installment.InvoiceInfo.Id);
                }));

                invoiceValue.Text = ValueFormat.FormatWithCurrencySymbol(installment.InvoiceInfo.Value);
            }
            else
            {
                invoiceValue.SetParentVisible(false);
                invoiceStatus.SetParentVisible(false);
            }


            var pendingAnticipation = FindViewById<TextView>(Resource.Id.pendingAnticipationOpen);
            // The anticipation row appears only with the financial module and anticipation info.
            // Its label is the status translated with the `receivable_anticipation_` prefix.
            if (SharedModules.HasFinancial() && installment.AnticipationInfo.IsNotNull())
            {
                pendingAnticipation.Text = Locales.Translate(installment.AnticipationInfo!.Status, "receivable_anticipation_");
                pendingAnticipation.SetOnClickListener(new SafeOnClickListener(() =>
                {
                    AnticipationHelper.ResolveAnticipationActivity(this, installment.AnticipationInfo.Id);
                }));
                pendingAnticipation.SetParentVisible(true);
            }
            else
            {
                pendingAnticipation.SetParentVisible(false);
            }

            // The baseline is taken after all view writes and handler side effects, so a fresh
            // load starts with no changes.
            ObjectUtils.Clone(installment, installmentOld);

            // Button visibility and the Save and Delete items are refreshed from the new state.
            BuildFabMenu();
            EnableSave();
        }

        /// <summary>
        /// Finds each option by comparing its translated name with the button label, since buttons
        /// were created with `Locales.Translate(ItemName)`. Buttons without a matching option keep
        /// their current visibility.
        /// </summary>
        public void BuildFabMenu()
        {
            for (var i = 0; i < fabMenu.ChildCount; i++)
            {
                if (fabMenu.GetChildAt(i) is FloatingActionButton)
                {
                    var fab = (FloatingActionButton)fabMenu.GetChildAt(i);

                    if (fab.LabelText != null)
                    {
                        var installmentPopupObject = installmentPopupObjects
                            .Where(arg => Locales.Translate(arg.ItemName) == fab.LabelText)
                            .SingleOrDefault();

                        if (installmentPopupObject.IsNotNull())
                        {
                            fab.SetVisible(installmentPopupObject.Enabled);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// On success, the payment list is built and then `RetrieveFields` adopts the given plan.
        /// On failure, only a toast is shown, and neither the fields nor the snapshot are touched.
        /// </summary>
        public async Task GetPaymentList(InstallmentModel installment)
        {
            var result = await ApiPaymentActions.List(0, 10, installment);

            if (result.ResponseRequest)
            {
                var response = (ObjectListModel<PaymentModel>)result.ResponseList;
                BuildPaymentList(response.Data);
                RetrieveFields(installment);
            }
            else
            {
                CustomToast.Create(result.ErrorMessage);
            }
        }

        /// <summary>
        /// Replaces the payment rows in `paymentsLinearLayout` with rows sorted by parsed due date.
        /// The `hasNotPaymentText` child is kept and shown only when the list is empty.
        /// </summary>
        public void BuildPaymentList(List<PaymentModel> payments)
        {
            if (payments.Count == 0)
            {
                hasNotPaymentText.SetVisible(true);
            }
            else
            {
                hasNotPaymentText.SetVisible(false);
            }

            payments = payments
                .OrderBy(arg => DateFormat.GetDateFromString(arg.DueDate))
                .ToList();

            paymentAdapter.SetData(payments);

            LinearLayout paymentsLinearLayout = FindViewById<LinearLayout>(Resource.Id.paymentsLinearLayout);

            // Every child except the empty-list text is detached before the new rows are added, so
            // rows don't accumulate across reloads.
            foreach (var view in paymentsLinearLayout.GetChildren().Where(children => children != hasNotPaymentText))
            {
                view.DetachFromParent();
            }

            ListUtils.BuildAdapterViews(this, paymentAdapter)
                .ForEach(paymentsLinearLayout.AddView);
        }

        /// <summary>
        /// Reloads the plan from the server and, through `GetPaymentList`, makes it the new working
        /// copy. Any unsaved edits are replaced. If the fetch fails, the screen stays as it is.
        /// </summary>
        public async Task UpdateInstallment()
        {
            // Cleared here. `OnNecessaryUpdate` sets it back to true once the reload finishes.
            isNecessaryUpdate = false;

            var progressDialog = GarmeroProgressDialog.Create(this, Resource.String.updating);
            var result = await ApiInstallmentActions.Get(installment.Id);

            if (result.ResponseRequest)
            {
                var currentInstallment = (InstallmentModel)result.ResponseGet;
                await GetPaymentList(currentInstallment);
            }

            DialogUtils.TryDismiss(progressDialog);
        }

        /// <summary>
        /// Opens a day picker for `ExpirationDay`.
        /// </summary>
        public void NumberPickerDialog()
        {
            if (numberPickOpened)
            {
                return;
            }

            numberPickOpened = true;

            var materialDialog = MaterialDialogManager.Create(this, "Selecione o dia");

            // Days run 1 to 31, and the picker starts at the current `ExpirationDay`.
            var numberPicker = new NumberPicker(this!)
            {
                MinValue = 1,
                MaxValue = 31,
                LayoutParameters = new ViewGroup.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent),
                Value = installment.ExpirationDay
            };

            numberPicker.SetDividerColor(ColorString.BLACK_54);
            materialDialog.SetView(numberPicker);

            // Writing the field fires `TextChanged`, which parses the text into `ExpirationDay`.
            // Nothing is written if the day didn't change.
            void onPositive(object? sender, EventArgs e)
            {
                var value = numberPicker.Value.ToString();

                if (value != dueDateValueText.Text)
                {
                    dueDateValueText.Text = value;
                    EnableSave();
                }
            }

            materialDialog.SetPositiveButton(GetString(Resource.String.ok), onPositive);
            materialDialog.SetNegativeButton(GetString(Resource.String.action_cancel));

            // The guard is released after 300 ms, whether or not the dialog is still open.
            ActionUtils.RunAfter(() =>
            {
                numberPickOpened = false;
            }, delayMilliseconds: 300);
        }

        /// <summary>
        /// The two checkboxes map to a billing type. Boleto alone gives BOLETO, card alone gives
        /// CREDIT_CARD, both give UNDEFINED, and neither gives null. The same mapping
        /// is used when RetrieveFields sets the boxes.
        /// </summary>
        public void OnCheckedChange(CheckBoxIcon checkboxIcon, bool isChecked)
        {
            if (checkboxIcon == checkBoleto)
            {
                if (isChecked)
                {
                    if (checkCreditCard.Checked)
                    {
                        installment.BillingType = BillingTypeEnum.UNDEFINED.ToString();
                    }
                    else
                    {
                        installment.BillingType = BillingTypeEnum.BOLETO.ToString();
                    }
                }
                else
                {
                    if (checkCreditCard.Checked)
                    {
                        installment.BillingType = BillingTypeEnum.CREDIT_CARD.ToString();
                    }
                    else
                    {
                        installment.BillingType = null;
                    }
                }
            }
            else if (checkboxIcon == checkCreditCard)
            {
                if (isChecked)
                {
                    if (checkBoleto.Checked)
                    {
                        installment.BillingType = BillingTypeEnum.UNDEFINED.ToString();
                    }
                    else
                    {
                        installment.BillingType = BillingTypeEnum.CREDIT_CARD.ToString();
                    }
                }
                else
                {
                    if (checkBoleto.Checked)
                    {
                        installment.BillingType = BillingTypeEnum.BOLETO.ToString();
                    }
                    else
                    {
                        installment.BillingType = null;
                    }
                }
            }

            // Called after every box change, including those that set `BillingType` to null.
            EnableSave();
        }

        /// <summary>
        /// A disabled account locks the due day and amount and hides the FAB. Delete is shown when
        /// the plan allows it, before the base menu setup runs.
        /// </summary>
        public override void OnCreateMenu(IMenu item)
        {
            if (Account.IsDisabled())
            {
                dueDateValueText.Enabled = false;
                paymentValue.Enabled = false;

                fabMenu.HideMenuButton(false);
            }

            if (installment.CanDelete)
            {
                DeleteItem.SetVisible(true);
            }

            base.OnCreateMenu(item);
        }

        public override bool OnMenuItemSelected(IMenuItem item)
        {
            // When the plan has an invoice or payments with pending invoices, a warning is shown
            // first, and its callback leads to the same removal dialog.
            if (item == DeleteItem)
            {
                if (installment.InvoiceInfo.IsNotNull() || installment.HasPaymentsWithPendingInvoices)
                {
                    InvoiceOriginRemoveWarningDialog.Create(this, ShowRemoveInstallmentDialog).Show(installment);
                }
                else
                {
                    ShowRemoveInstallmentDialog();
                }
            }
            else if (item == SaveItem)
            {
                // Validation runs only when something changed. A failed check consumes the menu
                // event.
                if (HasInstallmentChanges() && !ValidateFields())
                {
                    return true;
                }

                // With no changes, Save does nothing beyond the base handler.
                if (HasInstallmentChanges())
                {
                    var message = string.Empty;

                    // Plans with invoices get the invoice edit warning, with the translated
                    // invoice status or null, placed before the confirmation question.
                    if (installment.InvoiceInfo.IsNotNull() || installment.HasPaymentsWithPendingInvoices)
                    {
                        var invoiceStatus = installment.InvoiceInfo?.Status;

                        message += Core.CustomerInvoiceHelper.BuildEditWarningText(installment, invoiceStatus == null ? null : Locales.Translate(
                            invoiceStatus, "customer_invoice_status_"));

                        message += "\n\n";
                    }

                    message += GetString(Resource.String.installment_edit_question);

                    var dialog = MaterialDialogManager.Create(this,
                        GetString(Resource.String.alert_recurring_edit_title), message);

                    // `Save` validates again and checks for changes before posting.
                    dialog.SetPositiveButton(GetString(Resource.String.yes), async (sender, e) =>
                    {
                        await Save();
                    });

                    dialog.SetNegativeButton(GetString(Resource.String.action_cancel));
                }
            }

            // The base handler runs for every item, including after Delete or Save have been
            // handled.
            return base.OnMenuItemSelected(item);
        }

        private void ShowRemoveInstallmentDialog()
        {
            // The question is formatted with the number of remaining payments.
            var materialDialog = MaterialDialogManager.Create(this,
                GetString(Resource.String.remove_recurring_payment_title),
                AndroidString.Get(Resource.String.remove_recurring_payment_question, installment.RemainingPaymentsCount));

            materialDialog.SetNegativeButton(GetString(Resource.String.action_cancel));
            materialDialog.SetPositiveButton(GetString(Resource.String.yes_remove), async (sender, e) =>
            {
                await RemoveInstallment();
            });
        }

        /// <summary>
        /// The unsaved-changes check runs before the base home handling.
        /// </summary>
        public override void OnHomeButtonClick()
        {
            AlertCaseExitWithoutSave();

            base.OnHomeButtonClick();
        }

        public void AlertCaseExitWithoutSave()
        {
            // The keyboard is hidden first so the dialog isn't covered.
            Keyboard.Hide(View!);

            if (HasInstallmentChanges())
            {
                var exitAlert = MaterialDialogManager.Create(this,
                    GetString(Resource.String.alert_recurring_edit_title),
                    GetString(Resource.String.alert_exit_without_save_message));

                exitAlert.SetPositiveButton(GetString(Resource.String.yes),
                    async (sender, e) =>
                    {
                        // The screen closes only when Save succeeds, so edits stay when the save
                        // failed or was rejected by validation.
                        if (await Save())
                        {
                            CloseActivity();
                        }
                    });

                // This button closes without saving. The edits are dropped with the screen.
                exitAlert.SetNegativeButton(GetString(Resource.String.alert_exit_without_save_btn_exit),
                    (sender, e) =>
                    {
                        CloseActivity();
                    });
            }
            else
            {
                CloseActivity();
            }
        }

        public override void OnBackPressed()
        {
            // An open FAB menu takes the back press and closes. Only a closed menu leads to the
            // exit check.
            if (fabMenu.IsOpened)
            {
                fabMenu.Close(true);
            }
            else
            {
                AlertCaseExitWithoutSave();
            }
        }

        public async Task RemoveInstallment()
        {
            var removed = await InstallmentHelper.RemoveInstallment(this, installment);

            // A successful removal flags an update so the caller refreshes when this screen
            // closes.
            if (removed)
            {
                isNecessaryUpdate = true;
                CloseActivity();
            }
        }

        /// <summary>
        /// Validates and posts the working copy under a progress dialog. With no changes, no
        /// request is made and false is returned. The dialog is dismissed on every path after it is
        /// created.
        /// </summary>
        public async Task<bool> Save()
        {
            if (HasInstallmentChanges() && !ValidateFields())
            {
                return false;
            }

            var progressDialog = GarmeroProgressDialog.Create(this, Resource.String.save_payment_loading);
            var save = false;

            if (HasInstallmentChanges())
            {
                save = await SaveInstallment();
            }
            else if (HasInstallmentChanges())
            {
                save = await SaveInstallment();
            }

            DialogUtils.TryDismiss(progressDialog);

            return save;
        }

        /// <summary>
        /// On success, the server's copy becomes the working model and the snapshot is retaken. The
        /// payment reload then runs `RetrieveFields` and snapshots again. On failure, the error is
        /// tracked and shown, and the edits stay in place.
        /// </summary>
        public async Task<bool> SaveInstallment()
        {
            var objApiGenericRequest = await ApiInstallmentActions.Save(installment);

            if (objApiGenericRequest.ResponseRequest == true)
            {
                installment = (InstallmentModel)objApiGenericRequest.ResponsePost;
                CustomToast.Create(Resource.String.successfuly_edit);
                ObjectUtils.Clone(installment, installmentOld);
                EnableSave();

                await GetPaymentList(installment);

                isNecessaryUpdate = true;
            }
            else
            {
                Track.Installment(AnalyticsEvents.InstallmentSaveError, installment, objApiGenericRequest.ErrorMessage);
                CustomToast.Create(objApiGenericRequest.ErrorMessage);
            }

            return objApiGenericRequest.ResponseRequest;
        }

        public bool ValidateFields()
        {
            // The per-payment amount must be at least `SharedPaymentConfig.MinPaymentValue`.
            if (installment.PaymentValue < SharedPaymentConfig.MinPaymentValue)
            {
                CustomToast.Create($"O valor mínimo por parcela é de {ValueFormat.FormatWithCurrencySymbol(SharedPaymentConfig.MinPaymentValue)}");
                return false;
            }

            // The check reads the boxes themselves, not `BillingType`. With both unchecked, the
            // model holds null.
            if (!checkBoleto.Checked && !checkCreditCard.Checked)
            {
                CustomToast.Create("Por favor selecione ao menos uma forma de pagamento.");
                return false;
            }

            // Postal delivery needs a customer city. Without one, a dialog explains this and the
            // save is refused.
            if (postalServiceCheck.Checked)
            {
                if (installment.GetCustomerModel().City == null)
                {
                    MaterialDialogManager.Create(this, Resource.String.postal_service_edit_city_title, Resource.String.postal_service_edit_city_message);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// With unsaved changes, Save is shown when the plan is editable and Delete is hidden.
        /// Otherwise Save is hidden and Delete follows `CanDelete`.
        /// </summary>
        public void EnableSave()
        {
            // The menu items may not exist yet, because the handlers run before the menu is
            // created.
            if (SaveItem == null || DeleteItem == null)
            {
                return;
            }

            if (HasInstallmentChanges())
            {
                SaveItem.SetVisible(installment.CanEdit);
                DeleteItem.SetVisible(false);
            }
            else
            {
                SaveItem.SetVisible(false);
                DeleteItem.SetVisible(installment.CanDelete);
            }
        }

        /// <summary>
        /// Fetches the full payment before opening it. If the fetch fails, nothing opens and the
        /// progress dialog is still dismissed.
        /// </summary>
        public async void OnItemClick(PaymentModel paymentModel)
        {
            var progressDialog = GarmeroProgressDialog.Create(this, Resource.String.load_information_list);
            var result = await ApiPaymentActions.Get(paymentModel.Id);

            if (result.ResponseRequest)
            {
                OpenPaymentDetail((PaymentModel)result.ResponseGet);
            }

            DialogUtils.TryDismiss(progressDialog);
        }

        public void OpenPaymentDetail(PaymentModel payment)
        {
            if (paymentOpened)
            {
                return;
            }

            paymentOpened = true;

            // The third argument is passed as `true` to `PaymentViewActivity.Start`.
            PaymentViewActivity.Start(this, payment, true);

            ActionUtils.RunAfter(() =>
            {
                paymentOpened = false;
            });
        }

        public override async void OnNecessaryUpdate()
        {
            base.OnNecessaryUpdate();

            // After the reload, the flag is set again so the caller also refreshes when this
            // screen closes.
            await UpdateInstallment();
            isNecessaryUpdate = true;
        }

        public void CloseActivity()
        {
            // The pending-update flag is passed on before the screen slides out.
            if (isNecessaryUpdate)
            {
                SetNecessaryUpdate();
            }

            ActivityUtils.CloseActivityToRight(this);
        }

        public void OnMenuToggle(bool opened)
        {
            // Closing hides the background after a `RunAfter` delay, while opening shows it at
            // once.
            if (!opened)
            {
                ActionUtils.RunAfter(() => fabBackground.SetVisible(false));
            }
            else
            {
                fabBackground.SetVisible(true);
            }
        }

        public bool HasInstallmentChanges()
        {
            // `CustomerId`, `CustomerName` and `HasOverduePayments` are excluded, so differences
            // in them never count as edits.
            return ObjectUtils.Compare(installmentOld, installment,
                new List<string>() { nameof(installment.CustomerId), nameof(installment.CustomerName), nameof(installment.HasOverduePayments) });
        }

        public static void Start(Activity activity, InstallmentModel installmentModel, int requestCode = 0)
        {
            // The base `CloseActivity` for this type is called before a new instance is started.
            CloseActivity<InstallmentDetailActivity>();

            var intent = new Intent(activity, typeof(InstallmentDetailActivity));

            // The whole plan goes through the intent as JSON and is read back in `OnCreate`.
            intent.PutExtra("installment", JsonConvert.SerializeObject(installmentModel));

            activity.StartActivityForResult(intent, requestCode);
        }

        internal static async void Start(Activity activity, string installmentId)
        {
            // Loads the plan by id under a progress dialog, which is dismissed before the result
            // is checked. On success the screen opens with `REQUEST_CODE`. On failure a snackbar
            // shows the error.
            var garmeroProgress = GarmeroProgressDialog.Create(activity);

            var result = await ApiInstallmentActions.Get(installmentId);

            garmeroProgress.Dismiss();

            if (result.ResponseRequest)
            {
                Start(activity, result.ResponseGet.Cast<InstallmentModel>(), REQUEST_CODE);
            }
            else
            {
                GarmeroSnackbar.Build(activity).WithText(result.ErrorMessage).Show(true);
            }
        }
    }
}
