/*
 * Callback that receives the selected FilterOption.
 */
namespace Garmero.Droid
{
    public interface OnFilterOptionSelected
    {
        void OnOptionSelected(FilterOption filterOption);
    }
}
