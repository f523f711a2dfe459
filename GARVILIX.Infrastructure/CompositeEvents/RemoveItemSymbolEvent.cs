using Microsoft.Practices.Prism.Events;
using GARVILIX.Infrastructure.CompositeEvents.EventParameters;

namespace GARVILIX.Infrastructure.CompositeEvents
{
    /// <summary>
    /// Prism event published when a symbol is removed from a comparison.
    /// </summary>
    public class RemoveItemSymbolEvent : CompositePresentationEvent<ItemAddRemoveEventParam>
    {
    }
}
