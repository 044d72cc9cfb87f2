/*
 * Reports a CheckBoxIcon together with its checked state as a bool.
 */
namespace Garmero.Droid
{
    public interface OnCheckBoxIconCheckedChangeListener
    {
        void OnCheckedChange(CheckBoxIcon checkboxIcon, bool isChecked);
    }
}
