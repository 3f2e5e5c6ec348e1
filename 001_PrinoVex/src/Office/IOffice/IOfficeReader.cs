
namespace PrinoVex.Office.IOffice
{
    /// <summary>
    /// A reader for one office file, as handed out by the office reader factory
    /// </summary>
    public interface IOfficeReader
    {
    }
}
