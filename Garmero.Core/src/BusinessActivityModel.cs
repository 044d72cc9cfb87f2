/*
 * Describes a business activity; TypeEnum converts the raw Type string through EnumUtils.GetEnum
 * each time it is read.
 */
namespace Garmero.Core
{
    public class BusinessActivityModel
    {
		#region [ PROPERTIES ]
        public string Id { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public bool IsOther { get; set; }

        public BusinessActivityType TypeEnum => EnumUtils.GetEnum<BusinessActivityType>( Type );
        #endregion
    }
}
