/*
 * Resolves services from a Common Service Locator without throwing when a registration is missing.
 * An ActivationException becomes null, while other exceptions still propagate.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using CommonServiceLocator;
using GARVILIX.Infrastructure.Interfaces;

namespace GARVILIX.Infrastructure.Helper
{
    public static class ServiceLocatorExtension
    {
        public static object TryResolveReference(this IServiceLocator locator, Type T)
        {
        	try
	        {	        
		        return locator.GetInstance(T);
	        }
        	catch (ActivationException)
	        {        
		        return null;
	        }
        }

        public static T TryResolveReference<T>(this IServiceLocator locator) where T : class 
        {
            // The as cast also yields null if the resolved instance is not a T.
            return TryResolveReference(locator, typeof(T)) as T;
        }
    }
}
