namespace Garmero.Core.Models.CriticalAction.Authorization
{
    /// <summary>
    /// The user's answer to one critical action: the action's authorization key and the code
    /// typed for it.
    /// </summary>
    public class CriticalActionAuthorizationResponseModel
    {
        public string AuthorizationKey { get; set; }
        public string Code { get; set; }
    }
}
