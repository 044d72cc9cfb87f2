/*
 * Extension methods that decide what a user may do with a customer record. The CanEdit checks lock
 * contact fields once mandatory notifications apply, unless the field is still empty, and
 * BuildAllowedActions pairs each offered action with a null error when enabled or an error giving
 * the reason it is blocked.
 */
using Garmero.Core.Extensions;
using Garmero.Core.Models.Customer.Enums;
using Garmero.Core.Models.Error;
using Garmero.Core.Services;
using System.Collections.Generic;
using System.Linq;

namespace Garmero.Core
{
    public static class CustomerService
    {
        public static bool CanEditEmail(this CustomerModel customerModel)
        {
            // Editable when no mandatory notification is set, or when the email is empty so it can
            // still be filled in; the two phone methods below apply the same rule to their own
            // fields.
            return !customerModel.HasAnyMandatoryNotification || string.IsNullOrEmpty(customerModel.Email);
        }

        public static bool CanEditMobilePhone(this CustomerModel customerModel)
        {
            return !customerModel.HasAnyMandatoryNotification || string.IsNullOrEmpty(customerModel.MobilePhone);
        }

        public static bool CanEditPhone(this CustomerModel customerModel)
        {
            return !customerModel.HasAnyMandatoryNotification || string.IsNullOrEmpty(customerModel.Phone);
        }

        /// <summary>
        /// The list keeps EDIT first, then the credit bureau report, then DELETE; a null
        /// GarmeroErrorDTO marks an enabled action, a non-null one a listed but blocked action.
        /// </summary>
        public static List<(CustomerAction, GarmeroErrorDTO)> BuildAllowedActions(this CustomerModel customerModel)
        {
            var allowedActions = new List<(CustomerAction, GarmeroErrorDTO)>();
            if (customerModel.CanEdit)
            {
                allowedActions.Add((CustomerAction.EDIT, null));
            }
            else
            {
                // When the model gives no reason a fixed message is used, so EDIT is always in the
                // list.
                allowedActions.Add((CustomerAction.EDIT, new GarmeroErrorDTO { Description = customerModel.CannotEditReason ?? "Não é possível remover este cliente." }));
            }

            // The report action appears only when the service is available and the report may be
            // displayed; a failed request validation keeps it listed, blocked by its first error.
            if (CreditBureauReportService.IsAvailable() && customerModel.CreditBureauReportCanBeDisplayedValidation.IsValid())
            {
                if (customerModel.CreditBureauReportRequestValidation.IsValid())
                {
                    allowedActions.Add((CustomerAction.REQUEST_CREDIT_BUREAU_REPORT, null));
                }
                else
                {
                    allowedActions.Add((CustomerAction.REQUEST_CREDIT_BUREAU_REPORT, customerModel.CreditBureauReportRequestValidation.First()));
                }
            }

            // DELETE is left out entirely when deletion is not allowed and no reason is given.
            if (customerModel.CanDelete)
            {
                allowedActions.Add((CustomerAction.DELETE, null));
            }
            else if (!string.IsNullOrEmpty(customerModel.CannotBeDeletedReason))
            {
                allowedActions.Add((CustomerAction.DELETE, new GarmeroErrorDTO { Description = customerModel.CannotBeDeletedReason }));
            }

            return allowedActions;
        }
    }
}
