/*
 * Actions a card list item can trigger, with implicit values from 0.
 */
namespace Garmero.Droid
{
    public enum GarmeroCardListItemAction
    {
        EXTRACT,
        ACTIVATE,
        UNBLOCK,
        REISSUE,
        INSERT_BALANCE        
    }
}
