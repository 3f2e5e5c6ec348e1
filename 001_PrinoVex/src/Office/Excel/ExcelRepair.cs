using PrinoVex.Office.IOffice;

namespace PrinoVex.Office.Excel
{
    /// <summary>
    /// Class Description : The reader for one Excel file
    /// </summary>
    public class ExcelRepair : IOfficeReader
    {
        /// <summary>
        /// Path of the file this reader was made for
        /// </summary>
        private readonly string m_strFilePath;

        public ExcelRepair(string p_strFilePath)
        {
            m_strFilePath = p_strFilePath;
        }
    }
}
