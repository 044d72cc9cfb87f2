/*
 * Holds a customer's fiscal settings and the results of checking them for invoice issuing. Several
 * fields store enum names or codes as strings, and read-only properties turn them into enums,
 * labels or flags each time they are read. The [JsonIgnore] properties are computed and are left
 * out of JSON. CustomerFiscalInfoModel looks up its special tax regime label in the
 * MunicipalFiscalOptionsModel it holds, whose list entries are MunicipalSpecialTaxRegime values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Garmero.Core
{
    public class CustomerFiscalConfigModel
    {
        [IgnoreCompare]
        public string EstimatedTaxesType { get; set; }

        public decimal EstimatedTaxesPercentage { get; set; }

        public string DefaultExtraObservations { get; set; }

        public bool IncludeDefaultRetainedIncomeTaxDescription { get; set; }

        public bool IncludeDefaultRetainedCsrfDescription { get; set; }

        public bool IncludeDefaultRetainedInssDescription { get; set; }

        public bool ApplyInterestValue { get; set; }

        public string OnDueDateMonthInvoiceStartDate { get; set; }

        public string OnNextMonthInvoiceStartDate { get; set; }

        public CustomerInvoiceServiceModel DefaultService { get; set; }

        /// <summary>
        /// Backed by the string EstimatedTaxesType. The getter parses the stored name through
        /// EnumUtils on every read, and the setter stores the enum's name, so the two views stay in
        /// step.
        /// </summary>
        public InvoiceEstimatedTaxesTypeEnum EstimatedTaxesTypeEnum { 
            get { 
                return EnumUtils.GetEnum<InvoiceEstimatedTaxesTypeEnum>(this.EstimatedTaxesType);
            }
            set
            {
                this.EstimatedTaxesType = value.ToString();
            }
        }
    }

    public class CustomerFiscalValidationModel
    {
        public ErrorModel FiscalUseDeniedReason { get; set; }

        public List<ErrorModel> FiscalInfoInconsistencies { get; set; }

        public List<ErrorModel> CustomerInvoiceInconsistencies { get; set; }

        [JsonIgnore]
        public bool HasInconsistencies 
        {
            // True when ObjectUtils.IsNotNull reports either inconsistency list as non-null.
            // FiscalUseDeniedReason plays no part in the result.
            get
            {
                if (ObjectUtils.IsNotNull(FiscalInfoInconsistencies))
                {
                    return true;
                }

                if (ObjectUtils.IsNotNull(CustomerInvoiceInconsistencies))
                {
                    return true;
                }

                return false;
            }
        }

        [JsonIgnore]
        public string CustomerInvoiceInconsistenciesFormatted {
            // Prefixes each message with "- " and separates messages with newlines, so messages
            // "A" and "B" give "- A\n- B". An empty list gives "- " alone. A null list makes
            // Select throw ArgumentNullException.
            get {
                return "- " + String.Join("\n- ", CustomerInvoiceInconsistencies.Select(x => x.Message).ToList());
            }
        }

        [JsonIgnore]
        public CustomerFiscalInconsistenciesEnum ReasonEnum
        {
            // Maps the denial code by exact, case-sensitive string equality, and any other code
            // gives NONE. A null FiscalUseDeniedReason throws NullReferenceException on the first
            // comparison.
            get
            {
                if(FiscalUseDeniedReason.Code == "invalid_city")
                {
                    return CustomerFiscalInconsistenciesEnum.CITY_NOT_INFORMED;
                }

                if(FiscalUseDeniedReason.Code == "invalid_person_type")
                {
                    return CustomerFiscalInconsistenciesEnum.NOT_LEGAL_PERSON;
                }

                if(FiscalUseDeniedReason.Code == "city")
                {
                    return CustomerFiscalInconsistenciesEnum.CITY_NOT_SUPPORTED;
                }

                return CustomerFiscalInconsistenciesEnum.NONE;
            }
        }
    }

    public class CustomerFiscalInfoModel
    {
        public string RpsSerie { get; set; }

        public long? RpsNumber { get; set; }

        public long? LoteNumber { get; set; }

        public string Username { get; set; }

        public bool PasswordSent { get; set; }

        public bool AccessTokenSent { get; set; }

        public bool CertificateSent { get; set; }

        public string SpecialTaxRegime { get; set; }

        public string Email { get; set; }

        public string ServiceListItem { get; set; }

        public string Cnae { get; set; }

        public bool CulturalProjectsPromoter { get; set; }

        /// <summary>
        /// New instances start at true, and Newtonsoft only sets the properties present in the
        /// JSON. A payload without this field therefore leaves it true.
        /// </summary>
        public bool SimplesNacional { get; set; } = true;

        public bool IsStateInscriptionEnabled { get; set; }

        public string StateInscription { get; set; }

        public string MunicipalInscription { get; set; }

        public string CertificateName { get; set; }

        public bool CanSendCertificate { get; set; }

        /// <summary>
        /// Serialized under the JSON name "password", not the property name; CertificateFilePath
        /// below likewise uses "certificateFile".
        /// </summary>
        [JsonProperty("password")]
        public string UserPassword { get; set; }

        public string CertificatePassword { get; set; }

        public string AccessToken { get; set; }

        [JsonProperty("certificateFile")]
        public string CertificateFilePath { get; set; }

        [IgnoreCompare]
        public MunicipalFiscalOptionsModel MunicipalOptions { get; set; }

        [IgnoreCompare]
        public bool HasSentMunicipalCredentials
        {
            // A username counts only together with PasswordSent. Either AccessTokenSent or
            // CertificateSent alone is enough.
            get
            {
                if (ObjectUtils.IsNotNull(this.Username) && this.PasswordSent)
                {
                    return true;
                }

                if (this.AccessTokenSent)
                {
                    return true;
                }

                if (this.CertificateSent)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Reads the state inscription first, whatever IsStateInscriptionEnabled says, while
        /// SetInscription writes according to that flag. For example, with the flag false and
        /// StateInscription "A", SetInscription("B") stores "B" in MunicipalInscription, yet this
        /// still returns "A". It returns an empty string when both are empty.
        /// </summary>
        public string GetInscription()
        {
            if (!string.IsNullOrEmpty(this.StateInscription))
            {
                return this.StateInscription;
            }

            if (!string.IsNullOrEmpty(this.MunicipalInscription))
            {
                return this.MunicipalInscription;
            }

            return string.Empty;
        }

        public void SetInscription(string text)
        {
            if (this.IsStateInscriptionEnabled)
            {
                this.StateInscription = text;
            }
            else
            {
                this.MunicipalInscription = text;
            }
        }

        public string InscriptionTitle { 
            get {
                if (this.IsStateInscriptionEnabled)
                {
                    return "Inscrição estadual";
                }

                return "Inscrição municipal";
            } 
        }

        public string SpecialTaxRegimeText
        {
            get
            {
                // Returns null in four cases: UsesSpecialTaxRegimes is false, the list is null, no
                // entry's Value equals SpecialTaxRegime, or MunicipalOptions is null. In the last
                // case the NullReferenceException is caught.
                try
                {
                    if (this.MunicipalOptions.UsesSpecialTaxRegimes)
                    {
                        return this.MunicipalOptions.SpecialTaxRegimesList?.Find(obj => obj.Value == this.SpecialTaxRegime)?.LabelFixed;
                    }
                }
                catch (Exception)
                {
                    return null;
                }

                return null;
            }
        }
    }

    public class MunicipalFiscalOptionsModel
    {
        public bool SupportsCancellation { get; set; }

        public bool UsesSpecialTaxRegimes { get; set; }

        public bool UsesServiceListItem { get; set; }

        public List<MunicipalSpecialTaxRegime> SpecialTaxRegimesList { get; set; }
    }

    public class MunicipalSpecialTaxRegime
    {
        public string Value { get; set; }

        public string Label { get; set; }

        /// <summary>
        /// The getter shows "Nenhum" only for the exact label " - ", spaces included. The setter
        /// writes Label directly, so setting " - " reads back as "Nenhum".
        /// </summary>
        public string LabelFixed
        {
            get
            {
                if (this.Label == " - ")
                {
                    return "Nenhum";
                }

                return this.Label;
            }
            set
            {
                this.Label = value;
            }
        }
    }
}
