using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Garmero.Core.Models.State;

namespace Garmero.Core
{
    public static class CityUtils
    {
        /// <summary>
        /// The 26 Brazilian states and the Federal District, by their two-letter code (UF).
        /// </summary>
        private static readonly List<StateDTO> States = new List<StateDTO>
        {
            new StateDTO { Uf = "AC", Name = "Acre" },
            new StateDTO { Uf = "AL", Name = "Alagoas" },
            new StateDTO { Uf = "AP", Name = "Amapá" },
            new StateDTO { Uf = "AM", Name = "Amazonas" },
            new StateDTO { Uf = "BA", Name = "Bahia" },
            new StateDTO { Uf = "CE", Name = "Ceará" },
            new StateDTO { Uf = "DF", Name = "Distrito Federal" },
            new StateDTO { Uf = "ES", Name = "Espírito Santo" },
            new StateDTO { Uf = "GO", Name = "Goiás" },
            new StateDTO { Uf = "MA", Name = "Maranhão" },
            new StateDTO { Uf = "MT", Name = "Mato Grosso" },
            new StateDTO { Uf = "MS", Name = "Mato Grosso do Sul" },
            new StateDTO { Uf = "MG", Name = "Minas Gerais" },
            new StateDTO { Uf = "PA", Name = "Pará" },
            new StateDTO { Uf = "PB", Name = "Paraíba" },
            new StateDTO { Uf = "PR", Name = "Paraná" },
            new StateDTO { Uf = "PE", Name = "Pernambuco" },
            new StateDTO { Uf = "PI", Name = "Piauí" },
            new StateDTO { Uf = "RJ", Name = "Rio de Janeiro" },
            new StateDTO { Uf = "RN", Name = "Rio Grande do Norte" },
            new StateDTO { Uf = "RS", Name = "Rio Grande do Sul" },
            new StateDTO { Uf = "RO", Name = "Rondônia" },
            new StateDTO { Uf = "RR", Name = "Roraima" },
            new StateDTO { Uf = "SC", Name = "Santa Catarina" },
            new StateDTO { Uf = "SP", Name = "São Paulo" },
            new StateDTO { Uf = "SE", Name = "Sergipe" },
            new StateDTO { Uf = "TO", Name = "Tocantins" }
        };

        /// <summary>
        /// The state for a code ("ba" or "BA"), or null when the code is unknown.
        /// </summary>
        public static StateDTO GetStateByUf(string uf)
        {
            if (string.IsNullOrWhiteSpace(uf))
            {
                return null;
            }

            var code = uf.Trim().ToUpperInvariant();
            return States.FirstOrDefault(state => state.Uf == code);
        }

        /// <summary>
        /// The state name for a code; an unknown code comes back as it was.
        /// </summary>
        public static string GetStateNameByCode(this string stateCode)
        {
            return GetStateByUf(stateCode)?.Name ?? stateCode;
        }

        /// <summary>
        /// The city with the given id from the server, or null when it can't be had.
        /// </summary>
        public static async Task<CityModel> GetCityModel(string cityId)
        {
            var request = await ApiCityActions.Get(cityId);

            return request.ResponseRequest ? request.ResponseGet as CityModel : null;
        }

        public static string BuildText(CityModel cityModel)
        {
            return cityModel.NameWithDistrictAndStateName;
        }
    }
}
