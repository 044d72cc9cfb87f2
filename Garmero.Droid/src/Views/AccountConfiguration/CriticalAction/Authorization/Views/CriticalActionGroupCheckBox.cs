/*
 * Holds a group checkbox, an item checkbox and the critical action they represent; the constructor
 * only stores the three values.
 */
using Android.Widget;
using Garmero.Core.Models.CriticalAction.Authorization;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.Authorization.Views
{
    public class CriticalActionGroupCheckBox
    {
        public CheckBox CheckGroup { get; set; }

        public CheckBox CheckItem { get; set; }

        public CriticalActionModel CriticalAction { get; set; }

        public CriticalActionGroupCheckBox(CheckBox checkGroup, CheckBox checkItem, CriticalActionModel criticalAction)
        {
            CheckGroup = checkGroup;
            CheckItem = checkItem;
            CriticalAction = criticalAction;
        }
    }
}
