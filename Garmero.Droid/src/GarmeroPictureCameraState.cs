namespace Garmero.Droid
{
    /// <summary>
    /// Capture states of the photo camera, with the same values as GarmeroCameraStates.
    /// </summary>
    public enum GarmeroPictureCameraState
    {
        PREVIEW = GarmeroCameraStates.STATE_PREVIEW,
        WAITING_LOCK = GarmeroCameraStates.STATE_WAITING_LOCK,
        WAITING_PRECAPTURE = GarmeroCameraStates.STATE_WAITING_PRECAPTURE,
        WAITING_NON_PRECAPTURE = GarmeroCameraStates.STATE_WAITING_NON_PRECAPTURE,
        PICTURE_TAKEN = GarmeroCameraStates.STATE_PICTURE_TAKEN
    }
}
