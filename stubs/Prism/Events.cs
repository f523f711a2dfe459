// Stand-in for Prism 4's Microsoft.Practices.Prism.Events (not served): a small working event
// aggregator with the members the client calls, written from those calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows;

namespace Microsoft.Practices.Prism.Events
{
    /// <summary>
    /// Prism's ThreadOption also has PublisherThread, which runs a handler on the publishing
    /// thread; this stub has only these two values.
    /// </summary>
    public enum ThreadOption
    {
        UIThread,
        BackgroundThread
    }

    public class SubscriptionToken
    {
    }

    public abstract class EventBase
    {
    }

    public interface IEventAggregator
    {
        TEvent GetEvent<TEvent>() where TEvent : EventBase, new();
    }

    /// <summary>One instance of each event type, created on first request.</summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEvent GetEvent<TEvent>() where TEvent : EventBase, new()
        {
            lock (_events)
            {
                EventBase existing;
                if (!_events.TryGetValue(typeof(TEvent), out existing))
                    _events[typeof(TEvent)] = existing = new TEvent();
                return (TEvent)existing;
            }
        }
    }

    /// <summary>
    /// Handlers run on the publisher's call for the UI thread when it is the dispatcher's thread,
    /// else through the dispatcher; background handlers on the thread pool. Without the keep-alive
    /// flag a handler's target is held weakly and its subscription ends when the target is collected.
    /// </summary>
    public class CompositePresentationEvent<TPayload> : EventBase
    {
        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            return Subscribe(action, threadOption, false, null);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption,
                                           bool keepSubscriberReferenceAlive, Predicate<TPayload> filter)
        {
            var subscription = new Subscription(action, threadOption, keepSubscriberReferenceAlive, filter);
            lock (_subscriptions)
                _subscriptions.Add(subscription);
            return subscription.Token;
        }

        public void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscriptions)
                _subscriptions.RemoveAll(s => s.Token == token);
        }

        public void Publish(TPayload payload)
        {
            var calls = new List<KeyValuePair<Subscription, Action<TPayload>>>();
            lock (_subscriptions)
            {
                foreach (var subscription in _subscriptions.ToArray())
                {
                    var action = subscription.GetAction();
                    if (action == null)
                        _subscriptions.Remove(subscription);
                    else
                        calls.Add(new KeyValuePair<Subscription, Action<TPayload>>(subscription, action));
                }
            }

            foreach (var call in calls)
            {
                if (call.Key.Filter != null && !call.Key.Filter(payload))
                    continue;
                var action = call.Value;
                if (call.Key.ThreadOption == ThreadOption.BackgroundThread)
                {
                    ThreadPool.QueueUserWorkItem(state => action(payload));
                    continue;
                }
                var dispatcher = Application.Current == null ? null : Application.Current.Dispatcher;
                // When the publisher is already on the dispatcher's thread, the handler runs at
                // once, inside Publish. Prism 4 queues UIThread handlers through the dispatcher's
                // BeginInvoke even then.
                if (dispatcher == null || dispatcher.CheckAccess())
                    action(payload);
                else
                    dispatcher.BeginInvoke(action, payload);
            }
        }

        private class Subscription
        {
            private readonly Action<TPayload> _action;
            private readonly WeakReference _target;
            private readonly MethodInfo _method;

            public readonly SubscriptionToken Token = new SubscriptionToken();
            public readonly ThreadOption ThreadOption;
            public readonly Predicate<TPayload> Filter;

            public Subscription(Action<TPayload> action, ThreadOption threadOption, bool keepAlive, Predicate<TPayload> filter)
            {
                ThreadOption = threadOption;
                Filter = filter;
                if (keepAlive || action.Target == null)
                    _action = action;
                else
                {
                    _target = new WeakReference(action.Target);
                    _method = action.Method;
                }
            }

            public Action<TPayload> GetAction()
            {
                if (_action != null)
                    return _action;
                var target = _target.Target;
                return target == null ? null : (Action<TPayload>)Delegate.CreateDelegate(typeof(Action<TPayload>), target, _method);
            }
        }
    }
}
