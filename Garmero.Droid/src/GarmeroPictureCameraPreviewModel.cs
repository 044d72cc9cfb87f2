/*
 * Describes one preview shot: a random UUID id from Create, a Deleted flag set by CancelPreview,
 * and its file.
 */
namespace Garmero.Droid
{
    public class GarmeroPictureCameraPreviewModel
    {
        public string Id { get; set; }
        public bool Deleted { get; set; }
        public JavaFile JavaFile { get; set; }

        public static GarmeroPictureCameraPreviewModel Create()
        {
            return new GarmeroPictureCameraPreviewModel() { Id = Java.Util.UUID.RandomUUID().ToString() };
        }
    }
}
