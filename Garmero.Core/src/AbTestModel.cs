/*
 * Holds an A/B test entry read from JSON, where the "Name" field fills OriginalName, and maps its
 * name and variant text to enum values.
 */
namespace Garmero.Core
{
    public class AbTestModel
    {
        [Newtonsoft.Json.JsonProperty ("Name")]
        public string OriginalName { get; set; }
        
        public AbTestEnum AbTestEnum
        {
            get
            {
                // Only an exact, case-sensitive match yields NEW_HOME; any other name, including
                // null, yields NONE.
                if (OriginalName == "[Android] Nova tela inicial")
                    return AbTestEnum.NEW_HOME;
                
                return AbTestEnum.NONE;
            }
        }

        public string Variant { get; set; }

        public AbTestVariantEnum VariantEnum => EnumUtils.GetEnum<AbTestVariantEnum>(Variant);
    }
}
