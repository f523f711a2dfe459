/*
 * A Prism composite event whose payload is a bool, published and subscribed through the event
 * aggregator.
 */
using Microsoft.Practices.Prism.Events;

namespace GARVILIX.Infrastructure.CompositeEvents
{
    public class ApplicationClosingEvent : CompositePresentationEvent<bool>
    {
    }
}
