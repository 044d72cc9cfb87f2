/*
 * Loads the user's critical actions from the API and shows them as a three-level tree of views:
 * groups, sub-groups by action type, and single actions. GroupItems buckets the flat list,
 * BuildLayout clears the screen and calls BuildGroupLayout, BuildSubGroupLayout and
 * BuildCriticalActionItemLayout in turn, and each group's buttons are wired according to its
 * status. Clicks call the API (authorize, group, cancel, resend SMS, cancel expired), and most of
 * those calls rebuild the screen from the list the response returns, through BuildResponseList.
 * The fragment keeps three pieces of shared state: the registry of selectable checkboxes, the last
 * fetched models, and the authorization device. OnViewCreated must run before any load, because
 * loading uses the views it finds.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Components.CriticalAction;
using Garmero.Core.Managers;
using Garmero.Core.Models.CriticalAction.Authorization;
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;
using Garmero.Droid.Components.ImageViews;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.Authorization.Views;
using AndroidX.Fragment.App;
using Button = Android.Widget.Button;
using CheckBox = Android.Widget.CheckBox;
using TextView = Android.Widget.TextView;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.Authorization.Fragments
{
    public partial class CriticalActionFragment : BaseTabFragment, CompoundButton.IOnCheckedChangeListener
    {
        /// <summary>
        /// Holds each selectable action's checkbox, paired with its sub-group checkbox and its
        /// model. BuildLayout clears it on every rebuild, so it only refers to views that are on
        /// screen. Actions whose status is PENDING, and expired actions inside an EXPIRED group,
        /// are never added.
        /// </summary>
        private readonly List<CriticalActionGroupCheckBox> mCriticalActionCheckBox = new List<CriticalActionGroupCheckBox>();
        private LinearLayout mContent;
        private GarmeroLoadingLayout mLoadingLayout;
        private CustomImageView mEmptyStateImageView;

        /// <summary>
        /// Comes from the list's ExtraData on every load. When it is null, locked, or awaiting
        /// authorization, BuildGroupLayout disables the resend button, the group-and-authorize
        /// button and the code field of every group.
        /// </summary>
        private AuthorizationDeviceModel mAuthorizationDevice;
        /// <summary>
        /// The last fetched list. It is set only after the layout is built, and stays null until
        /// the first load succeeds. The token-app cancel handler and NotifyOnGroupAuthorized read
        /// it to find the actions that belong to a group id.
        /// </summary>
        private List<CriticalActionModel> mCriticalActionModels;
        private bool mBlockedDialogAlreadyPresented;

        /// <summary>
        /// Layout inflated by the base tab fragment. It must contain the content, emptyImageView
        /// and loading views looked up below.
        /// </summary>
        protected override int LayoutResource => Resource.Layout.critical_action_fragment;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // These three views are used by every later load, so RetrieveList and OnCreateMenu
            // depend on this method having run first.
            mContent = FindViewById<LinearLayout>(Resource.Id.content);
            mEmptyStateImageView = FindViewById<CustomImageView>(Resource.Id.emptyImageView);
            mLoadingLayout = FindViewById<GarmeroLoadingLayout>(Resource.Id.loading);
            // The retry action of the loading layout runs the same list load on the main thread.
            mLoadingLayout.OnTryAgainAction = () => GarmeroMainThread.InvokeOnMainThreadAsync(RetrieveList);
        }

        /// <summary>
        /// Resets the flag, picks the empty-state image according to whether the token app is
        /// enabled, then starts a load. Both branches call RetrieveList; only the image differs.
        /// </summary>
        public override void OnCreateMenu(IMenu item)
        {
            base.OnCreateMenu(item);

            mBlockedDialogAlreadyPresented = false;

            //Primeiro verificar se o aplicativo irá solicitar o TokenApp para autorizar, caso contrário ele solicita o TokenSms
            if (TokenAppService.HasTokenAppEnabled())
            {
                mEmptyStateImageView.SetImageResource(Resource.Drawable.critical_action_profile_with_lock);
                GarmeroMainThread.InvokeOnMainThreadAsync(RetrieveList);

                return;
            }

            mEmptyStateImageView.SetImageResource(Resource.Drawable.critical_action_empty_state);
            GarmeroMainThread.InvokeOnMainThreadAsync(RetrieveList);
        }

        private async Task RetrieveList()
        {
            // StartLoading is called only when the layout reports that the previous load finished,
            // so a load already showing its spinner is not restarted.
            if (mLoadingLayout.LoadCompleted)
                mLoadingLayout.StartLoading();

            var apiGenericRequest = await ApiCriticalActionActions.List();

            // When GetRequestResponse returns false the method stops here, and the previous views,
            // device and models stay as they were.
            if (!mLoadingLayout.GetRequestResponse(apiGenericRequest))
                return;

            // The response is cast directly to a list model. A response of another type throws
            // InvalidCastException here.
            var listCriticalAction = (ObjectListModel<CriticalActionModel>)apiGenericRequest.ResponsePost;
            // Groups are sorted descending by the numeric value of their StatusEnum, so their
            // order on screen follows the declaration order of that enum.
            var criticalActionGroupByStatus = GroupItems(listCriticalAction.Data).OrderByDescending(arg => arg.Status).ToList();
            var criticalActionInfo = ObjectUtils.ExtractObject<CriticalActionInfoModel>(listCriticalAction.ExtraData);

            // The device is stored before BuildLayout, because BuildGroupLayout reads
            // mAuthorizationDevice to decide which controls to disable.
            UpdateAuthorizationDevice(criticalActionInfo.AuthorizationDevice);
            BuildLayout(criticalActionGroupByStatus);

            // The models are assigned after the views are built, so handlers clicked later look
            // ids up in this same list.
            mCriticalActionModels = listCriticalAction.Data;
        }

        /// <summary>
        /// Builds a non-cancelable dialog asking the user to register a phone number for SMS
        /// tokens. Its positive button opens ActivationActivity.
        /// </summary>
        private void ShowRegisterAuthorizationDeviceDialog()
        {
            var message = "Você não possui um número de celular cadastrado para efetivar suas validações via Token SMS!\nDeseja cadastra-lo agora?";

            var dialog = MaterialDialogManager.Create(BaseActivity, Resource.String.attention, message);
            dialog.SetCancelable(false);
            dialog.SetPositiveButton(Resource.String.yes, () => ActivationActivity.Start(BaseActivity));
        }

        /// <summary>
        /// Rebuilt from scratch on each load; the empty-state image shows only when no group is left.
        /// </summary>
        private void BuildLayout(List<CriticalActionGroupLayout> criticalActionGroupLayouts)
        {
            // The views and the checkbox registry are cleared together, so the registry never
            // points at views that have been removed.
            mContent.RemoveAllViews();
            mCriticalActionCheckBox.Clear();
            mEmptyStateImageView.SetVisible(!criticalActionGroupLayouts.Any());
            criticalActionGroupLayouts.ForEach(BuildGroupLayout);
        }

        /// <summary>
        /// Inflates one group card, fills in its title, and stores the view on the model. It then
        /// passes the group's view and status down to its sub-groups, wires the buttons for the
        /// group's status, and finally builds the sub-groups. Each handler closes over this group
        /// model, so the clicks act on the right group even after other groups are built.
        /// </summary>
        public void BuildGroupLayout(CriticalActionGroupLayout criticalActionGroupLayout)
        {
            var groupLayout = LayoutInflater.Inflate(Resource.Layout.critical_action_group_layout, null, false);

            var txtGroupTitle = groupLayout.FindViewById<TextView>(Resource.Id.txtGroupTitle);
            var btnAuthorize = groupLayout.FindViewById<Button>(Resource.Id.btnAuthorize);
            var btnCancelGroup = groupLayout.FindViewById<Button>(Resource.Id.btnCancelGroup);
            var btnResendAuthorizationTokenSms = groupLayout.FindViewById<Button>(Resource.Id.btnResendAuthorizationTokenSms);
            var authorizationTokenSmsContainer = groupLayout.FindViewById<LinearLayout>(Resource.Id.authorizationTokenSmsContainer);
            var btnGroupAndAuthorize = groupLayout.FindViewById<Button>(Resource.Id.btnGroupAndAuthorize);
            var txtPhoneNumber = groupLayout.FindViewById<TextView>(Resource.Id.txtPhoneNumber);
            var edtAuthenticationCode = groupLayout.FindViewById<EditText>(Resource.Id.edtAuthenticationCode);

            txtGroupTitle.Text = GetGroupTitle(criticalActionGroupLayout);

            // The phone number line is shown only when the group carries its own device and that
            // device is not a token app, as with SMS tokens.
            if (criticalActionGroupLayout.AuthorizationDevice != null
                && !criticalActionGroupLayout.AuthorizationDevice.IsTokenApp)
            {
                txtPhoneNumber.Text = string.Format(GetString(Resource.String.topt_sendTo), PhoneMaskViewModel.Mask(criticalActionGroupLayout.AuthorizationDevice.PhoneNumber));
                ViewVisibilityUtils.SetVisible(txtPhoneNumber);
            }

            // ValidateGroup, GroupAndAuthorize and OnGroupAuthorizeResponse later look up the code
            // field and the attempts text through this stored view.
            criticalActionGroupLayout.Layout = groupLayout;

            // The sub-groups receive the group's view and status here because BuildSubGroupLayout
            // looks for its container inside ParentGroupLayout and styles itself by
            // ParentGroupStatus.
            criticalActionGroupLayout.CriticalActionGroupTypes.ForEach(criticalActionSubGroupLayout =>
            {
                criticalActionSubGroupLayout.ParentGroupLayout = groupLayout;
                criticalActionSubGroupLayout.ParentGroupStatus = criticalActionGroupLayout.Status;
            });

            // This test uses the device fetched for the whole list, not the group's own device. It
            // runs for every status, before the per-status wiring below.
            if (mAuthorizationDevice == null || mAuthorizationDevice.Locked || mAuthorizationDevice.Status == StatusEnum.AWAITING_AUTHORIZATION.ToString())
            {
                ViewUtils.ToggleEnabled(btnResendAuthorizationTokenSms, false);
                ViewUtils.ToggleEnabled(btnGroupAndAuthorize, false);
                ViewUtils.ToggleEnabled(edtAuthenticationCode, false);
            }

            // PENDING groups authorize the whole group. On a secure device one button authorizes
            // at once, with a token fetched from the token app, and the code entry is hidden.
            // Otherwise the code entry is shown; the resend button is hidden when the token app is
            // on, or resends the SMS when it is off. Cancel is wired in both cases.
            if (criticalActionGroupLayout.Status == StatusEnum.PENDING)
            {
                //Verificar se o aplicativo é seguro e exibir botão autorizar logo de imediado
                if (TokenAppService.IsSecureDevice())
                {
                    btnResendAuthorizationTokenSms.Text = GetString(Resource.String.authorize_operation);
                    // In this branch ValidateGroup reads no code field, because on a secure device
                    // it asks TokenAppService for the token.
                    btnResendAuthorizationTokenSms.Click += async (sender, e) => await ValidateGroup(criticalActionGroupLayout);
                    ViewVisibilityUtils.SetVisible(authorizationTokenSmsContainer, false);
                }
                else
                {
                    //Como o aplicativo não é seguro verificar se tem o token app para solicitar ele ou o token sms para aprovar a requisição
                    if (TokenAppService.HasTokenAppEnabled())
                    {
                        ViewVisibilityUtils.SetVisible(btnResendAuthorizationTokenSms, false);
                    }
                    else
                    {
                        btnResendAuthorizationTokenSms.Text = GetString(Resource.String.resend_sms);
                        btnResendAuthorizationTokenSms.Click += async (sender, e) => await ResendAuthorizationTokenSms(criticalActionGroupLayout.Id);
                        btnCancelGroup.Text = GetString(Resource.String.cancel_action);
                    }

                    ViewVisibilityUtils.SetVisible(authorizationTokenSmsContainer);
                    // On a device that is not secure, ValidateGroup reads the typed code from the
                    // group's edtAuthenticationCode field.
                    btnGroupAndAuthorize.Click += async (sender, e) => await ValidateGroup(criticalActionGroupLayout);
                }

                btnCancelGroup.Click += async (sender, e) =>
                {
                    if (TokenAppService.HasTokenAppEnabled())
                    {
                        // With the token app on, the group's actions are cancelled one by one
                        // after a confirmation dialog. Actions whose Group is null never match,
                        // and an Id that is not numeric makes long.Parse throw FormatException.
                        var criticalActionIds = mCriticalActionModels
                            .FindAll(c => c.Group != null && c.Group.Id == criticalActionGroupLayout.Id)
                            .Select(c => long.Parse(c.Id))
                            .ToList();

                        ShowCriticalActionCancelDialog(criticalActionIds);
                        return;
                    }

                    // Without the token app, the whole group is cancelled by its id, with no
                    // confirmation dialog.
                    await CancelGroup(criticalActionGroupLayout.Id);
                };
            }
            else if (criticalActionGroupLayout.Status == StatusEnum.AWAITING_AUTHORIZATION)
            {
                ViewVisibilityUtils.SetVisible(btnCancelGroup);
                btnCancelGroup.Click += (sender, e) =>
                {
                    var criticalActionIds = GetCriticalActionsSelected(criticalActionGroupLayout.Id);

                    if (criticalActionIds.Count > 0)
                        ShowCriticalActionCancelDialog(criticalActionIds);
                    else
                        GarmeroSnackbar.Build(this).WithText(Resource.String.critical_action_required_select_item).Show();
                };

                if (TokenAppService.HasTokenAppEnabled())
                {
                    // On a secure device the resend button only gets a new label here. Its click
                    // handler below then calls GroupAndAuthorize, which fetches the token itself.
                    if (TokenAppService.IsSecureDevice())
                    {
                        btnResendAuthorizationTokenSms.Text = GetString(Resource.String.authorize_operation);
                    }
                    else
                    {
                        ViewVisibilityUtils.SetVisible(authorizationTokenSmsContainer);
                        ViewVisibilityUtils.SetVisible(btnResendAuthorizationTokenSms, false);
                        // On a device that is not secure, the code typed into the now visible
                        // field is submitted together with the checked action ids.
                        btnGroupAndAuthorize.Click += async (sender, e) => await GroupAndAuthorize(criticalActionGroupLayout);
                    }
                }

                // This handler is attached for every awaiting group, whether or not the button was
                // hidden above, and it checks the token-app setting again at click time.
                btnResendAuthorizationTokenSms.Click += async (sender, e) =>
                {
                    if (TokenAppService.HasTokenAppEnabled())
                    {
                        await GroupAndAuthorize(criticalActionGroupLayout);
                        return;
                    }

                    var criticalActionIds = GetCriticalActionsSelected(criticalActionGroupLayout.Id);

                    if (criticalActionIds.Count > 0)
                        await Group(criticalActionIds);
                    else
                        GarmeroSnackbar.Build(this).WithText(Resource.String.critical_action_required_select_item).Show();
                };
            }
            else if (criticalActionGroupLayout.Status == StatusEnum.EXPIRED)
            {
                ViewVisibilityUtils.SetVisible(btnResendAuthorizationTokenSms, false);
                ViewVisibilityUtils.SetVisible(btnCancelGroup, false);
                ViewVisibilityUtils.SetVisible(btnAuthorize);
                btnAuthorize.Click += async (sender, e) => await CancelExpired();
            }

            // The group view is added to the screen before its sub-groups are built. Each
            // sub-group then finds its container inside the group view it was given.
            mContent.AddView(groupLayout);
            criticalActionGroupLayout.CriticalActionGroupTypes.ForEach(BuildSubGroupLayout);
        }

        /// <summary>
        /// Inflates one sub-group row inside its group's container. The row's checkbox reports to
        /// this fragment's OnCheckedChanged, which checks or unchecks every action in the
        /// sub-group, and tapping the title toggles that checkbox. The sub-group passes its own
        /// view and its group's status down to its actions before building them.
        /// </summary>
        private void BuildSubGroupLayout(CriticalActionSubGroupLayout criticalActionGroupType)
        {
            var criticalActionGroupTypeContainerLayout = criticalActionGroupType.ParentGroupLayout.FindViewById<LinearLayout>(Resource.Id.criticalActionGroupTypeContainerLayout);
            var groupTypeLayout = LayoutInflater.Inflate(Resource.Layout.critical_action_sub_group_layout, null, false);

            var checkBoxGroup = groupTypeLayout.FindViewById<CheckBox>(Resource.Id.cbGroup);
            var imgChevron = groupTypeLayout.FindViewById<ImageView>(Resource.Id.imgChevron);
            var txtCriticalActionGroupTypeTitle = groupTypeLayout.FindViewById<TextView>(Resource.Id.txtCriticalActionTitle);
            checkBoxGroup.SetOnCheckedChangeListener(this);

            txtCriticalActionGroupTypeTitle.Text = GetSubGroupTitle(criticalActionGroupType);
            // Toggling through Checked fires the same listener as a direct tap on the checkbox, so
            // the select-all logic runs either way.
            txtCriticalActionGroupTypeTitle.SetOnClickListener(new SafeOnClickListener(() => checkBoxGroup.Checked = !checkBoxGroup.Checked));

            criticalActionGroupType.CriticalActionsItemsLayout.ForEach(criticalActionItem =>
            {
                criticalActionItem.ParentGroupLayout = groupTypeLayout;
                criticalActionItem.ParentGroupStatus = criticalActionGroupType.ParentGroupStatus;
            });

            // PENDING sub-groups show a chevron instead of a checkbox, because pending groups are
            // authorized as a whole and nothing can be selected.
            if (criticalActionGroupType.ParentGroupStatus == StatusEnum.PENDING)
            {
                ViewVisibilityUtils.SetVisible(imgChevron);
                ViewVisibilityUtils.SetVisible(checkBoxGroup, false);
                imgChevron.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.chevron_down, ColorUtils.PRIMARY_DARK));

                // The count is taken before this row is added, so only the second and later
                // sub-groups get 12dp of top padding. The first sub-group of a group has none.
                if (criticalActionGroupTypeContainerLayout.ChildCount > 0)
                {
                    groupTypeLayout.SetPadding(0, PixelConvert.DpToPx(12), 0, 0);
                }
            }
            else if (criticalActionGroupType.ParentGroupStatus == StatusEnum.EXPIRED)
            {
                txtCriticalActionGroupTypeTitle.SetTextColor(ColorUtils.GetColor(ColorString.WARNING));
                ViewVisibilityUtils.SetVisible(checkBoxGroup, false);
                imgChevron.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.chevron_down, ColorUtils.WARNING));

                if (criticalActionGroupTypeContainerLayout.ChildCount > 0)
                {
                    groupTypeLayout.SetPadding(0, PixelConvert.DpToPx(12), 0, 0);
                }
            }

            criticalActionGroupTypeContainerLayout.AddView(groupTypeLayout);
            criticalActionGroupType.CriticalActionsItemsLayout.ForEach(BuildCriticalActionItemLayout);
        }

        /// <summary>
        /// Builds one action row inside its sub-group. cbGroup is looked up twice: in
        /// ParentGroupLayout it finds the sub-group's checkbox, and in the newly inflated row it
        /// finds the row's own checkbox. The row is registered for selection only when it is
        /// neither pending nor expired inside an expired group.
        /// </summary>
        private void BuildCriticalActionItemLayout(CriticalActionItemLayout criticalActionItem)
        {
            var criticalActionItemsContainer = criticalActionItem.ParentGroupLayout.FindViewById<LinearLayout>(Resource.Id.criticalActionItemsContainer);
            var checkBoxGroup = criticalActionItem.ParentGroupLayout.FindViewById<CheckBox>(Resource.Id.cbGroup);

            var criticalActionItemLayout = LayoutInflater.Inflate(Resource.Layout.critical_action_item_layout, null, false);
            var checkBox = criticalActionItemLayout.FindViewById<CheckBox>(Resource.Id.cbGroup);
            var imgChevron = criticalActionItemLayout.FindViewById<ImageView>(Resource.Id.imgChevron);
            var txtCriticalActionExpiration = criticalActionItemLayout.FindViewById<TextView>(Resource.Id.txtCriticalActionExpiration);
            var txtCriticalActionTitle = criticalActionItemLayout.FindViewById<TextView>(Resource.Id.txtCriticalActionTitle);
            var txtAddition = criticalActionItemLayout.FindViewById<TextView>(Resource.Id.txtAddition);
            var txtAdditionSubTitle = criticalActionItemLayout.FindViewById<TextView>(Resource.Id.txtAdditionSubTitle);
            var txtCriticalActionRequesterName = criticalActionItemLayout.FindViewById<TextView>(Resource.Id.txtCriticalActionRequesterName);
            var txtCriticalActionDateCreated = criticalActionItemLayout.FindViewById<TextView>(Resource.Id.txtCriticalActionDateCreated);

            // The model's status is a string, so it is compared with the enum member's name.
            var criticalActionIsExpired = criticalActionItem.CriticalAction.Status == StatusEnum.EXPIRED.ToString();

            // A non-null result is a tuple of title, additional text and subtitle. When it is null
            // the row falls back to the action's Description and hides both extra lines.
            var pendingObjectTitles = CriticalActionLayoutBuilder.BuildPendingObjectInfo(criticalActionItem.CriticalAction);

            if (pendingObjectTitles != null)
            {
                txtCriticalActionTitle.Text = pendingObjectTitles.Value.Item1;
                TextViewUtils.SetInvisibleCaseNullText(txtAddition, pendingObjectTitles.Value.Item2);
                TextViewUtils.SetInvisibleCaseNullText(txtAdditionSubTitle, pendingObjectTitles.Value.Item3);
            }
            else
            {
                txtCriticalActionTitle.Text = criticalActionItem.CriticalAction.Description;
                ViewVisibilityUtils.SetVisible(txtAddition, false);
                ViewVisibilityUtils.SetVisible(txtAdditionSubTitle, false);
            }

            // Tapping anywhere on the row toggles its checkbox. A hidden checkbox still changes,
            // but it was never registered, so nothing else reacts.
            criticalActionItemLayout.SetOnClickListener(new SafeOnClickListener(() => checkBox.Checked = !checkBox.Checked));

            TextViewUtils.SetInvisibleCaseNullText(txtCriticalActionRequesterName, criticalActionItem.CriticalAction.RequesterName);
            if (!StringUtils.IsNullOrEmpty(criticalActionItem.CriticalAction.DateCreated))
            {
                var createdDate = DateFormat.GetDateWithTimeFromString(criticalActionItem.CriticalAction.DateCreated);
                // The creation date is shown as date and time joined by a fixed word. When
                // DateCreated is null or empty, the line keeps its layout default.
                txtCriticalActionDateCreated.Text = $"{DateFormat.Date(createdDate)} às {DateFormat.Time(createdDate)}";
                ViewVisibilityUtils.SetVisible(txtCriticalActionDateCreated);
            }

            if (criticalActionItem.CriticalAction.ExpirationDate != null)
            {
                var expirationDate = DateFormat.GetDateFromString(criticalActionItem.CriticalAction.ExpirationDate);
                // The same template gets either the expired or the expiring wording, depending on
                // whether this action's own status is EXPIRED.
                var typeExpiration = criticalActionIsExpired ? GetString(Resource.String.expired_in) : GetString(Resource.String.expire_in);
                txtCriticalActionExpiration.Text = string.Format(GetString(Resource.String.time_limit_for_authorization), typeExpiration, DateFormat.Date(expirationDate), DateFormat.Time(expirationDate));
                ViewVisibilityUtils.SetVisible(txtCriticalActionExpiration);
            }

            if (criticalActionItem.CriticalAction.Status == StatusEnum.PENDING.ToString())
            {
                ViewVisibilityUtils.SetVisible(checkBox, false);
                ViewVisibilityUtils.SetVisible(imgChevron);
                imgChevron.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.chevron_down, ColorUtils.PRIMARY_DARK));
            }
            else if (criticalActionIsExpired && criticalActionItem.ParentGroupStatus == StatusEnum.EXPIRED)
            {
                ViewVisibilityUtils.SetVisible(checkBox, false);
                ViewVisibilityUtils.SetVisible(imgChevron);
                imgChevron.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.chevron_down, ColorUtils.WARNING));
                txtCriticalActionTitle.SetTextColor(ColorUtils.GetColor(ColorString.WARNING));
                txtCriticalActionExpiration.SetTextColor(ColorUtils.GetColor(ColorString.WARNING));
            }
            else
            {
                // Registration pairs the row with its sub-group checkbox, which
                // ToggleSelectedAllFromGroupId and ToggleCriticalActionSelected use to find each
                // other.
                mCriticalActionCheckBox.Add(new CriticalActionGroupCheckBox(checkBoxGroup, checkBox, criticalActionItem.CriticalAction));

                checkBox.CheckedChange += (sender, e) => ToggleCriticalActionSelected(checkBox, criticalActionItem.CriticalAction);
            }

            criticalActionItemsContainer.AddView(criticalActionItemLayout);
        }

        /// <summary>
        /// Called when a sub-group checkbox changes. It copies that checkbox's state to every
        /// registered action under it, and each of those changes then runs
        /// ToggleCriticalActionSelected.
        /// </summary>
        private void ToggleSelectedAllFromGroupId(CheckBox checkBoxGroup)
        {
            //Select all item from group id
            mCriticalActionCheckBox.Where(arg => arg.CheckGroup == checkBoxGroup).ToList().ForEach(obj => obj.CheckItem.Checked = checkBoxGroup.Checked);
        }

        /// <summary>
        /// Keeps the sub-group checkbox in step with its actions. Checking any action checks the
        /// group; unchecking the last checked action unchecks it; unchecking one of several leaves
        /// it checked. For example, with three unchecked actions, checking A checks the group while
        /// B and C stay unchecked, and unchecking A again leaves no action checked, so the group
        /// unchecks.
        /// </summary>
        private void ToggleCriticalActionSelected(CheckBox checkCriticalAction, CriticalActionModel criticalAction)
        {
            // Single throws unless the model is registered exactly once. That holds because the
            // registry is cleared on each rebuild and each model gets one row.
            var checkGroup = mCriticalActionCheckBox
                .Where(arg => arg.CriticalAction == criticalAction)
                .Select(arg => arg.CheckGroup)
                .Single();

            var criticalActionSelected = mCriticalActionCheckBox
                .Where(arg => arg.CheckGroup == checkGroup && arg.CheckItem.Checked)
                .Select(arg => arg.CriticalAction)
                .ToList();

            // The group's listener is detached while its state is set. Otherwise the change would
            // reach ToggleSelectedAllFromGroupId and check or uncheck every action in the
            // sub-group.
            checkGroup.SetOnCheckedChangeListener(null);
            if (checkCriticalAction.Checked)
                checkGroup.Checked = checkCriticalAction.Checked;
            else if (criticalActionSelected.Count == 0)
                checkGroup.Checked = false;
            checkGroup.SetOnCheckedChangeListener(this);
        }

        /// <summary>
        /// Authorizes an existing group. On a device that is not secure, the typed code is required
        /// first: an empty field is outlined in the warning colour and the method stops. On a
        /// secure device the token is fetched from the token app after the progress dialog appears.
        /// The dialog closes only after the response has been handled, and that may include a full
        /// reload.
        /// </summary>
        private async Task ValidateGroup(CriticalActionGroupLayout criticalActionGroupLayout)
        {
            string authenticationCode = null;
            var isSecureDevice = TokenAppService.IsSecureDevice();

            if (!isSecureDevice)
            {
                var edtAuthenticationCode = criticalActionGroupLayout.Layout.FindViewById<EditText>(Resource.Id.edtAuthenticationCode);
                if (string.IsNullOrEmpty(edtAuthenticationCode.Text))
                {
                    DrawableUtils.SetStroke(edtAuthenticationCode.Background, 1, ColorString.WARNING);
                    GarmeroSnackbar.Build(this).WithText(Resource.String.topt_required_authorization_code).Show();
                    return;
                }

                authenticationCode = edtAuthenticationCode.Text;
            }

            var progressDialog = FullScreenCrossLoading.Create(BaseActivity, AndroidString.Get(Resource.String.authorizing_operation, SharedAuthorizationDevice.AuthorizationTypeName));

            if (isSecureDevice)
                authenticationCode = await TokenAppService.GetAuthorizationToken();

            var apiGenericRequest = await AuthorizeGroup(criticalActionGroupLayout.Id, authenticationCode);
            await OnGroupAuthorizeResponse(criticalActionGroupLayout, apiGenericRequest);
            progressDialog.Dismiss();
        }

        /// <summary>
        /// Returns the ids of checked, registered actions in the given group. Actions without a
        /// Group are matched against the PENDING name, which is the same key GroupItems uses for
        /// them. Ids are parsed with long.Parse, which throws on text that is not numeric.
        /// </summary>
        private List<long> GetCriticalActionsSelected(string groupId)
        {
            return mCriticalActionCheckBox
                .Where(arg => (arg.CriticalAction.Group != null ? arg.CriticalAction.Group.Id : StatusEnum.PENDING.ToString()) == groupId && arg.CheckItem.Checked)
                .Select(arg => long.Parse(arg.CriticalAction.Id))
                .ToList();
        }

        /// <summary>
        /// Turns the flat list into groups, in order of first appearance. The key is the EXPIRED
        /// name for an expired action without a group, the group's Id when there is a group, and
        /// the PENDING name otherwise. Inside a group, actions share a sub-group by TypeEnum, and
        /// all DisableTypes share one sub-group. Example: A(type X, g1), B(disable type Y, g1),
        /// C(disable type Z, g1), D(no group, pending) gives g1 with sub-groups X[A] and Y[B,C],
        /// plus PENDING with [D].
        /// </summary>
        private List<CriticalActionGroupLayout> GroupItems(List<CriticalActionModel> list)
        {
            var arrayLayout = new List<CriticalActionGroupLayout>();

            foreach (var criticalAction in list)
            {
                var groupId = criticalAction.Status == StatusEnum.EXPIRED.ToString() && criticalAction.Group == null ? StatusEnum.EXPIRED.ToString() : criticalAction.Group != null ? criticalAction.Group.Id : StatusEnum.PENDING.ToString();

                if (arrayLayout.Any(criticalActionGroupLayout => groupId == criticalActionGroupLayout.Id))
                {
                    // Single is safe here and below because each key creates only one group, each
                    // non-disable type one sub-group, and all disable types one shared sub-group.
                    var group = arrayLayout.Single(arg => arg.Id == groupId);

                    if (group.CriticalActionGroupTypes.Any(groupTypeArg => criticalAction.TypeEnum == groupTypeArg.Type || CriticalActionTypeMethods.DisableTypes.Contains(groupTypeArg.Type) && CriticalActionTypeMethods.DisableTypes.Contains(criticalAction.TypeEnum)))
                    {
                        var criticalActionSubGroup = group.CriticalActionGroupTypes.Single(groupTypeArg => groupTypeArg.Type == criticalAction.TypeEnum || CriticalActionTypeMethods.DisableTypes.Contains(groupTypeArg.Type) && CriticalActionTypeMethods.DisableTypes.Contains(criticalAction.TypeEnum));
                        var criticalActionItem = new CriticalActionItemLayout(criticalAction);
                        criticalActionSubGroup.CriticalActionsItemsLayout.Add(criticalActionItem);
                    }
                    else
                    {
                        var criticalActionSubGroupLayout = new CriticalActionSubGroupLayout(criticalAction.TypeEnum);
                        var criticalActionItem = new CriticalActionItemLayout(criticalAction);
                        criticalActionSubGroupLayout.CriticalActionsItemsLayout.Add(criticalActionItem);
                        group.CriticalActionGroupTypes.Add(criticalActionSubGroupLayout);
                    }
                }
                else
                {
                    var criticalActionSubGroupLayout = new CriticalActionSubGroupLayout(criticalAction.TypeEnum);
                    var criticalActionItem = new CriticalActionItemLayout(criticalAction);
                    criticalActionSubGroupLayout.CriticalActionsItemsLayout.Add(criticalActionItem);

                    // The first action of a key creates the group, and the group keeps the
                    // authorization device of that action's Group.
                    var criticalActionGroupLayout = new CriticalActionGroupLayout(criticalAction)
                    {
                        AuthorizationDevice = criticalAction.Group?.AuthorizationDevice
                    };
                    criticalActionGroupLayout.CriticalActionGroupTypes.Add(criticalActionSubGroupLayout);

                    arrayLayout.Add(criticalActionGroupLayout);
                }
            }

            return arrayLayout;
        }

        /// <summary>
        /// A group awaiting authorization with the token app enabled gets a fixed title. Every
        /// other group is translated from its status name, for example "critical_action_PENDING".
        /// </summary>
        private string GetGroupTitle(CriticalActionGroupLayout criticalActionGroupLayout)
        {
            if (criticalActionGroupLayout.Status == StatusEnum.AWAITING_AUTHORIZATION &&
                TokenAppService.HasTokenAppEnabled())
                return "Aguardando autorização";

            return Locales.Translate("critical_action_" + criticalActionGroupLayout.Status);
        }

        /// <summary>
        /// The title is the translated type, or fixed text for any disable type, followed by the
        /// number of actions, for example "(3)".
        /// </summary>
        private string GetSubGroupTitle(CriticalActionSubGroupLayout criticalActionSubGroupLayout)
        {
            var txtGroupType = Locales.Translate("critical_action_" + criticalActionSubGroupLayout.Type);

            if (CriticalActionTypeMethods.DisableTypes.Contains(criticalActionSubGroupLayout.Type))
                txtGroupType = "Desativar autorização";

            return $"{txtGroupType} ({criticalActionSubGroupLayout.CriticalActionsItemsLayout.Count})";
        }

        public void UpdateAuthorizationDevice(AuthorizationDeviceModel authorizationDevice)
        {
            mAuthorizationDevice = authorizationDevice;
        }

        /// <summary>
        /// The response is returned in every case, so the caller can show errors and the remaining
        /// attempts.
        /// </summary>
        private async Task<ApiGenericRequest> AuthorizeGroup(string id, string code)
        {
            var response = await ApiCriticalActionActions.AuthorizeGroup(id, code);

            // On success the activity is flagged to refresh; once the group is authorized it is
            // checked for an account shutdown, which forces a logout.
            if (response.ResponseRequest)
            {
                BaseActivity.SetNecessaryUpdate();
                if ((response.ResponsePost as CriticalActionGroupModel)?.StatusEnum == StatusEnum.AUTHORIZED)
                    NotifyOnGroupAuthorized(id);
            }

            return response;
        }

        /// <summary>
        /// Cancels a whole group by id. Like the other list-changing calls, it passes the response
        /// to BuildResponseList, which rebuilds the screen from the list returned or shows the
        /// error in a snackbar.
        /// </summary>
        private async Task CancelGroup(string groupId)
        {
            var progressDialog = FullScreenCrossLoading.Create(BaseActivity, "Cancelando autorização");
            var apiGenericRequest = await ApiCriticalActionActions.CancelGroup(groupId);

            if (apiGenericRequest.ResponseRequest)
            {
                BaseActivity.SetNecessaryUpdate();
                GarmeroSnackbar.Build(this).WithText(Resource.String.critical_action_authorization_canceled).Show();
            }

            BuildResponseList(apiGenericRequest);
            progressDialog.Dismiss();
        }

        /// <summary>
        /// Asks the API to send the SMS code for the group again. The screen is not rebuilt; a
        /// failure is shown as a snackbar.
        /// </summary>
        private async Task ResendAuthorizationTokenSms(string groupId)
        {
            var progressDialog = FullScreenCrossLoading.Create(BaseActivity, "Reenviando código de\nautorização.");
            var apiGenericResponse = await ApiCriticalActionActions.ResendAuthorizationTokenSms(groupId);

            if (apiGenericResponse.ResponseRequest)
            {
                BaseActivity.SetNecessaryUpdate();
                GarmeroSnackbar.Build(this).WithText(Resource.String.critical_action_authorization_token_sms_resend).Show();
            }
            else
            {
                GarmeroSnackbar.Show(this, apiGenericResponse);
            }

            progressDialog.Dismiss();
        }

        /// <summary>
        /// Deletes the given actions after the confirmation dialog, then rebuilds the screen from
        /// the returned list.
        /// </summary>
        private async Task Cancel(List<long> criticalActionIds)
        {
            var progressDialog = FullScreenCrossLoading.Create(BaseActivity, "Excluindo eventos\ncríticos");
            var apiGenericResponse = await ApiCriticalActionActions.Cancel(criticalActionIds);

            if (apiGenericResponse.ResponseRequest)
            {
                BaseActivity.SetNecessaryUpdate();
                GarmeroSnackbar.Build(this).WithText("Eventos excluídos com sucesso.").Show();
            }

            BuildResponseList(apiGenericResponse);
            progressDialog.Dismiss();
        }

        /// <summary>
        /// Groups the checked actions on the server. The success message refers to a code having
        /// been sent. The screen is rebuilt from the returned list, so the new group appears as its
        /// own card.
        /// </summary>
        private async Task Group(List<long> criticalActionIds)
        {
            var progressDialog = FullScreenCrossLoading.Create(BaseActivity, "Enviando código de\nautorização");
            var apiGenericResponse = await ApiCriticalActionActions.Group(criticalActionIds);

            if (apiGenericResponse.ResponseRequest)
            {
                BaseActivity.SetNecessaryUpdate();
                GarmeroSnackbar.Build(this).WithText(Resource.String.critical_action_grouped_sucess).Show();
            }

            BuildResponseList(apiGenericResponse);
            progressDialog.Dismiss();
        }

        /// <summary>
        /// Groups the checked actions and authorizes them in one request. It needs at least one
        /// checked action, and a typed code unless the device is secure, in which case the token
        /// app supplies it. The result is handled by OnGroupAuthorizeResponse, the same as for
        /// ValidateGroup.
        /// </summary>
        private async Task GroupAndAuthorize(CriticalActionGroupLayout groupLayout)
        {
            var criticalActionIds = GetCriticalActionsSelected(groupLayout.Id);

            if (criticalActionIds.Count == 0)
            {
                GarmeroSnackbar.Build(this).WithText(Resource.String.critical_action_required_select_item).Show();
                return;
            }

            string authenticationCode = null;
            var isSecureDevice = TokenAppService.IsSecureDevice();

            if (!isSecureDevice)
            {
                var edtAuthenticationCode = groupLayout.Layout.FindViewById<EditText>(Resource.Id.edtAuthenticationCode);
                if (string.IsNullOrEmpty(edtAuthenticationCode.Text))
                {
                    DrawableUtils.SetStroke(edtAuthenticationCode.Background, 1, ColorString.WARNING);
                    GarmeroSnackbar.Build(this).WithText(Resource.String.topt_required_authorization_code).Show();
                    return;
                }

                authenticationCode = edtAuthenticationCode.Text;
            }

            var progressDialog = FullScreenCrossLoading.Create(BaseActivity, AndroidString.Get(Resource.String.authorizing_operation, SharedAuthorizationDevice.AuthorizationTypeName));

            if (isSecureDevice)
                authenticationCode = await TokenAppService.GetAuthorizationToken();

            var apiGenericResponse = await ApiCriticalActionActions.GroupAndAuthorize(criticalActionIds, authenticationCode);
            await OnGroupAuthorizeResponse(groupLayout, apiGenericResponse);
            progressDialog.Dismiss();
        }

        /// <summary>
        /// Removes all expired actions in one request, without ids, then rebuilds the screen from
        /// the returned list.
        /// </summary>
        private async Task CancelExpired()
        {
            var progressDialog = FullScreenCrossLoading.Create(BaseActivity, "Excluindo eventos críticos\nexpirados");
            var apiGenericResponse = await ApiCriticalActionActions.CancelExpired();

            if (apiGenericResponse.ResponseRequest)
            {
                BaseActivity.SetNecessaryUpdate();
                GarmeroSnackbar.Build(this).WithText(Resource.String.critical_action_canceled_expired).Show();
            }

            BuildResponseList(apiGenericResponse);
            progressDialog.Dismiss();
        }

        /// <summary>
        /// Same rebuild as the end of RetrieveList, but a failure goes to a snackbar instead of the
        /// loading layout, and the current views stay. The success payload must be a list of
        /// critical actions, or the cast throws.
        /// </summary>
        private void BuildResponseList(ApiGenericRequest objApiGenericRequest)
        {
            if (!objApiGenericRequest.ResponseRequest)
            {
                GarmeroSnackbar.Show(this, objApiGenericRequest);
                return;
            }

            var listCriticalAction = (ObjectListModel<CriticalActionModel>)objApiGenericRequest.ResponsePost;
            var criticalActionGroupByStatus = GroupItems(listCriticalAction.Data).OrderByDescending(arg => arg.Status).ToList();
            var criticalActionInfo = ObjectUtils.ExtractObject<CriticalActionInfoModel>(listCriticalAction.ExtraData);

            UpdateAuthorizationDevice(criticalActionInfo.AuthorizationDevice);
            BuildLayout(criticalActionGroupByStatus);

            mCriticalActionModels = listCriticalAction.Data;
        }

        /// <summary>
        /// Runs when the activity flags that an update is needed. It always shows the spinner, then
        /// reloads the list.
        /// </summary>
        public override async void OnUpdateNecessary()
        {
            base.OnUpdateNecessary();

            mLoadingLayout.StartLoading();
            await RetrieveList();
        }

        /// <summary>
        /// Listener for the sub-group checkboxes only; action checkboxes use CheckedChange handlers
        /// instead. ToggleCriticalActionSelected detaches this listener while it sets a group's
        /// state, so that change does not loop back here.
        /// </summary>
        public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
        {
            ToggleSelectedAllFromGroupId((CheckBox)buttonView);
        }

        /// <summary>
        /// Uses the models from before authorization to find the group's actions. If any of them
        /// disables the account, the event is tracked and the user is logged out. A group with no
        /// matching models does nothing.
        /// </summary>
        private void NotifyOnGroupAuthorized(string groupId)
        {
            var criticalActionModels = mCriticalActionModels.FindAll(c => ObjectUtils.IsNotNull(c.Group) && c.Group.Id == groupId);

            if (CollectionUtils.IsEmpty(criticalActionModels))
                return;

            var accountDisabled = criticalActionModels.Any(c => c.TypeEnum == CriticalActionType.ACCOUNT_DISABLE);
            if (accountDisabled)
            {
                MobileAlertManager.TrackAction("CriticalActionActivity.NotifyOnGroupAuthorized", "ACCOUNT_DISABLE");
                GarmeroAndroid.ForceLogout();
            }
        }

        /// <summary>
        /// Handles the result of an authorization call. A CANCELLED group shows a message, flags
        /// the update and reloads. Zero remaining attempts refreshes the device and reloads, which
        /// then disables the code controls if the device is now locked. On a secure device the user
        /// is asked to try again. Otherwise the attempts line shows, for example, the formatted
        /// count for 3, the last-attempt text for 1, and the code field gets the warning outline. A
        /// failed request shows a snackbar.
        /// </summary>
        private async Task OnGroupAuthorizeResponse(CriticalActionGroupLayout groupLayout, ApiGenericRequest apiGenericRequest)
        {
            var txtAuthorizationAttempt = groupLayout.Layout.FindViewById<TextView>(Resource.Id.txtAuthorizationAttempt);
            var edtAuthenticationCode = groupLayout.Layout.FindViewById<EditText>(Resource.Id.edtAuthenticationCode);

            if (apiGenericRequest.ResponseRequest)
            {
                var criticalActionGroup = (CriticalActionGroupModel)apiGenericRequest.ResponsePost;

                if (criticalActionGroup.Status == StatusEnum.CANCELLED.ToString())
                {
                    GarmeroSnackbar.Build(this).WithText(Resource.String.critical_action_authorization_canceled_success).Show();
                    BaseActivity.SetNecessaryUpdate();
                    await RetrieveList();
                    return;
                }

                var wrongTriesCount = criticalActionGroup.RemainingAuthorizationAttempts;

                if (wrongTriesCount == 0)
                {
                    await AuthorizationDeviceService.UpdateAuthorizationDevice();
                    await RetrieveList();
                    return;
                }

                if (TokenAppService.IsSecureDevice())
                {
                    GarmeroSnackbar.Build(this).WithText("Não foi possível autorizar a operação via Token App, tente novamente.").Show();
                    return;
                }

                if (wrongTriesCount > 1)
                    txtAuthorizationAttempt.Text = string.Format(GetString(Resource.String.critical_action_remaining_authorization_attempt), wrongTriesCount);
                else if (wrongTriesCount == 1)
                    txtAuthorizationAttempt.Text = AndroidString.Get(Resource.String.critical_action_last_attempt, SharedAuthorizationDevice.AuthorizationTypeName);

                ViewVisibilityUtils.SetVisible(txtAuthorizationAttempt);
                DrawableUtils.SetStroke(edtAuthenticationCode.Background, 1, ColorString.WARNING);
            }
            else
            {
                GarmeroSnackbar.Show(this, apiGenericRequest);
            }
        }

        /// <summary>
        /// The confirmation message includes the number of actions. Only the delete button calls
        /// Cancel, and the other button only has a label.
        /// </summary>
        private void ShowCriticalActionCancelDialog(List<long> criticalActionIds)
        {
            var dialogCancelMessage = string.Format(GetString(Resource.String.confirm_critical_action_cancel_message), criticalActionIds.Count);

            var dialog = MaterialDialogManager.Create(BaseActivity, GetString(Resource.String.attention), dialogCancelMessage);
            dialog.SetPositiveButton(GetString(Resource.String.delete), async (sender1, e1) => await Cancel(criticalActionIds));
            dialog.SetNegativeButton(GetString(Resource.String.cancel_action));
        }
    }
}
