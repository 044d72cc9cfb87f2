// Stands in for Mono.Android's Android.Database: the cursor interface and a cursor over named
// columns (what a query answers on the stand-in: empty where no content provider exists, the rows
// the content resolver adds for a picked document).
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

    /// <summary>Knows its columns and the rows added (none: every move answers false).</summary>
    public class MatrixCursor : Java.Lang.Object, ICursor
    {
        private readonly string[] mColumns;
        private readonly System.Collections.Generic.List<object[]> mRows = new System.Collections.Generic.List<object[]>();
        private int mPosition = -1;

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

        public void AddRow(object[] columnValues) => mRows.Add(columnValues);

        public int GetInt(int columnIndex) => Convert.ToInt32(Row[columnIndex]);

        public string GetString(int columnIndex) => Row[columnIndex]?.ToString();

        public bool MoveToFirst() => Move(0);

        public bool MoveToNext() => Move(mPosition + 1);

        private object[] Row => mPosition >= 0 && mPosition < mRows.Count ? mRows[mPosition] : throw new Java.Lang.IllegalStateException("cursor is not on a row");

        private bool Move(int position)
        {
            mPosition = Math.Min(position, mRows.Count);
            return mPosition < mRows.Count;
        }

        protected override void Dispose(bool disposing)
        {
            Close();
            base.Dispose(disposing);
        }
    }
}
