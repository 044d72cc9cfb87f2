/*
 * Loads the first page of statements for a card id and rebuilds its children every time
 * SetGarmeroCardId is awaited. GetExtractGroups splits the statements into day groups, and each
 * group becomes one child view created by GarmeroCardAcessoExtractGroup.Create.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Util;
using Android.Widget;
using Garmero.Core;

namespace Garmero.Droid
{
    /// <summary>
    /// Statement of an Acesso card: one GarmeroCardAcessoExtractGroup per day, newest first. It
    /// shows a line of text instead when there is nothing to list or the request fails.
    /// </summary>
    public class GarmeroCardAcessoExtract : LinearLayout
    {
        private const int STATEMENT_LIMIT = 50;

        public GarmeroCardAcessoExtract(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Orientation.Vertical;
        }

        public async Task SetGarmeroCardId(string garmeroCardId)
        {
            // Old rows are cleared before the request, so a failed reload shows only the error
            // line and no stale entries.
            RemoveAllViews();

            var map = new Map();
            map.Add(new ApiGlobalParameters().offSet, 0);
            // Only offset 0 with 50 items is requested; older movements beyond those 50 are not
            // loaded.
            map.Add(new ApiGlobalParameters().limit, STATEMENT_LIMIT);

            var response = await ApiGarmeroCardActions.ListAcessoStatements(garmeroCardId, map);
            if (!response.GetResponse(out ObjectListModel<GarmeroCardAcessoExtractModel> listModel))
            {
                AddMessage("Não foi possível carregar o extrato.");
                return;
            }

            // A null Data list is treated as empty, so the empty message is shown instead of
            // throwing.
            var extractModels = listModel.Data ?? new List<GarmeroCardAcessoExtractModel>();
            if (extractModels.Count == 0)
            {
                AddMessage("Nenhuma movimentação no período.");
                return;
            }

            var groups = GarmeroCardAcessoExtractModel.GetExtractGroups(extractModels);
            for (int index = 0; index < groups.Count; index++)
            {
                // Only the final group gets true: with three groups, indexes 0 and 1 pass false
                // and index 2 passes true.
                AddView(GarmeroCardAcessoExtractGroup.Create(Context, groups[index], index == groups.Count - 1));
            }
        }

        private void AddMessage(string message)
        {
            AddView(new TextView(Context) { Text = message });
        }
    }
}
