// Stands in for Mono.Android's Android.Database: the cursor interface and an empty cursor over
// named columns (what a query answers on the stand-in, where no content provider exists).
using System;

namespace Android.Database
{
    public interface ICursor : Android.Runtime.IJavaObject, IDisposable
    {
        void Close();

        int GetColumnIndex(string columnName);

        int GetInt(int columnIndex);

        string GetString(int columnIndex);

        bool MoveToFirst();

        bool MoveToNext();
    }

    /// <summary>Knows its columns and holds no row, so every move answers false.</summary>
    public class MatrixCursor : Java.Lang.Object, ICursor
    {
        private readonly string[] mColumns;

        public MatrixCursor(string[] columnNames)
        {
            mColumns = columnNames ?? new string[0];
        }

        public bool IsClosed { get; private set; }

        public void Close()
        {
            IsClosed = true;
        }

        public int GetColumnIndex(string columnName) => Array.IndexOf(mColumns, columnName);

        public int GetInt(int columnIndex) => throw new Java.Lang.IllegalStateException("cursor is not on a row");

        public string GetString(int columnIndex) => throw new Java.Lang.IllegalStateException("cursor is not on a row");

        public bool MoveToFirst() => false;

        public bool MoveToNext() => false;

        protected override void Dispose(bool disposing)
        {
            Close();
            base.Dispose(disposing);
        }
    }
}
