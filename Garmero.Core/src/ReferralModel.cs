/*
 * Describes a referral invitation with contact data, campaign, status and the linked customer
 * account. AlreadyInvited becomes true once Id is non-null, so a model built from name, email and
 * phone alone counts as not yet invited. The status string is parsed into StatusEnum on each read.
 */
namespace Garmero.Core
{
    public class ReferralModel
    {
        public ReferralModel() { }

        public ReferralModel(string name, string email, string phone)
        {
            Name = name;
            Email = email;
            Phone = phone;
        }

        public string @object { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string CampaignName { get; set; }
        public string Status { get; set; }
        public CustomerModel CustomerAccount { get; set; }
        public bool AlreadyInvited => Id != null;
        public bool CanResendInvite { get; set; }

        public StatusEnum StatusEnum => EnumUtils.GetEnum<StatusEnum>(Status);
    }
}
