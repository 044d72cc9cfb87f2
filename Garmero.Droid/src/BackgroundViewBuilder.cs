using Android.Views;
using Garmero.Core;
using System.Threading.Tasks;

namespace Garmero.Droid
{
	/// <summary>
	/// Realiza o setup de uma view para garantir que o seu height e width estarao corretos.
	/// </summary>
	public static class BackgroundViewBuilder
	{
		/// <summary>
		/// Realiza o setup de uma <see cref="View"/> de gerar o height e width com o valor correto.
		/// Uma unica chamada dessa funcao com os valores corretos da <see cref="View"/> que sera retornada.
		/// </summary>
		/// <param name="rootView">A <see cref="View"/> que descreve onde o <paramref name="viewToBuild"/>>.</param>
		/// <param name="viewToBuild">A <see cref="View"/> do componente que será buildado</param>
		/// <returns>A <see cref="Task"/> que vai retornar o height e width da <paramref name="viewToBuild"/>.</returns>
		public static async Task<(int width, int height)> Build(ViewGroup rootView, View viewToBuild)
		{
			// The task completes once, with the size from the first layout pass after the view is
			// attached to rootView.
			var taskCompletionSource = new TaskCompletionSource<(int width, int height)>();

			// The listener goes on before AddView so the first layout pass can't be missed.
			viewToBuild.ViewTreeObserver.AddOnGlobalLayoutListener(new BackgroundViewBuilderGlobalLayoutListener(viewToBuild, (width, height) =>
			{
				try
				{
					// SetResult throws InvalidOperationException if the task already has a result;
					// that case is swallowed here.
					taskCompletionSource.SetResult((width, height));
				}
				catch (System.InvalidOperationException)
				{
					// ignorar essa excecao pois ela apenas acontece quando voce sai da tela enquanto o App processa esse metodo.
				}
			}));

			rootView.AddView(viewToBuild);

			return await taskCompletionSource.Task;
		}
	}

	internal sealed class BackgroundViewBuilderGlobalLayoutListener : Java.Lang.Object, ViewTreeObserver.IOnGlobalLayoutListener
	{
		private View mView;
		private System.Action<int, int> mOnComplete;

		public BackgroundViewBuilderGlobalLayoutListener(View view, System.Action<int, int> onComplete)
		{
			mView = view;
			mOnComplete = onComplete;
		}

		public void OnGlobalLayout()
		{
			// The listener removes itself first so a later layout pass can't report the size a
			// second time.
			mView.ViewTreeObserver.RemoveOnGlobalLayoutListener(this);
			// The view is taken out of its parent again before reporting, so the caller gets back
			// a detached view.
			ViewUtils.DetachFromParent(mView);
			mOnComplete(mView.Width, mView.Height);
		}
	}
}
