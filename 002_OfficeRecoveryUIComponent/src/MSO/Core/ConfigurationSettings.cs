using System;
using System.Configuration;

namespace MSO.Core
{
    /// <summary>
    /// Class Description : Reads the settings of the running program's configuration file
    /// </summary>
    public static class ConfigurationSettings
    {
        /// <summary>
        /// The ProductName app setting, from which the office product (Excel, PowerPoint or Word) is
        /// picked; empty when it is not set.
        /// </summary>
        public static string GetProductName()
        {
            return ConfigurationManager.AppSettings["ProductName"] ?? String.Empty;
        }
    }
}
