/*
 * Helpers over a list of error DTOs. IsValid treats a null or empty list as valid, and
 * FirstMessage returns null in that case and the first error's Description otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using Garmero.Core.Models.Error;

namespace Garmero.Core.Extensions
{
    public static class GarmeroErrorExtensions
    {
        public static bool IsValid(this List<GarmeroErrorDTO> errors)
        {
            return errors == null || errors.IsEmpty();
        }

        public static string FirstMessage(this List<GarmeroErrorDTO> errors)
        {
            if (errors.IsValid())
                return null;
            return errors.First().Description;
        }
    }
}
