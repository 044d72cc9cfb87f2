/*
 * Maps each card status to a status item carrying a color for the base domain status adapter.
 * Blocked is red, unblocked is green, and pending and active share the same gray. Any other value
 * yields null. Every item is created with 0 as its first argument.
 */
using Garmero.Core;

namespace Garmero.Droid
{
    public class GarmeroCardStatusDomainStatusAdapter : BaseDomainStatusAdapter<GarmeroCardStatus>
    {
        protected override DomainStatusItem Bind(GarmeroCardStatus enumValue)
        {
            switch (enumValue)
            {
                case GarmeroCardStatus.BLOCKED:
                    return DomainStatusItem.Create(0, Resource.Color.garmeroRed);

                case GarmeroCardStatus.PENDING:
                    return DomainStatusItem.Create(0, Resource.Color.grayColorWithAlpha);

                case GarmeroCardStatus.UNBLOCKED:
                    return DomainStatusItem.Create(0, Resource.Color.greenColor);

                case GarmeroCardStatus.ACTIVE:
                    return DomainStatusItem.Create(0, Resource.Color.grayColorWithAlpha);

                default: return null;
            }
        }
    }
}
