/*
 * Update call that carries address keys, a nullable account balance and the extra data config; the
 * decimal? lets callers pass no balance.
 */
using System.Collections.Generic;
using Garmero.Core.Models.Pix.AddressKey;
using Garmero.Core.Models.Pix;

namespace Garmero.Droid.Views.Pix.Home.Interfaces
{
    public interface IPixHomeFragment
    {
        void OnUpdate(List<PixAddressKeyDTO> addressKeys, decimal? accountBalance, PixExtraDataConfigDTO pixExtraDataConfig);
    }
}
