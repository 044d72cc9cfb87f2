/*
 * Request body carrying only the Id for the authorize call.
 */
namespace Garmero.Core.Actions.UserImpersonationRequest
{
    public class UserImpersonationRequestRequestDTO
    {
        public long Id { get; set; }
    }
}
