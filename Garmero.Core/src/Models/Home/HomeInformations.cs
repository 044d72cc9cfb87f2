/*
 * Gathers the home data in one object: balance, activation and acquisition-channel flags,
 * undisplayed notification count, registration and dashboard data, critical actions, net promoter
 * score, the card promotion box, whether cards exist and whether a device update request is in
 * analysis.
 */
using Garmero.Core.Models.GarmeroCard;
using Garmero.Core.Models.CriticalAction.Authorization;

namespace Garmero.Core.Models.Home
{
    public class HomeInformations
    {
        public decimal AccountBalance { get; set; }
        public bool ShouldRequestAccountActivation { get; set; }
        public int NotificationsNotDisplayedCount { get; set; }
        public RegisterStatusModel RegisterStatus { get; set; }
        public DashboardStatisticsModel DashboardStatistics { get; set; }
        public CriticalActionInfoModel CriticalActionInfo { get; set; }
        public NetPromoterScoreModel NetPromoterScore { get; set; }
        public GarmeroCardPromotionBoxInfo GarmeroCardPromotionBoxInfo { get; set; }
        public bool IsCustomerAcquisitionChannelAnswerMandatory { get; set; }
        public bool HasCards { get; set; }
        public bool HasAuthorizationDeviceUpdateRequestInAnalysis { get; set; }
    }
}
