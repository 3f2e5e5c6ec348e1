// Stand-in for Microsoft Word's interop assembly, which no package registry here serves: only the
// members ObjectHolder uses. Word itself is not rebuilt; nothing implements these interfaces.
using System.Collections;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// Declares Word's window, document and event interop types as bare interfaces; unlike Word,
    /// where wdWindowStateMaximize is 1, this enum gives it 0.
    /// </summary>
    public enum WdWindowState
    {
        wdWindowStateMaximize
    }

    public delegate void WindowBeforeClickEventHandler(Selection Sel, ref bool Cancel);

    public delegate void WindowSelectionChangeEventHandler(Selection Sel);

    public interface _Application
    {
        void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    public interface Application : _Application
    {
        WdWindowState WindowState { get; set; }

        bool Visible { get; set; }

        Documents Documents { get; }

        event WindowBeforeClickEventHandler WindowBeforeDoubleClick;

        event WindowBeforeClickEventHandler WindowBeforeRightClick;

        event WindowSelectionChangeEventHandler WindowSelectionChange;
    }

    public interface Documents
    {
        Document Open(object FileName);
    }

    public interface _Document
    {
        void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    public interface Document : _Document
    {
        Windows Windows { get; }

        Window ActiveWindow { get; }
    }

    public interface Windows : IEnumerable
    {
    }

    public interface Window
    {
        string Caption { get; set; }

        int Hwnd { get; }
    }

    public interface Selection
    {
        void EscapeKey();
    }
}
