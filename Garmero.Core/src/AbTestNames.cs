/*
 * Holds the name string of one A/B test as a constant for lookups.
 */
namespace Garmero.Core
{
    public class AbTestNames
    {
        public const string IDENTIFICATION_SELFIE = "[Android] Adiciona opcao de enviar selfie na documentacao";
    }
}
