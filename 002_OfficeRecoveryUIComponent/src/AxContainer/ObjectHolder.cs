/*
 * Hosts one Office application (Excel, PowerPoint or Word) inside this WinForms control so that a
 * file can be previewed. The application is picked by a substring match on the configured product
 * name. OpenFile sends the file to OpenWorkbook, OpenPresentation or OpenDocument. Each of these
 * first tears down any running instance through CloseProduct, then sets up a new one through
 * Initialize, which records the main window handle and owning process, and ShowInControl, which
 * reparents that window into this control and strips its frame. Progress is reported through the
 * static PreviewProgressChanged event. The close methods quit the application, release COM
 * references, kill the process if it lingers and restore the thread culture that Initialize
 * replaced.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using MSO.Core;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using Common = OfficeRecoveryUIComponent.Common;

namespace OfficeRecoveryUIComponent.AxContainer
{
    public partial class ObjectHolder : UserControl
    {
        #region -- Variable --

        /// <summary>
        /// to check if the control has been initialized.
        /// </summary>
        private bool m_boolInitialized = false;

        /// <summary>
        /// to store the window pointer of the office application.
        /// </summary>
        private IntPtr m_ptrExcelHandle = IntPtr.Zero;
        /// <summary>
        /// Handle of the hosted PowerPoint window, set by Initialize; it stays IntPtr.Zero until
        /// PowerPoint starts, and ObjectHolder_Resize skips a zero handle.
        /// </summary>
        private IntPtr m_ptrPptHandle = IntPtr.Zero;
        /// <summary>
        /// Handle of the Word document's active window, set by OpenDocument before Initialize reads
        /// it to find the Word process.
        /// </summary>
        private IntPtr m_ptrWordHandle = IntPtr.Zero;
        #endregion
        #region -- Win APIs --

        /// <summary>
        /// Win32 window functions used to reparent and restyle the Office window and to gray its
        /// Close command.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("User32", SetLastError = true)]
        public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, int uFlags);

        /// <summary>
        /// Returns the thread id and writes the id of the process owning the window; Initialize
        /// uses that process id to get the Office process, which the close methods may kill.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out int lpdwProcessId);

        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll", SetLastError = true)]
        static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);

        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr DestroyMenu(IntPtr hWnd);

        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// A second entry to the same FindWindow export, with the class typed as IntPtr so a zero
        /// pointer can be passed where the other overload takes a string.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
        static extern IntPtr FindWindowByCaption(IntPtr ZeroOnly, string lpWindowName);

        #endregion
        #region -- Const value -- 
        /// <summary>
        /// SetWindowPos flags; SWP_FRAMECHANGED and SWP_DRAWFRAME share 0x0020, and
        /// SWP_NOACTIVATE's 16 is 0x0010.
        /// </summary>
        const int SWP_FRAMECHANGED = 0x0020;
        const int SWP_DRAWFRAME = 0x0020;
        const int SWP_NOMOVE = 0x0002;
        const int SWP_NOSIZE = 0x0001;
        const int SWP_NOZORDER = 0x0004;
        const int SWP_NOACTIVATE = 16;

        const int GWL_STYLE = -16;

        /// <summary>
        /// Style bits that ShowInControl clears; WS_THICKFRAME and WS_SIZEBOX are the same bit, so
        /// clearing either clears both.
        /// </summary>
        const int WS_CAPTION = 0xC00000;
        const int WS_THICKFRAME = 0x40000;
        const int WS_SIZEBOX = 0x40000;
        const int WS_SYSMENU = 0x80000;
        const int WS_MINIMIZEBOX = 0x20000;
        const int WS_MAXIMIZEBOX = 0x10000;

        /// <summary>
        /// Combined as MF_BYCOMMAND | MF_GRAYED, these find the menu item by command id and gray
        /// it.
        /// </summary>
        const uint MF_BYCOMMAND = 0x00000000;
        const uint MF_GRAYED = 0x00000001;

        const uint SC_CLOSE = 0xF060;
        #endregion
        #region -- Events --

        /// <summary>
        /// Static, so every ObjectHolder raises it and each subscriber hears all of them; the empty
        /// delegate means it can be invoked with no subscribers and no null check.
        /// </summary>
        public static event PreviewProgress PreviewProgressChanged = delegate { };
        #endregion
        #region -- Property --

        /// <summary>
        /// Set by OpenDocument; null until a Word file is opened, and cleared again by
        /// CloseDocument or CloseWord.
        /// </summary>
        public Microsoft.Office.Interop.Word.Documents Documents { get; private set; }

        public Microsoft.Office.Interop.Word.Document Document { get; private set; }

        public Microsoft.Office.Interop.Word.Application MsWordInstance { get; private set; }

        /// <summary>
        /// Set by OpenWorkbook and Initialize; cleared by CloseExcel, with WorkBook also cleared by
        /// CloseWorkbook.
        /// </summary>
        public Microsoft.Office.Interop.Excel.Workbooks WorkBooks { get; private set; }

        public Microsoft.Office.Interop.Excel.Workbook WorkBook { get; private set; }

        public Microsoft.Office.Interop.Excel.Application MsExcelInstance { get; private set; }

        /// <summary>
        /// Set by OpenPresentation and Initialize; cleared by ClosePowerPoint, with Presentation
        /// also cleared by ClosePresentation.
        /// </summary>
        public Microsoft.Office.Interop.PowerPoint.Presentations Presentations { get; private set; }

        public Microsoft.Office.Interop.PowerPoint.Presentation Presentation { get; private set; }

        public Microsoft.Office.Interop.PowerPoint.Application MsPowerPointInstance { get; private set; }

        /// <summary>
        /// Process that owns the Office main window, found in Initialize; the close methods wait up
        /// to 100 ms for it to exit and kill it if it hasn't.
        /// </summary>
        public Process SpawnedProcess { get; private set; }

        /// <summary>
        /// Culture of the calling thread before Initialize switched it to en-US; CloseExcel,
        /// ClosePowerPoint and CloseWord put it back.
        /// </summary>
        public CultureInfo ThreadCulture { get; private set; }
        #endregion
        #region -- Enums --

        /// <summary>
        /// GetWindowLong index values; STYLE is the same -16 as GWL_STYLE, which is the value the
        /// code passes.
        /// </summary>
        private enum GWL
        {
            EXSTYLE = -20,
            HINSTANCE = -6,
            ID = -12,
            STYLE = -16,
            USERDATA = -21,
            WNDPROC = -4
        }
        #endregion
        #region -- Constructor --

        public ObjectHolder()
        {
            InitializeComponent();
            // Resize keeps the embedded window sized to the control; HandleDestroyed quits the
            // Office application when this control's window is destroyed.
            Resize += ObjectHolder_Resize;
            HandleDestroyed += ObjectHolder_HandleDestroyed;
        }
        #endregion
        #region -- Methods --

        /// <summary>
        /// A null class name is passed, so a window of any class matches and only the caption is
        /// compared.
        /// </summary>
        public static IntPtr FindWindow(string caption)
        {
            return FindWindow(null, caption);
        }

        public static IntPtr FindWindowByCaption(string caption)
        {
            // IntPtr.Zero as the class passes a null class pointer, so this matches on caption
            // alone, like FindWindow(caption) above.
            return FindWindowByCaption(IntPtr.Zero, caption);
        }

        /// <summary>
        /// Sets up the Office application for the given product name and records its window handle
        /// and process. The first matching branch wins, in the order Excel, PowerPoint, Word. The
        /// Word branch creates nothing: OpenDocument must already have set MsWordInstance and
        /// m_ptrWordHandle. A name matching no branch still switches the culture but leaves
        /// m_boolInitialized false.
        /// </summary>
        private void Initialize(string p_strProductName)
        {
            ThreadCulture = Thread.CurrentThread.CurrentCulture;
            // Sets the calling thread to en-US while Office is driven, saving the old culture in
            // ThreadCulture for the close methods; a close must run before the next Initialize, or
            // ThreadCulture will hold en-US.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            if (p_strProductName.Contains("Excel") || p_strProductName.Contains("XLSX"))
            {
                // Creates the COM object from its CLSID through Activator; the result is cast to
                // the Excel Application interface, so a different class fails here with
                // InvalidCastException.
                var l_ExcelType = Type.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046"));
                MsExcelInstance = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(l_ExcelType);
                MsExcelInstance.WindowState = Microsoft.Office.Interop.Excel.XlWindowState.xlMaximized;
                MsExcelInstance.Visible = true;
                // Hwnd is the application's main window as an int; it becomes the handle that
                // ShowInControl reparents and ObjectHolder_Resize resizes.
                m_ptrExcelHandle = new IntPtr(MsExcelInstance.Hwnd);
                int l_ProcessId = 0;
                // The owning process id of that window identifies the Excel process, so the close
                // methods can kill it if Quit doesn't end it.
                GetWindowThreadProcessId(m_ptrExcelHandle, out l_ProcessId);
                SpawnedProcess = Process.GetProcessById(l_ProcessId);

                m_boolInitialized = true;
                return;
            }

            if (p_strProductName.Contains("PowerPoint") || p_strProductName.Contains("PPTX"))
            {
                // Same sequence as the Excel branch; PowerPoint's Visible takes an MsoTriState
                // rather than a bool, and its handle property is HWND.
                var l_PowerPointType = Type.GetTypeFromCLSID(new Guid("91493441-5A91-11CF-8700-00AA0060263B"));
                MsPowerPointInstance = (Microsoft.Office.Interop.PowerPoint.Application)Activator.CreateInstance(l_PowerPointType);
                MsPowerPointInstance.WindowState = Microsoft.Office.Interop.PowerPoint.PpWindowState.ppWindowMaximized;
                MsPowerPointInstance.Visible = Microsoft.Office.Core.MsoTriState.msoTrue;
                m_ptrPptHandle = new IntPtr(MsPowerPointInstance.HWND);
                int l_ProcessId = 0;
                GetWindowThreadProcessId(m_ptrPptHandle, out l_ProcessId);
                SpawnedProcess = Process.GetProcessById(l_ProcessId);

                m_boolInitialized = true;
                return;
            }

            if (p_strProductName.Contains("Word") || p_strProductName.Contains("DOCX"))
            {
                // OpenDocument has already created Word and opened the document, so this branch
                // only maximizes and shows Word.
                MsWordInstance.WindowState = Microsoft.Office.Interop.Word.WdWindowState.wdWindowStateMaximize;
                MsWordInstance.Visible = true;
                if (Document != null)
                {
                    // Each window of the opened document gets the caption WdPreview.
                    foreach (Microsoft.Office.Interop.Word.Window l_Window in Document.Windows)
                    {
                        l_Window.Caption = "WdPreview";
                    }
                }
                int l_ProcessId = 0;
                // m_ptrWordHandle is the document's active window, so its owning process is the
                // Word process.
                GetWindowThreadProcessId(m_ptrWordHandle, out l_ProcessId);
                SpawnedProcess = Process.GetProcessById(l_ProcessId);
                m_boolInitialized = true;
            }
        }

        /// <summary>
        /// Wraps setup and optional embedding, logging and swallowing any exception from either.
        /// Callers see a failure only as properties still being null. For example, if COM creation
        /// fails under OpenWorkbook, MsExcelInstance stays null, and the next line there throws a
        /// NullReferenceException that OpenWorkbook logs.
        /// </summary>
        private void Initialize(string p_strProductName, bool p_boolShowInControl)
        {
            try
            {
                Initialize(p_strProductName);
                if (p_boolShowInControl)
                {
                    ShowInControl(p_strProductName);
                }
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Embeds the Office window for the product as a borderless child of this control, sized to
        /// it. The product branches only maximize and pick the handle; a name matching none leaves
        /// the handle zero.
        /// </summary>
        private void ShowInControl(string p_strProductName)
        {
            try
            {
                int l_intStyle = 0;
                IntPtr l_ptrMsOfficeHandle = IntPtr.Zero;
                if (p_strProductName.Contains("Excel") || p_strProductName.Contains("XLSX"))
                {
                    MsExcelInstance.WindowState = Microsoft.Office.Interop.Excel.XlWindowState.xlMaximized;
                    l_ptrMsOfficeHandle = m_ptrExcelHandle;
                }
                else if (p_strProductName.Contains("PowerPoint") || p_strProductName.Contains("PPTX"))
                {
                    MsPowerPointInstance.WindowState = Microsoft.Office.Interop.PowerPoint.PpWindowState.ppWindowMaximized;
                    l_ptrMsOfficeHandle = m_ptrPptHandle;
                }
                else if (p_strProductName.Contains("Word") || p_strProductName.Contains("DOCX"))
                {
                    MsWordInstance.WindowState = Microsoft.Office.Interop.Word.WdWindowState.wdWindowStateMaximize;
                    l_ptrMsOfficeHandle = m_ptrWordHandle;
                }
                // The window calls run synchronously on the WPF application's dispatcher, so a
                // System.Windows.Application must be running; without one, Current is null and the
                // exception is logged below.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate ()
                {
                    // Reading Handle creates this control's window if it doesn't exist yet; the
                    // Office window becomes its child, so the 0,0 position below is relative to
                    // this control.
                    SetParent(l_ptrMsOfficeHandle, Handle);
                    // Reads the current style, clears the caption, sizing frame, system menu and
                    // minimize/maximize boxes, and leaves every other bit as it was.
                    l_intStyle = GetWindowLong(l_ptrMsOfficeHandle, GWL_STYLE);
                    l_intStyle &= ~(WS_CAPTION);
                    l_intStyle &= ~(WS_SIZEBOX);
                    l_intStyle &= ~(WS_SYSMENU);
                    l_intStyle &= ~(WS_MINIMIZEBOX);
                    l_intStyle &= ~(WS_MAXIMIZEBOX);
                    l_intStyle &= ~(WS_THICKFRAME);
                    SetWindowLong(l_ptrMsOfficeHandle, GWL_STYLE, l_intStyle);
                    // Grays Close in the window's system menu, finding it by command id rather
                    // than by position.
                    EnableMenuItem(GetSystemMenu(l_ptrMsOfficeHandle, false), SC_CLOSE, MF_BYCOMMAND | MF_GRAYED);
                    // SWP_FRAMECHANGED makes Windows re-read the style bits changed above. Without
                    // it the old caption and frame can stay drawn until the next frame change.
                    SetWindowPos(l_ptrMsOfficeHandle, IntPtr.Zero, 0, 0, Width, Height, SWP_FRAMECHANGED);
                    // Types 1, Backspace and Esc into whichever window has keyboard focus;
                    // SendWait returns only after the keys are processed.
                    SendKeys.SendWait("1{BACKSPACE}{ESC}");
                }));
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Routes by the configured product name, checking Excel first, then PowerPoint, then Word;
        /// a name matching none opens nothing. Only the two preview error messages thrown by the
        /// open methods reach the caller; any other exception is logged and swallowed.
        /// </summary>
        public void OpenFile(string p_strFileName)
        {
            try
            {
                if (ConfigurationSettings.GetProductName().Contains("Excel") || ConfigurationSettings.GetProductName().Contains("XLSX"))
                {
                    OpenWorkbook(p_strFileName);
                }
                else if (ConfigurationSettings.GetProductName().Contains("PowerPoint") || ConfigurationSettings.GetProductName().Contains("PPTX"))
                {
                    OpenPresentation(p_strFileName);
                }
                else if (ConfigurationSettings.GetProductName().Contains("Word") || ConfigurationSettings.GetProductName().Contains("DOCX"))
                {
                    OpenDocument(p_strFileName);
                }
            }
            catch (Exception ex) when (ex.Message.Contains("An error was encountered while generating a preview."))
            {
                throw ex;
            }
            catch (Exception ex) when (ex.Message.Contains("File Highly Corrupt"))
            {
                throw ex;
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Starts a new Excel, opens the file, sets a workbook password, blocks selection and
        /// protects each sheet. It saves twice, so the file on disk is rewritten. If any step
        /// fails, the file is reopened plain; if that also fails, File Highly Corrupt is thrown,
        /// and both this method and OpenFile let it through.
        /// </summary>
        public void OpenWorkbook(string p_strFileName)
        {
            try
            {
                // Tears down any Excel left from a previous file; a completed CloseExcel clears
                // m_boolInitialized, so the check below starts a new instance.
                CloseProduct(ConfigurationSettings.GetProductName());

                if (!m_boolInitialized)
                {
                    Initialize(ConfigurationSettings.GetProductName(), true);
                }

                WorkBooks = MsExcelInstance.Workbooks;

                try
                {
                    // Opens read-write, passing the password as the open password;
                    // WorkBook.Password then sets it on the file, and Save writes it out.
                    WorkBook = WorkBooks.Open(p_strFileName, Type.Missing, false, Type.Missing, "<WORKBOOK_PASSWORD>");
                    WorkBook.Password = "<WORKBOOK_PASSWORD>";
                    WorkBook.Save();

                    Microsoft.Office.Interop.Excel.Sheets l_xlSheets = WorkBook.Worksheets;
                    int l_intTotalSheets = l_xlSheets.Count;
                    int l_intSheetCount = 1;
                    foreach (Microsoft.Office.Interop.Excel._Worksheet l_xlWorkSheet in l_xlSheets)
                    {
                        l_xlWorkSheet.EnableSelection = Microsoft.Office.Interop.Excel.XlEnableSelection.xlNoSelection;
                        l_xlWorkSheet.Protect("<SHEET_PASSWORD>");
                        // Integer progress over the sheets: count*200/(total*2)/2, added to 50.
                        // With 4 sheets: 200/8=25, /2=12, giving 62, then 75, 87 and 100 for the
                        // last. A workbook with no sheets skips the loop, so the division never
                        // sees a zero total.
                        int l_intProgress = ((l_intSheetCount++ * 200) / (l_intTotalSheets * 2)) / 2;
                        OnProgressUpdate(50 + l_intProgress);
                    }
                    WorkBook.Save();
                }
                catch (Exception)
                {
                    try
                    {
                        // Releases the reference from the first attempt before reopening; WorkBook
                        // still holds it when Open succeeded and a later step threw.
                        if (WorkBook != null)
                        {
                            Marshal.ReleaseComObject(WorkBook);
                        }
                        // Reopening with only the file name uses default arguments, so no
                        // password, protection or save is applied.
                        WorkBook = WorkBooks.Open(p_strFileName);
                        SendKeys.SendWait("1{BACKSPACE}{ESC}");
                    }
                    catch (Exception ex1)
                    {
                        Common.LogFile.Error(ex1.Message);
                        Common.LogFile.Error(ex1.StackTrace);
                        // Replaces the original error with a fixed message that this method and
                        // OpenFile match by text.
                        throw new Exception("File Highly Corrupt");
                    }
                }
            }
            catch (Exception ex) when (ex.Message.Contains("File Highly Corrupt"))
            {
                // Lets the corrupt-file message through to OpenFile; any other error in this
                // method is logged and swallowed.
                throw ex;
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Starts PowerPoint as OpenWorkbook starts Excel, then opens the presentation in it. A
        /// file that can't be opened is logged and turned into the preview error that OpenFile
        /// passes on.
        /// </summary>
        public void OpenPresentation(string p_strFileName)
        {
            try
            {
                CloseProduct(ConfigurationSettings.GetProductName());

                if (!m_boolInitialized)
                {
                    Initialize(ConfigurationSettings.GetProductName(), true);
                    // The handlers cancel double-click and right-click in the hosted window and
                    // are attached only right after a new instance is set up. If Initialize
                    // failed, MsPowerPointInstance is null, and the resulting exception becomes
                    // the preview error below.
                    MsPowerPointInstance.WindowBeforeDoubleClick += MsPowerPointInstance_WindowBeforeDoubleClick;
                    MsPowerPointInstance.WindowBeforeRightClick += MsPowerPointInstance_WindowBeforeRightClick;
                }

                Presentations = MsPowerPointInstance.Presentations;
                Presentation = Presentations.Open(p_strFileName);
                // PowerPoint reports a single jump to 100 once the file is open, with no per-slide
                // steps.
                OnProgressUpdate(100);
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
                throw new Exception("An error was encountered while generating a preview.");
            }
        }

        /// <summary>
        /// Initialize's Word branch takes the application, the document and its window as they
        /// are, so Word is started and the document opened here before it runs. A file that can't
        /// be opened is logged and turned into the preview error that OpenFile passes on.
        /// </summary>
        public void OpenDocument(string p_strFileName)
        {
            try
            {
                CloseProduct(ConfigurationSettings.GetProductName());

                if (!m_boolInitialized)
                {
                    var l_WordType = Type.GetTypeFromCLSID(new Guid("000209FF-0000-0000-C000-000000000046"));
                    MsWordInstance = (Microsoft.Office.Interop.Word.Application)Activator.CreateInstance(l_WordType);
                    MsWordInstance.WindowBeforeDoubleClick += MsWordInstance_WindowBeforeDoubleClick;
                    MsWordInstance.WindowBeforeRightClick += MsWordInstance_WindowBeforeRightClick;
                    // Selection changes in the hosted Word window are answered with an Esc through
                    // the object model.
                    MsWordInstance.WindowSelectionChange += MsWordInstance_WindowSelectionChange;
                    Documents = MsWordInstance.Documents;
                    Document = Documents.Open(p_strFileName);
                    // This window handle is the one ShowInControl reparents and Initialize uses to
                    // find the Word process.
                    m_ptrWordHandle = new IntPtr(Document.ActiveWindow.Hwnd);
                    Initialize(ConfigurationSettings.GetProductName(), true);
                }
                // The file is opened only when a new Word instance is created above; progress then
                // jumps straight to 100.
                OnProgressUpdate(100);
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
                throw new Exception("An error was encountered while generating a preview.");
            }
        }

        private void MsPowerPointInstance_WindowBeforeDoubleClick(Microsoft.Office.Interop.PowerPoint.Selection Sel, ref bool Cancel)
        {
            // Setting Cancel tells PowerPoint to skip its default double-click action.
            Cancel = true;
        }

        private void MsPowerPointInstance_WindowBeforeRightClick(Microsoft.Office.Interop.PowerPoint.Selection Sel, ref bool Cancel)
        {
            // Setting Cancel tells PowerPoint to skip its default right-click action.
            Cancel = true;
        }

        private void MsWordInstance_WindowBeforeDoubleClick(Microsoft.Office.Interop.Word.Selection Sel, ref bool Cancel)
        {
            // Setting Cancel tells Word to skip its default double-click action.
            Cancel = true;
        }

        private void MsWordInstance_WindowBeforeRightClick(Microsoft.Office.Interop.Word.Selection Sel, ref bool Cancel)
        {
            // Setting Cancel tells Word to skip its default right-click action.
            Cancel = true;
        }

        private void MsWordInstance_WindowSelectionChange(Microsoft.Office.Interop.Word.Selection Sel)
        {
            // EscapeKey acts like pressing Esc on the selection, and it runs on every selection
            // change.
            Sel.EscapeKey();
        }

        /// <summary>
        /// Closes only the current file and keeps the Office application running, unlike
        /// CloseProduct, which quits it; a product name matching nothing does nothing.
        /// </summary>
        public void CloseFile()
        {
            if (ConfigurationSettings.GetProductName().Contains("Excel") || ConfigurationSettings.GetProductName().Contains("XLSX"))
            {
                CloseWorkbook();
            }
            else if (ConfigurationSettings.GetProductName().Contains("PowerPoint") || ConfigurationSettings.GetProductName().Contains("PPTX"))
            {
                ClosePresentation();
            }
            else if (ConfigurationSettings.GetProductName().Contains("Word") || ConfigurationSettings.GetProductName().Contains("DOCX"))
            {
                CloseDocument();
            }
        }

        /// <summary>
        /// Quits the whole application for the product. The close methods log most of their own
        /// errors, and anything thrown past them is logged here and not rethrown.
        /// </summary>
        private void CloseProduct(string p_strProductName)
        {
            try
            {
                if (p_strProductName.Contains("Excel") || p_strProductName.Contains("XLSX"))
                {
                    CloseExcel();
                }
                else if (p_strProductName.Contains("PowerPoint") || p_strProductName.Contains("PPTX"))
                {
                    ClosePowerPoint();
                }
                else if (p_strProductName.Contains("Word") || p_strProductName.Contains("DOCX"))
                {
                    CloseWord();
                }
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Closes the workbook with every argument missing, then releases and clears WorkBook even
        /// if Close threw; WorkBooks and the Excel application stay for the next file.
        /// </summary>
        private void CloseWorkbook()
        {
            try
            {
                if (WorkBook != null)
                {
                    WorkBook.Close(Type.Missing, Type.Missing, Type.Missing);
                }
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
            finally
            {
                if (WorkBook != null)
                {
                    Marshal.ReleaseComObject(WorkBook);
                }
                WorkBook = null;
            }
        }

        /// <summary>
        /// Closes the presentation, then releases and clears Presentation even if Close threw; the
        /// PowerPoint application keeps running.
        /// </summary>
        private void ClosePresentation()
        {
            try
            {
                if (Presentation != null)
                {
                    Presentation.Close();
                }
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
            finally
            {
                if (Presentation != null)
                {
                    Marshal.ReleaseComObject(Presentation);
                }
                Presentation = null;
            }
        }

        private void CloseDocument()
        {
            try
            {
                if (Document != null)
                {
                    // Goes through the _Document interface because Close on Document clashes with
                    // the Close event in the Word interop types; the ref objects set to
                    // Type.Missing leave all three arguments at Word's defaults.
                    Microsoft.Office.Interop.Word._Document l_wordDocument = Document;
                    object saveChanges = Type.Missing;
                    object originalFormat = Type.Missing;
                    object routeDocument = Type.Missing;
                    l_wordDocument.Close(ref saveChanges, ref originalFormat, ref routeDocument);
                }
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
            finally
            {
                if (Document != null)
                {
                    Marshal.ReleaseComObject(Document);
                }
                Document = null;
            }
        }

        /// <summary>
        /// Full Excel teardown in a fixed order: close the workbook, release Workbooks and
        /// Workbook, then quit and release the application. It then forces a collection, waits up
        /// to 100 ms and kills the process if it still runs. The first two stages catch and log
        /// their own errors, so later stages still run.
        /// </summary>
        internal void CloseExcel()
        {
            try
            {
                if (WorkBook != null)
                {
                    WorkBook.Close(Type.Missing, Type.Missing, Type.Missing);
                }
            }
            catch (Exception ex)
            {
                Common.LogFile.Error("AxComponent :: CloseWbk : " + ex.Message);
            }
            finally
            {
                if (WorkBooks != null)
                {
                    Marshal.ReleaseComObject(WorkBooks);
                }
                if (WorkBook != null)
                {
                    Marshal.ReleaseComObject(WorkBook);
                }
            }
            try
            {
                if (MsExcelInstance != null)
                {
                    MsExcelInstance.Quit();
                    Marshal.ReleaseComObject(MsExcelInstance);
                    // GC.Collect followed by WaitForPendingFinalizers lets any remaining COM
                    // wrappers release their references before the exit wait.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    SpawnedProcess.WaitForExit(100);
                }
            }
            catch (Exception ex)
            {
                Common.LogFile.Error("AxComponent :: CloseOffice : " + ex.Message);
            }

            WorkBook = null;
            WorkBooks = null;
            MsExcelInstance = null;

            // Kill is the fallback when Quit hasn't ended Excel within the wait; it sits outside
            // any try, so a failure here goes to CloseProduct, which logs it.
            if (SpawnedProcess != null)
            {
                if (!SpawnedProcess.HasExited)
                {
                    SpawnedProcess.Kill();
                }
            }
            // Restores the culture saved by Initialize and clears the flag, so the next open
            // starts a new instance.
            if (ThreadCulture != null)
            {
                Thread.CurrentThread.CurrentCulture = ThreadCulture;
            }
            m_boolInitialized = false;
        }

        /// <summary>
        /// Same teardown as CloseExcel, applied to PowerPoint's presentation, presentation
        /// collection and application.
        /// </summary>
        internal void ClosePowerPoint()
        {
            try
            {
                if (Presentation != null)
                {
                    Presentation.Close();
                }
            }
            catch (Exception ex)
            {
                Common.LogFile.Error("AxComponent :: ClosePowerPt : " + ex.Message);
            }
            finally
            {
                if (Presentations != null)
                {
                    Marshal.ReleaseComObject(Presentations);
                }
                if (Presentation != null)
                {
                    Marshal.ReleaseComObject(Presentation);
                }
            }
            try
            {
                if (MsPowerPointInstance != null)
                {
                    MsPowerPointInstance.Quit();
                    Marshal.ReleaseComObject(MsPowerPointInstance);
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    SpawnedProcess.WaitForExit(100);
                }
            }
            catch (Exception ex)
            {
                Common.LogFile.Error("AxComponent :: CloseOffice : " + ex.Message);
            }

            Presentation = null;
            Presentations = null;
            MsPowerPointInstance = null;

            if (SpawnedProcess != null)
            {
                if (!SpawnedProcess.HasExited)
                {
                    SpawnedProcess.Kill();
                }
            }
            if (ThreadCulture != null)
            {
                Thread.CurrentThread.CurrentCulture = ThreadCulture;
            }
            m_boolInitialized = false;
        }

        /// <summary>
        /// Same teardown as CloseExcel, applied to Word. Quit takes ref arguments, so it goes
        /// through the _Application interface, as CloseDocument goes through _Document.
        /// </summary>
        internal void CloseWord()
        {
            try
            {
                if (Document != null)
                {
                    Microsoft.Office.Interop.Word._Document l_wordDocument = Document;
                    object saveChanges = Type.Missing;
                    object originalFormat = Type.Missing;
                    object routeDocument = Type.Missing;
                    l_wordDocument.Close(ref saveChanges, ref originalFormat, ref routeDocument);
                }
            }
            catch (Exception ex)
            {
                Common.LogFile.Error("AxComponent :: CloseDocument : " + ex.Message);
            }
            finally
            {
                if (Documents != null)
                {
                    Marshal.ReleaseComObject(Documents);
                }
                if (Document != null)
                {
                    Marshal.ReleaseComObject(Document);
                }
            }
            try
            {
                if (MsWordInstance != null)
                {
                    Microsoft.Office.Interop.Word._Application l_wordApplication = MsWordInstance;
                    object originalFormat = Type.Missing;
                    object routeDocument = Type.Missing;
                    object saveChanges = Type.Missing;
                    l_wordApplication.Quit(ref saveChanges, ref originalFormat, ref routeDocument);
                    Marshal.ReleaseComObject(MsWordInstance);
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    SpawnedProcess.WaitForExit(100);
                }
            }
            catch (Exception ex)
            {
                Common.LogFile.Error("AxComponent :: CloseOffice_Word : " + ex.Message);
            }

            Document = null;
            Documents = null;
            MsWordInstance = null;

            if (SpawnedProcess != null)
            {
                if (!SpawnedProcess.HasExited)
                {
                    SpawnedProcess.Kill();
                }
            }
            if (ThreadCulture != null)
            {
                Thread.CurrentThread.CurrentCulture = ThreadCulture;
            }
            m_boolInitialized = false;
        }

        /// <summary>
        /// Runs the full teardown of the current product when this control's window is destroyed,
        /// so the Office application is quit along with its host window.
        /// </summary>
        private void ObjectHolder_HandleDestroyed(object sender, EventArgs e)
        {
            CloseProduct(ConfigurationSettings.GetProductName());
        }

        /// <summary>
        /// Keeps the embedded Excel or PowerPoint window at 0,0 with the control's size; Word's
        /// window isn't resized here. A zero handle means that product hasn't started, so nothing
        /// moves. Errors are rethrown to whoever raised Resize.
        /// </summary>
        private void ObjectHolder_Resize(object sender, EventArgs e)
        {
            try
            {
                if (ConfigurationSettings.GetProductName().Contains("Excel") || ConfigurationSettings.GetProductName().Contains("XLSX"))
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate ()
                    {
                        if (m_ptrExcelHandle != IntPtr.Zero)
                        {
                            // IntPtr.Zero as insert-after means HWND_TOP, which applies because
                            // SWP_NOZORDER isn't passed; SWP_NOACTIVATE keeps the window from
                            // being activated on each resize.
                            SetWindowPos(m_ptrExcelHandle, IntPtr.Zero, 0, 0, Width, Height, SWP_NOACTIVATE);
                        }
                    }));
                }
                else if (ConfigurationSettings.GetProductName().Contains("PowerPoint") || ConfigurationSettings.GetProductName().Contains("PPTX"))
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate ()
                    {
                        if (m_ptrPptHandle != IntPtr.Zero)
                        {
                            SetWindowPos(m_ptrPptHandle, IntPtr.Zero, 0, 0, Width, Height, SWP_NOACTIVATE);
                        }
                    }));
                }

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Raises the static progress event; OpenWorkbook sends values from 50 to 100, and the
        /// other openers send only 100.
        /// </summary>
        private void OnProgressUpdate(int p_percentage)
        {
            PreviewProgressChanged(p_percentage);
        }

        /// <summary>
        /// Disposes only the designer container; the Office application is closed through
        /// HandleDestroyed, not here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region -- Components --
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Creates the component container and sets scaling by font.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
        #endregion
    }
}
