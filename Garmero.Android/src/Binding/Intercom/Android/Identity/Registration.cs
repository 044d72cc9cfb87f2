using System;
using Android.Runtime;
using Android.Views;
using Binding.Intercom.Android;
using Java.Interop;
using Object = Java.Lang.Object;

namespace Binding.Intercom.Android.Identity;
/// <summary>
/// Managed wrapper over the Java Registration class. Each member forwards through JNI via _members,
/// and the n_ callbacks route Java calls back into managed overrides when a managed subclass is
/// used from Java.
/// </summary>
[Register("io/intercom/android/sdk/identity/Registration", DoNotGenerateAcw = true)]
public class Registration : Object
{
	/// <summary>
	/// Keyed by the JNI class name. It must match the name in the Register attribute above, or
	/// every method lookup resolves against the wrong class.
	/// </summary>
	static readonly JniPeerMembers _members = new XAPeerMembers("io/intercom/android/sdk/identity/Registration", typeof(Registration));

	internal static IntPtr class_ref {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public override JniPeerMembers JniPeerMembers {
		get {
			return _members;
		}
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	protected override IntPtr ThresholdClass {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	protected override Type ThresholdType {
		get {
			return _members.ManagedPeerType;
		}
	}

	/// <summary>
	/// Wraps an existing Java reference. The transfer value decides whether this wrapper takes
	/// ownership of that reference or leaves it to the caller.
	/// </summary>
	protected Registration(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
	{
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.sdk.identity']/class[@name='Registration']/method[@name='create' and count(parameter)=0]"
	[Register("create", "()Lio/intercom/android/sdk/identity/Registration;", "")]
	public static unsafe Registration Create()
	{
		try
		{
			// The returned local reference is consumed by GetObject through TransferLocalRef, so
			// it must not be deleted here as well.
			JniObjectReference __rm = _members.StaticMethods.InvokeObjectMethod("create.()Lio/intercom/android/sdk/identity/Registration;", null);
			return global::Java.Lang.Object.GetObject<Registration>(__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		}
		finally
		{
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.sdk.identity']/class[@name='Registration']/method[@name='getAttributes' and count(parameter)=0]"
	public virtual unsafe global::Binding.Intercom.Android.UserAttributes Attributes
	{
		[Register("getAttributes", "()Lio/intercom/android/sdk/UserAttributes;", "GetGetAttributesHandler")]
		get {
			// The id is "name.signature" and must match the JNI signature in Register exactly, or
			// the method lookup fails at runtime.
			const string __id = "getAttributes.()Lio/intercom/android/sdk/UserAttributes;";
			try
			{
				// When this object's runtime type is a managed subclass, the call is made
				// non-virtually on the Java class. An override that calls base therefore does not
				// re-enter n_GetAttributes endlessly.
				JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Binding.Intercom.Android.UserAttributes>(__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
			finally
			{
			}
		}
	}

	/// <summary>
	/// Kept in a static field so the delegate given to native code is created once and stays
	/// reachable. A collected delegate would leave Java calling through a dangling pointer.
	/// </summary>
	static Delegate? cb_getAttributes;
	static Delegate GetGetAttributesHandler()
	{
		// The wrapper lets a managed exception surface in Java rather than unwinding across the
		// JNI boundary.
		cb_getAttributes ??= JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_L(n_GetAttributes));
		return cb_getAttributes;
	}

	/// <summary>
	/// Runs when Java calls getAttributes on a managed subclass. The incoming this reference
	/// belongs to the Java caller, hence DoNotTransfer.
	/// </summary>
	static IntPtr n_GetAttributes(IntPtr jnienv, IntPtr native__this)
	{
		var __this = Object.GetObject<Registration>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Hands Java a new local reference, which the JNI frame releases when this callback
		// returns.
		return JNIEnv.ToLocalJniHandle(__this.Attributes);
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.sdk.identity']/class[@name='Registration']/method[@name='getEmail' and count(parameter)=0]"
	public virtual unsafe string Email {
		[Register("getEmail", "()Ljava/lang/String;", "GetGetEmailHandler")]
		get {
			const string __id = "getEmail.()Ljava/lang/String;";
			try
			{
				JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
				// TransferLocalRef makes GetString release the returned Java string after
				// converting it.
				return JNIEnv.GetString(__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
			finally
			{
			}
		}
	}

	static Delegate? cb_getEmail;
	static Delegate GetGetEmailHandler()
	{
		cb_getEmail ??= JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_L(n_GetEmail));
		return cb_getEmail;
	}

	static IntPtr n_GetEmail(IntPtr jnienv, IntPtr native__this)
	{
		var __this = Object.GetObject<Registration>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// The managed string becomes a fresh Java string reference owned by the returning frame.
		return JNIEnv.NewString(__this.Email);
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.sdk.identity']/class[@name='Registration']/method[@name='getUserId' and count(parameter)=0]"
	public virtual unsafe string UserId {
		[Register("getUserId", "()Ljava/lang/String;", "GetGetUserIdHandler")]
		get {
			const string __id = "getUserId.()Ljava/lang/String;";
			try
			{
				JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
				return JNIEnv.GetString(__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
			finally
			{
			}
		}
	}

	static Delegate? cb_getUserId;
	static Delegate GetGetUserIdHandler()
	{
		cb_getUserId ??= JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_L(n_GetUserId));
		return cb_getUserId;
	}

	static IntPtr n_GetUserId(IntPtr jnienv, IntPtr native__this)
	{
		var __this = Object.GetObject<Registration>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return JNIEnv.NewString(__this.UserId);
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.sdk.identity']/class[@name='Registration']/method[@name='withEmail' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[Register("withEmail", "(Ljava/lang/String;)Lio/intercom/android/sdk/identity/Registration;", "GetWithEmail_Ljava_lang_String_Handler")]
	public virtual unsafe global::Binding.Intercom.Android.Identity.Registration WithEmail(string email)
	{
		// Created before the try so the finally always deletes it, even when the Java call throws.
		// Without the delete, repeated calls inside one long native frame fill the local reference
		// table.
		var native_email = JNIEnv.NewString(email);
		try
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_email);
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("withEmail.(Ljava/lang/String;)Lio/intercom/android/sdk/identity/Registration;", this, __args);
			return global::Java.Lang.Object.GetObject<global::Binding.Intercom.Android.Identity.Registration> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		} finally {
			JNIEnv.DeleteLocalRef (native_email);
		}
	}

	static Delegate? cb_withEmail_Ljava_lang_String_;
	static Delegate GetWithEmail_Ljava_lang_String_Handler()
	{
		cb_withEmail_Ljava_lang_String_ ??= JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_WithEmail_Ljava_lang_String_));
		return cb_withEmail_Ljava_lang_String_;
	}

	static IntPtr n_WithEmail_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_email)
	{
		var __this = Object.GetObject<Registration>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// The argument reference stays owned by Java. Only its contents are read here.
		var email = JNIEnv.GetString(native_email, JniHandleOwnership.DoNotTransfer)!;
		return JNIEnv.ToLocalJniHandle(__this.WithEmail(email));
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.sdk.identity']/class[@name='Registration']/method[@name='withUserAttributes' and count(parameter)=1 and parameter[1][@type='io.intercom.android.sdk.UserAttributes']]"
	[Register("withUserAttributes", "(Lio/intercom/android/sdk/UserAttributes;)Lio/intercom/android/sdk/identity/Registration;", "GetWithUserAttributes_Lio_intercom_android_sdk_UserAttributes_Handler")]
	public virtual unsafe global::Binding.Intercom.Android.Identity.Registration WithUserAttributes(global::Binding.Intercom.Android.UserAttributes userAttributes)
	{
		const string __id = "withUserAttributes.(Lio/intercom/android/sdk/UserAttributes;)Lio/intercom/android/sdk/identity/Registration;";
		try
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null attributes object is passed as a Java null.
			__args [0] = new JniArgumentValue (userAttributes == null ? IntPtr.Zero : ((global::Java.Lang.Object) userAttributes).Handle);
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::Binding.Intercom.Android.Identity.Registration> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		} finally {
			// Keeps the wrapper reachable until the call returns. Otherwise it could be collected,
			// releasing its Java reference while Java is still using the raw handle read above.
			GC.KeepAlive (userAttributes);
		}
	}

	static Delegate? cb_withUserAttributes_Lio_intercom_android_sdk_UserAttributes_;
	static Delegate GetWithUserAttributes_Lio_intercom_android_sdk_UserAttributes_Handler()
	{
		cb_withUserAttributes_Lio_intercom_android_sdk_UserAttributes_ ??= JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_WithUserAttributes_Lio_intercom_android_sdk_UserAttributes_));
		return cb_withUserAttributes_Lio_intercom_android_sdk_UserAttributes_;
	}

	static IntPtr n_WithUserAttributes_Lio_intercom_android_sdk_UserAttributes_(IntPtr jnienv, IntPtr native__this, IntPtr native_userAttributes)
	{
		var __this = Object.GetObject<Registration>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var userAttributes = Object.GetObject<global::Binding.Intercom.Android.UserAttributes>(native_userAttributes, JniHandleOwnership.DoNotTransfer)!;
		return JNIEnv.ToLocalJniHandle(__this.WithUserAttributes(userAttributes));
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.sdk.identity']/class[@name='Registration']/method[@name='withUserId' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[Register("withUserId", "(Ljava/lang/String;)Lio/intercom/android/sdk/identity/Registration;", "GetWithUserId_Ljava_lang_String_Handler")]
	public virtual unsafe global::Binding.Intercom.Android.Identity.Registration WithUserId(string userId)
	{
		var native_userId = JNIEnv.NewString(userId);
		try
		{
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_userId);
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("withUserId.(Ljava/lang/String;)Lio/intercom/android/sdk/identity/Registration;", this, __args);
			return global::Java.Lang.Object.GetObject<global::Binding.Intercom.Android.Identity.Registration> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		} finally {
			JNIEnv.DeleteLocalRef (native_userId);
		}
	}

	static Delegate? cb_withUserId_Ljava_lang_String_;
	static Delegate GetWithUserId_Ljava_lang_String_Handler()
	{
		cb_withUserId_Ljava_lang_String_ ??= JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_WithUserId_Ljava_lang_String_));
		return cb_withUserId_Ljava_lang_String_;
	}

	static IntPtr n_WithUserId_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_userId)
	{
		var __this = Object.GetObject<Registration>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var userId = JNIEnv.GetString(native_userId, JniHandleOwnership.DoNotTransfer)!;
		return JNIEnv.ToLocalJniHandle(__this.WithUserId(userId));
	}

	// Metadata.xml XPath constructor reference: path="/api/package[@name='io.intercom.android.sdk.identity']/class[@name='Registration']/constructor[@name='Registration' and count(parameter)=0]"
	[Register(".ctor", "()V", "")]
	public unsafe Registration() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// An instance activated from Java already has a handle. Creating a second Java object here
		// would leave this wrapper bound to the wrong one.
		if (((global::Java.Lang.Object)this).Handle != IntPtr.Zero)
			return;

		try
		{
			// The order matters: allocate, bind the handle, then run the Java constructor. For a
			// managed subclass this lets Java calls to overridden methods made during construction
			// find this peer.
			JniObjectReference peerReference = _members.InstanceMethods.StartCreateInstance("()V", ((object)this).GetType(), null);
			SetHandle(peerReference.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance("()V", this, null);
		}
		finally
		{
		}
	}
}
