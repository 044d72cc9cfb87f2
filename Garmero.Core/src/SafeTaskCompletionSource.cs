using System.Threading.Tasks;

namespace Garmero.Core
{
    /// <summary>
    /// Classe criada em função do erro ao tentar aguardar uma task já completada
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class SafeTaskCompletionSource<T> : TaskCompletionSource<T>
    {
        /// <summary>
        /// Hides the base method, so a second result is ignored only when called through this type;
        /// a call through a TaskCompletionSource reference still throws.
        /// </summary>
        public new void SetResult(T result)
        {
            try
            {
                base.SetResult(result);
            }
            catch
            { }
        }
    }
}
