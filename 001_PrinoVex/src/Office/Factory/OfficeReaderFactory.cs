using PrinoVex.OfficeFactory;
using IOffice = PrinoVex.Office.IOffice;
using ConfigReader = PrinoVex.Office.ConfigurationSettings.Configuration;
using ReaderMode = PrinoVex.Office.ConfigurationSettings.ReaderModeEnum;
using System.Runtime.CompilerServices;
using PrinoVex.Office.Word;
using PrinoVex.Office.Excel;
using PrinoVex.Office.Powerpoint;


namespace PrinoVex.Office.Factory
{
    /// <summary>
    /// Class Description : Provide an interface for to create family of related or dependent objects with another class
    /// </summary>
    public class OfficeReaderFactory : IOfficeFactory
    {
        /// <summary>
        /// Return an instance of Word, Excel, Powerpoint based on the configured reader mode
        /// </summary>
        /// <returns>Office reader for Word, Excel, Powerpoint</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IOffice.IOfficeReader CreateInstance(string p_strFilePath)
        {
            // The mode is refreshed on every call before it is read, so a change to the configured
            // reader mode takes effect on the next instance without restarting.
            ConfigReader.SetReaderMode();
            switch (ConfigReader.READER_MODE)
            {
                case ReaderMode.ReaderMode.MSWord:
                    return new WordRepair(p_strFilePath);
                case ReaderMode.ReaderMode.MSExcel:
                    return new ExcelRepair(p_strFilePath);
                case ReaderMode.ReaderMode.MSPowerpoint:
                    return new PowerpointRepair(p_strFilePath);
                // The general office mode has no repairer of its own and falls back to the Word
                // repairer.
                case ReaderMode.ReaderMode.MSOffice:
                    return new WordRepair(p_strFilePath);
                // An unrecognised mode returns null, so callers must check the result before using
                // it.
                default:
                    return null;
            }
        }
    }
}
