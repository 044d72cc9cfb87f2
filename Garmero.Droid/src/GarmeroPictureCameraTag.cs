namespace Garmero.Droid
{
    /// <summary>
    /// Tags put on the photo camera's capture requests; the capture listener tells them apart by
    /// their text ("FOCUS_TAG", "TAKE_PHOTO_TAG").
    /// </summary>
    public sealed class GarmeroPictureCameraTag : Java.Lang.Object
    {
        public static readonly GarmeroPictureCameraTag FOCUS_TAG = new GarmeroPictureCameraTag("FOCUS_TAG");
        public static readonly GarmeroPictureCameraTag TAKE_PHOTO_TAG = new GarmeroPictureCameraTag("TAKE_PHOTO_TAG");

        private readonly string mName;

        private GarmeroPictureCameraTag(string name)
        {
            mName = name;
        }

        public override string ToString() => mName;
    }
}
