// Stands in for the Media plugin (Plugin.Media, Plugin.Media.Abstractions). Plain: there is no
// camera, so a photo answers null (cancelled).
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    public enum CameraDevice
    {
        Rear = 0,
        Front = 1,
    }

    public class StoreCameraMediaOptions
    {
        public CameraDevice DefaultCamera { get; set; }
    }

    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }

    public interface IMedia
    {
        Task<bool> Initialize();

        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
    }
}

namespace Plugin.Media
{
    using Plugin.Media.Abstractions;

    public static class CrossMedia
    {
        public static IMedia Current { get; } = new NoCameraMedia();

        private sealed class NoCameraMedia : IMedia
        {
            public Task<bool> Initialize() => Task.FromResult(true);

            /// <summary>
            /// Opens no camera, whereas Plugin.Media returns null only when the user cancels the
            /// capture.
            /// </summary>
            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult<MediaFile>(null);
        }
    }
}
