using System;
using System.IO;

namespace OfficeRecoveryUIComponent.Common
{
    /// <summary>
    /// Class Description : Appends messages to the component's log file in the temp folder
    /// </summary>
    public static class LogFile
    {
        private static readonly string s_strLogPath = Path.Combine(Path.GetTempPath(), "OfficeRecoveryUIComponent.log");

        private static readonly object s_objLock = new object();

        /// <summary>
        /// Appends the message as an error line, with the time it was written
        /// </summary>
        public static void Error(string p_strMessage)
        {
            lock (s_objLock)
            {
                File.AppendAllText(s_strLogPath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " ERROR " + p_strMessage + Environment.NewLine);
            }
        }
    }
}
