/*
 * Holds the MFA id, type string and phone; MfaType converts Type through EnumUtils on each read.
 */
namespace Garmero.Core 
{
    public class MfaInfoModel
    {
        public string Id { get; set; }
        public string Type { get; set; }
        public string MobilePhone { get; set; }
        
        public MfaType MfaType => EnumUtils.GetEnum<MfaType>(Type);
    }
}
