/*
 * Pushes data into the list: address keys and external claims arrive together in one update call.
 */
using System.Collections.Generic;
using Garmero.Core.Models.Pix.AddressKey;
using Garmero.Core.Models.Pix.AddressKey.Claims;

namespace Garmero.Droid.Views.Pix.AddressKey.Interfaces
{
    public interface IPixAddressKeyListFragment
    {
        void OnUpdate(List<PixAddressKeyDTO> addressKeys, List<PixAddressKeyExternalClaimDTO> externalClaims);
    }
}
