/*
 * Dashboard card inviting the user to enable the token app. The constructor inflates the card and
 * wires its proceed button. CanShow decides whether the card belongs on the dashboard. Set stores
 * the device model and chooses the text. The button opens DeviceUpdateRequestHostActivity with the
 * stored model, so Set must run before the user can click.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Util;
using Garmero.Core;
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Activities;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.TokenApp.Views
{
    public class DashboardTokenAppView : FrameLayout
    {
        AuthorizationDeviceModel mAuthorizationDeviceModel;

        /// <summary>
        /// Resolved from the view's context on each access instead of being cached.
        /// </summary>
        NavigationActivity NavigationActivity => ViewUtils.GetActivity<NavigationActivity>(this);

        public DashboardTokenAppView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        public bool CanShow(AuthorizationDeviceModel authorizationDeviceModel, bool hasAuthorizationDeviceUpdateRequestInAnalysis)
        {
            // Hidden for the home B variant. Otherwise TokenAppService decides, using the device
            // model and whether an update request is in analysis.
            return !AbTestService.HasHomeBVariant() && TokenAppService.CanShowTokenAppActivationRequest(authorizationDeviceModel, hasAuthorizationDeviceUpdateRequestInAnalysis);
        }

        public void Set(AuthorizationDeviceModel authorizationDeviceModel)
        {
            mAuthorizationDeviceModel = authorizationDeviceModel;

            // A device that is already a token app gets text about enabling it on this device. Any
            // other device gets text about replacing SMS codes.
            if (authorizationDeviceModel.IsTokenApp)
            {
                TextViewUtils.SetTextViewText(this, Resource.Id.dashboardTokenAppTitle, "Habilite o seu Token App neste dispositivo");
                TextViewUtils.SetTextViewText(this, Resource.Id.dashboardTokenAppDescription, "Com o Token App suas autorizações serão feitas automaticamente, tornando o processo de autorização mais rápido, prático e seguro.");
            }
            else
            {
                TextViewUtils.SetTextViewText(this, Resource.Id.dashboardTokenAppTitle, "Habilite seu Token App");
                TextViewUtils.SetTextViewText(this, Resource.Id.dashboardTokenAppDescription, "Com o Token App suas autorizações serão feitas automaticamente e não mais pelo código enviado por SMS, tornando o processo de autorização mais rápido, prático e seguro.");
            }
        }

        void Init()
        {
            // Inflating with this view as root attaches the layout's children directly inside the
            // frame.
            LayoutInflater.From(Context).Inflate(Resource.Layout.view_dashboard_token_app, this);
            ViewUtils.SetOnClickListener(FindViewById(Resource.Id.viewDashboardTokenAppProceedButton), () =>
            {
                DeviceUpdateRequestHostActivity.Start(NavigationActivity, mAuthorizationDeviceModel);
            });
        }
    }
}
