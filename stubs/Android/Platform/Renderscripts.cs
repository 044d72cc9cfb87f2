// Stands in for Mono.Android's Android.Renderscripts: the intrinsic blur. It keeps its radius
// and copies the input bitmap's pixels to the output without blurring.
namespace Android.Renderscripts
{
    public enum AllocationUsage
    {
        Script = 1,
        GraphicsTexture = 2
    }

    public class RenderScript : Java.Lang.Object
    {
        public static RenderScript Create(Android.Content.Context context) => new RenderScript();

        public void Destroy()
        {
        }
    }

    public class Element : Java.Lang.Object
    {
        public static Element U8_4(RenderScript rs) => new Element();
    }

    public class Type : Java.Lang.Object
    {
        internal Type(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; }
        public int Y { get; }
    }

    public class Allocation : Java.Lang.Object
    {
        public enum MipmapControl
        {
            MipmapNone = 0,
            MipmapFull = 1,
            MipmapOnSyncToTexture = 2
        }

        private int[] mPixels;

        private Allocation(Type type)
        {
            Type = type;
            mPixels = new int[type.X * type.Y];
        }

        public Type Type { get; }

        public static Allocation CreateFromBitmap(RenderScript rs, Android.Graphics.Bitmap bitmap, MipmapControl mips, AllocationUsage usage)
        {
            var allocation = new Allocation(new Type(bitmap.Width, bitmap.Height));
            bitmap.GetPixels(allocation.mPixels, 0, bitmap.Width, 0, 0, bitmap.Width, bitmap.Height);
            return allocation;
        }

        public static Allocation CreateTyped(RenderScript rs, Type type) => new Allocation(type);

        internal void CopyFrom(Allocation other)
        {
            mPixels = (int[])other.mPixels.Clone();
        }

        public void CopyTo(Android.Graphics.Bitmap bitmap)
        {
            // A bitmap of another size gets only the overlapping pixels here, where the platform
            // Allocation.copyTo throws for a size mismatch.
            bitmap.SetPixels(mPixels, 0, Type.X, 0, 0, System.Math.Min(Type.X, bitmap.Width), System.Math.Min(Type.Y, bitmap.Height));
        }
    }

    public class ScriptIntrinsicBlur : Java.Lang.Object
    {
        private Allocation mInput;

        public float Radius { get; private set; }

        public static ScriptIntrinsicBlur Create(RenderScript rs, Element e) => new ScriptIntrinsicBlur();

        public void SetRadius(float radius)
        {
            if (radius <= 0 || radius > 25)
                throw new Java.Lang.IllegalArgumentException("radius out of range (0 < r <= 25)");
            Radius = radius;
        }

        public void SetInput(Allocation input)
        {
            mInput = input;
        }

        public void ForEach(Allocation output)
        {
            // Copies the input pixels unchanged, where the platform blur averages them over
            // Radius.
            if (mInput != null)
                output.CopyFrom(mInput);
        }
    }
}
