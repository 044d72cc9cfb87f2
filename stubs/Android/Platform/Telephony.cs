// Stands in for Mono.Android's Android.Telephony: a device without a phone (no slots, no ids).
namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object
    {
        public virtual int PhoneCount => 0;

        public virtual string DeviceId => null;

        public virtual string GetDeviceId(int slotIndex) => null;

        public virtual string GetImei(int slotIndex) => null;
    }
}
