/*
 * Builds ValueWatcher<T> instances. WaitValueChange polls func every delay milliseconds, 300 by
 * default, and awaits the watcher's result, which comes when the value changes or the watcher
 * times out.
 */
using Xamarin.Essentials;
using System;
using System.Timers;
using System.Threading.Tasks;

namespace Garmero.Core
{
	public static class ValueWatcher
	{
		public static ValueWatcher<T> CreateInstance<T>()
		{
			return new ValueWatcher<T>();
		}

		public static ValueWatcher<T> CreateInstance<T>(Func<T> func)
		{
			return new ValueWatcher<T>
			{
				Func = func
			};
		}
		
		public static async Task<T> WaitValueChange<T>(Func<T> func, int delay = 300)
		{
			ValueWatcher<T> watcher = CreateInstance<T>(func);
			watcher.Watch(delay);

			return await watcher.WaitValueChange();
		}
	}
}
