/*
 * A spinner over nullable key types in which a null entry is the prompt row, labelled with
 * PromptText. GetTypeLabel is public and static, so the key list also uses it to title keys.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Widget;
using Garmero.Core.Models.Pix.AddressKey.Enums;

namespace Garmero.Droid.Views.Pix.AddressKey.Adapters
{
    /// <summary>
    /// Key type picker with a prompt row. OnItemSelected gets the picked type, or null for the
    /// prompt.
    /// </summary>
    public class PixAddressKeyTypeSpinnerAdapter : BaseGarmeroSpinnerAdapter<PixAddressKeyType?>
    {
        protected override string PromptText => "Selecione o tipo de chave";

        public PixAddressKeyTypeSpinnerAdapter(Context context, List<PixAddressKeyType?> types) : base(context, types ?? new List<PixAddressKeyType?>())
        {
        }

        protected override void Bind(TextView rowTextView, PixAddressKeyType? type, bool isDropdown)
        {
            // A null entry is the prompt row, so it shows PromptText instead of a type label.
            rowTextView.Text = type.HasValue ? GetTypeLabel(type.Value) : PromptText;
        }

        public static string GetTypeLabel(PixAddressKeyType type)
        {
            switch (type)
            {
                case PixAddressKeyType.CPF: return "CPF";
                case PixAddressKeyType.CNPJ: return "CNPJ";
                case PixAddressKeyType.EMAIL: return "E-mail";
                case PixAddressKeyType.MOBILE_PHONE: return "Celular";
                case PixAddressKeyType.EVP: return "Chave aleatória";
                // Any type not listed gets an empty label.
                default: return string.Empty;
            }
        }
    }
}
