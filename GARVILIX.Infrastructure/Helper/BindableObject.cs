/*
 * Base class for objects that raise PropertyChanged. Derived setters call PropertyValueChange,
 * which stores the new value, notifies listeners and then passes the old value to ObjectDispose.
 * The dispatcher of the constructing thread is kept for the debug-only thread check.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Threading;

namespace GARVILIX.Infrastructure.Helper
{
    public abstract class BindableObject : INotifyPropertyChanged
    {
        protected Dispatcher Dispatcher;

        private PropertyChangedEventHandler _propertyChangedEvent;

        protected BindableObject()
        {
            Dispatcher = Dispatcher.CurrentDispatcher;
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChangedEvent += value; }
            // Removing a null handler, or removing when no handler is attached, is ignored.
            remove { if (value != null && _propertyChangedEvent != null) _propertyChangedEvent -= value; }
        }

        protected void PropertyValueChange<TPType>(string propertyName, ref TPType currentFieldValue, TPType newPropertyValue)
        {
            // object.Equals treats two nulls as equal and compares value types by value, so
            // setting an equal value raises nothing.
            if (Equals(currentFieldValue, newPropertyValue)) return;
            var currentValueBeforeUpdate = currentFieldValue;
            currentFieldValue = newPropertyValue;
            Notify(propertyName);
            // The old value is handed on only after listeners have already seen the new one.
            ObjectDispose.DisposeOldValues(ref currentValueBeforeUpdate);
        }

        protected void Notify(string propertyName)
        {
            if (_propertyChangedEvent != null)
            {
                _propertyChangedEvent(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// These calls are dropped unless DEBUG is defined.
        /// </summary>
        [Conditional("DEBUG")]
        protected void ConfirmOnUIThread()
        {
            // The check compares against the dispatcher captured in the constructor, so it expects
            // calls from the thread that created the object.
            Debug.Assert(Dispatcher.CurrentDispatcher == Dispatcher, "Call must be made on UI thread.");
        }

        [Conditional("DEBUG")]
        private void ConfirmPropertyName(string propertyName)
        {
            if (propertyName == null) throw new ArgumentNullException("propertyName");
            Debug.Assert(GetType().GetProperty(propertyName) != null, "Property " + propertyName + " is not a valid name.");
        }
    }
}
