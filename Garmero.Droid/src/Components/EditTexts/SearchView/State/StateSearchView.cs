/*
 * Serves state search results from memory. Fetch maps the 27 fixed codes to StateDTOs through
 * CityUtils.GetStateByUf, filters them by the typed text and returns them all as one page.
 */
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Util;
using Garmero.Core;
using Garmero.Core.Models.State;
using Garmero.Droid.Components.Pagination.RecyclerViews;

namespace Garmero.Droid.Components.EditTexts.SearchView.State
{
    /// <summary>
    /// Search field for a Brazilian state: the typed text filters the states by name or code.
    /// </summary>
    public class StateSearchView : BaseEditTextSearchView<StateDTO>
    {
        private static readonly string[] StateCodes =
        {
            "AC", "AL", "AP", "AM", "BA", "CE", "DF", "ES", "GO", "MA", "MT", "MS", "MG", "PA",
            "PB", "PR", "PE", "PI", "RJ", "RN", "RS", "RO", "RR", "SC", "SP", "SE", "TO"
        };

        /// <summary>
        /// Builds a new adapter on every read. The base class reads it once per opening, so each
        /// open search starts with an empty list.
        /// </summary>
        protected override GarmeroRecyclerViewAdapter<StateDTO> Adapter =>
            new DefaultSearchViewAdapter<StateDTO>(state => state.FullName);

        public StateSearchView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// offset is not used. Every call returns the whole filtered list with HasMore false, so
        /// the base class never asks for a further page.
        /// </summary>
        protected override Task<ObjectListModel<StateDTO>> Fetch(int offset, string search)
        {
            var states = StateCodes.Select(CityUtils.GetStateByUf);

            // Null, empty or whitespace-only text returns all 27 states.
            if (!string.IsNullOrWhiteSpace(search))
            {
                // Both sides are lower-cased and the input is trimmed, so a typed "  SÃO " becomes
                // "são" and matches any FullName containing it in any case. Only FullName is
                // compared.
                var text = search.Trim().ToLowerInvariant();
                states = states.Where(state => state.FullName.ToLowerInvariant().Contains(text));
            }

            return Task.FromResult(new ObjectListModel<StateDTO>
            {
                Data = states.ToList(),
                HasMore = false
            });
        }
    }
}
