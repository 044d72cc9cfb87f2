// Stands in for Mono.Android's Java.IO: File over real System.IO paths, file streams, a line
// reader and the IO exceptions.
using System;
using System.IO;
using Android.Runtime;

namespace Java.IO
{
    public interface ISerializable : IJavaObject
    {
    }

    public interface ICloseable : IJavaObject
    {
        void Close();
    }

    public class IOException : Java.Lang.Exception
    {
        public IOException() { }

        public IOException(string message) : base(message) { }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException() { }

        public FileNotFoundException(string message) : base(message) { }
    }

    /// <summary>A path, as java.io.File keeps it; every question goes to the real file system.</summary>
    public class File : Java.Lang.Object, ISerializable, Java.Lang.IComparable
    {
        protected File(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Path = string.Empty;
        }

        public File(string pathname)
        {
            if (pathname == null)
                throw new Java.Lang.NullPointerException("pathname");
            Path = Normalize(pathname);
        }

        public File(string parent, string child)
        {
            if (child == null)
                throw new Java.Lang.NullPointerException("child");
            Path = parent == null ? Normalize(child) : Normalize(parent + "/" + child);
        }

        public File(File parent, string child) : this(parent?.Path, child) { }

        public File(Java.Net.URI uri)
        {
            if (uri == null)
                throw new Java.Lang.NullPointerException("uri");
            // Only the scheme is checked; java.io.File also throws IllegalArgumentException for a
            // relative or opaque URI, or for one with an authority, query or fragment.
            if (uri.Scheme != "file")
                throw new Java.Lang.IllegalArgumentException("URI scheme is not \"file\"");
            Path = Normalize(uri.Path);
        }

        public string Path { get; }

        public string Name
        {
            get
            {
                var index = Path.LastIndexOf('/');
                return index < 0 ? Path : Path.Substring(index + 1);
            }
        }

        /// <summary>
        /// A relative path goes through Path.GetFullPath, which also folds . and .. segments;
        /// java.io.File.getAbsolutePath only puts the working directory in front and keeps them.
        /// </summary>
        public string AbsolutePath => Path.StartsWith("/") ? Path : Normalize(System.IO.Path.GetFullPath(Path.Length == 0 ? "." : Path));

        public File AbsoluteFile => new File(AbsolutePath);

        private bool IsDirectory => Directory.Exists(AbsolutePath);

        private bool IsFile => System.IO.File.Exists(AbsolutePath);

        public bool Exists() => IsFile || IsDirectory;

        public long Length()
        {
            var info = new FileInfo(AbsolutePath);
            return info.Exists ? info.Length : 0L;
        }

        /// <summary>Creates an empty file if none exists; false when it already exists.</summary>
        public bool CreateNewFile()
        {
            if (Exists())
                return false;
            try
            {
                using (new FileStream(AbsolutePath, FileMode.CreateNew, FileAccess.Write))
                {
                }
                return true;
            }
            catch (DirectoryNotFoundException)
            {
                throw new IOException("No such file or directory");
            }
            catch (UnauthorizedAccessException e)
            {
                throw new IOException(e.Message);
            }
        }

        public bool Delete()
        {
            try
            {
                if (IsFile)
                {
                    System.IO.File.Delete(AbsolutePath);
                    return true;
                }
                if (IsDirectory && Directory.GetFileSystemEntries(AbsolutePath).Length == 0)
                {
                    Directory.Delete(AbsolutePath);
                    return true;
                }
            }
            catch (System.IO.IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            return false;
        }

        /// <summary>
        /// Anything that is not a File is taken as a null path, which CompareOrdinal orders first;
        /// java.io.File throws ClassCastException instead.
        /// </summary>
        public int CompareTo(Java.Lang.Object o) => string.CompareOrdinal(Path, (o as File)?.Path);

        public override bool Equals(object obj) => obj is File other && other.Path == Path;

        public override int GetHashCode() => Path.GetHashCode();

        public override string ToString() => Path;

        private static string Normalize(string path)
        {
            // Backslashes become slashes here; java.io.File on Android keeps a backslash as an
            // ordinary character of the name.
            var normalized = path.Replace('\\', '/');
            while (normalized.Contains("//"))
                normalized = normalized.Replace("//", "/");
            if (normalized.Length > 1 && normalized.EndsWith("/"))
                normalized = normalized.Substring(0, normalized.Length - 1);
            return normalized;
        }
    }

    public abstract class OutputStream : Java.Lang.Object, ICloseable
    {
        public abstract void Write(int oneByte);

        public virtual void Write(byte[] buffer) => Write(buffer, 0, buffer.Length);

        public virtual void Write(byte[] buffer, int offset, int count)
        {
            for (int i = offset; i < offset + count; i++)
                Write(buffer[i]);
        }

        public virtual void Close()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }
    }

    public class FileOutputStream : OutputStream
    {
        private FileStream mStream;

        public FileOutputStream(File file) : this(file, false) { }

        public FileOutputStream(File file, bool append)
        {
            try
            {
                mStream = new FileStream(file.AbsolutePath, append ? FileMode.Append : FileMode.Create, FileAccess.Write);
            }
            catch (Exception e) when (e is System.IO.IOException || e is UnauthorizedAccessException)
            {
                throw new FileNotFoundException(file.Path + ": " + e.Message);
            }
        }

        public FileOutputStream(string name) : this(new File(name)) { }

        private FileStream Stream => mStream ?? throw new IOException("Stream Closed");

        public override void Write(int oneByte) => Stream.WriteByte((byte)oneByte);

        public override void Write(byte[] buffer, int offset, int count) => Stream.Write(buffer, offset, count);

        public override void Close()
        {
            mStream?.Dispose();
            mStream = null;
        }
    }

    public abstract class Reader : Java.Lang.Object, ICloseable
    {
        public abstract int Read(char[] buffer, int offset, int count);

        public abstract void Close();
    }

    /// <summary>Reads characters (UTF-8) from a managed stream.</summary>
    public class InputStreamReader : Reader
    {
        private readonly StreamReader mReader;

        public InputStreamReader(Stream stream)
        {
            mReader = new StreamReader(stream ?? throw new Java.Lang.NullPointerException("in"));
        }

        internal StreamReader Inner => mReader;

        public override int Read(char[] buffer, int offset, int count) => mReader.Read(buffer, offset, count);

        public override void Close() => mReader.Dispose();
    }

    public class BufferedReader : Reader
    {
        private readonly Reader mReader;

        public BufferedReader(Reader reader)
        {
            mReader = reader ?? throw new Java.Lang.NullPointerException("in");
        }

        /// <summary>The next line without its ending; null at the end of the stream.</summary>
        public string ReadLine()
        {
            if (mReader is InputStreamReader inputStreamReader)
                return inputStreamReader.Inner.ReadLine();
            var line = new System.Text.StringBuilder();
            var one = new char[1];
            while (mReader.Read(one, 0, 1) > 0)
            {
                if (one[0] == '\n')
                    return line.ToString();
                // A carriage return is dropped wherever it appears, so a lone \r ends no line
                // here, unlike java.io.BufferedReader.
                if (one[0] != '\r')
                    line.Append(one[0]);
            }
            return line.Length == 0 ? null : line.ToString();
        }

        public override int Read(char[] buffer, int offset, int count) => mReader.Read(buffer, offset, count);

        public override void Close() => mReader.Close();
    }

    /// <summary>Opens the file with a real FileStream ("r" reads, "rw" also writes and creates).</summary>
    public class RandomAccessFile : Java.Lang.Object, ICloseable
    {
        private readonly FileStream mStream;

        public RandomAccessFile(string name, string mode)
        {
            // Any mode with a w in it opens for writing, and any other mode, null included, opens
            // read-only; java.io.RandomAccessFile accepts only r, rw, rws and rwd and throws
            // IllegalArgumentException otherwise.
            var write = mode != null && mode.Contains("w");
            try
            {
                mStream = new FileStream(name, write ? FileMode.OpenOrCreate : FileMode.Open, write ? FileAccess.ReadWrite : FileAccess.Read, FileShare.ReadWrite);
            }
            catch (Exception e) when (e is System.IO.IOException || e is UnauthorizedAccessException)
            {
                throw new FileNotFoundException(name + ": " + e.Message);
            }
            Channel = new Java.Nio.Channels.FileChannel(mStream);
        }

        public RandomAccessFile(File file, string mode) : this(file.AbsolutePath, mode) { }

        public Java.Nio.Channels.FileChannel Channel { get; }

        public void Close()
        {
            Channel.Close();
        }
    }
}
