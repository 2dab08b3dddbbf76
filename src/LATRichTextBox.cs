/*
 * Extends the rich text box so its text can be drawn or measured on a printer page through the
 * Win32 EM_FORMATRANGE message, using a fixed 210 by 297 mm page. FormatRange is called once per
 * page, and FormatRangeDone once afterwards.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace lat
{
    public class LATRichTextBox : RichTextBox
    {
        #region constants
        const int WM_USER = 0x0400;
        const int EM_FORMATRANGE = WM_USER + 57;
        #endregion

        #region P/Invokes
        [DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);
        #endregion

        #region helper functions

        /// <summary>
        /// Passes the range and the page's device context to the control and returns its reply, the
        /// index of the first character that did not fit, which can serve as charFrom for the next
        /// page.
        /// </summary>
        public int FormatRange(bool measureOnly, PrintPageEventArgs e, int charFrom, int charTo)
        {
            STRUCT_CHARRANGE cr = new STRUCT_CHARRANGE();
            cr.cpMin = charFrom;
            cr.cpMax = charTo;

            STRUCT_RECT rc = new STRUCT_RECT();
            // Margins: 20 mm top, 10 mm bottom, 15 mm left, 10 mm right.
            rc.top = MMToTwips(20);
            rc.bottom = MMToTwips(297 - 10);
            rc.left = MMToTwips(15);
            rc.right = MMToTwips(210 - 10);

            STRUCT_RECT rcPage = new STRUCT_RECT();
            rcPage.top = MMToTwips(0);
            rcPage.bottom = MMToTwips(297);
            rcPage.left = MMToTwips(0);
            rcPage.right = MMToTwips(210);

            IntPtr hdc = e.Graphics.GetHdc();

            STRUCT_FORMATRANGE fr = new STRUCT_FORMATRANGE();
            fr.chrg = cr;
            fr.hdc = hdc;
            fr.hdcTarget = hdc;
            fr.rc = rc;
            fr.rcPage = rcPage;

            // 0 measures only; 1 also draws.
            int wParam = measureOnly ? 0 : 1;

            // Allocate memory for the FORMATRANGE struct and
            // copy the contents of our struct to this memory
            IntPtr lParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(fr));
            Marshal.StructureToPtr(fr, lParam, false);

            // Send the actual Win32 message
            int res = SendMessage(Handle, EM_FORMATRANGE, wParam, lParam);

            // Free allocated memory
            Marshal.FreeCoTaskMem(lParam);
            // Released only after SendMessage returns, since the control draws through the handle
            // during the call.
            e.Graphics.ReleaseHdc(hdc);

            return res;
        }

        //Release cached information
        public void FormatRangeDone()
        {
            IntPtr lParam = new IntPtr(0);
            SendMessage(Handle, EM_FORMATRANGE, 0, lParam);
        }

        private int MMToTwips(int mm)
        {
            // 1440 twips per inch over 25.4 mm gives about 56.69 per mm; the cast truncates, so 20
            // mm becomes 1133.
            return (int)(mm * (1440 / 25.4));
        }
        #endregion

        #region Structures
        private struct STRUCT_CHARRANGE
        {
            public int cpMin;
            public int cpMax;
        }

        /// <summary>
        /// Field order must follow the Win32 FORMATRANGE layout, because StructureToPtr copies the
        /// fields in sequence.
        /// </summary>
        private struct STRUCT_FORMATRANGE
        {
            public IntPtr hdc;
            public IntPtr hdcTarget;
            public STRUCT_RECT rc;
            public STRUCT_RECT rcPage;
            public STRUCT_CHARRANGE chrg;
        }

        private struct STRUCT_RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }
        #endregion
    }
}
