using Android.Content;
using Android.Util;
using Android.Widget;

namespace Garmero.Droid.Views.Components
{
    /// <summary>
    /// Este layout deverá ser setado à parte, para podermos mudar o layout em tempo de execução.
    /// <p/>
    /// Há dois tipos de empty:
    /// <p/>
    /// CardEmptyView: Referente aos cards
    /// FullScreeEmptyView: Que ocupa toda a tela, com imagem grande.
    /// </summary>
    public class EmptyStateContainerView : FrameLayout
    {
        public EmptyStateContainerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// Holds at most one empty state. Adding a new one replaces any current one, which lets the
        /// type change at runtime.
        /// </summary>
        public void Add(BaseEmptyStateView emptyStateView)
        {
            RemoveAllViews();
            AddView(emptyStateView);
        }
    }
}
