/*
 * Holds one account approval step, with resource-style text keys built from its enums.
 */
using System;

namespace Garmero.Droid
{
    public class AccountApproveStepModel
    {
        public Core.AccountApproveStepEnum ApproveStepEnum;
        public Core.StatusEnum Status;

        public string Description;
        public string Title;

        public AccountApproveStepModel(Core.AccountApproveStepEnum title, Core.StatusEnum status, string description)
        {
            ApproveStepEnum = title;
            Status = status;
            // Both keys come from enum names. For example, a description of "x" with a status
            // named Done gives "x_done", while Title keeps the step name's casing.
            Description = description + "_" + Status.ToString().ToLower();
            Title = "notifications_account_approve_" + title.ToString();
        }
    }
}
