/*
 * Decides, from the commercial info before and after an edit and the number of documents already
 * sent, which warning the user sees before saving. Both public checks first run the shared gate in
 * ShouldConfirmChanges, which returns false in two cases: no documents were sent, or a physical
 * person becoming an MEI keeps the same CPF. Each check then compares its own set of fields.
 */
using System;
using Garmero.Core.Models.AccountConfiguration.Information.Commercial;

namespace Garmero.Core.Services
{
    public static class AccountUpdateService
    {
        /// <summary>
        /// Warns only when the gate passes and the person type or the company type differs. A
        /// change to name or document alone returns false here.
        /// </summary>
        public static bool ShouldWarnAboutResendAllDocuments(CommercialInfoDTO originalInfo, CommercialInfoDTO changedInfo, int numberOfDocumentsSent)
        {
            if (!ShouldConfirmChanges(originalInfo, changedInfo, numberOfDocumentsSent))
            {
                return false;
            }

            if (originalInfo.PersonType == changedInfo.PersonType &&
                originalInfo.CompanyType == changedInfo.CompanyType)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Warns when the gate passes and any of Name, Company or CpfCnpj differs. The fields are
        /// compared as raw strings, so a change only in formatting still counts as a change.
        /// </summary>
        public static bool ShouldWarnAboutSentNewDocuments(CommercialInfoDTO originalInfo, CommercialInfoDTO changedInfo, int numberOfDocumentsSent)
        {
            if (!ShouldConfirmChanges(originalInfo, changedInfo, numberOfDocumentsSent))
            {
                return false;
            }

            if (originalInfo.Name == changedInfo.Name && originalInfo.Company == changedInfo.Company && originalInfo.CpfCnpj == changedInfo.CpfCnpj)
            {
                return false;
            }

            return true;
        }

        private static bool ShouldConfirmChanges(CommercialInfoDTO originalInfo, CommercialInfoDTO changedInfo, int numberOfDocumentsSent)
        {
            if (numberOfDocumentsSent <= 0)
            {
                return false;
            }

            // Each enum test is guarded by a non-empty check on the raw string field, so an unset
            // person or company type never matches.
            var isPhysicalPerson = !String.IsNullOrEmpty(originalInfo.PersonType) && originalInfo.PersonTypeEnum == PersonTypeEnum.FISICA;
            var isNewCompanyMei = !String.IsNullOrEmpty(changedInfo.CompanyType) && changedInfo.CompanyTypeEnum == CompanyType.MEI;
            if (isPhysicalPerson && isNewCompanyMei)
            {
                if (String.IsNullOrWhiteSpace(originalInfo.CpfCnpj))
                {
                    return false;
                }

                String newCPF = null;
                // The new CPF is taken as the last 11 characters of the company name, so "Loja
                // 12345678901" yields "12345678901". A blank or shorter name leaves newCPF null,
                // the comparison below then fails, and confirmation is required.
                if (!String.IsNullOrWhiteSpace(changedInfo.Company) && changedInfo.Company.Length >= 11)
                {
                    newCPF = changedInfo.Company.Substring(changedInfo.Company.Length - 11, 11);
                }

                if (StringUtils.RemoveAllExceptNumbers(originalInfo.CpfCnpj) == (newCPF != null ? StringUtils.RemoveAllExceptNumbers(newCPF) : null))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
