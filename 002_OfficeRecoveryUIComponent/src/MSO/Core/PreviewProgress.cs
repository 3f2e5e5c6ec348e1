
namespace MSO.Core
{
    /// <summary>
    /// Reports how far a preview has got, as a percentage from 0 to 100
    /// </summary>
    public delegate void PreviewProgress(int p_percentage);
}
