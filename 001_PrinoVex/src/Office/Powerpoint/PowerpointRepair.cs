using PrinoVex.Office.IOffice;

namespace PrinoVex.Office.Powerpoint
{
    /// <summary>
    /// Class Description : The reader for one Powerpoint file
    /// </summary>
    public class PowerpointRepair : IOfficeReader
    {
        /// <summary>
        /// Path of the file this reader was made for
        /// </summary>
        private readonly string m_strFilePath;

        public PowerpointRepair(string p_strFilePath)
        {
            m_strFilePath = p_strFilePath;
        }
    }
}
