/*
 * Treats the My Money tab and its four sub tabs (extract, transfer, bill and card) as one group
 * for id checks.
 */
namespace Garmero.Core
{
    public static class SideBarTabIdMethods
    {
        public static bool IsMyMoney(this SideBarTabId id)
        {
            return id == SideBarTabId.MY_MONEY
                   || id == SideBarTabId.EXTRACT
                   || id == SideBarTabId.TRANSFER
                   || id == SideBarTabId.BILL
                   || id == SideBarTabId.CARD;
        }
    }
}
