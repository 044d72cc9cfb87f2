/*
 * Wraps a .NET Action as a Java IRunnable so it can be handed to Android APIs that expect a
 * Runnable; Run invokes the action, and a null action does nothing.
 */
using System;
using Android.Runtime;

namespace Garmero.Droid
{
	public class RunnableImpl : Java.Lang.Object, Java.Lang.IRunnable
	{
		private readonly Action mAction;

		public RunnableImpl(Action action)
		{
			mAction = action;
		}

		public void Run()
		{
			mAction?.Invoke();
		}

		public static RunnableImpl Create(Action action)
		{
			return new RunnableImpl(action);
		}
	}
}
