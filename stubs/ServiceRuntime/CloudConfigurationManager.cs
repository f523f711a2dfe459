// Stands in for Microsoft.WindowsAzure.CloudConfigurationManager (Windows Azure configuration
// manager): the cloud service configuration is the environment here, so a setting is the
// environment variable of that name, else the appSettings entry of the program's config file.
using System;
using System.Configuration;

namespace Microsoft.WindowsAzure
{
    public static class CloudConfigurationManager
    {
        public static string GetSetting(string name)
        {
            return Environment.GetEnvironmentVariable(name) ?? ConfigurationManager.AppSettings[name];
        }
    }
}
