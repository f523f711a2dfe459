// Stand-in for Prism 4's Microsoft.Practices.Prism.Regions (not served): named region hosts and
// view registration, written from the modules' calls and the shell's needs.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Practices.Prism.Regions
{
    public interface IRegionManager
    {
        void RegisterViewWithRegion(string regionName, Func<object> getContentDelegate);
    }

    /// <summary>
    /// A ContentControl marked with the RegionName attached property hosts that region. A view
    /// registered with a region is created and shown when both the host and the registration exist.
    /// </summary>
    public class RegionManager : IRegionManager
    {
        private static readonly Dictionary<string, ContentControl> Hosts = new Dictionary<string, ContentControl>();
        private static readonly Dictionary<string, Func<object>> Views = new Dictionary<string, Func<object>>();

        public static readonly DependencyProperty RegionNameProperty =
            DependencyProperty.RegisterAttached("RegionName", typeof(string), typeof(RegionManager),
                                                new PropertyMetadata(null, OnRegionNameChanged));

        public static string GetRegionName(DependencyObject host)
        {
            return (string)host.GetValue(RegionNameProperty);
        }

        public static void SetRegionName(DependencyObject host, string regionName)
        {
            host.SetValue(RegionNameProperty, regionName);
        }

        private static void OnRegionNameChanged(DependencyObject host, DependencyPropertyChangedEventArgs e)
        {
            var name = (string)e.NewValue;
            Hosts[name] = (ContentControl)host;
            Func<object> view;
            if (Views.TryGetValue(name, out view))
                Hosts[name].Content = view();
        }

        public void RegisterViewWithRegion(string regionName, Func<object> getContentDelegate)
        {
            Views[regionName] = getContentDelegate;
            ContentControl host;
            if (Hosts.TryGetValue(regionName, out host))
                host.Content = getContentDelegate();
        }
    }
}
