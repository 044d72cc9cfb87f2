/*
 * Holds one contact offered for invitation: its id, name, phone, e-mail and an IsChecked flag,
 * which neither constructor sets, so it starts false.
 */
namespace Garmero.Droid
{
    public class ContactInviteItem
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string MobilePhone { get; set; }
        public string Email { get; set; }
        public bool IsChecked { get; set; }

        public ContactInviteItem(long id, string name, string mobilePhone, string email)
        {
            Id = id;
            Name = name;
            MobilePhone = mobilePhone;
            Email = email;
        }

        /// <summary>
        /// Contacts built without an id get 0 through the four-argument constructor.
        /// </summary>
        public ContactInviteItem(string name, string mobilePhone, string email) : this(0, name, mobilePhone, email)
        {            
        }

        public static ContactInviteItem Create(string name, string mobilePhone, string email)
        {
            return new ContactInviteItem(name, mobilePhone, email);
        }

    }
}
