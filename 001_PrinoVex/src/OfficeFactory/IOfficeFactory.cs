/*
 * Abstract factory base: each subclass returns an IOfficeReader built for the given file path.
 */
namespace PrinoVex.OfficeFactory
{
    public abstract class IOfficeFactory
    {
        public abstract PrinoVex.Office.IOffice.IOfficeReader CreateInstance(string p_strFilePath);
    }
}
