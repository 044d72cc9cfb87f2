// Stands in for the parts of Mono.Android's Android.Content, Android.App and Android.OS that take
// an Android.Net.Uri: intent data, clip data, the content resolver (no content providers on the
// plain device: queries find nothing, content URIs cannot be opened, but for the documents the user
// picked in the system picker, Device.PickFile), download requests.
using System;
using System.IO;
using Android.Database;

namespace Android.Content
{
    public partial class Intent
    {
        private Android.Net.Uri data;

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            SetData(uri);
        }

        public Intent(string action, Android.Net.Uri uri, Context packageContext, Type type)
        {
            Action = action;
            SetData(uri);
            Component = new ComponentName(packageContext, type);
        }

        partial void CopyData(Intent other)
        {
            data = other.data;
            ClipData = other.ClipData;
        }

        public Android.Net.Uri Data
        {
            get => data;
            set => SetData(value);
        }

        public ClipData ClipData { get; set; }

        public Intent SetData(Android.Net.Uri uri)
        {
            data = uri;
            DataString = uri?.ToString();
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri uri, string type)
        {
            SetData(uri);
            Type = type;
            return this;
        }

        public Intent PutExtra(string name, Android.Net.Uri value)
        {
            Bag.PutValue(name, value);
            return this;
        }
    }

    public partial class ClipData
    {
        public partial class Item
        {
            public Item(Android.Net.Uri uri)
            {
                Uri = uri;
            }

            public Android.Net.Uri Uri { get; }
        }
    }

    public partial class ContentResolver
    {
        /// <summary>A picked document answers its name and size; no other provider answers: an empty cursor with the asked columns.</summary>
        public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            if (uri != null && Android.Host.Device.Documents.TryGetValue(uri.ToString(), out var path))
            {
                var document = new MatrixCursor(projection ?? new[] { Android.Provider.OpenableColumns.DisplayName, Android.Provider.OpenableColumns.Size });
                document.AddRow(new object[] { Path.GetFileName(path), new FileInfo(path).Length });
                return document;
            }
            return new MatrixCursor(projection ?? new string[0]);
        }

        /// <summary>file: URIs open the file, content: URIs only a picked document.</summary>
        public Stream OpenInputStream(Android.Net.Uri uri)
        {
            if (uri?.Scheme == SchemeFile)
            {
                return File.OpenRead(uri.Path);
            }
            if (uri != null && Android.Host.Device.Documents.TryGetValue(uri.ToString(), out var path))
            {
                return File.OpenRead(path);
            }
            throw new Java.IO.FileNotFoundException("No content provider: " + uri);
        }

        public Stream OpenOutputStream(Android.Net.Uri uri)
        {
            if (uri?.Scheme == SchemeFile)
            {
                return File.Create(uri.Path);
            }
            throw new Java.IO.FileNotFoundException("No content provider: " + uri);
        }

        /// <summary>No provider stores the row.</summary>
        public Android.Net.Uri Insert(Android.Net.Uri url, ContentValues values)
        {
            return null;
        }

        /// <summary>A picked document's MIME type, from its extension.</summary>
        public string GetType(Android.Net.Uri uri)
        {
            if (uri != null && Android.Host.Device.Documents.TryGetValue(uri.ToString(), out var path))
            {
                return Android.Webkit.MimeTypeMap.TypeOf(Path.GetExtension(path).TrimStart('.'));
            }
            return null;
        }
    }
}

namespace Android.App
{
    public partial class DownloadManager
    {
        /// <summary>Nothing is downloaded: queries find no rows.</summary>
        public ICursor InvokeQuery(Query query)
        {
            return new MatrixCursor(new[] { ColumnStatus, ColumnLocalUri });
        }

        public partial class Request
        {
            public Request(Android.Net.Uri uri)
            {
                Uri = uri;
            }

            public Android.Net.Uri Uri { get; }
        }
    }
}

namespace Android.OS
{
    internal static class EnvironmentDirectories
    {
        /// <summary>The plain device's shared storage lives under the temp folder.</summary>
        internal static string Root => System.IO.Path.Combine(System.IO.Path.GetTempPath(), "plain-device-storage");
    }
}
