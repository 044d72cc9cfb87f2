/*
 * Builds the body for requesting a new card, either empty or filled from a
 * GarmeroCardRequestHolderInfo. Both constructors leave Type set to the PAYSMART_ELO name, because
 * the copying constructor runs the default one first. Address fields are flattened from the
 * holder's AddressModel, and BirthDateTime lets a DateTime be written into the BirthDate string.
 */
using Newtonsoft.Json;
using System;

namespace Garmero.Core
{
    public class GarmeroCardRequestModel
    {
        #region [ PROPERTIES ]
        public string Name { get; set; }
        public string CpfCnpj { get; set; }
        public string Email { get; set; }
        public string MobilePhone { get; set; }
        public string BirthDate { get; set; }
        public string CardName { get; set; }
		public string PostalCode { get; set; }
		public string Address { get; set; }
		public string AddressNumber { get; set; }
		public string Province { get; set; }
		public string Complement { get; set; }
        [JsonProperty("city")]
        public int CityId { get; set; }
        public string CityName { get; set; }
        public string Uf { get; set; }
        public string Type { get; set; }

        /// <summary>
        /// Write-only and ignored by JSON, so only the formatted BirthDate string is sent.
        /// </summary>
        [JsonIgnore]
        public DateTime BirthDateTime
        {
            set { BirthDate = DateFormat.GetDateStringFormattedToAPI(value); }
        }
        #endregion

        #region [ CONSTRUTORES ]
        public GarmeroCardRequestModel()
        {
            this.Type = GarmeroCardType.PAYSMART_ELO.ToString();
        }

        /// <summary>
        /// The holder's Cpf goes into CpfCnpj; a later BirthDateTime assignment overwrites the
        /// BirthDate copied here.
        /// </summary>
        public GarmeroCardRequestModel( GarmeroCardRequestHolderInfo garmeroCardRequestHolderInfo ) : this() {
            this.Name						= garmeroCardRequestHolderInfo.Name;
            this.CpfCnpj					= garmeroCardRequestHolderInfo.Cpf;
            this.Email 						= garmeroCardRequestHolderInfo.Email;
            this.MobilePhone				= garmeroCardRequestHolderInfo.MobilePhone;
            this.BirthDate					= garmeroCardRequestHolderInfo.BirthDate;

			// Without an address every address field stays null and CityId stays 0;
			// AddressModel.Number maps to AddressNumber.
			if ( garmeroCardRequestHolderInfo.Address != null ) {
                this.PostalCode					= garmeroCardRequestHolderInfo.Address.PostalCode;
                this.Address                    = garmeroCardRequestHolderInfo.Address.Address;
                this.AddressNumber				= garmeroCardRequestHolderInfo.Address.Number;
                this.Province					= garmeroCardRequestHolderInfo.Address.Province;
                this.Complement					= garmeroCardRequestHolderInfo.Address.Complement;                
                this.CityId						= garmeroCardRequestHolderInfo.Address.CityId;
                this.Uf							= garmeroCardRequestHolderInfo.Address.Uf;
                this.CityName					= garmeroCardRequestHolderInfo.Address.CityName;
            }
        }
        #endregion
    }
}
