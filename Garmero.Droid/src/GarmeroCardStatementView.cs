/*
 * Vertical layout that fetches a card's first page of statement items and fills itself with one
 * group view per day, built by GarmeroCardService.BuildGroups, or with a single message line when
 * the request fails or returns nothing. Taps on items are forwarded through
 * OpenStatementDetailAction.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Widget;
using Garmero.Core;

namespace Garmero.Droid
{
    /// <summary>
    /// Recent purchases of a card, one GarmeroCardStatementGroupView per day, newest first. A tap
    /// on an item calls OpenStatementDetailAction.
    /// </summary>
    public class GarmeroCardStatementView : LinearLayout
    {
        private const int STATEMENT_LIMIT = 50;

        public Action<GarmeroCardStatementItemModel> OpenStatementDetailAction { get; set; }

        public GarmeroCardStatementView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Orientation.Vertical;
        }

        /// <summary>
        /// Reloads the list for the card; an earlier list is dropped first.
        /// </summary>
        public void SetGarmeroCard(GarmeroCardModel garmeroCardModel)
        {
            // Children are removed before the request starts, so the old list disappears while the
            // new one loads.
            RemoveAllViews();

            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                // Only the first 50 items from offset 0 are requested; older purchases are not
                // loaded.
                var response = await ApiGarmeroCardActions.ListStatements(garmeroCardModel.Id, null, STATEMENT_LIMIT, 0);
                if (!response.GetResponse(out ObjectListModel<GarmeroCardStatementItemModel> listModel))
                {
                    AddMessage("Não foi possível carregar o extrato.");
                    return;
                }

                // A null Data list counts as empty and shows the empty message.
                var statementItems = listModel.Data ?? new List<GarmeroCardStatementItemModel>();
                if (statementItems.Count == 0)
                {
                    AddMessage("Nenhuma compra realizada.");
                    return;
                }

                GarmeroCardService.BuildGroups(statementItems).ForEach(group =>
                {
                    // The lambda reads OpenStatementDetailAction at tap time, not when the group
                    // is built, so an action set after loading still takes effect.
                    AddView(new GarmeroCardStatementGroupView(Context, item => OpenStatementDetailAction?.Invoke(item), group));
                });
            });
        }

        private void AddMessage(string message)
        {
            AddView(new TextView(Context) { Text = message });
        }
    }
}
