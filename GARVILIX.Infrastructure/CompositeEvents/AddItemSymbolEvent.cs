using Microsoft.Practices.Prism.Events;
using GARVILIX.Infrastructure.CompositeEvents.EventParameters;

namespace GARVILIX.Infrastructure.CompositeEvents
{
    /// <summary>
    /// Prism event published when a symbol is added to a comparison.
    /// </summary>
    public class AddItemSymbolEvent : CompositePresentationEvent<ItemAddRemoveEventParam>
    {
    }
}
