/*
 * Decides whether each promotion (anticipation, Pix, Garmero card) may be shown now. Each method
 * checks the promotion's own display flag and then UserSharedSettings.CanExecuteAfterPeriod. That
 * call takes a per-promotion key and the promotion's recurrence interval, which limits how often
 * the promotion appears.
 */
using System;
using Garmero.Core.Managers;
using Garmero.Core.Models.GarmeroCard;
using Garmero.Core.Services;

namespace Garmero.Core;

public static class ProductPromotionService
{
    public static bool CanDisplayAnticipationPromotionDialog(AnticipationPromotionInfo promotionInfo)
    {
        if (ObjectUtils.IsNull(promotionInfo))
        {
            // A missing info object is reported along with a dump of the user settings, and the
            // dialog is not shown.
            MobileAlertManager.Alert($"{nameof(ProductPromotionService)}.{nameof(CanDisplayAnticipationPromotionDialog)}", ServiceLocator.UserSettings.DumpSettings(null));
            return false;
        }

        if (!promotionInfo.CanDisplayAnticipationPromotionModal) return false;

        // The recurrence is given in days here, while the other two promotions use milliseconds.
        // This check runs only after the flag check passes.
        if (!UserSharedSettings.CanExecuteAfterPeriod("showAnticipationPromotionDialog", TimeSpan.FromDays(promotionInfo.PromotionRecurrenceDays))) return false;

        return true;
    }

    public static bool CanDisplayPixPromotionDialog()
    {
        // Pix availability is checked before the promotion info is read. The promotion info may be
        // null, which means no dialog.
        if (!PixService.CanDisplayPix()) return false;

        var pixPromotionInfo = UserSharedSettings.AccountConfig.PixConfig.PromotionInfo;
        if (pixPromotionInfo is null) return false;
        if (!pixPromotionInfo.CanDisplay) return false;

        var pixPromotionRecurrenceTime = TimeSpan.FromMilliseconds(pixPromotionInfo.RecurrenceInMilliseconds);

        if (!UserSharedSettings.CanExecuteAfterPeriod("hsadk12ddh91duhj9d1du9s1dy1729", pixPromotionRecurrenceTime)) return false;

        return true;
    }

    /// <summary>
    /// Expects a non-null promotionBoxInfo; unlike the anticipation check, it has no null guard.
    /// </summary>
    public static bool CanDisplayGarmeroCardPromotionOnDashboard(GarmeroCardPromotionBoxInfo promotionBoxInfo)
    {
        if (!promotionBoxInfo.CanDisplay) return false;

        var promotionBoxRecurrenceTime = TimeSpan.FromMilliseconds(promotionBoxInfo.RecurrenceInMilliseconds);

        if (!UserSharedSettings.CanExecuteAfterPeriod("showGarmeroCardPromotionOnDashboard", promotionBoxRecurrenceTime)) return false;

        return true;
    }
}
