/*
 * Wraps java.io.File with helpers and provides cache-file creation and an MP4 repair step.
 * JavaFile adds size, extension and image checks, plus an async copy that replaces any existing
 * destination. FileUtils creates empty, uniquely named .png or .mp4 files in the internal cache
 * folder. FixVideoFileIfNecessary uses mp4parser to rewrite a video whose first time-to-sample
 * delta is too large, returning either the new file's path or the input path unchanged.
 */
namespace Garmero.Droid
{
    using Android.Content;
    using Android.OS;
    using Android.Runtime;
    using Garmero.Core.Managers;
    using Com.Coremedia.Iso;
    using Com.Coremedia.Iso.Boxes;
    using Com.Googlecode.Mp4parser;
    using Com.Googlecode.Mp4parser.Authoring;
    using Com.Googlecode.Mp4parser.Authoring.Builder;
    using Java.IO;
    using Java.Lang;
    using Java.Nio.Channels;
    using System;
    using System.Threading.Tasks;

    public class JavaFile : File
    {
        public long Size => Length();

        protected JavaFile(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public JavaFile(File parent, string child) : base(parent, child) { }

        public JavaFile(string pathname) : base(pathname) { }

        public JavaFile(string parent, string child) : base(parent, child) { }

        public JavaFile(Java.Net.URI uri) : base(uri) { }

        /// <summary>
        /// Any existing file at dest is deleted before the copy, and a fresh JavaFile for dest is
        /// returned.
        /// </summary>
        public async Task<JavaFile> CopyToAsync(string dest)
        {
            var destFile = new JavaFile(dest);
            if (destFile.Exists())
                destFile.Delete();

            await Core.FileUtils.CopyToAsync(AbsolutePath, dest);

            return new JavaFile(dest);
        }

        public bool IsImage()
        {
            return Core.FileExtensionUtils.IsImagePath(AbsolutePath);
        }

        public string GetExtension(bool includePeriod = true)
        {
            return Core.FileExtensionUtils.GetExtension(AbsolutePath, includePeriod);
        }
    }

    public class FileUtils
    {
        public static string BuildUniqueImagePath()
        {
            var filePath = Core.FileUtils.BuildUniqueFileNameInPath(DirectoryManager.InternalGarmeroCacheFolder, "png");
            var file = new File(filePath);
            // CreateNewFile returns false instead of overwriting when the file already exists, and
            // that result is ignored.
            file.CreateNewFile();

            return filePath;
        }

        public static string BuildUniqueVideoPath()
        {
            var filePath = Core.FileUtils.BuildUniqueFileNameInPath(DirectoryManager.InternalGarmeroCacheFolder, "mp4");
            var file = new File(filePath);
            file.CreateNewFile();

            return filePath;
        }

        public static string FixVideoFileIfNecessary(string path)
        {
            // When AndroidVersionUtils.ApiLevelIs reports level M, no parsing or repair is
            // attempted.
            if (AndroidVersionUtils.ApiLevelIs(BuildVersionCodes.M))
                return path;

            IsoFile file = null;
            try
            {
                file = new IsoFile(new FileDataSourceImpl(path));

                var trackBoxes = file.MovieBox.GetBoxes(Java.Lang.Class.FromType(typeof(TrackBox)));

                bool fixed_ = false;
                foreach (var trackBox in trackBoxes)
                {
                    // Only the first entry of each track's time-to-sample table is checked. A
                    // delta above 10000 is reset to 3000: for example, 90000 becomes 3000 while
                    // 2000 is left alone. An empty table throws here, and the catch then leads to
                    // the original path being returned.
                    var entry = ((TrackBox)trackBox).MediaBox.MediaInformationBox.SampleTableBox.TimeToSampleBox.Entries[0];
                    if (entry.Delta > 10000)
                    {
                        fixed_ = true;
                        entry.Delta = 3000;
                    }
                }

                // If no delta was changed, nothing is written and the original path is returned.
                if (fixed_)
                {
                    var movie = new Movie();

                    foreach (var trackBox in trackBoxes)
                        movie.AddTrack(new Mp4TrackImpl(((TrackBox)trackBox), new IsoFile[] { }));

                    // Copies the source movie's transformation matrix so the rewritten file keeps
                    // its orientation.
                    movie.Matrix = file.MovieBox.MovieHeaderBox.Matrix;

                    var container = new DefaultMp4Builder().Build(movie);

                    string filePath = BuildUniqueVideoPath();
                    var fos = new RandomAccessFile(filePath, "rw").Channel;
                    container.WriteContainer(fos);
                    fos.Close();

                    return filePath;
                }
            }
            catch (global::System.Exception e)
            {
                MobileAlertManager.Alert(e, "ExternalFileUtils.FixVideoFileIfNecessary() - System.Exception");
            }
            finally
            {
                // The source IsoFile is closed on every path, including after a successful rewrite
                // or a failure.
                file?.Close();
            }

            return path;
        }
    }
}
