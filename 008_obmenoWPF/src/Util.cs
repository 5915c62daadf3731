/*
 * Converts a System.Drawing image to a WPF ImageSource by copying it to a Bitmap, exporting a GDI
 * bitmap handle and building a BitmapSource from it.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Drawing;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Runtime.InteropServices;

namespace obmeno.WPF
{
    public static class Util
    {
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Hàm chuyển từ Drawing.Image sang ImageSource để binding với Img Control
        /// </summary>
        public static ImageSource Convert_DrawingImage_To_ImageSource(System.Drawing.Image Image)
        {
            using (Bitmap bmp = new Bitmap(Image))
            {
                IntPtr hBitmap = bmp.GetHbitmap();
                try
                {
                    ImageSource objImageSource = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                    return objImageSource;
                }
                finally
                {
                    // GetHbitmap creates a GDI object that the garbage collector does not free;
                    // the finally deletes it even if conversion throws, after the BitmapSource has
                    // copied its pixels.
                    DeleteObject(hBitmap);
                }
            }
        }
    }
}
