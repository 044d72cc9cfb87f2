/*
 * Flag values for picker sources, combined with bitwise OR, so CAMERA | FILES is 5 and NONE
 * selects nothing.
 */
using System;

namespace Garmero.Droid.Components.Dialogs.BottomSheet
{
    [Flags]
    public enum FilePickerSourceEnum
    {
        NONE = 0,
        CAMERA = 1,
        GALLERY = 2,
        FILES = 4
    }
}
