// Stand-in for Microsoft PowerPoint's interop assembly, which no package registry here serves: only
// the members ObjectHolder uses. PowerPoint itself is not rebuilt; nothing implements these
// interfaces.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpWindowState
    {
        ppWindowMaximized
    }

    public delegate void WindowBeforeClickEventHandler(Selection Sel, ref bool Cancel);

    public interface Application
    {
        PpWindowState WindowState { get; set; }

        MsoTriState Visible { get; set; }

        int HWND { get; }

        Presentations Presentations { get; }

        void Quit();

        event WindowBeforeClickEventHandler WindowBeforeDoubleClick;

        event WindowBeforeClickEventHandler WindowBeforeRightClick;
    }

    public interface Presentations
    {
        Presentation Open(string FileName);
    }

    public interface Presentation
    {
        void Close();
    }

    public interface Selection
    {
    }
}
