// Stands in for Mono.Android's Java.Nio (+Channels, Channels.Spi): a byte buffer over an array
// and a file channel over a managed FileStream.
using System;
using System.IO;

namespace Java.Nio
{
    public abstract class Buffer : Java.Lang.Object
    {
        public int Position { get; protected set; }
        public int Limit { get; protected set; }

        public int Remaining() => Limit - Position;
    }

    public class ByteBuffer : Buffer
    {
        private readonly byte[] mArray;

        private ByteBuffer(byte[] array)
        {
            mArray = array;
            Limit = array.Length;
        }

        public static ByteBuffer Wrap(byte[] array) => new ByteBuffer(array ?? throw new Java.Lang.NullPointerException("array"));

        /// <summary>Copies dst.Length bytes and moves the position; fails when fewer remain.</summary>
        public ByteBuffer Get(byte[] dst)
        {
            if (dst.Length > Remaining())
                throw new BufferUnderflowException();
            Array.Copy(mArray, Position, dst, 0, dst.Length);
            Position += dst.Length;
            return this;
        }

    }

    public class BufferUnderflowException : Java.Lang.RuntimeException
    {
    }
}

namespace Java.Nio.Channels.Spi
{
    public abstract class AbstractInterruptibleChannel : Java.Lang.Object, Java.IO.ICloseable
    {
        private bool IsOpen { get; set; } = true;

        public void Close()
        {
            if (!IsOpen)
                return;
            IsOpen = false;
            ImplCloseChannel();
        }

        protected abstract void ImplCloseChannel();
    }
}

namespace Java.Nio.Channels
{
    public class FileChannel : Spi.AbstractInterruptibleChannel
    {
        private readonly FileStream mStream;

        internal FileChannel(FileStream stream)
        {
            mStream = stream;
        }

        /// <summary>The managed stream under the channel, for writers that work on streams.</summary>
        public Stream Stream => mStream;

        protected override void ImplCloseChannel()
        {
            mStream.Dispose();
        }
    }
}
