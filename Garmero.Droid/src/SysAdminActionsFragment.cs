/*
 * Settings page for system administrators that switches the app between the sandbox and production
 * connections. Non-admins are sent to the default fragment. A toggle is undone at once and only
 * takes effect if the warning dialog is confirmed. Confirming saves the choice, logs out and
 * closes the app two seconds later.
 */
namespace Garmero.Droid
{
    using Android.OS;
    using Android.Views;
    using AndroidX.AppCompat.Widget;
    using Garmero.Core;

    public class SysAdminActionsFragment : BaseFragment, global::Android.Widget.CompoundButton.IOnCheckedChangeListener
    {
        private SwitchCompat mSwitchSandbox;
        
        protected override int LayoutResource => Resource.Layout.fragment_sys_admin_actions;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Activity is cast to NavigationActivity, and the early return leaves the switch
            // unset.
            if (SharedCurrentUser.IsSysAdmin == false)
            {
                (Activity as NavigationActivity).OpenDefaultFragment();
                return;                
            }

            mSwitchSandbox = FindViewById<SwitchCompat>(Resource.Id.fragment_sys_admin_actions_sand_box_switch);
            mSwitchSandbox.Checked = AppSharedSettings.ConnectedOnSandbox;
            mSwitchSandbox.SetOnCheckedChangeListener(this);
        }

        public void OnCheckedChanged(global::Android.Widget.CompoundButton buttonView, bool isChecked)
        {
            if (buttonView == mSwitchSandbox)
            {
                string message = "Você alterou a conexão para " + (isChecked ? "Sandbox" : "Produção") + ", o app será fechado agora e será preciso reabri-lo para que as configurações tenham efeito! Deseja continuar?";
                var dialog = MaterialDialogManager.Create(Activity, Resource.String.Warning, message);

                // The listener is removed while reverting; otherwise the revert would call back
                // here and open a second dialog.
                mSwitchSandbox.SetOnCheckedChangeListener(null);
                mSwitchSandbox.Checked = !isChecked;
                mSwitchSandbox.SetOnCheckedChangeListener(this);
                
                dialog.SetNegativeButton(Resource.String.action_no);
                dialog.SetPositiveButton(Resource.String.action_ok, () =>
                {
                    // isChecked is captured from the toggle, so OK saves the value the user
                    // picked, not the reverted one.
                    AppSharedSettings.ConnectedOnSandbox = isChecked;
                    GarmeroAndroid.ForceLogout();
                    ActionUtils.RunAfter(GarmeroAndroid.CloseApp, 2000);
                });
            }
        }
    }
}
