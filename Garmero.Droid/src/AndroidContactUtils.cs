/*
 * Reads the device's contacts through the Android contacts provider and turns each one into a
 * ContactModel with a cleaned name, digits-only phone numbers, emails and, optionally, postal
 * addresses. FetchAll walks the contacts table and, for each row, runs separate phone, email and
 * address queries filtered by that contact's id. The number of provider queries therefore grows
 * with the contact count. FetchAllAsync runs the same work on a thread-pool task. The wrapped
 * activity supplies the ContentResolver, and the provider requires the contacts read permission.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Provider;
using Garmero.Core;
using Environment = System.Environment;
using Exception = System.Exception;
using OperationCanceledException = System.OperationCanceledException;
using StringUtils = Garmero.Core.StringUtils;

namespace Garmero.Droid
{
    public class AndroidContactUtils
    {
        private readonly Activity mActivity;
        /// <summary>
        /// Resolved from the activity on each use, so the activity must stay available for as long
        /// as a fetch runs.
        /// </summary>
        private ContentResolver ContentResolver => mActivity.ContentResolver;

        public AndroidContactUtils(Activity activity)
        {
            this.mActivity = activity;
        }

        public async Task<List<ContactModel>> FetchAllAsync(bool includeAddresses = true)
        {
            // Task.Run moves the blocking cursor work off the calling thread; exceptions from
            // FetchAll surface when the task is awaited.
            return await Task.Run(() =>
            {
                return FetchAll(includeAddresses);
            });
        }

        public List<ContactModel> FetchAll(bool includeAddresses = true)
        {
            List<ContactModel> contactList = new List<ContactModel>();
            // A null projection returns every column, and the column indexes are then looked up by
            // name.
            Android.Database.ICursor cursor = ContentResolver.Query(ContactsContract.Contacts.ContentUri, null, null, null, null);
            while (cursor.MoveToNext())
            {
                // The id is kept as a string because it is passed as the selection argument of the
                // per-contact queries.
                string contactId = cursor.GetString(cursor.GetColumnIndex(ContactsContract.Contacts.InterfaceConsts.Id));
                string name = cursor.GetString(cursor.GetColumnIndex(ContactsContract.Contacts.InterfaceConsts.DisplayName));

                // Phones and emails are always queried; addresses are queried only when requested,
                // and otherwise Addresses keeps its default.
                ContactModel contactModel = new ContactModel
                {
                    FullName = StringUtils.RemoveEmojiAndSymbolFromString(name),
                    Phones = GetPhones(contactId),
                    Emails = GetEmails(contactId)
                };

                if (includeAddresses)
                {
                    contactModel.Addresses = GetAddresses(contactId);
                }

                contactList.Add(contactModel);
            }
            cursor.Close();

            return contactList;
        }

        private List<string> GetPhones(string contactId)
        {
            List<string> phones = new List<string>();
            // The "?" placeholder is bound to contactId, so only that contact's phone rows are
            // returned.
            Android.Database.ICursor cursor = ContentResolver.Query(ContactsContract.CommonDataKinds.Phone.ContentUri,
                null, ContactsContract.CommonDataKinds.Phone.InterfaceConsts.ContactId + " = ?",
                new string[] { contactId }, null);

            while (cursor.MoveToNext())
            {
                string phone = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.Phone.Number));
                // Formatting is stripped, so "+1 (555) 010-0000" becomes "15550100000".
                phones.Add(StringUtils.RemoveAllExceptNumbers(phone));
            }
            cursor.Close();

            return phones;
        }

        private List<string> GetEmails(string contactId)
        {
            List<string> emails = new List<string>();
            Android.Database.ICursor cursor = ContentResolver.Query(ContactsContract.CommonDataKinds.Email.ContentUri,
                null, ContactsContract.CommonDataKinds.Email.InterfaceConsts.ContactId + " = ?",
                new string[] { contactId }, null);

            while (cursor.MoveToNext())
            {
                string email = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.Email.Address));
                // Emails are stored exactly as read, with no cleanup.
                emails.Add(email);
            }
            cursor.Close();

            return emails;
        }

        private List<ContactAddressModel> GetAddresses(string contactId)
        {
            List<ContactAddressModel> addresses = new List<ContactAddressModel>();
            Android.Database.ICursor cursor = ContentResolver.Query(ContactsContract.CommonDataKinds.StructuredPostal.ContentUri,
                 null, ContactsContract.Data.InterfaceConsts.ContactId + " = ?", new string[] { contactId }, null);

            while (cursor.MoveToNext())
            {
                // The postal columns come from the StructuredPostal data kind, and any of them may
                // be null for a partially filled address.
                string cep = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.StructuredPostal.Postcode));
                string street = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.StructuredPostal.Street));
                string city = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.StructuredPostal.City));
                string state = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.StructuredPostal.Region));
                string neighborhood = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.StructuredPostal.Neighborhood));
                string country = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.StructuredPostal.Country));

                // Only the postcode is reduced to digits, for example "01310-100" to "01310100".
                // The constructor takes street, postcode, country, region, city and neighborhood,
                // an order that differs from the reads above.
                addresses.Add(new ContactAddressModel(street, StringUtils.RemoveAllExceptNumbers(cep), country, state, city, neighborhood));
            }
            cursor.Close();

            return addresses;
        }
    }
}
