// Stand-in for ComponentOne's C1.C1Pdf.C1PdfDocument (the component is not served). It offers only the members the
// project calls (new, DrawString x2, Save) and hands the text on to PDFsharp 6.2.4, which writes a real one-page PDF.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace C1.C1Pdf
{
    /// <summary>A4 page; positions are points from the top left corner, as in the caller.</summary>
    public class C1PdfDocument
    {
        private class TextItem
        {
            public string Text;
            public Font Font;
            public Color Color;
            public PointF Pos;
            public bool RightAligned;
        }

        private readonly List<TextItem> m_vclItems = new List<TextItem>();

        public void DrawString(string text, Font font, Brush brush, PointF pt)
        {
            DrawString(text, font, brush, pt, null);
        }

        /// <summary>
        /// Of the StringFormat only right alignment (Far) is honoured; centring and vertical
        /// alignment are ignored, whereas ComponentOne's DrawString lays the text out by the whole
        /// format.
        /// </summary>
        public void DrawString(string text, Font font, Brush brush, PointF pt, StringFormat format)
        {
            SolidBrush sb = brush as SolidBrush;
            m_vclItems.Add(new TextItem
            {
                Text = text ?? string.Empty,
                Font = font,
                Color = (sb != null) ? sb.Color : Color.Black,
                Pos = pt,
                RightAligned = format != null && format.Alignment == StringAlignment.Far
            });
        }

        public void Save(string fileName)
        {
            if (GlobalFontSettings.FontResolver == null) GlobalFontSettings.FontResolver = new SystemFontResolver();
            using (PdfDocument doc = new PdfDocument())
            {
                PdfPage page = doc.AddPage();
                page.Width = XUnit.FromMillimeter(210);
                page.Height = XUnit.FromMillimeter(297);
                using (XGraphics gfx = XGraphics.FromPdfPage(page))
                {
                    foreach (TextItem it in m_vclItems)
                    {
                        // Only bold is carried over, so italic, underline and strikeout fonts come
                        // out as regular text, whereas ComponentOne renders the font as given.
                        XFontStyleEx style = it.Font.Bold ? XFontStyleEx.Bold : XFontStyleEx.Regular;
                        XFont font = new XFont(it.Font.Name, it.Font.SizeInPoints, style);
                        XBrush brush = new XSolidBrush(XColor.FromArgb(it.Color.ToArgb()));
                        double x = it.Pos.X;
                        if (it.RightAligned) x -= gfx.MeasureString(it.Text, font).Width;
                        gfx.DrawString(it.Text, font, brush, new XPoint(x, it.Pos.Y), XStringFormats.TopLeft);
                    }
                }
                doc.Save(fileName);
            }
        }

        /// <summary>Finds a TrueType file for a family in the system font folders (Windows fonts, /usr/share/fonts).</summary>
        private class SystemFontResolver : IFontResolver
        {
            public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
            {
                string path = FindFont(familyName, isBold);
                return (path == null) ? null : new FontResolverInfo(path);
            }

            public byte[] GetFont(string faceName)
            {
                return File.ReadAllBytes(faceName);
            }

            private static string FindFont(string family, bool bold)
            {
                List<string> files = new List<string>();
                foreach (string dir in new[] { Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "/usr/share/fonts", "/usr/local/share/fonts" })
                {
                    if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir)) continue;
                    try { files.AddRange(Directory.GetFiles(dir, "*.ttf", SearchOption.AllDirectories)); } catch { }
                }
                string key = (family ?? string.Empty).Replace(" ", string.Empty).ToLowerInvariant();
                string[] wanted = bold
                    ? new[] { key + "bd", key + "-bold", "liberationsans-bold", "dejavusans-bold" }
                    : new[] { key, key + "-regular", "liberationsans-regular", "dejavusans" };
                foreach (string w in wanted)
                    foreach (string f in files)
                        if (Path.GetFileNameWithoutExtension(f).ToLowerInvariant() == w) return f;
                return files.Count > 0 ? files[0] : null;
            }
        }
    }
}
