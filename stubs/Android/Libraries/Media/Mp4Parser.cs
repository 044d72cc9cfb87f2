// Stands in for the mp4parser library (Com.Coremedia.Iso, Com.Googlecode.Mp4parser). Plain: the
// stand-in cannot read MP4 files, so opening one throws an IOException (the app keeps the file).
using System.Collections.Generic;
using Com.Coremedia.Iso.Boxes;
using Com.Googlecode.Mp4parser;

namespace Com.Googlecode.Mp4parser
{
    public class FileDataSourceImpl : Java.Lang.Object
    {
        public FileDataSourceImpl(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }

    public interface IContainer : global::Android.Runtime.IJavaObject
    {
        void WriteContainer(Java.Nio.Channels.FileChannel channel);
    }
}

namespace Com.Googlecode.Mp4parser.Util
{
    public sealed class Matrix : Java.Lang.Object
    {
    }
}

namespace Com.Coremedia.Iso
{
    public class IsoFile : Java.Lang.Object
    {
        public IsoFile(FileDataSourceImpl dataSource)
        {
            throw new Java.IO.IOException("MP4 não suportado.");
        }

        public MovieBox MovieBox { get; }

        /// <summary>
        /// Does nothing, whereas mp4parser's IsoFile closes its data source here.
        /// </summary>
        public void Close()
        {
        }
    }
}

namespace Com.Coremedia.Iso.Boxes
{
    public class MovieBox : Java.Lang.Object
    {
        public MovieHeaderBox MovieHeaderBox { get; }

        /// <summary>
        /// Always an empty list, whereas mp4parser returns the movie box's child boxes of the given
        /// class.
        /// </summary>
        public IList<Java.Lang.Object> GetBoxes(Java.Lang.Class clazz) => new List<Java.Lang.Object>();
    }

    public class MovieHeaderBox : Java.Lang.Object
    {
        public Com.Googlecode.Mp4parser.Util.Matrix Matrix { get; set; }
    }

    public class TrackBox : Java.Lang.Object
    {
        public MediaBox MediaBox { get; }
    }

    public class MediaBox : Java.Lang.Object
    {
        public MediaInformationBox MediaInformationBox { get; }
    }

    public class MediaInformationBox : Java.Lang.Object
    {
        public SampleTableBox SampleTableBox { get; }
    }

    public class SampleTableBox : Java.Lang.Object
    {
        public TimeToSampleBox TimeToSampleBox { get; }
    }

    public class TimeToSampleBox : Java.Lang.Object
    {
        public IList<Entry> Entries { get; } = new List<Entry>();

        public class Entry : Java.Lang.Object
        {
            public long Count { get; set; }

            public long Delta { get; set; }
        }
    }
}

namespace Com.Googlecode.Mp4parser.Authoring
{
    public class Mp4TrackImpl : Java.Lang.Object
    {
        public Mp4TrackImpl(TrackBox trackBox, params Com.Coremedia.Iso.IsoFile[] fragments)
        {
            TrackBox = trackBox;
        }

        public TrackBox TrackBox { get; }
    }

    public class Movie : Java.Lang.Object
    {
        public List<Mp4TrackImpl> Tracks { get; } = new List<Mp4TrackImpl>();

        public Com.Googlecode.Mp4parser.Util.Matrix Matrix { get; set; }

        public void AddTrack(Mp4TrackImpl track)
        {
            Tracks.Add(track);
        }
    }
}

namespace Com.Googlecode.Mp4parser.Authoring.Builder
{
    public class DefaultMp4Builder : Java.Lang.Object
    {
        /// <summary>Nothing can be written by the stand-in.</summary>
        public IContainer Build(Movie movie)
        {
            throw new Java.IO.IOException("MP4 não suportado.");
        }
    }
}
