// Stands in for Mono.Android's Java.Lang and Java.Lang.Reflect: plain managed peers without a VM.
// Object is partial so the JNI plumbing stand-ins (Libraries/) can add their members.
using System;
using System.Collections.Concurrent;
using Android.Runtime;

namespace Java.Lang
{
    public partial class Object : IJavaObject, IDisposable, Java.Interop.IJavaPeerable
    {
        /// <summary>
        /// Each peer gets a number from a shared counter as its handle, and the number is kept in a
        /// weak table that GetObject reads back. Strings, boxed numbers, classes, threads and
        /// exceptions are ordinary managed objects, so some results follow .NET rules, as noted
        /// below.
        /// </summary>
        private static long nextHandle = 0x1000;
        private static long registrations;
        private static readonly ConcurrentDictionary<IntPtr, WeakReference<object>> peers = new ConcurrentDictionary<IntPtr, WeakReference<object>>();

        public Object()
        {
            SetHandle(new IntPtr(System.Threading.Interlocked.Increment(ref nextHandle)), JniHandleOwnership.DoNotTransfer);
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            SetHandle(handle == IntPtr.Zero ? new IntPtr(System.Threading.Interlocked.Increment(ref nextHandle)) : handle, transfer);
        }

        public IntPtr Handle { get; private set; }

        public bool IsDisposed { get; private set; }

        protected virtual IntPtr ThresholdClass => IntPtr.Zero;

        protected virtual Type ThresholdType => GetType();

        public Class Class => Class.FromType(GetType());

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            Handle = value;
            if (value != IntPtr.Zero)
            {
                peers[value] = new WeakReference<object>(this);
                if (System.Threading.Interlocked.Increment(ref registrations) % 20000 == 0)
                {
                    foreach (var pair in peers)
                    {
                        if (!pair.Value.TryGetTarget(out _))
                        {
                            peers.TryRemove(pair.Key, out _);
                        }
                    }
                }
            }
        }

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class
        {
            // An unknown or collected handle gives null, and the ownership argument is ignored,
            // where Mono.Android builds a new wrapper for a handle it has not seen.
            if (handle != IntPtr.Zero && peers.TryGetValue(handle, out var weak) && weak.TryGetTarget(out var peer))
            {
                return peer as T;
            }
            return null;
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class
        {
            return GetObject<T>(handle, transfer);
        }

        public static object GetObject(IntPtr handle, JniHandleOwnership transfer, Type type)
        {
            if (handle != IntPtr.Zero && peers.TryGetValue(handle, out var weak) && weak.TryGetTarget(out var peer))
            {
                return peer;
            }
            return null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only sets the flag: Handle and the table entry stay, so GetObject still finds the
            // peer, whereas Mono.Android sets Handle to zero.
            IsDisposed = true;
        }

        public T JavaCast<T>() where T : class
        {
            // Gives null when the CLR type does not fit, where Mono.Android's JavaCast throws
            // InvalidCastException.
            return this as T;
        }

        public static implicit operator Object(string value)
        {
            return value == null ? null : new String(value);
        }

        public static implicit operator Object(int value)
        {
            return new Integer(value);
        }

        public static implicit operator Object(long value)
        {
            return new Long(value);
        }

        public static implicit operator Object(bool value)
        {
            return new Boolean(value);
        }

        public static implicit operator Object(double value)
        {
            return new Double(value);
        }

        public static explicit operator string(Object value)
        {
            return value?.ToString();
        }

        public static explicit operator int(Object value)
        {
            return ((Integer)value).IntValue();
        }

        public static explicit operator long(Object value)
        {
            return ((Long)value).LongValue();
        }

        public static explicit operator bool(Object value)
        {
            return ((Boolean)value).BooleanValue();
        }

        public static explicit operator double(Object value)
        {
            return ((Double)value).DoubleValue();
        }
    }

    public interface ICharSequence : IJavaObject, IDisposable
    {
        char CharAt(int index);

        int Length();

        string ToString();
    }

    public interface IComparable : IJavaObject
    {
        int CompareTo(Object o);
    }

    public interface IRunnable : IJavaObject, IDisposable
    {
        void Run();
    }

    public class Runnable : Object, IRunnable
    {
        private readonly Action action;

        public Runnable()
        {
        }

        public Runnable(Action handler)
        {
            action = handler;
        }

        public virtual void Run()
        {
            action?.Invoke();
        }
    }

    public sealed class String : Object, ICharSequence, IComparable
    {
        private readonly string value;

        public String()
        {
            value = string.Empty;
        }

        public String(string value)
        {
            this.value = value ?? string.Empty;
        }

        public char CharAt(int index) => value[index];

        public int Length() => value.Length;

        /// <summary>
        /// A null argument gives a positive result instead of Java's NullPointerException.
        /// </summary>
        public int CompareTo(Object o) => string.CompareOrdinal(value, o?.ToString());

        public override string ToString() => value;

        public override bool Equals(object obj) => obj is String other && other.value == value;

        public override int GetHashCode() => value.GetHashCode();
    }

    public sealed class Boolean : Object
    {
        private readonly bool value;

        public Boolean(bool value)
        {
            this.value = value;
        }

        public bool BooleanValue() => value;

        public static Boolean ValueOf(bool value) => new Boolean(value);

        public override string ToString() => value ? "true" : "false";

        public override bool Equals(object obj) => obj is Boolean other && other.value == value;

        public override int GetHashCode() => value.GetHashCode();
    }

    public sealed class Integer : Object, IComparable
    {
        private readonly int value;

        public Integer(int value)
        {
            this.value = value;
        }

        public int IntValue() => value;

        public long LongValue() => value;

        public static Integer ValueOf(int value) => new Integer(value);

        public static string ToHexString(int value) => value.ToString("x");

        public int CompareTo(Object o) => value.CompareTo(((Integer)o).value);

        public override string ToString() => value.ToString(System.Globalization.CultureInfo.InvariantCulture);

        public override bool Equals(object obj) => obj is Integer other && other.value == value;

        public override int GetHashCode() => value;
    }

    public sealed class Long : Object, IComparable
    {
        private readonly long value;

        public Long(long value)
        {
            this.value = value;
        }

        public long LongValue() => value;

        public int IntValue() => (int)value;

        public static Long ValueOf(long value) => new Long(value);

        public static int Signum(long value) => System.Math.Sign(value);

        public int CompareTo(Object o) => value.CompareTo(((Long)o).value);

        public override string ToString() => value.ToString(System.Globalization.CultureInfo.InvariantCulture);

        public override bool Equals(object obj) => obj is Long other && other.value == value;

        public override int GetHashCode() => value.GetHashCode();
    }

    public sealed class Double : Object
    {
        private readonly double value;

        public Double(double value)
        {
            this.value = value;
        }

        public double DoubleValue() => value;

        public override string ToString() => value.ToString(System.Globalization.CultureInfo.InvariantCulture);

        public override bool Equals(object obj) => obj is Double other && other.value == value;

        public override int GetHashCode() => value.GetHashCode();
    }

    public sealed class Class : Object
    {
        private static readonly ConcurrentDictionary<Type, Class> classes = new ConcurrentDictionary<Type, Class>();

        private Class(Type type)
        {
            Type = type;
        }

        public Type Type { get; }

        /// <summary>
        /// Nested types show '+' and .NET namespaces, unlike Java's getName.
        /// </summary>
        public string Name => Type.FullName;

        public string SimpleName => Type.Name;

        public static Class FromType(Type type) => classes.GetOrAdd(type, t => new Class(t));

        public Java.Lang.Reflect.Field[] GetDeclaredFields()
        {
            // These are the CLR type's own fields, compiler-made property backing fields included.
            var fields = Type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static
                | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
            return Array.ConvertAll(fields, f => new Java.Lang.Reflect.Field(f));
        }

        public override string ToString() => "class " + Name;
    }

    public static class Math
    {
        /// <summary>
        /// Throws OverflowException for int.MinValue, where Java returns it unchanged; the long
        /// overload does the same.
        /// </summary>
        public static int Abs(int a) => System.Math.Abs(a);

        public static long Abs(long a) => System.Math.Abs(a);

        public static double Abs(double a) => System.Math.Abs(a);

        public static float Abs(float a) => System.Math.Abs(a);

        public static int Max(int a, int b) => System.Math.Max(a, b);

        public static long Max(long a, long b) => System.Math.Max(a, b);

        public static double Max(double a, double b) => System.Math.Max(a, b);

        public static float Max(float a, float b) => System.Math.Max(a, b);

        public static int Min(int a, int b) => System.Math.Min(a, b);

        public static long Min(long a, long b) => System.Math.Min(a, b);

        public static double Min(double a, double b) => System.Math.Min(a, b);

        public static float Min(float a, float b) => System.Math.Min(a, b);
    }

    public static class JavaSystem
    {
        /// <summary>Raised instead of ending the process; the host stops the app.</summary>
        public static event EventHandler<int> ExitRequested;

        public static void Exit(int status)
        {
            ExitRequested?.Invoke(null, status);
        }

        public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }

    public class Thread : Object, IRunnable
    {
        private readonly IRunnable target;
        private System.Threading.Thread thread;

        public Thread()
        {
        }

        public Thread(string name)
        {
            Name = name;
        }

        public Thread(IRunnable runnable)
        {
            target = runnable;
        }

        public Thread(Action action)
        {
            target = new Runnable(action);
        }

        public string Name { get; set; }

        public virtual void Run()
        {
            target?.Run();
        }

        public virtual void Start()
        {
            // Every Start makes a new background thread, so a second call runs Run again where
            // Java throws, and the process won't wait for it at exit, unlike Java's non-daemon
            // default.
            thread = new System.Threading.Thread(Run) { IsBackground = true, Name = Name };
            thread.Start();
        }

        public void Join()
        {
            thread?.Join();
        }

        /// <summary>
        /// Does nothing, so a waiting thread gets no InterruptedException as it would in Java.
        /// </summary>
        public void Interrupt()
        {
        }
    }

    /// <summary>Plain: no processes are started; Exec refuses.</summary>
    public class Runtime : Object
    {
        private static readonly Runtime runtime = new Runtime();

        public static Runtime GetRuntime() => runtime;

        public Process Exec(string command)
        {
            throw new UnsupportedOperationException("exec unavailable");
        }

        public Process Exec(string[] command)
        {
            throw new UnsupportedOperationException("exec unavailable");
        }
    }

    public abstract class Process : Object
    {
        public abstract System.IO.Stream InputStream { get; }

        public abstract void Destroy();
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public sealed class DeprecatedAttribute : System.Attribute
    {
    }

    public partial class Throwable : System.Exception, IJavaObject, IDisposable, Java.Interop.IJavaPeerable
    {
        private static long nextHandle = 0x7000_0000;

        public Throwable()
            : this(null, (Throwable)null)
        {
        }

        public Throwable(string message)
            : this(message, (Throwable)null)
        {
        }

        public Throwable(string message, Throwable cause)
            : base(message, cause)
        {
            Handle = new IntPtr(System.Threading.Interlocked.Increment(ref nextHandle));
        }

        /// <summary>
        /// The handle is dropped: the exception gets a new counter handle and no message.
        /// </summary>
        public Throwable(IntPtr handle, JniHandleOwnership transfer)
            : this(null, (Throwable)null)
        {
        }

        /// <summary>Wraps a managed exception as the cause (the host keeps the original for its report).</summary>
        protected Throwable(System.Exception innerException, string message)
            : base(message, innerException)
        {
            Handle = new IntPtr(System.Threading.Interlocked.Increment(ref nextHandle));
        }

        public IntPtr Handle { get; }

        public Throwable Cause => InnerException as Throwable;

        public string LocalizedMessage => Message;

        public static Throwable FromException(System.Exception e)
        {
            if (e is Throwable throwable)
            {
                return throwable;
            }
            return new Throwable(e?.Message, e == null ? null : new Throwable(e.ToString()));
        }

        public void PrintStackTrace()
        {
            Console.Error.WriteLine(this);
        }

        public void Dispose()
        {
        }
    }

    public class Exception : Throwable
    {
        protected Exception(System.Exception innerException, string message)
            : base(innerException, message)
        {
        }

        public Exception()
        {
        }

        public Exception(string message)
            : base(message)
        {
        }

        public Exception(string message, Throwable cause)
            : base(message, cause)
        {
        }

        public Exception(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }
    }

    public class RuntimeException : Exception
    {
        protected RuntimeException(System.Exception innerException, string message)
            : base(innerException, message)
        {
        }

        public RuntimeException()
        {
        }

        public RuntimeException(string message)
            : base(message)
        {
        }

        public RuntimeException(string message, Throwable cause)
            : base(message, cause)
        {
        }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException()
        {
        }

        public IllegalStateException(string message)
            : base(message)
        {
        }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException()
        {
        }

        public IllegalArgumentException(string message)
            : base(message)
        {
        }
    }

    public class UnsupportedOperationException : RuntimeException
    {
        public UnsupportedOperationException()
        {
        }

        public UnsupportedOperationException(string message)
            : base(message)
        {
        }
    }

    public class NullPointerException : RuntimeException
    {
        public NullPointerException()
        {
        }

        public NullPointerException(string message)
            : base(message)
        {
        }
    }

    public class IndexOutOfBoundsException : RuntimeException
    {
        public IndexOutOfBoundsException()
        {
        }

        public IndexOutOfBoundsException(string message)
            : base(message)
        {
        }
    }

    public class InterruptedException : Exception
    {
        public InterruptedException()
        {
        }

        public InterruptedException(string message)
            : base(message)
        {
        }
    }
}

namespace Java.Lang.Reflect
{
    public class AccessibleObject : Java.Lang.Object
    {
        public bool Accessible { get; set; }
    }

    public sealed class Field : AccessibleObject
    {
        private readonly System.Reflection.FieldInfo fieldInfo;

        internal Field(System.Reflection.FieldInfo fieldInfo)
        {
            this.fieldInfo = fieldInfo;
        }

        public string Name => fieldInfo.Name;

        public void Set(Java.Lang.Object target, Java.Lang.Object value)
        {
            // Ignores Accessible, where Java throws IllegalAccessException for an inaccessible
            // private field.
            fieldInfo.SetValue(target, value);
        }

        public Java.Lang.Object Get(Java.Lang.Object target)
        {
            // A value that is not a Java.Lang.Object, such as an int, gives null, where Java's
            // Field.get boxes it.
            return fieldInfo.GetValue(target) as Java.Lang.Object;
        }
    }
}

namespace Java.Interop
{
    /// <summary>Marks a peer. The binding plumbing members live with the Libraries/ stand-ins.</summary>
    public partial interface IJavaPeerable
    {
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor, AllowMultiple = false)]
    public sealed class ExportAttribute : System.Attribute
    {
        public ExportAttribute()
        {
        }

        public ExportAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public Type[] Throws { get; set; }

        public string SuperArgumentsString { get; set; }
    }
}
