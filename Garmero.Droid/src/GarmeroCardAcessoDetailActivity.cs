/*
 * Shows one access card's details and lets the user request a recharge from the account balance
 * into the card. OnCreate reads the card model, the account balance and two flags from the Intent,
 * then fills the views through SetGarmeroCardModel, which is the single place that redraws card
 * data and is reused after saves, blocks, PIN changes and refreshes. The recharge panel starts
 * moved up by its own height and slides between that offset and zero, with spaceView growing to
 * match. A valid amount opens the insert-balance summary screen. OnNecessaryUpdate reloads the
 * history, balance and card when that screen reports changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using AndroidX.CardView.Widget;
using AndroidX.ViewPager.Widget;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;

using Garmero.Core;
using static Garmero.Core.GarmeroCardAction;
using static Garmero.Core.GarmeroCardService;
using static Garmero.Core.GarmeroCardStatus;
using GarmeroCardModel = Garmero.Core.GarmeroCardModel;
using Garmero.Droid.Utils.Views;
using AnimationUtils = Garmero.Droid.Utils.Views.AnimationUtils;
using static Garmero.Core.ApiFinanceActions;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus", Label = "", Icon = "@drawable/icon_garmero", ScreenOrientation = ScreenOrientation.Unspecified, WindowSoftInputMode = SoftInput.AdjustResize | SoftInput.StateHidden)]
    public class GarmeroCardAcessoDetailActivity : BaseCompatActivity, View.IOnClickListener, View.IOnTouchListener
    {
        /// <summary>
        /// Request code this screen is started with by Start, so callers can tell its results
        /// apart.
        /// </summary>
        public const int REQUEST_CODE = 311;

        private const string ACCOUNT_BALANCE_PARAM = "accountBalance";
        private const string WITH_RECHARGE_VIEW_OPENED = "withRechargeViewOpened";
        private const string CAN_REQUEST_RECHARGE_PARAM = "canRequestRecharge";

        private ImageButton imageButtonInsertBalance;

        private ImageView imageStatus;
        private TextView statusText;
        private TextView cardBalanceText;
        private TextView garmeroBalanceText;
        private EditText valueText;

        private GarmeroCardModel mGarmeroCardModel;

        private GarmeroCardAcessoCardInfo mGarmeroCardAcessoInfo;
        private GarmeroCardRechargeHistory garmeroCardRechargeHistory;
        private GarmeroCardAcessoExtract mGarmeroCardAcessoExtract;

        private CardView requestRechargeCardView;

        private RelativeLayout balanceBackgroundView;
        private Button insertButton;
        private Button cancelButton;

        private View spaceView;

        private ScrollView scrollView;
        private CardView cardBalanceView;

        private decimal mAccountBalance;

        /// <summary>
        /// Both flags come from Intent extras: the first asks for the recharge panel to open on
        /// entry, the second allows recharging at all and hides the balance and panel when false.
        /// </summary>
        private bool mShouldOpenRecharge, mCanRequestRecharge;

        /// <summary>
        /// Measured height of the recharge panel, taken once after layout; used as the hidden
        /// offset and as the spacer height when open.
        /// </summary>
        private int requestRechargeCardViewHeight;

        protected override int LayoutResource => Resource.Layout.activity_garmero_card_access_detail;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            OverridePendingTransition(Resource.Animation.fade_in, Resource.Animation.fade_in);

            imageButtonInsertBalance = FindViewById<ImageButton>(Resource.Id.imageButtonInsertBalance);
            imageButtonInsertBalance.SetRadius(0, 2, 2, 0);

            requestRechargeCardView = FindViewById<CardView>(Resource.Id.requestRechargeCardView);

            mGarmeroCardAcessoInfo = FindViewById<GarmeroCardAcessoCardInfo>(Resource.Id.cardInfo);

            imageStatus = FindViewById<ImageView>(Resource.Id.imageStatus);
            statusText = FindViewById<TextView>(Resource.Id.statusText);
            cardBalanceText = FindViewById<TextView>(Resource.Id.cardBalanceText);
            garmeroBalanceText = FindViewById<TextView>(Resource.Id.garmeroBalanceText);
            valueText = FindViewById<EditText>(Resource.Id.valueText);
            valueText.TextChanged += OnTextChanged;

            spaceView = FindViewById<View>(Resource.Id.spaceView);

            balanceBackgroundView = FindViewById<RelativeLayout>(Resource.Id.balanceBackgroundView);
            insertButton = FindViewById<Button>(Resource.Id.insertButton);
            cancelButton = FindViewById<Button>(Resource.Id.cancelButton);

            scrollView = FindViewById<ScrollView>(Resource.Id.scrollView);
            cardBalanceView = FindViewById<CardView>(Resource.Id.cardBalanceView);

            // These extras must be read before SetGarmeroCardModel below, because it formats
            // mAccountBalance and checks mCanRequestRecharge.
            mGarmeroCardModel = IntentUtils.GetModel<GarmeroCardModel>(Intent);
            mAccountBalance = IntentUtils.GetDecimalExtra(Intent, ACCOUNT_BALANCE_PARAM);
            mShouldOpenRecharge = IntentUtils.GetBooleanExtra(Intent, WITH_RECHARGE_VIEW_OPENED);
            mCanRequestRecharge = IntentUtils.GetBooleanExtra(Intent, CAN_REQUEST_RECHARGE_PARAM);

            SetGarmeroCardModel(mGarmeroCardModel);

            mGarmeroCardAcessoInfo.SetGarmeroCardModel(mGarmeroCardModel);
            // Saving from the info view redraws the card and flags that the caller needs to
            // refresh.
            mGarmeroCardAcessoInfo.OnSaveAction = (garmeroCardModel) =>
            {
                SetGarmeroCardModel(garmeroCardModel);
                SetNecessaryUpdate();
            };

            garmeroCardRechargeHistory = FindViewById<GarmeroCardRechargeHistory>(Resource.Id.garmeroCardTransactionList);
            // Posted so the list loads after the view is queued on the UI thread; the async load
            // does not block OnCreate.
            garmeroCardRechargeHistory.Post(async () => { await garmeroCardRechargeHistory.SetGarmeroCardId(mGarmeroCardModel.Id); });

            mGarmeroCardAcessoExtract = FindViewById<GarmeroCardAcessoExtract>(Resource.Id.garmeroCardExtract);
            mGarmeroCardAcessoExtract.Post(async () => { await mGarmeroCardAcessoExtract.SetGarmeroCardId(mGarmeroCardModel.Id); });

            imageButtonInsertBalance.SetOnClickListener(this);
            insertButton.SetOnClickListener(this);
            cancelButton.SetOnClickListener(this);

            balanceBackgroundView.Background = DrawableUtils.GetDrawable(Resource.Drawable.shape_up_cornered_background, ColorUtils.WHITE);

            garmeroCardRechargeHistory.SetOnTouchListener(this);
            scrollView.SetOnTouchListener(this);

            // The panel height is only known after layout, so hiding it above its resting position
            // and the optional auto-open wait for this callback. Opening needs both flags: a
            // requested open is ignored when recharging is not allowed.
            requestRechargeCardView.RunAfterLayoutChanged(() =>
            {
                requestRechargeCardViewHeight = requestRechargeCardView.Height;
                requestRechargeCardView.SetY(-requestRechargeCardViewHeight);

                if (mShouldOpenRecharge && mCanRequestRecharge)
                    OpenInsertBalanceView();
            });

            valueText.FocusChange += (s, e) =>
            {
                // The 300 ms delay lets the soft keyboard resize the window before scrolling back
                // to the top.
                if (e.HasFocus)
                    ActionUtils.RunAfter(() => scrollView.ScrollTo(0, 0), 300);
            };
        }

        /// <summary>
        /// Re-masks the amount and checks it against the account balance on every edit. Example:
        /// balance 50.00 and typed 60.00 gives an error with the balance, warning colour and a
        /// hidden balance line; typing 40.00 restores the primary colour and shows the line again.
        /// </summary>
        private void OnTextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (sender.Equals(valueText))
            {
                // The mask helper receives this handler along with the field; the sender check
                // limits all of this work to valueText.
                EditTextUtils.ApplyMoneyMask(valueText, OnTextChanged);

                if (valueText.Text.ToDecimal() > mAccountBalance)
                {
                    valueText.SetErrorMessage(true, AndroidString.Format(Resource.String.insufficient_balance_text, mAccountBalance.FormatWithCurrencySymbol()));
                    valueText.SetTextColor(ColorUtils.WARNING);

                    ViewVisibilityUtils.SetVisible(garmeroBalanceText, false);
                }
                else
                {
                    valueText.SetTextColor(ColorUtils.PRIMARY);
                    valueText.SetErrorMessage(false);

                    ViewVisibilityUtils.SetVisible(garmeroBalanceText, true);
                }

                ActionUtils.RunAfter(() => scrollView.ScrollTo(0, 0), 300);
            }
        }

        public override void OnHomeButtonClick()
        {
            ActivityUtils.CloseActivityToRight(this);
            base.OnHomeButtonClick();
        }

        public override void OnBackPressed()
        {
            ActivityUtils.CloseActivityToRight(this);
            base.OnBackPressed();
        }

        /// <summary>
        /// The panel slides up to minus its height, and only after the animation ends are the
        /// button corners and rounded background restored and the panel hidden. The spacer
        /// collapses at the same time, so the content below moves back up.
        /// </summary>
        public void CloseInsertBalanceView()
        {
            AnimationUtils.MoveY(requestRechargeCardView, -requestRechargeCardViewHeight, () =>
            {
                imageButtonInsertBalance.SetRadius(0, 2, 2, 0);
                balanceBackgroundView.Background = DrawableUtils.GetDrawable(Resource.Drawable.shape_up_cornered_background, ColorUtils.WHITE);

                ViewVisibilityUtils.SetVisible(requestRechargeCardView, false);
            });

            AnimationUtils.SetHeight(spaceView, 0);
        }

        /// <summary>
        /// The panel is made visible right away and slides down to Y 0 while the spacer grows to
        /// the panel height, so the panel does not cover the content below it.
        /// </summary>
        public void OpenInsertBalanceView()
        {
            imageButtonInsertBalance.SetRadius(0, 2, 0, 0);

            AnimationUtils.MoveY(requestRechargeCardView, 0, () =>
            {
                balanceBackgroundView.Background = DrawableUtils.GetDrawable(Resource.Drawable.shape_cornered_background, ColorUtils.WHITE);
            });

            AnimationUtils.SetHeight(spaceView, requestRechargeCardViewHeight);

            ViewVisibilityUtils.SetVisible(requestRechargeCardView, true);
        }

        /// <summary>
        /// Toggling the panel is blocked for DAMAGED cards, but the insert button check below runs
        /// whatever the status.
        /// </summary>
        public void OnClick(View v)
        {
            if (mGarmeroCardModel.StatusEnum != DAMAGED)
            {
                if (v == imageButtonInsertBalance || v == cancelButton)
                {
                    // Y equal to 0 means the panel is fully open, so the same button closes it;
                    // any other offset, including mid-animation, opens it.
                    if (requestRechargeCardView.GetY() == 0)
                        CloseInsertBalanceView();
                    else
                        OpenInsertBalanceView();
                }
            }

            // An amount of zero or above the account balance stops with a toast; for example 0
            // asks for a value and 80.00 against 50.00 reports insufficient balance. Only a valid
            // amount starts the summary screen.
            if (v == insertButton)
            {
                if (valueText.Text.ToDecimal().IsZero())
                {
                    CustomToast.Create(Resource.String.message_attention_fill_value);

                    return;
                }

                decimal value = valueText.Text.ToDecimal();

                if (value > mAccountBalance)
                {
                    CustomToast.Create(AndroidString.Format(Resource.String.insufficient_balance_text, mAccountBalance.FormatWithCurrencySymbol()));

                    return;
                }

                GarmeroCardInsertBalanceSummaryActivity.Start(this, mGarmeroCardModel, value);
            }
        }

        /// <summary>
        /// Replaces the current model and redraws everything that depends on it; the typed amount
        /// is cleared each time.
        /// </summary>
        public void SetGarmeroCardModel(GarmeroCardModel garmeroCardModel)
        {
            mGarmeroCardModel = garmeroCardModel;

            valueText.Clear();

            SetToolbarTitle(garmeroCardModel.GetName());

            // The status icon key combines the model's object and status values, and the status
            // label uses a translation key built from the status.
            imageStatus.SetImageDrawable(DrawableUtils.GetDrawableFromDataWithColor($"{garmeroCardModel.@object}.{garmeroCardModel.Status}"));

            statusText.Text = Locales.Translate($"garmero_card_{garmeroCardModel.Status}");

            cardBalanceText.Text = garmeroCardModel.Balance.FormatWithCurrencySymbol();

            garmeroBalanceText.Text = AndroidString.Format(Resource.String.garmero_balance, mAccountBalance.FormatWithCurrencySymbol());

            // Rebuilds the toolbar menu, since the supported actions depend on the new model.
            InvalidateOptionsMenu();

            // When recharging is not allowed the balance card and panel are hidden and the spacer
            // is zeroed without animation.
            if (!mCanRequestRecharge)
            {
                ViewVisibilityUtils.SetVisible(cardBalanceView, false);
                ViewVisibilityUtils.SetVisible(requestRechargeCardView, false);

                spaceView.SetHeightInPx(0);
            }
        }

        /// <summary>
        /// Reloads the recharge history, then the balance and card, and only then flags the update
        /// for the caller, each step awaited in turn.
        /// </summary>
        public async override void OnNecessaryUpdate(Intent data)
        {
            await garmeroCardRechargeHistory?.ResetAndRetrieveList();

            await UpdateCard();

            SetNecessaryUpdate();
        }

        /// <summary>
        /// Touches on the outer scroll view let the parent intercept again, while touches on the
        /// history's own scroll view stop the parent from intercepting so the inner list can
        /// scroll. Returning false leaves normal touch handling to continue.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            if (v == scrollView)
                garmeroCardRechargeHistory.ScrollView.Parent.RequestDisallowInterceptTouchEvent(false);
            else if (v == garmeroCardRechargeHistory.ScrollView)
                garmeroCardRechargeHistory.ScrollView.Parent.RequestDisallowInterceptTouchEvent(true);

            return false;
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            if (mGarmeroCardModel.IsNotNull())
            {
                // Each supported action becomes a menu item whose id is the action's integer
                // value, which OnOptionsItemSelected casts back to the action.
                BuildSupportedActions(mGarmeroCardModel).ForEach(action =>
                {
                    SpannableString s = new SpannableString(action.Translate());
                    s.SetSpan(new Android.Text.Style.TextAppearanceSpan(this, Resource.Style.GarmeroToolbarItemText), 0, s.Length(), 0);

                    menu.Add(0, action.ToInt(), 0, s);
                });
            }

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var value = item.ItemId.Cast<GarmeroCardAction>();

            ActionSelected(value);

            return base.OnOptionsItemSelected(item);
        }

        private void SetAccountBalanceValue(decimal balance)
        {
            mAccountBalance = balance;

            garmeroBalanceText.Text = AndroidString.Format(Resource.String.garmero_balance, balance.FormatWithCurrencySymbol());
        }

        /// <summary>
        /// A progress dialog stays up while the balance and card are fetched. A null balance or
        /// card keeps the current values. The balance is set first so the redraw in
        /// SetGarmeroCardModel shows the new amount.
        /// </summary>
        async private Task UpdateCard()
        {
            GarmeroProgressDialog garmeroProgressDialog = GarmeroProgressDialog.Create(this);

            decimal? balance = await GetBalance();

            if (balance != null)
                SetAccountBalanceValue(balance.GetValueOrDefault());

            GarmeroCardModel garmeroCardModel = await GarmeroCardUtils.Get(this, mGarmeroCardModel.Id);

            if (garmeroCardModel != null)
            {
                SetGarmeroCardModel(garmeroCardModel);
                SetNecessaryUpdate(true);
            }

            garmeroProgressDialog.Dismiss();
        }

        private void ActionSelected(GarmeroCardAction option)
        {
            if (option == GarmeroCardAction.BLOCK)
            {
                // A blocked card redraws in place and flags the change, while a removed card flags
                // the change and closes the screen.
                GarmeroCardAcessoUtils.BlockCard(mGarmeroCardModel, (blockedGarmeroCard) =>
                {
                    SetGarmeroCardModel(blockedGarmeroCard);
                    SetNecessaryUpdate(true);
                });
            }

            if (option == REMOVE)
            {
                GarmeroCardAcessoUtils.RemoveCard(mGarmeroCardModel, () =>
                {
                    SetNecessaryUpdate();
                    ActivityUtils.CloseActivityToRight(this);
                });
            }

            if (option == CHANGE_PIN)
            {
                // On a successful PIN change the card is redrawn and a snackbar confirms it; the
                // second callback opens the change-card-password screen instead.
                GarmeroCardAcessoUtils.ForgotPasswordDialog(mGarmeroCardModel, (updatedGarmeroCardModel) =>
                {
                    SetGarmeroCardModel(updatedGarmeroCardModel);

                    Garmero.Droid.Components.SnackBar.GarmeroSnackbar.Build(this).WithText(AndroidString.Format(Resource.String.change_password_success, mGarmeroCardModel.GetName())).Show(true);
                }, () =>
                {
                    FragmentViewActivity.Start(this, SideBarTabId.CHANGE_CARD_PASSWORD);
                });
            }
        }

        /// <summary>
        /// Computes whether recharging is allowed from the extra data before launching, and passes
        /// the account balance along with the card so the detail screen needs no extra fetch for
        /// them.
        /// </summary>
        public static void Start(Activity activity, GarmeroCardModel garmeroCardModel, GarmeroCardExtraDataModel extraDataModel, bool withRechargeViewOpened)
        {
            Intent intent = new Intent(activity, typeof(GarmeroCardAcessoDetailActivity));
            intent.PutModel(garmeroCardModel);
            intent.PutExtra(CAN_REQUEST_RECHARGE_PARAM, garmeroCardModel.CanRequestRecharge(extraDataModel));
            intent.PutExtra(WITH_RECHARGE_VIEW_OPENED, withRechargeViewOpened);
            intent.PutExtra(ACCOUNT_BALANCE_PARAM, extraDataModel.Balance);
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
