using System;
using System.Configuration;

namespace PrinoVex.Office.ConfigurationSettings
{
    /// <summary>
    /// Class Description : Holds the reader mode read from the running program's configuration file
    /// </summary>
    public static class Configuration
    {
        /// <summary>
        /// The reader mode read by the last call to SetReaderMode
        /// </summary>
        public static ReaderModeEnum.ReaderMode READER_MODE { get; private set; }

        /// <summary>
        /// Reads the ReaderMode setting from the configuration file afresh. A missing or unknown
        /// value leaves no mode, which matches none of the reader modes.
        /// </summary>
        public static void SetReaderMode()
        {
            KeyValueConfigurationElement l_setting = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings["ReaderMode"];
            ReaderModeEnum.ReaderMode l_mode;
            if (l_setting != null && Enum.TryParse(l_setting.Value, out l_mode) && Enum.IsDefined(typeof(ReaderModeEnum.ReaderMode), l_mode))
            {
                READER_MODE = l_mode;
            }
            else
            {
                READER_MODE = default(ReaderModeEnum.ReaderMode);
            }
        }
    }
}
