// Stands in for the JNI plumbing of Mono.Android and Java.Interop that generated binding code
// calls (JNIEnv, JNINativeWrapper, XAPeerMembers, JavaDictionary, JniPeerMembers, JniType,
// JniArgumentValue, JniObjectReference, TypeManager). There is no Java VM: a Java method the
// stand-in cannot run answers null/0/false; strings and maps handed across keep their value
// under a local handle until it is deleted.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Java.Interop;

namespace Android.Runtime
{
    public static class JNIEnv
    {
        private static long nextHandle = 0x10_0000_0000;
        private static readonly ConcurrentDictionary<IntPtr, object> localRefs = new ConcurrentDictionary<IntPtr, object>();

        internal static IntPtr NewLocalRef(object value)
        {
            if (value == null)
            {
                return IntPtr.Zero;
            }

            // Handles are counted-up numbers that only key this table, whereas Mono.Android
            // returns the Java VM's local references.
            var handle = new IntPtr(System.Threading.Interlocked.Increment(ref nextHandle));
            localRefs[handle] = value;
            return handle;
        }

        internal static object GetLocalRef(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle == IntPtr.Zero)
            {
                return null;
            }

            object value;
            if (transfer == JniHandleOwnership.TransferLocalRef)
            {
                localRefs.TryRemove(handle, out value);
            }
            else
            {
                localRefs.TryGetValue(handle, out value);
            }

            return value;
        }

        public static IntPtr NewString(string text)
        {
            return NewLocalRef(text);
        }

        public static string GetString(IntPtr value, JniHandleOwnership transfer)
        {
            return GetLocalRef(value, transfer) as string;
        }

        public static void DeleteLocalRef(IntPtr handle)
        {
            if (handle != IntPtr.Zero)
            {
                localRefs.TryRemove(handle, out _);
            }
        }

        public static IntPtr ToLocalJniHandle(IJavaObject value)
        {
            return value == null ? IntPtr.Zero : value.Handle;
        }

        /// <summary>No Java classes are loaded: every lookup answers a null handle.</summary>
        public static IntPtr FindClass(string classname)
        {
            return IntPtr.Zero;
        }

        public static IntPtr GetFieldID(IntPtr jclass, string name, string sig)
        {
            // Answers a null field id, whereas Mono.Android returns the field's id or raises a
            // Java error when the field is missing.
            return IntPtr.Zero;
        }

        /// <summary>
        /// Writes nothing, where Mono.Android sets the Java field.
        /// </summary>
        public static void SetField(IntPtr jobject, IntPtr jfieldID, IntPtr val)
        {
        }
    }

    public static class JNINativeWrapper
    {
        /// <summary>Nothing calls back from Java, so the delegate is handed back as it is.</summary>
        public static Delegate CreateDelegate(Delegate dlg)
        {
            return dlg;
        }
    }

    public class XAPeerMembers : JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType)
            : base(jniPeerTypeName, managedPeerType)
        {
        }
    }

    public class JavaDictionary<K, V>
    {
        public static IntPtr ToLocalJniHandle(IDictionary<K, V> dictionary)
        {
            return JNIEnv.NewLocalRef(dictionary);
        }

        public static IDictionary<K, V> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            return JNIEnv.GetLocalRef(handle, transfer) as IDictionary<K, V>;
        }
    }
}

namespace Java.Interop
{
    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }

        public bool IsValid => Handle != IntPtr.Zero;
    }

    public struct JniArgumentValue
    {
        private readonly IntPtr value;

        public JniArgumentValue(IntPtr value)
        {
            this.value = value;
        }

        public JniArgumentValue(int value)
        {
            this.value = new IntPtr(value);
        }

        public JniArgumentValue(bool value)
        {
            this.value = new IntPtr(value ? 1 : 0);
        }
    }

    public sealed class JniType
    {
        internal JniType(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>No class is loaded, so the class reference is null.</summary>
        public JniObjectReference PeerReference => default(JniObjectReference);
    }

    public class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerTypeName = jniPeerTypeName;
            ManagedPeerType = managedPeerType;
            JniPeerType = new JniType(jniPeerTypeName);
            InstanceMethods = new JniInstanceMethods(this);
            StaticMethods = new JniStaticMethods();
        }

        public string JniPeerTypeName { get; }

        public Type ManagedPeerType { get; }

        public JniType JniPeerType { get; }

        public JniInstanceMethods InstanceMethods { get; }

        public JniStaticMethods StaticMethods { get; }

        public sealed class JniInstanceMethods
        {
            private readonly JniPeerMembers members;

            internal JniInstanceMethods(JniPeerMembers members)
            {
                this.members = members;
            }

            /// <summary>
            /// Answers null, except a method that returns its own class (a builder's "withX"),
            /// which answers the instance itself so chained calls reach the end.
            /// </summary>
            public unsafe JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                // Example: with JniPeerTypeName a/b/Builder, a member ending in )La/b/Builder;
                // returns the caller's own handle, so the builder chain keeps its peer.
                var returnsOwnClass = encodedMember.EndsWith(")L" + members.JniPeerTypeName + ";", StringComparison.Ordinal);
                if (returnsOwnClass && self is Android.Runtime.IJavaObject peer)
                {
                    return new JniObjectReference(peer.Handle);
                }

                return default(JniObjectReference);
            }

            public unsafe void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
            }

            public unsafe bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                // Always false, whereas Mono.Android would run the Java method and return its
                // answer.
                return false;
            }

            /// <summary>The managed peer already has its own handle; no Java instance is made.</summary>
            public unsafe JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
            {
                return default(JniObjectReference);
            }

            public unsafe void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters)
            {
            }
        }

        public sealed class JniStaticMethods
        {
            internal JniStaticMethods()
            {
            }

            public unsafe JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters)
            {
                return default(JniObjectReference);
            }
        }
    }

    public static class TypeManager
    {
        private static readonly List<string> packages = new List<string>();

        public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups)
        {
            lock (TypeManager.packages)
            {
                // Only the package names are kept and the lookup functions are dropped, so nothing
                // maps Java types to managed types as Mono.Android does.
                TypeManager.packages.AddRange(packages);
            }
        }

        /// <summary>No Java type is mapped here: the answer is null.</summary>
        public static string LookupTypeMapping(string[] mappings, string javaType)
        {
            return null;
        }
    }
}

namespace Java.Lang
{
    public partial class Object
    {
        /// <summary>
        /// Null here, whereas Mono.Android's Java.Lang.Object returns the peer members for
        /// java/lang/Object.
        /// </summary>
        public virtual JniPeerMembers JniPeerMembers => null;
    }
}
