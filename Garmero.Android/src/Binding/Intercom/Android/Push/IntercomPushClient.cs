using System;
using Android.Runtime;
using Android.Views;
using Java.Interop;
using Object = Java.Lang.Object;

namespace Binding.Intercom.Android.Push;
/// <summary>
/// Managed wrapper over the Java push client. The Bundle and IDictionary overloads bind to separate
/// Java overloads, chosen only by the signature in each method id string.
/// </summary>
[Register("io/intercom/android/sdk/push/IntercomPushClient", DoNotGenerateAcw = true)]
public class IntercomPushClient : Object
{
	// Metadata.xml XPath class reference: path="/api/package[@name='io.intercom.android.sdk.push']/class[@name='IntercomPushClient']"
	static readonly JniPeerMembers _members = new XAPeerMembers("io/intercom/android/sdk/push/IntercomPushClient", typeof(IntercomPushClient));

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
	/// Wraps an existing Java reference. The transfer value says whether this wrapper owns it.
	/// </summary>
	protected IntercomPushClient(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
	{
	}

	[Register("sendTokenToIntercom", "(Landroid/app/Application;Ljava/lang/String;)V", "GetSendTokenToIntercom_Landroid_app_Application_Ljava_lang_String_Handler")]
	public virtual unsafe void SendTokenToIntercom(global::Android.App.Application application, string token)
	{
		// The token's Java string is a local reference released in the finally block. This holds
		// whether sendTokenToIntercom returns or throws.
		var native_token = JNIEnv.NewString(token);
		try
		{
			JniArgumentValue* args = stackalloc JniArgumentValue[2];
			// A null application is passed as a Java null. Its handle is read here, and the
			// KeepAlive in the finally block keeps that handle valid through the call.
			args[0] = new JniArgumentValue(application == null ? IntPtr.Zero : ((Object)application).Handle);
			args[1] = new JniArgumentValue(native_token);
			_members.InstanceMethods.InvokeVirtualVoidMethod("sendTokenToIntercom.(Landroid/app/Application;Ljava/lang/String;)V", this, args);
		}
		finally
		{
			JNIEnv.DeleteLocalRef(native_token);
			GC.KeepAlive(application);
		}
	}

	static Delegate? cb_sendTokenToIntercom_Landroid_app_Application_Ljava_lang_String_;
	/// <summary>
	/// Cached statically so native code keeps calling one live delegate rather than one that may
	/// have been collected.
	/// </summary>
	static Delegate GetSendTokenToIntercom_Landroid_app_Application_Ljava_lang_String_Handler()
	{
		cb_sendTokenToIntercom_Landroid_app_Application_Ljava_lang_String_ ??= JNINativeWrapper.CreateDelegate(new _JniMarshal_PPLL_V(n_SendTokenToIntercom_Landroid_app_Application_Ljava_lang_String_));
		return cb_sendTokenToIntercom_Landroid_app_Application_Ljava_lang_String_;
	}

	/// <summary>
	/// Java reaches this when a managed subclass overrides sendTokenToIntercom. The argument
	/// references belong to Java and are not released here.
	/// </summary>
	static void n_SendTokenToIntercom_Landroid_app_Application_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_application, IntPtr native_token)
	{
		var __this = Object.GetObject<IntercomPushClient>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var application = Object.GetObject<global::Android.App.Application>(native_application, JniHandleOwnership.DoNotTransfer);
		var token = JNIEnv.GetString(native_token, JniHandleOwnership.DoNotTransfer);
		__this.SendTokenToIntercom(application!, token!);
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.sdk.push']/class[@name='IntercomPushClient']/method[@name='handlePush' and count(parameter)=2 and parameter[1][@type='android.app.Application'] and parameter[2][@type='android.os.Bundle']]"
	[Register("handlePush", "(Landroid/app/Application;Landroid/os/Bundle;)V", "GetHandlePush_Landroid_app_Application_Landroid_os_Bundle_Handler")]
	public virtual unsafe void HandlePush(global::Android.App.Application application, global::Android.OS.Bundle message)
	{
		try
		{
			JniArgumentValue* args = stackalloc JniArgumentValue[2];
			args[0] = new JniArgumentValue(application == null ? IntPtr.Zero : ((Object)application).Handle);
			args[1] = new JniArgumentValue(message == null ? IntPtr.Zero : ((Object)message).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod("handlePush.(Landroid/app/Application;Landroid/os/Bundle;)V", this, args);
		}
		finally
		{
			GC.KeepAlive(application);
			GC.KeepAlive(message);
		}
	}

	static Delegate? cb_handlePush_Landroid_app_Application_Landroid_os_Bundle_;
	static Delegate GetHandlePush_Landroid_app_Application_Landroid_os_Bundle_Handler()
	{
		cb_handlePush_Landroid_app_Application_Landroid_os_Bundle_ ??= JNINativeWrapper.CreateDelegate(new _JniMarshal_PPLL_V(n_HandlePush_Landroid_app_Application_Landroid_os_Bundle_));
		return cb_handlePush_Landroid_app_Application_Landroid_os_Bundle_;
	}

	static void n_HandlePush_Landroid_app_Application_Landroid_os_Bundle_(IntPtr jnienv, IntPtr native__this, IntPtr native_application, IntPtr native_message)
	{
		var __this = Object.GetObject<IntercomPushClient>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var application = Object.GetObject<global::Android.App.Application>(native_application, JniHandleOwnership.DoNotTransfer)!;
		var message = Object.GetObject<global::Android.OS.Bundle>(native_message, JniHandleOwnership.DoNotTransfer)!;
		__this.HandlePush(application, message);
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.sdk.push']/class[@name='IntercomPushClient']/method[@name='handlePush' and count(parameter)=2 and parameter[1][@type='android.app.Application'] and parameter[2][@type='java.util.Map&lt;java.lang.String, java.lang.String&gt;']]"
	[Register("handlePush", "(Landroid/app/Application;Ljava/util/Map;)V", "GetHandlePush_Landroid_app_Application_Ljava_util_Map_Handler")]
	public virtual unsafe void HandlePush(global::Android.App.Application application, global::System.Collections.Generic.IDictionary<string, string>? message)
	{
		// The dictionary is turned into a Java map reference before the call. That reference is
		// deleted in the finally block so repeated pushes do not leak local references.
		var native_message = JavaDictionary<string, string>.ToLocalJniHandle(message);
		try
		{
			JniArgumentValue* args = stackalloc JniArgumentValue[2];
			args[0] = new JniArgumentValue(application == null ? IntPtr.Zero : ((Object)application).Handle);
			args[1] = new JniArgumentValue(native_message);
			_members.InstanceMethods.InvokeVirtualVoidMethod("handlePush.(Landroid/app/Application;Ljava/util/Map;)V", this, args);
		}
		finally
		{
			JNIEnv.DeleteLocalRef(native_message);
			GC.KeepAlive(application);
			// Keeps the managed dictionary reachable for the whole call, alongside the
			// application.
			GC.KeepAlive(message);
		}
	}

	static Delegate? cb_handlePush_Landroid_app_Application_Ljava_util_Map_;
	static Delegate GetHandlePush_Landroid_app_Application_Ljava_util_Map_Handler()
	{
		cb_handlePush_Landroid_app_Application_Ljava_util_Map_ ??= JNINativeWrapper.CreateDelegate(new _JniMarshal_PPLL_V(n_HandlePush_Landroid_app_Application_Ljava_util_Map_));
		return cb_handlePush_Landroid_app_Application_Ljava_util_Map_;
	}

	static void n_HandlePush_Landroid_app_Application_Ljava_util_Map_(IntPtr jnienv, IntPtr native__this, IntPtr native_application, IntPtr native_message)
	{
		var __this = Object.GetObject<IntercomPushClient>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var application = Object.GetObject<global::Android.App.Application>(native_application, JniHandleOwnership.DoNotTransfer)!;
		// Wraps the incoming Java map as a managed dictionary without taking over the caller's
		// reference.
		var message = JavaDictionary<string, string>.FromJniHandle(native_message, JniHandleOwnership.DoNotTransfer);
		__this.HandlePush(application, message!);
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.sdk.push']/class[@name='IntercomPushClient']/method[@name='isIntercomPush' and count(parameter)=1 and parameter[1][@type='android.os.Bundle']]"
	[Register("isIntercomPush", "(Landroid/os/Bundle;)Z", "GetIsIntercomPush_Landroid_os_Bundle_Handler")]
	public virtual unsafe bool IsIntercomPush(global::Android.OS.Bundle message)
	{
		try
		{
			JniArgumentValue* args = stackalloc JniArgumentValue[1];
			args[0] = new JniArgumentValue(message == null ? IntPtr.Zero : ((Object)message).Handle);
			// A Java boolean comes back as a plain value, so there is no returned reference to
			// release.
			bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod("isIntercomPush.(Landroid/os/Bundle;)Z", this, args);
			return __rm;
		}
		finally
		{
			GC.KeepAlive(message);
		}
	}

	static Delegate? cb_isIntercomPush_Landroid_os_Bundle_;
	static Delegate GetIsIntercomPush_Landroid_os_Bundle_Handler()
	{
		cb_isIntercomPush_Landroid_os_Bundle_ ??= JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_Z(n_IsIntercomPush_Landroid_os_Bundle_));
		return cb_isIntercomPush_Landroid_os_Bundle_;
	}

	/// <summary>
	/// Matches the _JniMarshal_PPL_Z shape: env, this and one object argument, returning a boolean.
	/// </summary>
	static bool n_IsIntercomPush_Landroid_os_Bundle_(IntPtr jnienv, IntPtr native__this, IntPtr native_message)
	{
		var __this = Object.GetObject<IntercomPushClient>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var message = Object.GetObject<global::Android.OS.Bundle>(native_message, JniHandleOwnership.DoNotTransfer)!;
		bool __ret = __this.IsIntercomPush(message);
		return __ret;
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.sdk.push']/class[@name='IntercomPushClient']/method[@name='isIntercomPush' and count(parameter)=1 and parameter[1][@type='java.util.Map&lt;java.lang.String, java.lang.String&gt;']]"
	[Register("isIntercomPush", "(Ljava/util/Map;)Z", "GetIsIntercomPush_Ljava_util_Map_Handler")]
	public virtual unsafe bool IsIntercomPush(global::System.Collections.Generic.IDictionary<string, string>? message)
	{
		// This overload accepts a null dictionary. Whatever reference results is still deleted in
		// the finally block.
		var native_message = JavaDictionary<string, string>.ToLocalJniHandle(message);
		try
		{
			JniArgumentValue* args = stackalloc JniArgumentValue[1];
			args[0] = new JniArgumentValue(native_message);
			bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod("isIntercomPush.(Ljava/util/Map;)Z", this, args);
			return __rm;
		}
		finally
		{
			JNIEnv.DeleteLocalRef(native_message);
			GC.KeepAlive(message);
		}
	}

	static Delegate? cb_isIntercomPush_Ljava_util_Map_;
	static Delegate GetIsIntercomPush_Ljava_util_Map_Handler()
	{
		cb_isIntercomPush_Ljava_util_Map_ ??= JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_Z(n_IsIntercomPush_Ljava_util_Map_));
		return cb_isIntercomPush_Ljava_util_Map_;
	}

	static bool n_IsIntercomPush_Ljava_util_Map_(IntPtr jnienv, IntPtr native__this, IntPtr native_message)
	{
		var __this = Object.GetObject<IntercomPushClient>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		var message = JavaDictionary<string, string>.FromJniHandle(native_message, JniHandleOwnership.DoNotTransfer);
		bool __ret = __this.IsIntercomPush(message!);
		return __ret;
	}

	// Metadata.xml XPath constructor reference: path="/api/package[@name='io.intercom.android.sdk.push']/class[@name='IntercomPushClient']/constructor[@name='IntercomPushClient' and count(parameter)=0]"
	[Register(".ctor", "()V", "")]
	public unsafe IntercomPushClient() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// Skips creation when activation from Java has already bound a handle.
		if (((global::Java.Lang.Object)this).Handle != IntPtr.Zero)
			return;

		try
		{
			// Binding the handle before FinishCreateInstance lets Java callbacks made from the
			// constructor reach this instance.
			JniObjectReference peerReference = _members.InstanceMethods.StartCreateInstance("()V", ((object)this).GetType(), null);
			SetHandle(peerReference.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance("()V", this, null);
		}
		finally
		{
		}
	}
}
