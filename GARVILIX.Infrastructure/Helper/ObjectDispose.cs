/*
 * Disposes a value if it implements IDisposable and does nothing otherwise. The ref argument
 * itself is not reassigned or cleared.
 */
using System;

namespace GARVILIX.Infrastructure.Helper
{
    public class ObjectDispose
    {
        public static void DisposeOldValues<TPType>(ref TPType currentFieldValue)
        {
            var currentValueAsDisposable = currentFieldValue as IDisposable;
            if (currentValueAsDisposable != null)
                currentValueAsDisposable.Dispose();
        }
    }
}
