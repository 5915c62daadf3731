// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;
using VectorDraw.Geometry;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdPrimaries;

namespace VectorDraw.Professional.vdObjects
{
    /// <summary>
    /// The stand-in's own file format for .vdml (plain XML) and .vdcl (the same XML, gzip-compressed):
    /// layers, blocks and the figures of the drawing with their layer, colour, visibility and XProperties.
    /// It is not the real product's format, which the project's code does not describe.
    /// </summary>
    internal static class vdXmlFile
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        // ---------------------------------------------------------------- writing

        internal static void Write(vdDocument doc, string fileName, bool gzip)
        {
            XmlDocument x = new XmlDocument();
            XmlElement root = x.CreateElement("vdml");
            root.SetAttribute("version", "1");
            x.AppendChild(root);
            XmlElement layers = Add(root, "layers");
            foreach (vdLayer l in doc.Layers)
            {
                XmlElement e = Add(layers, "layer");
                e.SetAttribute("name", l.Name);
                e.SetAttribute("frozen", l.Frozen ? "1" : "0");
                e.SetAttribute("lock", l.Lock ? "1" : "0");
            }
            if (doc.ActiveLayer != null) layers.SetAttribute("active", doc.ActiveLayer.Name);
            XmlElement blocks = Add(root, "blocks");
            foreach (vdBlock b in doc.Blocks)
            {
                if (b.Deleted) continue;
                XmlElement e = Add(blocks, "block");
                e.SetAttribute("name", b.Name);
                foreach (vdFigure f in b.Entities) WriteFigure(e, f);
            }
            XmlElement ents = Add(root, "entities");
            foreach (vdFigure f in doc.Model.Entities) WriteFigure(ents, f);

            using (FileStream fs = File.Create(fileName))
            using (Stream s = gzip ? (Stream)new GZipStream(fs, CompressionMode.Compress) : fs)
            using (XmlWriter w = XmlWriter.Create(s, new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) }))
                x.Save(w);
        }

        private static XmlElement Add(XmlElement parent, string name)
        {
            XmlElement e = parent.OwnerDocument.CreateElement(name);
            parent.AppendChild(e);
            return e;
        }

        private static void WriteFigure(XmlElement parent, vdFigure f)
        {
            if (f.Deleted) return;
            XmlElement e = Add(parent, f.GetType().Name);
            if (f.Layer != null) e.SetAttribute("layer", f.Layer.Name);
            if (f.PenColor != null)
            {
                e.SetAttribute("color", f.PenColor.SystemColor.ToArgb().ToString(Inv));
                if (f.PenColor.ColorIndex >= 0) e.SetAttribute("index", f.PenColor.ColorIndex.ToString(Inv));
                e.SetAttribute("alpha", f.PenColor.AlphaBlending.ToString(Inv));
            }
            if (f.visibility == vdFigure.VisibilityEnum.Invisible) e.SetAttribute("visible", "0");

            vdLine ln = f as vdLine;
            vd3DFace face = f as vd3DFace;
            vdPolyline pl = f as vdPolyline;
            vdPolyface pf = f as vdPolyface;
            vdCircle ci = f as vdCircle;
            vdArc ar = f as vdArc;
            vdInfinityLine il = f as vdInfinityLine;
            vdInsert ins = f as vdInsert;
            vdPolyhatch ph = f as vdPolyhatch;
            if (ln != null) { Pt(e, ln.StartPoint); Pt(e, ln.EndPoint); }
            else if (face != null) foreach (gPoint p in face.VertexList) Pt(e, p);
            else if (pl != null)
            {
                e.SetAttribute("closed", pl.Flag == VdConstPlineFlag.PlFlagCLOSE ? "1" : "0");
                if (pl.HatchProperties != null)
                {
                    e.SetAttribute("fill", pl.HatchProperties.FillMode.ToString());
                    e.SetAttribute("fillcolor", pl.HatchProperties.FillColor.SystemColor.ToArgb().ToString(Inv));
                }
                foreach (Vertex v in pl.VertexList) Pt(e, v);
            }
            else if (pf != null)
            {
                foreach (gPoint p in pf.VertexList) Pt(e, p);
                StringBuilder sb = new StringBuilder();
                foreach (int n in pf.FaceList) sb.Append(sb.Length > 0 ? " " : "").Append(n.ToString(Inv));
                Add(e, "faces").InnerText = sb.ToString();
            }
            else if (ci != null)
            {
                Pt(e, ci.Center);
                e.SetAttribute("r", D(ci.Radius));
                e.SetAttribute("width", D(ci.PenWidth));
                e.SetAttribute("normal", Dir(ci.ExtrusionVector));
            }
            else if (ar != null)
            {
                Pt(e, ar.Center);
                e.SetAttribute("r", D(ar.Radius));
                e.SetAttribute("start", D(ar.StartAngle));
                e.SetAttribute("end", D(ar.EndAngle));
            }
            else if (il != null) { Pt(e, il.BasePoint); e.SetAttribute("dir", Dir(il.Direction)); }
            else if (ins != null)
            {
                if (ins.Block != null) e.SetAttribute("block", ins.Block.Name);
                Pt(e, ins.InsertionPoint);
                e.SetAttribute("scale", D(ins.Xscale) + " " + D(ins.Yscale) + " " + D(ins.Zscale));
                e.SetAttribute("rot", D(ins.Rotation));
                if (!ins.Extra.IsIdentityLinear()) e.SetAttribute("m", Join(ins.Extra.GetLinear()));
            }
            else if (ph != null) foreach (vdPolyline c in ph.PolyCurves) WriteFigure(e, c);

            if (f.XProperties != null)
                foreach (vdXProperty p in f.XProperties)
                {
                    XmlElement xp = Add(e, "x");
                    xp.SetAttribute("name", p.Name ?? "");
                    object v = p.PropValue;
                    if (v == null) continue;
                    xp.SetAttribute("type", v is int ? "i" : v is double ? "d" : v is bool ? "b" : "s");
                    xp.SetAttribute("value", v is double ? D((double)v) : Convert.ToString(v, Inv));
                }
        }

        private static void Pt(XmlElement e, gPoint p)
        {
            XmlElement x = Add(e, "p");
            x.SetAttribute("x", D(p.x)); x.SetAttribute("y", D(p.y)); x.SetAttribute("z", D(p.z));
        }

        private static string D(double d) { return d.ToString("R", Inv); }
        private static string Dir(Vector v) { return D(v.x) + " " + D(v.y) + " " + D(v.z); }

        private static string Join(double[] a)
        {
            string[] s = new string[a.Length];
            for (int i = 0; i < a.Length; i++) s[i] = D(a[i]);
            return string.Join(" ", s);
        }

        // ---------------------------------------------------------------- reading

        internal static void Read(vdDocument doc, string fileName, bool gzip)
        {
            XmlDocument x = new XmlDocument();
            using (FileStream fs = File.OpenRead(fileName))
            using (Stream s = gzip ? (Stream)new GZipStream(fs, CompressionMode.Decompress) : fs)
                x.Load(s);
            XmlElement root = x.DocumentElement;
            if (root == null || root.Name != "vdml") throw new InvalidDataException("Not a drawing of this format: " + fileName);
            foreach (XmlElement e in Children(root, "layers"))
            {
                foreach (XmlElement l in Children(e, "layer"))
                {
                    vdLayer layer = doc.Layers.Add(l.GetAttribute("name"));
                    layer.Frozen = l.GetAttribute("frozen") == "1";
                    layer.Lock = l.GetAttribute("lock") == "1";
                }
                if (e.HasAttribute("active")) doc.ActiveLayer = doc.Layers.Add(e.GetAttribute("active"));
            }
            foreach (XmlElement e in Children(root, "blocks"))
                foreach (XmlElement b in Children(e, "block"))
                {
                    vdBlock block = doc.Blocks.Add(b.GetAttribute("name"));
                    foreach (XmlElement f in Children(b, null)) ReadFigure(doc, f, block.Entities);
                }
            foreach (XmlElement e in Children(root, "entities"))
                foreach (XmlElement f in Children(e, null)) ReadFigure(doc, f, doc.Model.Entities);
        }

        private static IEnumerable<XmlElement> Children(XmlElement e, string name)
        {
            foreach (XmlNode n in e.ChildNodes)
            {
                XmlElement c = n as XmlElement;
                if (c != null && (name == null || c.Name == name)) yield return c;
            }
        }

        private static vdFigure ReadFigure(vdDocument doc, XmlElement e, vdEntities target)
        {
            List<gPoint> pts = new List<gPoint>();
            foreach (XmlElement p in Children(e, "p"))
                pts.Add(new gPoint(N(p, "x"), N(p, "y"), N(p, "z")));
            gPoint p0 = pts.Count > 0 ? pts[0] : new gPoint();
            vdFigure f;
            switch (e.Name)
            {
                case "vdLine":
                    f = new vdLine { StartPoint = p0, EndPoint = pts.Count > 1 ? pts[1] : new gPoint(p0) };
                    break;
                case "vd3DFace":
                    while (pts.Count < 4) pts.Add(new gPoint(pts.Count > 0 ? pts[pts.Count - 1] : new gPoint()));
                    f = new vd3DFace(null, pts[0], pts[1], pts[2], pts[3]);
                    break;
                case "vdPolyline":
                    vdPolyline pl = new vdPolyline();
                    foreach (gPoint p in pts) pl.VertexList.Add(p);
                    pl.Flag = e.GetAttribute("closed") == "1" ? VdConstPlineFlag.PlFlagCLOSE : VdConstPlineFlag.PlFlagOPEN;
                    if (e.HasAttribute("fill"))
                    {
                        pl.HatchProperties = new vdHatchProperties();
                        pl.HatchProperties.FillMode = (VdConstFill)Enum.Parse(typeof(VdConstFill), e.GetAttribute("fill"));
                        pl.HatchProperties.FillColor.FromSystemColor(System.Drawing.Color.FromArgb(int.Parse(e.GetAttribute("fillcolor"), Inv)));
                    }
                    f = pl;
                    break;
                case "vdPolyface":
                    vdPolyface pf = new vdPolyface();
                    foreach (gPoint p in pts) pf.VertexList.Add(p);
                    foreach (XmlElement fl in Children(e, "faces"))
                        foreach (string s in fl.InnerText.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                            pf.FaceList.Add(int.Parse(s, Inv));
                    f = pf;
                    break;
                case "vdCircle":
                    f = new vdCircle { Center = p0, Radius = N(e, "r"), PenWidth = N(e, "width"), ExtrusionVector = V(e.GetAttribute("normal")) };
                    break;
                case "vdArc":
                    f = new vdArc { Center = p0, Radius = N(e, "r"), StartAngle = N(e, "start"), EndAngle = N(e, "end") };
                    break;
                case "vdInfinityLine":
                    f = new vdInfinityLine { BasePoint = p0, Direction = V(e.GetAttribute("dir")) };
                    break;
                case "vdInsert":
                    string[] sc = e.GetAttribute("scale").Split(' ');
                    vdInsert ins = new vdInsert
                    {
                        InsertionPoint = p0,
                        Xscale = double.Parse(sc[0], Inv), Yscale = double.Parse(sc[1], Inv), Zscale = double.Parse(sc[2], Inv),
                        Rotation = N(e, "rot")
                    };
                    string bname = e.GetAttribute("block");
                    ins.Block = doc.Blocks.FindName(bname) ?? doc.Blocks.Add(bname);
                    if (e.HasAttribute("m"))
                    {
                        string[] ms = e.GetAttribute("m").Split(' ');
                        double[] lin = new double[9];
                        for (int i = 0; i < 9; i++) lin[i] = double.Parse(ms[i], Inv);
                        ins.Extra.SetLinear(lin);
                    }
                    f = ins;
                    break;
                case "vdPolyhatch":
                    vdPolyhatch ph = new vdPolyhatch();
                    foreach (XmlElement c in Children(e, "vdPolyline")) ph.PolyCurves.Add((vdPolyline)ReadFigure(doc, c, null));
                    f = ph;
                    break;
                default:
                    return null;
            }
            f.SetUnRegisterDocument(doc);
            f.setDocumentDefaults();
            f.Layer = doc.Layers.Add(e.HasAttribute("layer") ? e.GetAttribute("layer") : "0");
            if (e.HasAttribute("color"))
            {
                f.PenColor = new vdColor(System.Drawing.Color.FromArgb(int.Parse(e.GetAttribute("color"), Inv)));
                if (e.HasAttribute("index")) { f.PenColor.Palette = doc.Palette; f.PenColor.ColorIndex = short.Parse(e.GetAttribute("index"), Inv); }
                if (e.HasAttribute("alpha")) f.PenColor.AlphaBlending = byte.Parse(e.GetAttribute("alpha"), Inv);
            }
            if (e.GetAttribute("visible") == "0") f.visibility = vdFigure.VisibilityEnum.Invisible;
            foreach (XmlElement xp in Children(e, "x"))
            {
                vdXProperty p = f.XProperties.Add(xp.GetAttribute("name"));
                string v = xp.GetAttribute("value");
                switch (xp.GetAttribute("type"))
                {
                    case "i": p.PropValue = int.Parse(v, Inv); break;
                    case "d": p.PropValue = double.Parse(v, Inv); break;
                    case "b": p.PropValue = bool.Parse(v); break;
                    case "s": p.PropValue = v; break;
                }
            }
            if (target != null) target.AddItem(f);
            return f;
        }

        private static double N(XmlElement e, string attr)
        {
            string s = e.GetAttribute(attr);
            return s.Length == 0 ? 0 : double.Parse(s, NumberStyles.Float, Inv);
        }

        private static Vector V(string s)
        {
            string[] a = s.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length < 3) return new Vector(0, 0, 1);
            return new Vector(double.Parse(a[0], Inv), double.Parse(a[1], Inv), double.Parse(a[2], Inv));
        }
    }
}
