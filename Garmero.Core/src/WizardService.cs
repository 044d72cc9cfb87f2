/*
 * Chooses which notifications a wizard summary shows.
 */
using System.Collections.Generic;
using Garmero.Core.Models;

namespace Garmero.Core;

public static class WizardService
{
    /// <summary>
    /// Regular notifications win over phone-call notifications, and an empty list is returned when
    /// both are null or empty. The first two cases return the model's own list, so changes to the
    /// result change the model.
    /// </summary>
    public static List<WizardSummaryNotification> BuildNotifications(this WizardSummaryModel summaryModel)
    {
        if (!CollectionUtils.IsNullOrEmpty(summaryModel.Notifications))
        {
            return summaryModel.Notifications;
        }

        if (!CollectionUtils.IsNullOrEmpty(summaryModel.PhoneCallNotifications))
        {
            return summaryModel.PhoneCallNotifications;
        }

        return new List<WizardSummaryNotification>();
    }
}
