using PrinoVex.Office.IOffice;

namespace PrinoVex.Office.Word
{
    /// <summary>
    /// Class Description : The reader for one Word file
    /// </summary>
    public class WordRepair : IOfficeReader
    {
        /// <summary>
        /// Path of the file this reader was made for
        /// </summary>
        private readonly string m_strFilePath;

        public WordRepair(string p_strFilePath)
        {
            m_strFilePath = p_strFilePath;
        }
    }
}
