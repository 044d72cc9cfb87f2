/*
 * Holds a city record and builds two display labels from it. One label uses the full state name
 * looked up through CityUtils, and the other uses the raw state code.
 */
namespace Garmero.Core
{
    public class CityModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string District { get; set; }
        public string State { get; set; }

        public string NameWithDistrictAndStateName
        {
            get
            {
                // The district is put in front only when it differs from Name, and the comparison
                // is case-sensitive. District "A" with Name "B" gives "A - B - " plus the state
                // name, while District and Name both "B" give "B - " plus the state name.
                if (District != Name)
                    return District + " - " + Name + " - " + CityUtils.GetStateNameByCode(State);
                else
                    return Name + " - " + CityUtils.GetStateNameByCode(State);
            }
        }

        public string NameWithDistrictAndStateCode
        {
            get
            {
                if (District != Name)
                    return District + " - " + Name + " - " + State;
                else
                    return Name + " - " + State;
            }
        }
    }
}
