
namespace PrinoVex.Office.ConfigurationSettings
{
    /// <summary>
    /// Holds the reader modes that the factory chooses a reader by
    /// </summary>
    public static class ReaderModeEnum
    {
        /// <summary>
        /// The office reader to use. No mode is 0, so an unset mode matches none of them.
        /// </summary>
        public enum ReaderMode
        {
            MSWord = 1,
            MSExcel,
            MSPowerpoint,
            MSOffice
        }
    }
}
