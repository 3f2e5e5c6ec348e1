// Stand-in for Microsoft Excel's interop assembly, which no package registry here serves: only the
// members ObjectHolder uses. Excel itself is not rebuilt; nothing implements these interfaces.
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlWindowState
    {
        xlMaximized
    }

    public enum XlEnableSelection
    {
        xlNoSelection
    }

    public interface Application
    {
        XlWindowState WindowState { get; set; }

        bool Visible { get; set; }

        int Hwnd { get; }

        Workbooks Workbooks { get; }

        void Quit();
    }

    public interface Workbooks
    {
        Workbook Open(string Filename, [Optional] object UpdateLinks, [Optional] object ReadOnly, [Optional] object Format, [Optional] object Password);
    }

    public interface Workbook
    {
        string Password { get; set; }

        Sheets Worksheets { get; }

        void Save();

        void Close(object SaveChanges, object Filename, object RouteWorkbook);
    }

    public interface Sheets : IEnumerable
    {
        int Count { get; }
    }

    public interface _Worksheet
    {
        XlEnableSelection EnableSelection { get; set; }

        void Protect(object Password);
    }
}
