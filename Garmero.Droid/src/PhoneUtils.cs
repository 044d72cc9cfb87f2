/*
 * Supplies device identity to shared code through IPhoneUtils. Identifiers come from
 * DeviceIdentifierManager, and model strings come from Phone.
 */
using System;
using System.Collections.Generic;
using Garmero.Core;
using Garmero.Droid.Managers;
using Xamarin.Essentials;

namespace Garmero.Droid
{
    public class PhoneUtils : IPhoneUtils
    {

        public List<string> GetDeviceIds()
        {
            return DeviceIdentifierManager.GetIdentifiers();
        }

        public string GetDeviceModel()
        {
            return Phone.Model;
        }

        /// <summary>
        /// A model "X" with version "9" returns "X9".
        /// </summary>
        public string GetDeviceModelWithDetails()
        {
            // Model and version are joined with no separator.
            return Phone.Model + Phone.Version;
        }
    }
}
