/*
 * Copies the enhanced-metafile handle of a GDI+ Metafile onto the Windows clipboard through
 * P/Invoke and reports whether the clipboard accepted it.
 */
using System;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Galmevo.CommonDesign.Controls
{
    /// <summary>
    /// Puts an enhanced metafile on the Windows clipboard (which Metafile's own copy cannot). Where
    /// the Windows clipboard functions are not there, it throws, and the callers copy a bitmap.
    /// </summary>
    internal static class ClipboardMetafileHelper
    {
        private const uint CF_ENHMETAFILE = 14;

        [DllImport("user32.dll")] private static extern bool OpenClipboard(IntPtr hWndNewOwner);
        [DllImport("user32.dll")] private static extern bool EmptyClipboard();
        [DllImport("user32.dll")] private static extern IntPtr SetClipboardData(uint uFormat, IntPtr hMem);
        [DllImport("user32.dll")] private static extern bool CloseClipboard();
        [DllImport("gdi32.dll")] private static extern IntPtr CopyEnhMetaFile(IntPtr hemfSrc, IntPtr hNULL);
        [DllImport("gdi32.dll")] private static extern bool DeleteEnhMetaFile(IntPtr hemf);

        public static bool PutEnhMetafileOnClipboard(IntPtr hWnd, Metafile metafile)
        {
            bool result = false;
            // GetHenhmetafile hands out the metafile's GDI handle; a zero handle skips all
            // clipboard work and leaves the result false.
            IntPtr hEMF = metafile.GetHenhmetafile();
            if (hEMF != IntPtr.Zero)
            {
                // The clipboard gets its own copy, so the handle taken from the metafile can be
                // deleted below whatever happens.
                IntPtr hEMF2 = CopyEnhMetaFile(hEMF, IntPtr.Zero);
                if (hEMF2 != IntPtr.Zero && OpenClipboard(hWnd))
                {
                    if (EmptyClipboard())
                        result = SetClipboardData(CF_ENHMETAFILE, hEMF2) == hEMF2;
                    CloseClipboard();
                }
                DeleteEnhMetaFile(hEMF);
            }
            // The metafile is disposed on every path that returns, so callers must not use it
            // afterwards.
            metafile.Dispose();
            return result;
        }
    }
}
