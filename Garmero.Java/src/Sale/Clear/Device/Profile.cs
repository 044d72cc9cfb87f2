/*
 * Wraps the Java class sale/clear/device/Profile so that .NET code can call its methods over JNI,
 * and lets Java calls reach .NET overrides. Outgoing calls go through the shared static _members
 * table, keyed by "name.signature" strings that must match each Java method's JNI descriptor. For
 * incoming calls, each Register attribute names a handler factory that builds and caches a
 * delegate around an n_ method. That method recovers the managed peer from the Java handle and
 * calls the virtual member, so a subclass override is what runs. Instances come from GetInstance,
 * or from the protected constructor, which wraps an existing handle.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Sale.Clear.Device {
	// Metadata.xml XPath class reference: path="/api/package[@name='sale.clear.device']/class[@name='Profile']"
	[Register ("sale/clear/device/Profile", DoNotGenerateAcw=true)]
	public class Profile : Java.Lang.Object {
		// Metadata.xml XPath method reference: path="/api/package[@name='sale.clear.device']/class[@name='Profile']/method[@name='getSessionID' and count(parameter)=0]"
		public virtual unsafe string SessionID {
			// The Register attribute names the Java getter, its descriptor (no arguments, returns
			// String) and the factory used when Java dispatches to a .NET override.
			[Register ("getSessionID", "()Ljava/lang/String;", "GetGetSessionIDHandler")]
			get {
				// _members resolves the method ID from this key, so the name and signature must
				// match the Java method exactly.
				const string __id = "getSessionID.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// TransferLocalRef lets GetString copy the text into a .NET string and release
					// the local reference returned by the call.
					return Android.Runtime.JNIEnv.GetString (__rm.Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			[Register ("setSessionID", "(Ljava/lang/String;)V", "GetSetSessionID_Ljava_lang_String_Handler")]
			set {
				const string __id = "setSessionID.(Ljava/lang/String;)V";
				// NewString creates a local reference owned by this method. The finally block
				// deletes it whether or not the Java call throws.
				var native_sessionID = Android.Runtime.JNIEnv.NewString (value);
				try {
					// This one-slot argument array lives on the stack only for the duration of
					// this call.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_sessionID);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					Android.Runtime.JNIEnv.DeleteLocalRef (native_sessionID);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='sale.clear.device']/class[@name='Profile']/method[@name='generateSessionID' and count(parameter)=0]"
		[Register ("generateSessionID", "()V", "GetGenerateSessionIDHandler")]
		public virtual unsafe void GenerateSessionID ()
		{
			const string __id = "generateSessionID.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='sale.clear.device']/class[@name='Profile']/method[@name='getInstance' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("getInstance", "(Landroid/content/Context;)Lsale/clear/device/Profile;", "")]
		public static unsafe global::Sale.Clear.Device.Profile? GetInstance (global::Android.Content.Context? context)
		{
			try {
				var __args = stackalloc JniArgumentValue [1];
				// A null context is passed to Java as a null reference (IntPtr.Zero).
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				const string __id = "getInstance.(Landroid/content/Context;)Lsale/clear/device/Profile;";
				// getInstance is static, so it is invoked through StaticMethods with no receiver
				// object.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// Wraps the returned Java reference as a Profile and takes over the local
				// reference.
				return global::Java.Lang.Object.GetObject<global::Sale.Clear.Device.Profile> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps context reachable until the Java call returns, so the handle read on the
				// argument line stays valid throughout the call.
				GC.KeepAlive (context);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='sale.clear.device']/class[@name='Profile']/method[@name='send' and count(parameter)=0]"
		[Register ("send", "()V", "GetSendHandler")]
		public virtual unsafe void Send ()
		{
			const string __id = "send.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='sale.clear.device']/class[@name='Profile']/method[@name='setApp' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setApp", "(Ljava/lang/String;)V", "GetSetApp_Ljava_lang_String_Handler")]
		public virtual unsafe void SetApp (string? app)
		{
			const string __id = "setApp.(Ljava/lang/String;)V";
			// Follows the same ownership pattern as the SessionID setter: create the local
			// reference, pass it, and delete it in finally.
			var native_app = Android.Runtime.JNIEnv.NewString (app);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_app);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				Android.Runtime.JNIEnv.DeleteLocalRef (native_app);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='sale.clear.device']/class[@name='Profile']/method[@name='setKey' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setKey", "(Ljava/lang/String;)V", "GetSetKey_Ljava_lang_String_Handler")]
		public virtual unsafe void SetKey (string? key)
		{
			const string __id = "setKey.(Ljava/lang/String;)V";
			// The key string crosses to Java as a local reference that this method owns and frees
			// below.
			var native_key = Android.Runtime.JNIEnv.NewString (key);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_key);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				Android.Runtime.JNIEnv.DeleteLocalRef (native_key);
			}
		}

		/// <summary>
		/// Cached delegate for the getter callback, created on the first request and reused
		/// afterwards.
		/// </summary>
		static Delegate? cb_getSessionID;
#pragma warning disable 0169
		/// <summary>
		/// This factory is named by the getter's Register attribute. It builds the delegate once,
		/// and later requests return the same instance.
		/// </summary>
		static Delegate GetGetSessionIDHandler ()
		{
			if (cb_getSessionID == null)
				cb_getSessionID = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSessionID);
			return cb_getSessionID;
		}

		/// <summary>
		/// Runs when Java calls getSessionID on an object whose .NET type overrides SessionID.
		/// </summary>
		static IntPtr n_GetSessionID (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the this-handle belongs to the Java caller, so the
			// wrapper must not release it.
			global::Sale.Clear.Device.Profile __this = global::Java.Lang.Object.GetObject<global::Sale.Clear.Device.Profile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The new Java string handle is passed back to Java as the method's result.
			return JNIEnv.NewString (__this.SessionID);
		}
#pragma warning restore 0169

		static Delegate? cb_setSessionID_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetSessionID_Ljava_lang_String_Handler ()
		{
			if (cb_setSessionID_Ljava_lang_String_ == null)
				cb_setSessionID_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetSessionID_Ljava_lang_String_);
			return cb_setSessionID_Ljava_lang_String_;
		}

		/// <summary>
		/// The three IntPtr values are the JNI environment, the Java this, and the incoming String
		/// argument.
		/// </summary>
		static void n_SetSessionID_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_sessionID)
		{
			global::Sale.Clear.Device.Profile __this = global::Java.Lang.Object.GetObject<global::Sale.Clear.Device.Profile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The argument reference belongs to the Java caller, so it is only read and never
			// released here.
			string? sessionID = JNIEnv.GetString (native_sessionID, JniHandleOwnership.DoNotTransfer);
			__this.SessionID = sessionID!;
		}
#pragma warning restore 0169

		static Delegate? cb_generateSessionID;
#pragma warning disable 0169
		/// <summary>
		/// Uses the same build-once caching as the other factories, here for a callback with no
		/// arguments and no return value.
		/// </summary>
		static Delegate GetGenerateSessionIDHandler ()
		{
			if (cb_generateSessionID == null)
				cb_generateSessionID = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_GenerateSessionID);
			return cb_generateSessionID;
		}

		static void n_GenerateSessionID (IntPtr jnienv, IntPtr native__this)
		{
			global::Sale.Clear.Device.Profile __this = global::Java.Lang.Object.GetObject<global::Sale.Clear.Device.Profile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.GenerateSessionID ();
		}
#pragma warning restore 0169

		static Delegate? cb_send;
#pragma warning disable 0169
		static Delegate GetSendHandler ()
		{
			if (cb_send == null)
				cb_send = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Send);
			return cb_send;
		}

		/// <summary>
		/// Forwards Java's send() to the virtual Send, so an override in a .NET subclass handles
		/// it.
		/// </summary>
		static void n_Send (IntPtr jnienv, IntPtr native__this)
		{
			global::Sale.Clear.Device.Profile __this = global::Java.Lang.Object.GetObject<global::Sale.Clear.Device.Profile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Send ();
		}
#pragma warning restore 0169

		static Delegate? cb_setApp_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetApp_Ljava_lang_String_Handler ()
		{
			if (cb_setApp_Ljava_lang_String_ == null)
				cb_setApp_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetApp_Ljava_lang_String_);
			return cb_setApp_Ljava_lang_String_;
		}

		static void n_SetApp_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_app)
		{
			global::Sale.Clear.Device.Profile __this = global::Java.Lang.Object.GetObject<global::Sale.Clear.Device.Profile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// A Java null string becomes a null .NET string, which SetApp accepts because its
			// parameter is nullable.
			string? app = JNIEnv.GetString (native_app, JniHandleOwnership.DoNotTransfer);
			__this.SetApp (app);
		}
#pragma warning restore 0169

		static Delegate? cb_setKey_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetKey_Ljava_lang_String_Handler ()
		{
			if (cb_setKey_Ljava_lang_String_ == null)
				cb_setKey_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetKey_Ljava_lang_String_);
			return cb_setKey_Ljava_lang_String_;
		}

		static void n_SetKey_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_key)
		{
			global::Sale.Clear.Device.Profile __this = global::Java.Lang.Object.GetObject<global::Sale.Clear.Device.Profile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The key text is copied into a .NET string before it is forwarded to SetKey.
			string? key = JNIEnv.GetString (native_key, JniHandleOwnership.DoNotTransfer);
			__this.SetKey (key);
		}
#pragma warning restore 0169

		/// <summary>
		/// Handle of the Java class taken from _members. It hides the base class's class_ref.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives the base Java.Lang.Object machinery this class's own member table instead of the
		/// base one.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		/// <summary>
		/// Reports this binding's Java class handle to the base class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Reports the .NET type registered in _members, which is Profile.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get {
				return _members.ManagedPeerType;
			}
		}

		/// <summary>
		/// A single shared table that pairs the Java class name with Profile. Every call above
		/// resolves its method IDs through it, and the name must match the class's Register
		/// attribute.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("sale/clear/device/Profile", typeof (Profile));

		/// <summary>
		/// Wraps an existing Java reference. The transfer argument decides whether the new wrapper
		/// takes ownership of that reference.
		/// </summary>
		protected Profile (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
