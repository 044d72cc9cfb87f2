/*
 * Describes a financial institution by Name, Cnpj, Ispb and Code.
 */
namespace Garmero.Core.Models.Pix
{
    public class PixInstitutionDTO
    {
        public string Name { get; set; }

        public string Cnpj { get; set; }

        public long Ispb { get; set; }

        public string Code { get; set; }

        /// <summary>
        /// Prefixes Name with Code and a dash only when Code has non-whitespace text, so Code 001
        /// with Name Bank gives "001 - Bank". Otherwise it returns Name alone, even when Name is
        /// null.
        /// </summary>
        public string CodeAndName
        {
            get
            {
                string codeAndName = Name;
                if (!string.IsNullOrWhiteSpace(Code))
                {
                    codeAndName = Code + " - " + codeAndName;
                }
                return codeAndName;
            }
        }
    }
}
