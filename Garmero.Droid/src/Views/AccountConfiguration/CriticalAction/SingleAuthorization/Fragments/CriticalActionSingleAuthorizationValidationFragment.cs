/*
 * Step where the user types an authorization code. With the Token App enabled, the resend link is
 * hidden and the code comes from the Token App. Otherwise the code is an SMS sent to the masked
 * phone number, which can be resent every 30 seconds. Authorize checks the length and sends the
 * code. It then reads the returned group: AUTHORIZED calls the host's callback; other statuses
 * show the attempts left or, at zero, cancel the group and move to the next step. Back and destroy
 * cancel the group and stop the timer.
 */
using System;
using System.Threading.Tasks;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Models.CriticalAction.Authorization;
using Garmero.Droid.Components.ImageViews;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Managers;
using Garmero.Droid.Utils.Views;
using Google.Android.Material.TextField;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.SingleAuthorization.Fragments
{
    public class CriticalActionSingleAuthorizationValidationFragment : CriticalActionSingleAuthorizationBaseStepFragment
    {
        private CustomTextView mResendCodeTextView;
        private TextInputEditText mCodeText;
        private GarmeroCountDownTimer mCountDownTimer;

        protected override int LayoutResource => Resource.Layout.fragment_critical_action_single_authorization_validation;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            View.SetTextViewText(Resource.Id.tv_authorization_header_text, "Autorização via " + AuthorizationDeviceService.DeviceTypeName);

            GarmeroButton authorizeButton = FindViewById<GarmeroButton>(Resource.Id.btn_authorize);
            GarmeroButton cancelButton = FindViewById<GarmeroButton>(Resource.Id.btn_cancel);
            TextView verifyDescText = FindViewById<TextView>(Resource.Id.tv_verify_desc_text);
            CustomImageView verifyImg = FindViewById<CustomImageView>(Resource.Id.iv_verify_image);

            mCodeText = FindViewById<TextInputEditText>(Resource.Id.txt_code);
            // Any edit clears the error shown by the previous attempt.
            mCodeText.TextChanged += (sender, e) => { mCodeText.SetErrorMessage(false); };
            EditTextInputTypeManager.ApplyOn(mCodeText, InputType.CRITICAL_ACTION_CODE);

            mResendCodeTextView = FindViewById<CustomTextView>(Resource.Id.tv_resend_code);
            mResendCodeTextView.SetOnClickListener(ResendCode);
            cancelButton.SetOnClickListener(() => OnBackPressed());
            authorizeButton.SetOnClickListener(Authorize);

            // The Token App branch returns early, so the SMS phone-number text is never set for
            // it.
            if (TokenAppService.HasTokenAppEnabled())
            {
                mResendCodeTextView.SetVisible(false);
                cancelButton.SetText(Resource.String.back);
                verifyImg.SetImageResource(Resource.Drawable.ic_shield);
                verifyDescText.Text = BuildAuthorizationMessage() + " Informe o código no campo abaixo.";
                return;
            }

            verifyDescText.Text = $"Informe abaixo o código enviado para o número\n{PhoneMaskViewModel.Mask(SharedAuthorizationDevice.PhoneNumber)}.";
        }

        private void Authorize() => Activity.RunOnUiThread(async () =>
      {
          // Codes under 6 characters are refused without a request. For example, 5 digits shows
          // the invalid-code error.
          if (mCodeText.Text.Length < 6)
          {
              mCodeText.SetErrorMessage(true, "O código informado é inválido.");
              return;
          }

          FullScreenCrossLoading progressDialog = FullScreenCrossLoading.Create(Context, "Validando código");

          ApiGenericRequest response;
          // With the Token App, the request goes by the critical action's Id. Otherwise it goes by
          // the existing group's Id, so Group must be set on that path.
          if (TokenAppService.HasTokenAppEnabled())
              response = await ApiCriticalActionActions.GroupAndAuthorize(StepHost.CriticalAction.Id, mCodeText.Text);
          else
              response = await ApiCriticalActionActions.AuthorizeGroup(StepHost.CriticalAction.Group.Id, mCodeText.Text);

          if (response.GetResponse(out CriticalActionGroupModel criticalActionGroupModel))
          {
              if (criticalActionGroupModel.StatusEnum == StatusEnum.AUTHORIZED)
              {
                  StepHost.OnRequestAuthorized();
                  BaseActivity.SetNecessaryUpdate();
              }
              else
              {
                  // A count of 3 shows the many-times message formatted with 3. A count of 1 shows
                  // the last-time message with the authorization type name. Negative counts match
                  // no branch.
                  int remaining = criticalActionGroupModel.RemainingAuthorizationAttempts;

                  if (remaining > 1)
                  {
                      mCodeText.SetErrorMessage(true, string.Format(AndroidString.Get(Resource.String.authorize_critical_action_invalid_code_many_times), remaining));
                  }
                  else if (remaining == 1)
                  {
                      mCodeText.SetErrorMessage(true, AndroidString.Get(Resource.String.authorize_critical_action_invalid_code_last_time, SharedAuthorizationDevice.AuthorizationTypeName));
                  }
                  else if (remaining == 0)
                  {
                      // The device is refreshed first, then the group is cancelled in the
                      // background, then the host moves on, which per the adapter order is the
                      // blocked step.
                      await AuthorizationDeviceService.UpdateAuthorizationDevice();
                      Cancel();
                      StepHost.OnProceedRequested();
                  }
              }
          }
          else
          {
              GarmeroSnackbar.Show(this, response);
          }

          // Reached on every path, so the loader is always closed.
          progressDialog.Dismiss();
      });

        private void ResendCode() => Activity.RunOnUiThread(async () =>
      {
          // The link is disabled before the request. On success, the timer below enables it again
          // when it finishes.
          mResendCodeTextView.SetDisabledWithAlpha();

          FullScreenCrossLoading progressDialog = FullScreenCrossLoading.Create(Context, "Reenviando código");
          ApiGenericRequest response = await ApiCriticalActionActions.ResendAuthorizationTokenSms(StepHost.CriticalAction.Group.Id);
          progressDialog.Dismiss();

          if (response.ResponseRequest)
          {
              GarmeroSnackbar.Build(this)
                  .WithText("Código reenviado com sucesso!")
                  .Show(true);

              // 30-second countdown with a tick each second. Each tick shows the remaining
              // milliseconds as seconds; for example, 29000 ms shows 29. The timer is kept so
              // OnDestroy can stop it.
              mCountDownTimer = CountDownTimerBuilder.With(TimeSpan.FromSeconds(30), TimeSpan.FromSeconds(1))
                  .OnTick(remaining => GarmeroMainThread.InvokeOnMainThread(() => mResendCodeTextView.Text = $"~link!Reenviar código ({TimeSpan.FromMilliseconds(remaining).TotalSeconds})!link~"))
                  .OnFinish(() => GarmeroMainThread.InvokeOnMainThread(() => { mResendCodeTextView.SetEnabled(true); mResendCodeTextView.Text = "~link!Reenviar código!link~"; })).Init();
          }
          else
          {
              GarmeroSnackbar.Show(this, response);
          }
      });

        /// <summary>
        /// Starts the group cancel without awaiting or checking it. It uses Group.Id.
        /// </summary>
        private void Cancel() => Task.Factory.StartNew(async () => await ApiCriticalActionActions.CancelGroup(StepHost.CriticalAction.Group.Id));
        /// <summary>
        /// Cancels the group before the base back handling runs.
        /// </summary>
        public override bool OnBackPressed()
        {
            Cancel();
            return base.OnBackPressed();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Stops the countdown so its callbacks no longer update the resend text once the
            // fragment is destroyed.
            mCountDownTimer?.Stop();
        }
    }
}
