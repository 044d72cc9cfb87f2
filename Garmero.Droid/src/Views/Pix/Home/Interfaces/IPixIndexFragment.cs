/*
 * Exposes OnRefreshRequired so a caller can ask for a refresh.
 */
namespace Garmero.Droid.Views.Pix.Home.Interfaces
{
    public interface IPixIndexFragment
    {
        void OnRefreshRequired();
    }
}
