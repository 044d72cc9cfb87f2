/*
 * Plain int constants 0 to 4 that name camera capture states; because they are const, they can
 * serve directly as switch case labels.
 */
namespace Garmero.Droid
{
    public static class GarmeroCameraStates
    {
        public const int STATE_PREVIEW = 0;
        public const int STATE_WAITING_LOCK = 1;
        public const int STATE_WAITING_PRECAPTURE = 2;
        public const int STATE_WAITING_NON_PRECAPTURE = 3;
        public const int STATE_PICTURE_TAKEN = 4;
    }
}
