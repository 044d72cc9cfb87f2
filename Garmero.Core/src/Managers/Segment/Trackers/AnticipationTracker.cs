/*
 * Sends analytics events for the anticipation flow through SegmentManager.Track, each one an event
 * name plus a property set. Button and dialog events carry only an action property built by
 * CreateProp. Contract, success and failure events start from a dictionary built by
 * BuildAnticipationParameters or BuildAnticipationSimulationParameters and then add extra keys.
 * Both builders pick a charge type from whether Payment is set, then read billing type and
 * customer id from either Payment or Installment. Batch failures build their own small dictionary
 * from a search result item.
 */
using System;
using System.Collections.Generic;
using Garmero.Core.Managers;

namespace Garmero.Core.Managers.Segment.Trackers
{
    public class AnticipationTracker
    {
        /// <summary>
        /// Adds visible and reason to the object that CreateProp returns. A null reason is still
        /// sent under its key with a null value, because reason?.ToString() yields null.
        /// </summary>
        public static void OnRequestAnticipationButtonVisibilityChanged(bool visible, AnticipationButtonDisabledReason? reason)
        {
            var props = SegmentManager.CreateProp("action", "request_anticipation_button_visibility_changed");
            props.Add("visible", visible);
            props.Add("reason", reason?.ToString());
            SegmentManager.Track("mobile_anticipation_index", props);
        }

        public static void OnRequestAnticipationButtonClicked() =>
            SegmentManager.Track("mobile_anticipation_index", SegmentManager.CreateProp("action", "request_anticipation_button_clicked"));

        public static void OnPromotionDialogAnticipateButtonClicked() =>
            SegmentManager.Track("mobile_anticipation_promotion_dialog", SegmentManager.CreateProp("action", "anticipate_button_clicked"));

        public static void OnPromotionDialogClosed() =>
            SegmentManager.Track("mobile_anticipation_promotion_dialog", SegmentManager.CreateProp("action", "close"));

        public static void OnPromotionDialogVisualized() =>
            SegmentManager.Track("mobile_anticipation_promotion_dialog", SegmentManager.CreateProp("action", "open"));

        /// <summary>
        /// Sends the full anticipation property set unchanged. The model must have Payment set, or
        /// else Installment with a CustomerAccount, because the builder reads through one of them.
        /// </summary>
        public static void OnContractSigned(AnticipationModel anticipation)
        {
            var trackProperties = BuildAnticipationParameters(anticipation);
            SegmentManager.Track("Mobile :: Anticipation :: Signed contract", SegmentManager.CreateProp(trackProperties));
        }

        public static void OnSummaryScreenClosedWithoutAnticipate(AnticipationSimulationModel anticipationSimulationModel)
        {
            var trackProperties = BuildAnticipationSimulationParameters(anticipationSimulationModel);
            SegmentManager.Track("Mobile :: Anticipation :: Screen closed without anticipate", SegmentManager.CreateProp(trackProperties));
        }

        /// <summary>
        /// Sends the same properties as OnContractSigned plus isFromBatchExecution. Neither builder
        /// adds that key, so the Dictionary.Add call does not clash.
        /// </summary>
        public static void OnRequestSuccessful(AnticipationModel anticipation, Boolean isFromBatchExecution)
        {
            var trackProperties = BuildAnticipationParameters(anticipation);
            trackProperties.Add("isFromBatchExecution", isFromBatchExecution);
            SegmentManager.Track("Mobile :: Anticipation :: Anticipated", SegmentManager.CreateProp(trackProperties));
        }

        /// <summary>
        /// Uses the simulation builder rather than the anticipation one, so this event carries
        /// paymentId and installmentId but no id or totalValue. The error message and the batch
        /// flag are appended afterwards.
        /// </summary>
        public static void OnRequestFailed(AnticipationSimulationModel anticipationSimulation, String errorMessage, bool isFromBatchExecution)
        {
            var trackProperties = BuildAnticipationSimulationParameters(anticipationSimulation);
            trackProperties.Add("errorMessage", errorMessage);
            trackProperties.Add("isFromBatchExecution", isFromBatchExecution);
            SegmentManager.Track("Mobile :: Anticipation :: Anticipation Error", SegmentManager.CreateProp(trackProperties));
        }

        /// <summary>
        /// Batch failures have no simulation model, so only the item's payment and installment ids
        /// are sent, and isFromBatchExecution is fixed to true. This event uses the same name as
        /// OnRequestFailed.
        /// </summary>
        public static void OnBatchRequestFailed(BatchAnticipationSearchResultItemModel resultItemModel, string errorMessage)
        {
            var trackProperties = new Dictionary<string, object>();
            trackProperties.Add("paymentId", resultItemModel.PaymentId);
            trackProperties.Add("installmentId", resultItemModel.InstallmentId);
            trackProperties.Add("errorMessage", errorMessage);
            trackProperties.Add("isFromBatchExecution", true);
            SegmentManager.Track("Mobile :: Anticipation :: Anticipation Error", SegmentManager.CreateProp(trackProperties));
        }

        /// <summary>
        /// Builds a new dictionary on every call, so callers can add keys to it without affecting
        /// other events.
        /// </summary>
        private static Dictionary<string, object> BuildAnticipationParameters(AnticipationModel anticipation)
        {
            var trackProperties = new Dictionary<string, object>();
            // A non-null Payment means a detached charge; otherwise the code treats it as an
            // installment and reads Installment below. Example: Payment set and Installment null
            // gives chargeType DETACHED, with billingType and customer taken from Payment and no
            // installmentCount key.
            var chargeType = anticipation.Payment != null ? ChargeTypeEnum.DETACHED : ChargeTypeEnum.INSTALLMENT;
            trackProperties.Add("id", anticipation.Id);
            trackProperties.Add("value", anticipation.Value);
            trackProperties.Add("anticipateDays", anticipation.AnticipationDays);
            trackProperties.Add("totalValue", anticipation.TotalValue);
            trackProperties.Add("dueDate", anticipation.DueDate);
            trackProperties.Add("feeValue", anticipation.Fee);
            trackProperties.Add("chargeType", chargeType.ToString());

            if (chargeType == ChargeTypeEnum.DETACHED)
            {
                trackProperties.Add("billingType", anticipation.Payment.BillingType);
                trackProperties.Add("customer", anticipation.Payment.Customer.Id);
            }
            else
            {
                trackProperties.Add("installmentCount", anticipation.Installment.InstallmentCount);
                trackProperties.Add("billingType", anticipation.Installment.BillingType);
                trackProperties.Add("customer", anticipation.Installment.CustomerAccount.Id);
            }

            return trackProperties;
        }

        /// <summary>
        /// Mirrors BuildAnticipationParameters for a simulation and uses the same
        /// Payment-or-Installment branch. It sends the payment and installment ids instead of an
        /// anticipation id, and it has no total value.
        /// </summary>
        private static Dictionary<string, object> BuildAnticipationSimulationParameters(AnticipationSimulationModel anticipationSimulation)
        {
            var trackProperties = new Dictionary<string, object>();
            var chargeType = anticipationSimulation.Payment != null ? ChargeTypeEnum.DETACHED : ChargeTypeEnum.INSTALLMENT;

            // Null-conditional reads keep both id keys present even when the matching object is
            // null, so one of the two may hold null.
            trackProperties.Add("paymentId", anticipationSimulation.Payment?.Id);
            trackProperties.Add("installmentId", anticipationSimulation.Installment?.Id);
            trackProperties.Add("value", anticipationSimulation.Value);
            trackProperties.Add("anticipateDays", anticipationSimulation.AnticipationDays);
            trackProperties.Add("dueDate", anticipationSimulation.DueDate);
            trackProperties.Add("feeValue", anticipationSimulation.Fee);
            trackProperties.Add("chargeType", chargeType.ToString());

            if (chargeType == ChargeTypeEnum.DETACHED)
            {
                trackProperties.Add("billingType", anticipationSimulation.Payment.BillingType);
                trackProperties.Add("customer", anticipationSimulation.Payment.Customer.Id);
            }
            else
            {
                trackProperties.Add("installmentCount", anticipationSimulation.Installment.InstallmentCount);
                trackProperties.Add("billingType", anticipationSimulation.Installment.BillingType);
                trackProperties.Add("customer", anticipationSimulation.Installment.CustomerAccount.Id);
            }

            return trackProperties;
        }
    }
}
