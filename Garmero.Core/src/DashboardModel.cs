/*
 * Carries everything the dashboard screen shows: current balance, registration status, statistics,
 * critical-action info, the score survey, the count of undisplayed notifications and the card
 * promotion box, plus flags that decide which prompts appear. It has no logic, only settable
 * properties.
 */
using Garmero.Core.Models.GarmeroCard;
using Garmero.Core.Models.CriticalAction.Authorization;

namespace Garmero.Core
{
    public class DashboardModel
    {
        public decimal CurrentBalance { get; set; }

        public bool ShowActivationRequestMessage { get; set; }

        public RegisterStatusModel RegisterStatus { get; set; }

        public DashboardStatisticsModel DashboardStatistics { get; set; }

        public CriticalActionInfoModel CriticalActionInfo { get; set; }

        public NetPromoterScoreModel NetPromoterScore { get; set; }

        public int NotificationsNotDisplayedCount { get; set; }

        public bool IsCustomerAcquisitionChannelAnswerMandatory { get; set; }

        public bool HasCreatedPayments { get; set; }

        public GarmeroCardPromotionBoxInfo GarmeroCardPromotionBoxInfo { get; set; }

        public bool HasAuthorizationDeviceUpdateRequestInAnalysis { get; set; }
    }
}
