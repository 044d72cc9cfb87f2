/*
 * Maps string keys such as "group.STATUS", "group.action.NAME" or underscore-joined names like
 * "bill_PAID" to an icon name and a ColorString value, and resolves lookups with fallbacks.
 * GetValue and ExistsValue read the static icons table directly. GetColorHex and GetIcon build on
 * them: they try the exact key first, then a shared entry derived from the key's dot-separated
 * segments, then a fixed default. IconAndColor is the pair stored in the table, and
 * DomainStatusItem separately pairs an int icon with an Android Color. The only shared state is
 * the static dictionary, built once when the class is first used.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Garmero.Core;

namespace Garmero.Droid
{
    /// <summary>
    /// Holds the lookup table and its resolvers with no instance state, so every member is reached
    /// through the type itself.
    /// </summary>
    [Java.Lang.Deprecated]
    public class DesignValues
    {
        /// <summary>
        /// Either half of an entry may be null: most status entries carry only a color, most
        /// document and action entries only an icon, and GetColorHex and GetIcon fill the missing
        /// half from fallback keys. Keys are matched case-sensitively because the dictionary uses
        /// the default string comparer. The initializer calls Add for each pair, so a duplicate key
        /// throws while the static field is initialized and makes the whole class unusable. The
        /// field is public and not readonly, so other code can replace or change the table at run
        /// time.
        /// </summary>
        public static Dictionary<string, IconAndColor> icons = new Dictionary<string, IconAndColor>{
            { "Default.PENDING", new IconAndColor(null, ColorString.ATTENTION)},
            { "Default.AWAITING_APPROVAL", new IconAndColor(null, ColorString.ATTENTION)},
            { "Default.AWAITING_ACTION_AUTHORIZATION", new IconAndColor(null, ColorString.ATTENTION)},
            { "Default.AWAITING_AUTHORIZATION", new IconAndColor(null, ColorString.ATTENTION)},
            { "Default.APPROVED", new IconAndColor(null, ColorString.SUCCESS)},
            { "Default.CONFIRMED", new IconAndColor(null, ColorString.SUCCESS)},
            { "Default.DENIED", new IconAndColor(null, ColorString.WARNING)},
            { "Default.CANCELLED", new IconAndColor(null, ColorString.WARNING)},
            { "Default.REJECTED", new IconAndColor(null, ColorString.WARNING)},
            { "Default.SCHEDULED", new IconAndColor(null, ColorString.ATTENTION)},
            { "Default.ACTIVE", new IconAndColor(null, ColorString.ATTENTION)},
            { "Default.WAITING_COMMERCIAL_AUTHORIZATION", new IconAndColor(null, ColorString.ATTENTION)},
            { "Default.WAITING_RISK_AUTHORIZATION", new IconAndColor(null, ColorString.ATTENTION)},
            { "Default.WAITING_LIBERATION", new IconAndColor(null, ColorString.ATTENTION)},
            { "Default.WAITING_CARD_ACTIVATION", new IconAndColor(null, ColorString.ATTENTION)},
            { "Default.PROCESSED", new IconAndColor(null, ColorString.PRIMARY)},
            { "Default.ERROR", new IconAndColor(null, ColorString.WARNING)},
            { "Default.SUCCESS", new IconAndColor(null, ColorString.SUCCESS)},
            { "Default.FAILED", new IconAndColor(null, ColorString.WARNING)},
            { "Default.PROCESSING", new IconAndColor(null, ColorString.BLACK_54)},
            { "Default.IGNORED", new IconAndColor(null, ColorString.BLACK_54)},
            { "Default.SENT", new IconAndColor(null, ColorString.SUCCESS)},
            { "Default.DONE", new IconAndColor(null, ColorString.SUCCESS)},
            { "Default.NOT_SENT", new IconAndColor(null, ColorString.WARNING)},
            { "Default.NEED_ATTENTION", new IconAndColor(null, ColorString.WARNING)},
            { "Default.PAID", new IconAndColor(null, ColorString.SUCCESS)},
            { "Default.AWAITING_BILL_INSERT", new IconAndColor(null, ColorString.ATTENTION)},
            { "Default.AWAITING_BILL_DELETE", new IconAndColor(null, ColorString.ATTENTION)},
            { "Default.BANK_PROCESSING", new IconAndColor(null, ColorString.ATTENTION)},

            { "customerDocument.COLOR", new IconAndColor(null, ColorString.BLACK_54) },
            { "customerDocument.IDENTIFICATION", new IconAndColor("drw_icon_assignment", null) },
            { "customerDocument.PROOF_OF_RESIDENCE", new IconAndColor("drw_icon_home", null) },
            { "customerDocument.OTHER", new IconAndColor("drw_icon_attachment", null) },
            { "customerDocument.INVOICE", new IconAndColor("drw_icon_receipt", null) },
            { "customerDocument.TRANSPORTATION_KNOWLEDGE", new IconAndColor("drw_icon_truck", null) },
            { "customerDocument.ENTREPRENEUR_REQUIREMENT", new IconAndColor("drw_icon_city", null) },
            { "customerDocument.SOCIAL_CONTRACT", new IconAndColor("drw_icon_city", null) },
            { "customerDocument.MINUTES_OF_CONSTITUTION", new IconAndColor("drw_icon_city", null) },
            { "customerDocument.CRECI_REGISTER", new IconAndColor("drw_icon_account_card_details", null) },
            { "customerDocument.SUSEP_REGISTER", new IconAndColor("drw_icon_account_card_details", null) },
            { "customerDocument.CONTRACT", new IconAndColor("drw_icon_file_document", null) },
            { "customerDocument.CONTRACT_NOTORIZED", new IconAndColor("drw_icon_file_document", null) },
            { "customerDocument.ADHESION_CONTRACT", new IconAndColor("drw_icon_file_document_box", null) },
            { "customerDocument.AUTHORIZATION_TO_OPERATE", new IconAndColor("drw_icon_school", null) },
            { "customerDocument.INSURANCE_CONTRACT", new IconAndColor("drw_home_plus", null) },
            { "customerDocument.VEHICLE_SALE_CONTRACT", new IconAndColor("drw_car_side", null) },
            { "customerDocument.IDENTIFICATION_SELFIE", new IconAndColor("drw_icon_selfie", null) },
            { "customerDocument.IDENTIFICATION_VIDEO", new IconAndColor("drw_icon_video_camera", null) },
            { "customerDocument.CUSTOM", new IconAndColor("drw_icon_file_document", null) },
            { "customerDocument.MINUTES_OF_ELECTION", new IconAndColor("drw_icon_file_document", null) },
            { "customerDocument.EMANCIPATION_OF_MINORS", new IconAndColor("drw_icon_file_document", null) },
            { "customerDocument.ALLOW_BANK_ACCOUNT_DEPOSIT_STATEMENT", new IconAndColor("drw_icon_file_document", null) },
            { "customerDocumentFile.ICON", new IconAndColor("drawable_circle", null) },

            { "documentAnalysis.ICON", new IconAndColor("drw_icon_clipboard", ColorString.BLACK_54)},

            { "payment.COLOR", new IconAndColor(null, ColorString.BLACK_54)},
            { "payment.CONFIRMED", new IconAndColor("drw_icon_av_tiver", ColorString.SUCCESS)},
            { "payment.PENDING", new IconAndColor("drw_icon_av_tiver", ColorString.ATTENTION)},
            { "payment.RECEIVED", new IconAndColor("drw_icon_check", ColorString.SUCCESS)},
            { "payment.RECEIVED_IN_CASH", new IconAndColor("drw_icon_cash", ColorString.SUCCESS)},
            { "payment.OVERDUE", new IconAndColor("drw_icon_close", ColorString.WARNING)},
            { "payment.REFUNDED", new IconAndColor("drw_icon_close", ColorString.BLACK_54)},
            { "payment.REFUND_REQUESTED", new IconAndColor("drw_icon_close", ColorString.BLACK_54)},
            { "payment.CHARGEBACK_REQUESTED", new IconAndColor ("drw_icon_chargeback", ColorString.BLACK_54) },
            { "payment.CHARGEBACK_DISPUTE", new IconAndColor ("drw_icon_chargeback", ColorString.BLACK_54 )   },
            { "payment.AWAITING_CHARGEBACK_REVERSAL", new IconAndColor("drw_icon_av_tiver", ColorString.BLACK_54)},
            { "payment.DUNNING_REQUESTED", new IconAndColor("drw_icon_dunning", ColorString.BLACK_54)},
            { "payment.DUNNING_RECEIVED", new IconAndColor("drw_icon_dunning", ColorString.SUCCESS)},
            { "payment.AWAITING_RISK_ANALYSIS", new IconAndColor("drw_icon_av_tiver", ColorString.ATTENTION)},

            { "payment.action.REFUND", new IconAndColor("drw_icon_close", null)},
            { "payment.action.RESEND_NOTIFICATION", new IconAndColor("drw_icon_email", null)},
            { "payment.action.PAY_BILLING_WITH_CREDIT_CARD", new IconAndColor("drw_icon_credit_card", null)},
            { "payment.action.DOWNLOAD_BANK_SLIP", new IconAndColor("drw_icon_barcode", null)},
            { "payment.action.VIEW_INVOICE", new IconAndColor("drw_icon_eye", null)},
            { "payment.action.SHARE_INVOICE", new IconAndColor("drw_icon_share", null)},
            { "payment.action.SHARE_TRANSACTION_RECEIPT", new IconAndColor("drw_icon_share", null)},
            { "payment.action.UNDO_RECEIVED_IN_CASH", new IconAndColor("drw_icon_dolar_currency_striked", null)},
            { "payment.action.SEND_BY_POSTAL_SERVICE", new IconAndColor("drw_icon_email", null)},
            { "payment.action.CANCEL_SEND_BY_POSTAL_SERVICE", new IconAndColor("drw_icon_email", null)},
            { "payment.action.ANTICIPATE", new IconAndColor("drw_icon_anticipation", null)},
            { "payment.action.VIEW_TRANSACTION_RECEIPT", new IconAndColor("drw_icon_receipt", null)},
            { "payment.action.CONFIRM_RECEIVING_BY_CASH", new IconAndColor("drw_icon_cash", null)},
            { "payment.action.REQUEST_DUNNING", new IconAndColor("drw_icon_dunning", null) },
            { "payment.action.RESTORE_DELETED_PAYMENT", new IconAndColor("drw_icon_undo", null) },
            { "payment.action.CREATE_INVOICE", new IconAndColor("drw_icon_invoice", null) },
            { "payment.action.SYNC_INVOICE", new IconAndColor("drw_icon_invoice", null) },

            { "payment.VISA", new IconAndColor("flag_visa", null)},
            { "payment.MASTERCARD", new IconAndColor("flag_mastercard", null)},
            { "payment.DINERS", new IconAndColor("flag_diners", null)},
            { "payment.ELO", new IconAndColor("flag_elo", null)},
            { "payment.DISCOVER", new IconAndColor("flag_discover", null)},
            { "payment.HIPERCARD", new IconAndColor("flag_hipercard", null)},
            { "payment.AMEX", new IconAndColor("flag_amex", null)},

            { "installment.COLOR", new IconAndColor(null, ColorString.BLACK_54)},
            { "installment.action.REFUND", new IconAndColor("drw_icon_close", null)},
            { "installment.action.PAY_BILLING_WITH_CREDIT_CARD", new IconAndColor("drw_icon_credit_card", null)},
            { "installment.action.VIEW_INVOICE", new IconAndColor("drw_icon_eye", null)},
            { "installment.action.SHARE_INVOICE", new IconAndColor("drw_icon_share", null)},
            { "installment.action.SHARE_TRANSACTION_RECEIPT", new IconAndColor("drw_icon_share", null)},
            { "installment.action.ANTICIPATE_INSTALLMENT", new IconAndColor("drw_icon_anticipation", null)},
            { "installment.action.VIEW_TRANSACTION_RECEIPT", new IconAndColor("drw_icon_receipt", null)},
            { "installment.action.CREATE_INVOICE", new IconAndColor("drw_icon_invoice", null) },
            { "installment.PENDING", new IconAndColor(null, ColorString.ATTENTION)},
            { "installment.RECEIVED", new IconAndColor(null, ColorString.SUCCESS)},
            { "installment.RECEIVED_IN_CASH", new IconAndColor(null, ColorString.SUCCESS)},
            { "installment.CONFIRMED", new IconAndColor(null, ColorString.SUCCESS)},
            { "installment.OVERDUE", new IconAndColor(null, ColorString.WARNING)},
            { "installment.REFUNDED", new IconAndColor(null, ColorString.BLACK_54)},
            { "installment.REFUND_REQUESTED", new IconAndColor(null, ColorString.BLACK_54)},
            { "installment.CHARGEBACK_REQUESTED", new IconAndColor(null, ColorString.BLACK_54) },
            { "installment.CHARGEBACK_DISPUTE", new IconAndColor(null, ColorString.BLACK_54 )   },
            { "installment.AWAITING_CHARGEBACK_REVERSAL", new IconAndColor(null, ColorString.BLACK_54)},
            { "installment.AWAITING_RISK_ANALYSIS", new IconAndColor(null, ColorString.ATTENTION)},

            { "notifications.APPROVED", new IconAndColor(null, ColorString.SUCCESS)},
            { "notifications.ACTIVE", new IconAndColor(null, ColorString.SUCCESS)},
            { "notifications.COMPLETED", new IconAndColor(null, ColorString.SUCCESS)},
            { "notifications.PRE_VALIDATED", new IconAndColor(null, ColorString.SUCCESS)},
            { "notifications.AWAITING_APPROVAL", new IconAndColor(null, ColorString.ATTENTION)},
            { "notifications.AWAITING_ACTIVATION", new IconAndColor(null, ColorString.ATTENTION)},
            { "notifications.PENDING", new IconAndColor(null, ColorString.PRIMARY)},
            { "notifications.DENIED", new IconAndColor(null, ColorString.WARNING)},
            { "notifications.REJECTED", new IconAndColor(null, ColorString.WARNING)},
            { "notifications.NEED_ATTENTION", new IconAndColor(null, ColorString.WARNING)},

            { "receivableAnticipation.APPROVED", new IconAndColor("drw_icon_av_tiver", ColorString.ATTENTION)},
            { "receivableAnticipation.AWAITING_CONTRACT_AGREEMENT", new IconAndColor("drw_icon_av_tiver", ColorString.ATTENTION)},
            { "receivableAnticipation.PENDING", new IconAndColor("drw_icon_av_tiver", ColorString.ATTENTION)},
            { "receivableAnticipation.SCHEDULED", new IconAndColor("drw_icon_av_tiver", ColorString.ATTENTION)},
            { "receivableAnticipation.CREDITED", new IconAndColor("drw_icon_check", ColorString.SUCCESS)},
            { "receivableAnticipation.DEBITED", new IconAndColor("drw_icon_check", ColorString.SUCCESS)},
            { "receivableAnticipation.DENIED", new IconAndColor("drw_icon_close", ColorString.WARNING)},
            { "receivableAnticipation.CANCELLED", new IconAndColor("drw_icon_close", ColorString.WARNING)},
            { "receivableAnticipation.OVERDUE", new IconAndColor("drw_icon_close", ColorString.WARNING)},

            { "bankAccount.APPROVED", new IconAndColor(null, ColorString.BLACK_87)},

            { "timelineEvent.SENT", new IconAndColor(null, ColorString.PRIMARY)},
            { "timelineEvent.FAILED", new IconAndColor(null, ColorString.WARNING)},

            { "bill_PAID", new IconAndColor("drw_icon_check_circle_outline", ColorString.SUCCESS)},
            { "bill_PENDING", new IconAndColor("drw_icon_av_tiver", ColorString.ATTENTION)},
            { "bill_AWAITING_BILL_INSERT", new IconAndColor("drw_icon_av_tiver", ColorString.ATTENTION)},
            { "bill_AWAITING_BILL_DELETE", new IconAndColor("drw_icon_av_tiver", ColorString.ATTENTION)},
            { "bill_SCHEDULED", new IconAndColor("drw_icon_av_tiver", ColorString.ATTENTION)},
            { "bill_WAITING_RISK_AUTHORIZATION", new IconAndColor("drw_icon_av_tiver", ColorString.ATTENTION)},
            { "bill_FAILED", new IconAndColor("drw_icon_close", ColorString.WARNING)},
            { "bill_BANK_PROCESSING", new IconAndColor("drw_icon_av_tiver", ColorString.ATTENTION)},

            { "transfer_DONE", new IconAndColor("drw_icon_check_circle_outline", ColorString.SUCCESS)},
            { "transfer_CANCELLED", new IconAndColor("drw_icon_close", ColorString.WARNING)},
            { "transfer_REVERSED", new IconAndColor("drw_icon_close", ColorString.WARNING)},
            { "transfer_BANK_PROCESSING", new IconAndColor("drw_icon_av_tiver", ColorString.ATTENTION)},
            { "transfer_FAILED", new IconAndColor("drw_icon_close", ColorString.WARNING)},
            { "transfer_BLOCKED", new IconAndColor("drw_icon_av_tiver", ColorString.ATTENTION)},
            { "transfer_PENDING", new IconAndColor("drw_icon_av_tiver", ColorString.ATTENTION)},

            { "permission_request_CAMERA", new IconAndColor("drw_icon_camera", ColorString.WHITE)},
            { "permission_request_WRITE_EXTERNAL_STORAGE", new IconAndColor("drw_icon_folder", ColorString.WHITE)},
            { "permission_request_READ_SMS", new IconAndColor("drw_icon_message_processing", ColorString.WHITE)},
            { "permission_request_READ_PHONE_STATE", new IconAndColor("drw_icon_phone", ColorString.WHITE)},
            { "permission_request_READ_CONTACTS", new IconAndColor("drw_icon_phone_contacts", ColorString.WHITE)},
            { "permission_request_ACCESS_FINE_LOCATION", new IconAndColor("drw_icon_map_marker", ColorString.WHITE)},
            { "permission_request_RECORD_AUDIO", new IconAndColor("drw_icon_microphone", ColorString.WHITE)},

			{ "garmeroCard.ICON", new IconAndColor("drawable_circle", null)},
			{ "garmeroCard.ACTIVE", new IconAndColor(null, ColorString.SUCCESS)},
			{ "garmeroCard.BLOCKED", new IconAndColor(null, ColorString.WARNING)},
			{ "garmeroCard.IN_TRANSIT", new IconAndColor(null, ColorString.ATTENTION)},
			{ "garmeroCard.PENDING", new IconAndColor(null, ColorString.ATTENTION)},
			{ "garmeroCard.ERROR", new IconAndColor(null, ColorString.ATTENTION)},

            { "garmeroCardRecharge.ICON", new IconAndColor("drawable_circle", null)},
            { "garmeroCardRecharge.WAITING_RISK_AUTHORIZATION", new IconAndColor(null, ColorString.ATTENTION)},
            { "garmeroCardRecharge.CANCELLED", new IconAndColor(null, ColorString.WARNING)},
            { "garmeroCardRecharge.PENDING", new IconAndColor(null, ColorString.ATTENTION)},
            { "garmeroCardRecharge.WAITING_CARD_ACTIVATION", new IconAndColor(null, ColorString.ATTENTION)},
            { "garmeroCardRecharge.DONE", new IconAndColor(null, ColorString.SUCCESS)},
            { "garmeroCardRecharge.ERROR", new IconAndColor(null, ColorString.ATTENTION)}
        };

        /// <summary>
        /// True when the exact key is present, even if its icon and color are both null; no
        /// fallback keys are tried. A null resourceName makes ContainsKey throw
        /// ArgumentNullException.
        /// </summary>
        public static bool ExistsValue(string resourceName)
        {
            if (icons.ContainsKey(resourceName))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the stored pair, or null when the key is absent, because TryGetValue leaves the
        /// out value at its default; this is why callers use ?. on the result. A null key throws
        /// ArgumentNullException.
        /// </summary>
        public static IconAndColor GetValue(string resourceName)
        {
            icons.TryGetValue(resourceName, out IconAndColor value);

            return value;
        }

        /// <summary>
        /// Resolves a color in up to three dictionary steps before falling back to BLACK_87. For
        /// example, "installment.OVERDUE" has its own WARNING entry and returns it at once.
        /// "installment.DONE" has no entry, so the code tries "Default.DONE" and gets SUCCESS.
        /// "bill_UNKNOWN" contains no dot, so the Default step is skipped, "bill_UNKNOWN.COLOR" is
        /// missing, and BLACK_87 is returned.
        /// </summary>
        public static string GetColorHex(string resourceName)
        {
            // Null both when the key is absent and when the entry stores only an icon, so both
            // cases go through the same fallbacks.
            string color = GetValue(resourceName)?.Color;
            if (ObjectUtils.IsNull(color))
            {
                // Only the first two segments are ever used. For "payment.action.REFUND" the
                // Default candidate is "Default.action", which has no entry, so the lookup moves
                // on to "payment.COLOR" and returns BLACK_54.
                string[] splittedResourceName = resourceName.Split('.');
                // A key without a dot yields a single segment, so there is no Default candidate.
                // As a result, underscore-joined keys such as "transfer_DONE" never reach the
                // Default group.
                string defaultResourceName = splittedResourceName.Length > 1 ? "Default." + splittedResourceName[1] : null;
                // The Default group takes priority over the group's own ".COLOR" entry. For
                // example, "garmeroCard.DONE" gets SUCCESS from "Default.DONE" even if a
                // "garmeroCard.COLOR" entry is added.
                if (defaultResourceName != null && ExistsValue(defaultResourceName))
                {
                    // The Default entry's Color is returned as stored, so a Default entry without
                    // a color would yield null here instead of BLACK_87. Every Default entry in
                    // the table sets a color.
                    return GetValue(defaultResourceName).Color;
                }
                // Group-wide fallback. For example, "customerDocument.INVOICE" carries only an
                // icon, finds no "Default.INVOICE", and resolves here to the BLACK_54 of
                // "customerDocument.COLOR". Groups without a ".COLOR" entry, such as
                // "garmeroCard", fall through to the final default.
                defaultResourceName = splittedResourceName[0] + ".COLOR";
                if (ExistsValue(defaultResourceName))
                {
                    // As with the Default step, the Color is returned unchanged, so a ".COLOR"
                    // entry must set a color or this method returns null.
                    return GetValue(defaultResourceName).Color;
                }
            }
            // Reached when the exact entry already had a color, or when both fallbacks missed. For
            // example, "garmeroCard.UNKNOWN" finds neither "Default.UNKNOWN" nor
            // "garmeroCard.COLOR" and ends here with BLACK_87.
            return color ?? ColorString.BLACK_87;
        }

        /// <summary>
        /// Icon fallback has only one shared level, the group's ".ICON" entry, and no Default group
        /// is consulted. For example, "garmeroCard.ACTIVE" stores only a color, so
        /// "garmeroCard.ICON" supplies "drawable_circle". "payment.PENDING" returns its own
        /// "drw_icon_av_tiver". "transfer_UNKNOWN" has no dot, its candidate
        /// "transfer_UNKNOWN.ICON" is missing, and "drw_icon_home" is returned.
        /// </summary>
        public static string GetIcon(string resourceName)
        {
            string icon = GetValue(resourceName)?.Icon;
            if (ObjectUtils.IsNull(icon))
            {
                // Split yields at least one element, so index 0 exists even when the key has no
                // dot. For "payment.action.UNKNOWN" the candidate is "payment.ICON", which has no
                // entry, so the result falls to the final default.
                string defaultResourceName = resourceName.Split('.')[0] + ".ICON";
                if (ExistsValue(defaultResourceName))
                {
                    // Unlike GetColorHex, the null-conditional here and the ?? below mean a
                    // ".ICON" entry stored with a null icon still ends in "drw_icon_home" rather
                    // than null.
                    icon = GetValue(defaultResourceName)?.Icon;
                }
            }
            return icon ?? "drw_icon_home";
        }
    }

    /// <summary>
    /// Cannot be changed after construction because both setters are private. Either value may be
    /// null, and the resolvers above treat a null value as missing and look further.
    /// </summary>
    public class IconAndColor
    {
        public string Color { get; private set;}
        public string Icon { get; private set;}

        /// <summary>
        /// The arguments come icon first, then color, which is the reverse of the property order.
        /// Every table entry follows this (icon, color) order, so swapping the arguments would
        /// store a ColorString in Icon.
        /// </summary>
        public IconAndColor(string icon, string color)
        {
            Color = color;
            Icon = icon;
        }
    }

    /// <summary>
    /// Pairs an int icon with an Android Color. Nothing in DesignValues creates or reads it, so it
    /// takes no part in the string-key lookups above.
    /// </summary>
    public class DomainStatusItem
    {
        public Color Color { get; set; }
        public int Icon { get; set; }

        /// <summary>
        /// The int color is passed to ColorUtils.GetColor and the returned Color is stored. The
        /// icon int is kept exactly as given.
        /// </summary>
        public DomainStatusItem(int icon, int color)
        {
            Color = ColorUtils.GetColor(color);
            Icon = icon;
        }

        /// <summary>
        /// Overload for a color that is already a Color, which is stored without conversion. The
        /// compiler picks between this and the (int, int) overload by the static type of the second
        /// argument.
        /// </summary>
        public DomainStatusItem(int icon, Color color)
        {
            Color = color;
            Icon = icon;
        }

        /// <summary>
        /// Static factory that only forwards to the matching constructor, so conversion through
        /// ColorUtils happens only when the color is passed as an int.
        /// </summary>
        public static DomainStatusItem Create(int icon, int color)
        {
            return new DomainStatusItem(icon, color);
        }

        public static DomainStatusItem Create(int icon, Color color)
        {
            return new DomainStatusItem(icon, color);
        }

    }
}
