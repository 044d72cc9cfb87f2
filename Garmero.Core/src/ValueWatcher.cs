using Xamarin.Essentials;
using System;
using System.Threading.Tasks;

namespace Garmero.Core
{
    /// <summary>
    /// One-shot watcher: the result can be set only once, so calling Watch again on the same
    /// instance has no effect on WaitValueChange.
    /// </summary>
    public class ValueWatcher<T>
    {
        private T mFuncValue;

        /// <summary>
        /// Valor padrão que se recebido no objeto T, irei resultar em falso
        /// </summary>
        private T mDefaultFuncValue;
        private T _value;

        public Func<T> Func { get; set; }
        public T Value
        {
            get { return _value; }
            set
            {
                _value = value;
                // The completion source ignores later results, so only the first assignment wakes
                // waiters; _value still takes every assignment.
                mTaskCompletionSource.SetResult(value);
            }
        }

        public long TimeOut { get; set; } = 15; //15 segundos


        /// <summary>
        /// Classe que irá aguardar o valor da função ser mudada para retornar o valor solicitado.
        /// </summary>
        public ValueWatcher()
        {
            mTaskCompletionSource = new SafeTaskCompletionSource<T>();
        }

        /// <summary>
        /// Polls Func on the main thread every delay ms until it returns something non-null that
        /// differs from the first sample, or TimeOut seconds pass; on timeout the last sample is
        /// still delivered.
        /// </summary>
        public void Watch(int delay)
        {
            MainThread.InvokeOnMainThreadAsync(async () =>
            {
                mFuncValue = Func();
                mDefaultFuncValue = Func();

                var startTime = DateTime.Now;

                while ((mFuncValue.IsNull() || (mDefaultFuncValue.IsNotNull() && mDefaultFuncValue.Equals(mFuncValue))) && ((DateTime.Now - startTime).TotalSeconds < TimeOut)
                )
                {
                    mFuncValue = Func();

                    await Task.Delay(delay);
                }

                Value = mFuncValue;
            });
        }

        private readonly SafeTaskCompletionSource<T> mTaskCompletionSource;

        public async Task<T> WaitValueChange()
        {
            return await mTaskCompletionSource.Task;
        }
    }
}
