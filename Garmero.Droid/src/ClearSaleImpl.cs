/*
 * Wraps the device Profile singleton from Sale.Clear.Device, looked up again from the application
 * context on every access rather than kept in a field. Below Marshmallow (API 23),
 * GenerateSessionId, Send and SetApp do nothing. On those versions SessionId returns a new random
 * UUID on each read, so successive reads differ. From Marshmallow up, every member goes straight
 * to the profile.
 */
namespace Garmero.Droid
{
    using Android.App;
    using Android.OS;
    using Garmero.Core;
    using Sale.Clear.Device;

    public class ClearSaleImpl : IClearSaleUtils
    {
        private Profile Instance => Profile.GetInstance(Application.Context);
        
        public string SessionId
        {
            get
            {
                if (AndroidVersionUtils.IsAtLeast(BuildVersionCodes.Mnc) == false)
                {
                    return Java.Util.UUID.RandomUUID().ToString();        
                }
                
                return Instance.SessionID;
            }
        }

        public void GenerateSessionId()
        {
            if (AndroidVersionUtils.IsAtLeast(BuildVersionCodes.Mnc) == false)
            {
                return;
            }

            Instance.GenerateSessionID();
        }

        public void Send()
        {
            if (AndroidVersionUtils.IsAtLeast(BuildVersionCodes.Mnc) == false)
            {
                return;
            }
            
            Instance.Send();    
        }

        public void SetApp(string appId)
        {
            if (AndroidVersionUtils.IsAtLeast(BuildVersionCodes.Mnc) == false)
            {
                return;
            }
            
            Instance.SetApp(appId);
        }
    }
}
