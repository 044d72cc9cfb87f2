/*
 * Tells whether a token app can be requested.
 */
namespace Garmero.Core.Models.CriticalAction.TokenApp
{
    public class TokenAppRequestInfoModel
    {
        public bool CanRequest { get; set; }
    }
}
