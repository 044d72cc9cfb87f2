/*
 * Sends an action-selected event for an installment, under the detail or the list screen event
 * depending on where the action was chosen.
 */
using Garmero.Core.Model.Installment;

namespace Garmero.Core.Managers.Segment.Trackers
{
    public class InstallmentTracker
    {

        public static void OnActionSelected(InstallmentModel installmentModel, InstallmentAction action, bool fromDetail)
        {
            string screenName = fromDetail ? "mobile_installment_detail" : "mobile_installment_list";

            var props = SegmentManager.CreateProp("action", "action_selected");
            // The anticipate action is renamed to ANTICIPATE, and every other action is sent under
            // its enum name.
            props.Add("action_name", action == InstallmentAction.ANTICIPATE_INSTALLMENT ? "ANTICIPATE" : action.ToString());
            props.Add("installmentId", installmentModel.Id);
            SegmentManager.Track(screenName, props);
        }
        
    }
}
