/*
 * Four sending channels: email, SMS, postal service and phone call.
 */
namespace Garmero.Core
{
    public enum SendTypeEnum
    {
        EMAIL,
        SMS,
        POSTAL_SERVICE,
        PHONE_CALL
    }
}
