using Microsoft.Practices.Prism.Events;
using GARVILIX.Infrastructure.CompositeEvents.EventParameters;

namespace GARVILIX.Infrastructure.CompositeEvents
{
// ReSharper disable InconsistentNaming
    public class SymbolSelectionChangedEvent : CompositePresentationEvent<ItemAddRemoveEventParam>
// ReSharper restore InconsistentNaming
    {
    }
}
