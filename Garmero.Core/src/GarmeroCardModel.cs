/*
 * Represents one card with its status, type, expiry, balance, holder, permitted actions and any
 * pending critical action. Status and Type stay raw strings and are converted to enums through
 * EnumUtils each time they are read. GetName and DueDate supply display text when fields are
 * missing.
 */
using Garmero.Core.Models.CriticalAction.Authorization;
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;

namespace Garmero.Core
{
	public class GarmeroCardModel
    {
		/// <summary>
		/// The @ prefix lets the property be named object, which is a C# keyword.
		/// </summary>
		public string @object { get; set; }
		public string Id { get; set; }
		public string Status { get; set; }
		public string Type { get; set; }
		public string Name { get; set; }
		public string ExpirationMonth { get; set; }
		public string ExpirationYear { get; set; }
		public string Number { get; set; }
		public string FourthLine { get; set; }
		public decimal Balance { get; set; }
		public bool ReissueRequested { get; set; }
		public string LastDigits { get; set; }
		public string Creator { get; set; }
		public GarmeroCardHolderModel Holder { get; set; }
        public bool CanChangePin { get; set; }
        public bool CanBlock { get; set; }
        public bool CanUnblock { get; set; }
        public bool CanDelete { get; set; }
        public bool CanActivate { get; set; }
        public bool CanEdit { get; set; }
        public bool CanRecoveryPin { get; set; }
        public CriticalActionModel CriticalAction { get; set; }
        public AuthorizationDeviceModel AuthorizationDevice { get; set; }

		public GarmeroCardStatus StatusEnum => EnumUtils.GetEnum<GarmeroCardStatus>(Status);
		public GarmeroCardType TypeEnum => EnumUtils.GetEnum<GarmeroCardType>(Type);

        public bool Synchronized { get; set; }

        public string GetName()
        {
            if (string.IsNullOrEmpty(Name))
            {
                // With no name and LastDigits "1234" this yields "Cartão final 1234"; with
                // neither, the fixed fallback below is used.
                if (LastDigits != null) return "Cartão final " + LastDigits;

                return "Cartão sem apelido";
            }
            return Name;
        }

        public string DueDate
        {
            get
            {
                if (ExpirationMonth != null && ExpirationYear != null) return ExpirationMonth + "/" + ExpirationYear;
                return "**/**";
            }
        }
    }
}
