/*
 * Formats Brazilian CPF and CNPJ numbers for display and for text entry. Mask formats a complete
 * value in one pass through a numeric format string. MaskCpf and MaskCnpj strip everything but
 * digits and insert separators by position, so they also format partial input while the user
 * types. Apply uses the validators to choose between the two positional masks and leaves text that
 * passes neither unchanged.
 */
using System.Linq;
using System.Text.RegularExpressions;

namespace Garmero.Core
{
    public class CpfCnpjMaskViewModel
    {
        
        public static string Mask(string cpfCnpj)
        {
            if (string.IsNullOrEmpty(cpfCnpj))
                return cpfCnpj;
            
            string result = "";
            
            if (string.IsNullOrEmpty(cpfCnpj))
                return cpfCnpj;

            // Removes dots, slashes, hyphens and pipe characters (the '|' inside the character
            // class is literal), leaving digits for long.Parse.
            cpfCnpj = Regex.Replace(cpfCnpj, "[.|/|-]", "");

            try
            {
                // Fewer than 14 characters are formatted as a CPF, e.g. "12345678901" becomes
                // "123.456.789-01"; 14 or more as a CNPJ, e.g. "12345678000195" becomes
                // "12.345.678/0001-95".
                if (cpfCnpj.Length < 14)
                    result = string.Format(@"{0:000\.###\.###-##}", long.Parse(cpfCnpj));
                else
                    result = string.Format(@"{0:00\.###\.###\/####-##}", long.Parse(cpfCnpj));
            }
            catch
            {
                // Any parse or format failure, such as a letter left in the text, returns the
                // stripped text instead of throwing.
                return cpfCnpj;
            }

            return result;
        }
        
        public static string MaskCpf(string cpf)
        {
            // Passes counts 0 and 1 so the early return never fires for that reason; only null or
            // empty input skips formatting.
            return MaskCpf(cpf, 0, 1);
        }
        
        public static string MaskCpf(string cpf, int beforeCount, int afterCount)
        {
            if (beforeCount > afterCount || string.IsNullOrEmpty(cpf))
                return cpf;
            
            cpf = StringUtils.RemoveAllExceptNumbers(cpf);

            var chars = cpf.ToCharArray().ToList();

            // Positions 3, 7 and 11 count the separators already inserted: "12345678901" becomes
            // "123.45678901", then "123.456.78901", then "123.456.789-01"; a partial "1234"
            // becomes "123.4".
            if (chars.Count > 3 && chars[3] != '.')
            {
                chars.Insert(3, '.');
            }

            if (chars.Count > 7 && chars[7] != '.')
            {
                chars.Insert(7, '.');
            }

            if (chars.Count > 11 && chars[11] != '-')
            {
                chars.Insert(11, '-');
            }

            return string.Join("", chars);
        }
        
        public static string MaskCnpj(string cnpj, int beforeCount, int afterCount)
        {
            if (beforeCount > afterCount || string.IsNullOrEmpty(cnpj))
                return cnpj;
            
            cnpj = StringUtils.RemoveAllExceptNumbers(cnpj);

            var chars = cnpj.ToCharArray().ToList();

            // "12345678000195" gets separators at 2, 6, 10 and 15 in turn, giving
            // "12.345.678/0001-95"; shorter input only gets the separators its length reaches.
            if (chars.Count > 2 && chars[2] != '.')
            {
                chars.Insert(2, '.');
            }

            if (chars.Count > 6 && chars[6] != '.')
            {
                chars.Insert(6, '.');
            }
            
            if (chars.Count > 10 && chars[10] != '/')
            {
                chars.Insert(10, '/');
            }

            if (chars.Count > 15 && chars[15] != '-')
            {
                chars.Insert(15, '-');
            }

            return string.Join("", chars);
        }

        public static string Apply(string text, int beforeCount, int afterCount)
        {
            // Validation runs on the raw text, so text that neither validator accepts is returned
            // without any mask.
            if (CpfValidator.Validate(text))
                return MaskCpf(text, beforeCount, afterCount);

            if (CnpjValidator.Validate(text))
                return MaskCnpj(text, beforeCount, afterCount);
            return text;
        }

    }
}
