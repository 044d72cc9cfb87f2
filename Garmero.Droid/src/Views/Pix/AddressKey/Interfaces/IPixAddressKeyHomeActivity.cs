/*
 * Exposes OnRefreshRequired so a caller can ask the host to refresh.
 */
namespace Garmero.Droid.Views.Pix.AddressKey.Interfaces
{
    public interface IPixAddressKeyHomeActivity
    {
        void OnRefreshRequired();
    }
}
