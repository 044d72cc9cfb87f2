using System;
using Android.Runtime;
using Binding.Intercom.Android;
using Java.Interop;

namespace Binding.Intercom.Android;

// Metadata.xml XPath interface reference: path="/api/package[@name='io.intercom.android.sdk']/interface[@name='UnreadConversationCountListener']"
[Register("io/intercom/android/sdk/UnreadConversationCountListener", "", "Binding.Intercom.Android.IUnreadConversationCountListenerInvoker")]
public interface IUnreadConversationCountListener : IJavaObject, IDisposable, IJavaPeerable
{

	// Metadata.xml XPath method reference: path="/api/package[@name='io.intercom.android.sdk']/interface[@name='UnreadConversationCountListener']/method[@name='onCountUpdate' and count(parameter)=1 and parameter[1][@type='int']]"
	[Register("onCountUpdate", "(I)V", "GetOnCountUpdate_IHandler:Binding.Intercom.Android.IUnreadConversationCountListenerInvoker, Binding.Intercom.Android.Base")]
	void OnCountUpdate(int p0);
}
