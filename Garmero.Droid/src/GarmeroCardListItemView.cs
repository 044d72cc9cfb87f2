/*
 * Shows one card in a list with its card art, editable name, translated status and up to two
 * action buttons chosen by card type and status. The view first fills itself from the model held
 * by mGarmeroCardUtils, then, in a posted step, asks it to synchronize and refills if that
 * succeeds. Card taps, option buttons and the blocked-info link report back through public
 * callbacks that are invoked without null checks, so the owner must set them. Service availability
 * gates name editing, the action buttons and the blocked-info callback.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.LayoutParams;

namespace Garmero.Droid
{
    public class GarmeroCardListItemView : FrameLayout
    {
        private readonly GarmeroCardUtils mGarmeroCardUtils;
        private readonly BaseGarmeroCardView mGarmeroCardView;
        private readonly TextView mStatusText;

        /// <summary>
        /// Read through the utils object on every access, so code running after Synchronize or
        /// SaveCardName sees whatever model the utils then holds.
        /// </summary>
        private GarmeroCardModel GarmeroCardModel
        {
            get { return mGarmeroCardUtils.GarmeroCardModel; }
        }

        public Action<GarmeroCardModel, GarmeroCardListItemAction> OnOptionClicked;
        public Action<GarmeroCardModel> OnBlockedInfoClicked;
        public Action<GarmeroCardModel> OnCardClicked;
        private readonly bool mIsServiceAvailable;
        /// <summary>
        /// Set once the posted synchronization step has begun.
        /// </summary>
        public bool IsPosted = false;

        public GarmeroCardListItemView(Context context, GarmeroCardUtils garmeroCardUtils, bool isServiceAvailable) : base(context)
        {
            Inflate(Context, Resource.Layout.garmero_card_list_item_view, this);
            mGarmeroCardUtils = garmeroCardUtils;
            mIsServiceAvailable = isServiceAvailable;

            mStatusText = FindViewById<TextView>(Resource.Id.LabelStatus);
            var layoutCard = FindViewById<LinearLayout>(Resource.Id.LayoutCard);

            var view = BuildGarmeroCardView();
            layoutCard.AddView(view);
            mGarmeroCardView = view.Cast<BaseGarmeroCardView>();

            // An unsynchronized card does not report the tap; a dialog tells the user the card is
            // unavailable for now.
            mGarmeroCardView.SetOnClickListener((() =>
            {
                if (GarmeroCardModel.Synchronized)
                {
                    OnCardClicked(GarmeroCardModel);
                    return;
                }
                
                MaterialDialogManager.Create(Context, "Atenção", "Este cartão não está disponível no momento, tente novamente em alguns minutos")
                                     .SetPositiveButton(Resource.String.ok);
            }));

            // The first fill uses the model as passed in, so the card shows before any
            // synchronization.
            Fill();

            // Posting defers the synchronization until after the constructor has returned.
            Post((() =>
            {
                IsPosted = true;
                GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
                {
                    // Without the service no sync is attempted, and a false result skips the
                    // refill; OnSynchronizeFinished is called in every case.
                    if (isServiceAvailable && await mGarmeroCardUtils.Synchronize())
                    {
                        Fill();
                    }

                    mGarmeroCardView.OnSynchronizeFinished(GarmeroCardModel);
                });
            }));
        }
        
        private View BuildGarmeroCardView()
        {
            BaseGarmeroCardView garmeroCardView;
            // Acesso cards get a view with a blocked-info link, which is forwarded only when the
            // service is available; every other type uses the Elo view.
            if (GarmeroCardModel.TypeEnum.IsAcesso())
            {
                var acessoView = new GarmeroCardAcessoView(Context);
                acessoView.OnBlockedInfoClicked += () =>
                {
                    if (!mIsServiceAvailable) return;
                    OnBlockedInfoClicked(GarmeroCardModel);
                };
                garmeroCardView = acessoView;
            }
            else
            {
                garmeroCardView = new GarmeroCardEloView(Context);
            }
            
            // The margins of 24 dp left and right and 12 dp bottom are posted, so they are set
            // after the constructor has added the view to LayoutCard.
            garmeroCardView.Post(() =>
            {
                ViewMarginUtils.SetMarginsInDp(garmeroCardView, 24, 0, 24, 12);
            });
            return garmeroCardView;
        }
        
                /// <summary>
                /// Runs on every Fill, so it returns the row to display mode, reloads both fields
                /// from the model and replaces the three click listeners.
                /// </summary>
                private void SetupCardName()
        {
            var displayLayout = FindViewById<LinearLayout>(Resource.Id.LayoutName);
            var editLayout = FindViewById<LinearLayout>(Resource.Id.LayoutEditName);

            ViewVisibilityUtils.SetVisible(displayLayout, true);
            ViewVisibilityUtils.SetVisible(editLayout, false);

            var nameText = FindViewById<TextView>(Resource.Id.LabelName);
            var nameEdit = FindViewById<EditText>(Resource.Id.EditName);

            nameText.Text = mGarmeroCardUtils.GarmeroCardModel.GetName();
            nameEdit.Text = mGarmeroCardUtils.GarmeroCardModel.GetName();

            var btnEdit = FindViewById<ImageView>(Resource.Id.BtnEdit);
            ViewVisibilityUtils.SetVisible(btnEdit, mIsServiceAvailable);
            var btnCancel = FindViewById<ImageView>(Resource.Id.BtnCancel);
            var btnSave = FindViewById<ImageView>(Resource.Id.BtnSave);

            btnEdit.SetOnClickListener((() =>
            {
                ViewVisibilityUtils.SetVisible(displayLayout, false);
                ViewVisibilityUtils.SetVisible(editLayout, true);
                nameEdit.SetSelectionAtEnd();
                nameEdit.RequestFocus();
            }));

            btnCancel.SetOnClickListener((() =>
            {
                ViewVisibilityUtils.SetVisible(displayLayout, true);
                ViewVisibilityUtils.SetVisible(editLayout, false);
                // Cancel discards any edit by copying back the displayed name.
                nameEdit.Text = nameText.Text;
            }));

            btnSave.SetOnClickListener((() =>
            {
                // An unchanged name is handled as a cancel, so no save dialog appears.
                if (nameEdit.Text == mGarmeroCardUtils.GarmeroCardModel.GetName())
                {
                    btnCancel.PerformClick();
                    return;
                }

                Keyboard.Hide();
                var dialog = MaterialDialogManager.Create(Context, Resource.String.alert_save_name, Resource.String.alert_save_name_content);
                // Confirm starts the save; cancel dismisses the dialog and reverts the field and
                // layouts the same way the cancel button does.
                dialog.SetPositiveButton(Resource.String.confirm, (() => SaveCardNameTask()));
                dialog.SetNegativeButton(Resource.String.cancel, (() =>
                {
                    dialog.Dismiss();
                    btnCancel.PerformClick();
                }));
            }));
        }

        /// <summary>
        /// Reads the edit field when the task runs, awaits the save and refills on success; on
        /// failure nothing is refilled, so the edit layout stays open.
        /// </summary>
        private void SaveCardNameTask()
        {
            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                var task = await mGarmeroCardUtils.SaveCardName(FindViewById<EditText>(Resource.Id.EditName).Text);
                if (task) Fill();
            });
        }

        /// <summary>
        /// Redraws everything from the current model: name row, buttons, card art, and a status
        /// label translated with the garmero_card_ prefix and colored by status.
        /// </summary>
        private void Fill()
        {
            SetupCardName();
            SetupActionButtons();
            mGarmeroCardView.SetGarmeroCard(GarmeroCardModel);
            var adapter = new GarmeroCardStatusDomainStatusAdapter();
            
            mStatusText.Text = Locales.Translate(GarmeroCardModel.StatusEnum, "garmero_card_");
            mStatusText.SetTextColor(adapter.GetColor(GarmeroCardModel.StatusEnum));
        }

        private void SetupActionButtons()
        {
            var leftButton = FindViewById<GarmeroButton>(Resource.Id.ButtonLeft);
            var rightButton = FindViewById<GarmeroButton>(Resource.Id.ButtonRight);

            // Both buttons start enabled only when the service is available and the card is
            // synchronized.
            leftButton.SetEnabled(mIsServiceAvailable && GarmeroCardModel.Synchronized);
            rightButton.SetEnabled(mIsServiceAvailable && GarmeroCardModel.Synchronized);

            // Removing the state list animator, available from Lollipop on, turns off state-driven
            // animations such as elevation changes on press.
            if (AndroidVersionUtils.IsAtLeast(BuildVersionCodes.Lollipop))
            {
                leftButton.StateListAnimator = null;
                rightButton.StateListAnimator = null;
            }

            // The three type checks are separate ifs, so a type that matches none of them, or a
            // status with no case, such as ORDERED for prepaid Elo, leaves the buttons'
            // visibility, text and listeners as the layout or an earlier Fill set them.
            if (GarmeroCardModel.TypeEnum.IsAcesso())
            {
                switch (GarmeroCardModel.StatusEnum)
                {
                    // In all three types, a NORMAL card offers only activation on the left.
                    case GarmeroCardStatus.NORMAL:
                        SetButtonAction(leftButton, GarmeroCardListItemAction.ACTIVATE);
                        SetButtonAction(rightButton, null);
                        break;

                    case GarmeroCardStatus.ACTIVE:
                        SetButtonAction(leftButton, GarmeroCardListItemAction.INSERT_BALANCE);
                        SetButtonAction(rightButton, GarmeroCardListItemAction.EXTRACT);
                        break;

                    // A locked Acesso card offers a reissue, while locked cards of the two Elo
                    // types offer unblock; all three keep the spending report on the right.
                    case GarmeroCardStatus.LOCKED:
                        SetButtonAction(leftButton, GarmeroCardListItemAction.REISSUE);
                        SetButtonAction(rightButton, GarmeroCardListItemAction.EXTRACT);
                        break;

                    // Ordered cards hide both buttons.
                    case GarmeroCardStatus.ORDERED:
                        SetButtonAction(leftButton, null);
                        SetButtonAction(rightButton, null);
                        break;
                }
            }

            if (GarmeroCardModel.TypeEnum.IsPaysmartElo())
            {
                switch (GarmeroCardModel.StatusEnum)
                {
                    case GarmeroCardStatus.NORMAL:
                        SetButtonAction(leftButton, GarmeroCardListItemAction.ACTIVATE);
                        SetButtonAction(rightButton, null);
                        break;

                    // An active PaysmartElo card offers only the report, with no balance top-up.
                    case GarmeroCardStatus.ACTIVE:
                        SetButtonAction(leftButton, GarmeroCardListItemAction.EXTRACT);
                        SetButtonAction(rightButton, null);
                        break;

                    case GarmeroCardStatus.LOCKED:
                        SetButtonAction(rightButton, GarmeroCardListItemAction.EXTRACT);
                        SetButtonAction(leftButton, GarmeroCardListItemAction.UNBLOCK);
                        break;

                    case GarmeroCardStatus.ORDERED:
                        SetButtonAction(leftButton, null);
                        SetButtonAction(rightButton, null);
                        break;
                }
            }

            if (GarmeroCardModel.TypeEnum.IsEloPrepaid())
            {
                switch (GarmeroCardModel.StatusEnum)
                {
                    case GarmeroCardStatus.NORMAL:
                        SetButtonAction(leftButton, GarmeroCardListItemAction.ACTIVATE);
                        SetButtonAction(rightButton, null);
                        break;

                    // An active prepaid Elo card puts the report on the left and the top-up on the
                    // right, the reverse of an active Acesso card.
                    case GarmeroCardStatus.ACTIVE:
                        SetButtonAction(leftButton, GarmeroCardListItemAction.EXTRACT);
                        SetButtonAction(rightButton, GarmeroCardListItemAction.INSERT_BALANCE);
                        break;

                    case GarmeroCardStatus.LOCKED:
                        SetButtonAction(rightButton, GarmeroCardListItemAction.EXTRACT);
                        SetButtonAction(leftButton, GarmeroCardListItemAction.UNBLOCK);
                        break;
                }
            }
        }

        private void SetButtonAction(GarmeroButton garmeroButton, GarmeroCardListItemAction? itemAction)
        {
            // A null action hides the button and leaves its earlier text and listener in place.
            if (itemAction == null)
            {
                ViewVisibilityUtils.SetVisible(garmeroButton, false);
                return;
            }

            ViewVisibilityUtils.SetVisible(garmeroButton, true);

            // The listener reads GarmeroCardModel at click time, so it reports the model held
            // then, together with this button's action.
            garmeroButton.SetOnClickListener(() => OnOptionClicked(GarmeroCardModel, itemAction.Value));
            
            switch (itemAction)
            {
                case GarmeroCardListItemAction.INSERT_BALANCE:
                    garmeroButton.Text = "INSERIR SALDO";
                    break;

                case GarmeroCardListItemAction.EXTRACT:
                    garmeroButton.Text = "RELATÓRIO DE GASTOS";
                    break;

                case GarmeroCardListItemAction.ACTIVATE:
                    garmeroButton.Text = "RECEBI MEU CARTÃO";
                    // Activation and unblocking can only narrow the enabled state: a button
                    // already disabled for service or sync stays disabled, and otherwise
                    // CanActivate or CanUnblock decides.
                    if (garmeroButton.Enabled) garmeroButton.Enabled = GarmeroCardModel.CanActivate;
                    break;

                case GarmeroCardListItemAction.UNBLOCK:
                    garmeroButton.Text = "DESBLOQUEAR";
                    if (garmeroButton.Enabled) garmeroButton.Enabled = GarmeroCardModel.CanUnblock;
                    break;

                case GarmeroCardListItemAction.REISSUE:
                    garmeroButton.Text = "ATIVAR 2º VIA";
                    break;
            }
        }
    }
}
