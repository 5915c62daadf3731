// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using VectorDraw.Geometry;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdPrimaries;

namespace VectorDraw.Professional.vdObjects
{
    /// <summary>
    /// The DXF subset of the stand-in: the LAYER table; LINE, 3DFACE, POLYLINE (3D polyline and
    /// polyface mesh, with VERTEX and SEQEND), INSERT and the BLOCKS they use; extended data
    /// (XDATA) as XProperties. Other records are skipped on reading and other figures are not
    /// written. Files are written in the plain group layout every DXF reader takes (whatever DXF
    /// version name the caller gives).
    /// </summary>
    internal static class vdDxfFile
    {
        private struct G
        {
            public int C;
            public string V;
            public G(int c, string v) { C = c; V = v; }
        }

        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        private static readonly Encoding Latin1 = Encoding.GetEncoding("iso-8859-1");

        // ---------------------------------------------------------------- reading

        internal static void Read(vdDocument doc, string fileName)
        {
            List<G> g = Load(fileName);
            int i = 0;
            while (i < g.Count)
            {
                if (g[i].C == 0 && g[i].V == "SECTION" && i + 1 < g.Count)
                {
                    string name = g[i + 1].V;
                    i += 2;
                    if (name == "TABLES") ReadTables(doc, g, ref i);
                    else if (name == "BLOCKS") ReadBlocks(doc, g, ref i);
                    else if (name == "ENTITIES") ReadEntities(doc, g, ref i, doc.Model.Entities);
                    while (i < g.Count && !(g[i].C == 0 && g[i].V == "ENDSEC")) i++;
                }
                i++;
            }
        }

        private static List<G> Load(string fileName)
        {
            byte[] bytes = File.ReadAllBytes(fileName);
            string text;
            try { text = new UTF8Encoding(false, true).GetString(bytes); }
            catch (DecoderFallbackException) { text = Latin1.GetString(bytes); }
            string[] lines = text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
            List<G> g = new List<G>(lines.Length / 2);
            for (int i = 0; i + 1 < lines.Length; i += 2)
            {
                int code;
                if (!int.TryParse(lines[i].Trim(), NumberStyles.Integer, Inv, out code))
                    throw new InvalidDataException("DXF: group code expected at line " + (i + 1) + " of " + fileName);
                g.Add(new G(code, lines[i + 1].Trim()));
            }
            return g;
        }

        /// <summary>The groups of one record (from its 0 group to the next), moving i past it.</summary>
        private static List<G> Rec(List<G> g, ref int i)
        {
            List<G> r = new List<G> { g[i++] };
            while (i < g.Count && g[i].C != 0) r.Add(g[i++]);
            return r;
        }

        private static bool At(List<G> g, int i, string type) { return i < g.Count && g[i].C == 0 && g[i].V == type; }

        private static string Str(List<G> r, int code, string def)
        {
            foreach (G x in r) if (x.C == code) return x.V;
            return def;
        }

        private static double Num(List<G> r, int code, double def)
        {
            foreach (G x in r) if (x.C == code) return double.Parse(x.V, NumberStyles.Float, Inv);
            return def;
        }

        private static int Int(List<G> r, int code, int def)
        {
            foreach (G x in r) if (x.C == code) return (int)double.Parse(x.V, NumberStyles.Float, Inv);
            return def;
        }

        private static gPoint Pt(List<G> r, int code, double defZ)
        {
            return new gPoint(Num(r, code, 0), Num(r, code + 10, 0), Num(r, code + 20, defZ));
        }

        private static void ReadTables(vdDocument doc, List<G> g, ref int i)
        {
            while (i < g.Count && !At(g, i, "ENDSEC"))
            {
                if (At(g, i, "LAYER"))
                {
                    List<G> r = Rec(g, ref i);
                    string name = Str(r, 2, null);
                    if (name == null) continue;
                    vdLayer l = doc.Layers.Add(name);
                    int flags = Int(r, 70, 0);
                    l.Frozen = (flags & 1) != 0;
                    l.Lock = (flags & 4) != 0;
                }
                else i++;
            }
        }

        private static void ReadBlocks(vdDocument doc, List<G> g, ref int i)
        {
            while (i < g.Count && !At(g, i, "ENDSEC"))
            {
                if (At(g, i, "BLOCK"))
                {
                    List<G> r = Rec(g, ref i);
                    string name = Str(r, 2, "");
                    vdEntities target = name.StartsWith("*") ? new vdEntities() : doc.Blocks.Add(name).Entities;
                    ReadEntities(doc, g, ref i, target);
                    if (At(g, i, "ENDBLK")) Rec(g, ref i);
                }
                else i++;
            }
        }

        private static void ReadEntities(vdDocument doc, List<G> g, ref int i, vdEntities target)
        {
            while (i < g.Count && !At(g, i, "ENDSEC") && !At(g, i, "ENDBLK"))
            {
                if (g[i].C != 0) { i++; continue; }
                List<G> r = Rec(g, ref i);
                vdFigure fig = null;
                switch (r[0].V)
                {
                    case "LINE":
                        fig = new vdLine { StartPoint = Pt(r, 10, 0), EndPoint = Pt(r, 11, 0) };
                        break;
                    case "3DFACE":
                        fig = new vd3DFace(null, Pt(r, 10, 0), Pt(r, 11, 0), Pt(r, 12, 0), Pt(r, 13, 0));
                        break;
                    case "POLYLINE":
                        List<List<G>> verts = new List<List<G>>();
                        while (At(g, i, "VERTEX")) verts.Add(Rec(g, ref i));
                        if (At(g, i, "SEQEND")) Rec(g, ref i);
                        fig = Polyline(r, verts);
                        break;
                    case "INSERT":
                        if (Int(r, 66, 0) == 1)
                        {
                            while (At(g, i, "ATTRIB")) Rec(g, ref i);
                            if (At(g, i, "SEQEND")) Rec(g, ref i);
                        }
                        vdInsert ins = new vdInsert
                        {
                            InsertionPoint = Pt(r, 10, 0),
                            Xscale = Num(r, 41, 1), Yscale = Num(r, 42, 1), Zscale = Num(r, 43, 1),
                            Rotation = Num(r, 50, 0) * Math.PI / 180.0
                        };
                        string bname = Str(r, 2, "");
                        ins.Block = doc.Blocks.FindName(bname) ?? doc.Blocks.Add(bname);
                        fig = ins;
                        break;
                }
                // Figures marked with group 67 = 1 (paper space) are dropped in this stub, which
                // keeps only the model layout; VectorDraw keeps them in its paper-space layouts.
                if (fig == null || Int(r, 67, 0) == 1) continue;
                fig.SetUnRegisterDocument(doc);
                fig.setDocumentDefaults();
                fig.Layer = doc.Layers.Add(Str(r, 8, "0"));
                int color = Int(r, 62, 256);
                if (color > 0 && color < 256) { fig.PenColor.Palette = doc.Palette; fig.PenColor.ColorIndex = (short)color; }
                if (Int(r, 60, 0) == 1) fig.visibility = vdFigure.VisibilityEnum.Invisible;
                ReadXData(r, fig);
                target.AddItem(fig);
            }
        }

        private static vdFigure Polyline(List<G> r, List<List<G>> verts)
        {
            int flags = Int(r, 70, 0);
            if ((flags & 64) != 0)
            {
                vdPolyface pf = new vdPolyface();
                foreach (List<G> v in verts)
                {
                    int vf = Int(v, 70, 0);
                    if ((vf & 64) != 0) pf.VertexList.Add(Pt(v, 10, 0));
                    else if ((vf & 128) != 0)
                    {
                        pf.FaceList.Add(Int(v, 71, 0));
                        pf.FaceList.Add(Int(v, 72, 0));
                        pf.FaceList.Add(Int(v, 73, 0));
                        pf.FaceList.Add(Int(v, 74, 0));
                    }
                }
                return pf;
            }
            if ((flags & 16) != 0) return null; // polygon meshes are not part of the subset
            vdPolyline pl = new vdPolyline();
            double elevation = Num(r, 30, 0);
            foreach (List<G> v in verts) pl.VertexList.Add(new Vertex(Pt(v, 10, elevation)));
            pl.Flag = (flags & 1) != 0 ? VdConstPlineFlag.PlFlagCLOSE : VdConstPlineFlag.PlFlagOPEN;
            return pl;
        }

        private static void ReadXData(List<G> r, vdFigure fig)
        {
            vdXProperty cur = null;
            foreach (G x in r)
            {
                if (x.C == 1001) cur = fig.XProperties.Add(x.V);
                else if (cur == null || x.C < 1000) continue;
                else if (x.C == 1000) cur.PropValue = x.V;
                else if (x.C == 1070 || x.C == 1071) cur.PropValue = (int)double.Parse(x.V, NumberStyles.Float, Inv);
                else if (x.C >= 1040 && x.C <= 1042) cur.PropValue = double.Parse(x.V, NumberStyles.Float, Inv);
            }
        }

        // ---------------------------------------------------------------- writing

        internal static void Write(vdDocument doc, string fileName)
        {
            StringBuilder sb = new StringBuilder();
            W(sb, 0, "SECTION"); W(sb, 2, "HEADER");
            W(sb, 9, "$ACADVER"); W(sb, 1, "AC1009");
            W(sb, 0, "ENDSEC");

            W(sb, 0, "SECTION"); W(sb, 2, "TABLES");
            W(sb, 0, "TABLE"); W(sb, 2, "LTYPE"); W(sb, 70, "1");
            W(sb, 0, "LTYPE"); W(sb, 2, "CONTINUOUS"); W(sb, 70, "0"); W(sb, 3, "Solid line"); W(sb, 72, "65"); W(sb, 73, "0"); W(sb, 40, "0.0");
            W(sb, 0, "ENDTAB");
            W(sb, 0, "TABLE"); W(sb, 2, "LAYER"); W(sb, 70, doc.Layers.Count.ToString(Inv));
            foreach (vdLayer l in doc.Layers)
            {
                W(sb, 0, "LAYER"); W(sb, 2, l.Name);
                W(sb, 70, ((l.Frozen ? 1 : 0) | (l.Lock ? 4 : 0)).ToString(Inv));
                // Every layer is written with colour 7 and line type CONTINUOUS in this stub,
                // whatever the layer holds; VectorDraw writes each layer's own colour and line
                // type.
                W(sb, 62, "7"); W(sb, 6, "CONTINUOUS");
            }
            W(sb, 0, "ENDTAB");
            List<string> apps = new List<string>();
            CollectApps(doc.Model.Entities, apps);
            foreach (vdBlock b in doc.Blocks) if (!b.Deleted) CollectApps(b.Entities, apps);
            W(sb, 0, "TABLE"); W(sb, 2, "APPID"); W(sb, 70, apps.Count.ToString(Inv));
            foreach (string a in apps) { W(sb, 0, "APPID"); W(sb, 2, a); W(sb, 70, "0"); }
            W(sb, 0, "ENDTAB");
            W(sb, 0, "ENDSEC");

            W(sb, 0, "SECTION"); W(sb, 2, "BLOCKS");
            foreach (vdBlock b in doc.Blocks)
            {
                if (b.Deleted) continue;
                W(sb, 0, "BLOCK"); W(sb, 8, "0"); W(sb, 2, b.Name); W(sb, 70, "0");
                W(sb, 10, "0.0"); W(sb, 20, "0.0"); W(sb, 30, "0.0"); W(sb, 3, b.Name);
                WriteEntities(sb, b.Entities);
                W(sb, 0, "ENDBLK"); W(sb, 8, "0");
            }
            W(sb, 0, "ENDSEC");

            W(sb, 0, "SECTION"); W(sb, 2, "ENTITIES");
            WriteEntities(sb, doc.Model.Entities);
            W(sb, 0, "ENDSEC");
            W(sb, 0, "EOF");
            File.WriteAllText(fileName, sb.ToString(), Latin1);
        }

        private static void CollectApps(vdEntities ents, List<string> apps)
        {
            foreach (vdFigure f in ents)
                if (f.XProperties != null)
                    foreach (vdXProperty p in f.XProperties)
                        if (!string.IsNullOrEmpty(p.Name) && !apps.Contains(p.Name)) apps.Add(p.Name);
        }

        private static void WriteEntities(StringBuilder sb, IEnumerable<vdFigure> ents)
        {
            foreach (vdFigure f in ents)
            {
                if (f.Deleted) continue;
                vdLine ln = f as vdLine;
                vd3DFace face = f as vd3DFace;
                vdPolyline pl = f as vdPolyline;
                vdPolyface pf = f as vdPolyface;
                vdInsert ins = f as vdInsert;
                if (ln != null)
                {
                    Head(sb, "LINE", f);
                    P(sb, 10, ln.StartPoint); P(sb, 11, ln.EndPoint);
                    XData(sb, f);
                }
                else if (face != null)
                {
                    Head(sb, "3DFACE", f);
                    for (int k = 0; k < 4; k++) P(sb, 10 + k, face.VertexList[Math.Min(k, face.VertexList.Count - 1)]);
                    XData(sb, f);
                }
                else if (pl != null)
                {
                    Head(sb, "POLYLINE", f);
                    W(sb, 66, "1"); P(sb, 10, new gPoint());
                    W(sb, 70, (8 | (pl.Flag == VdConstPlineFlag.PlFlagCLOSE ? 1 : 0)).ToString(Inv));
                    XData(sb, f);
                    foreach (Vertex v in pl.VertexList)
                    {
                        W(sb, 0, "VERTEX"); W(sb, 8, Layer(f)); P(sb, 10, v); W(sb, 70, "32");
                    }
                    W(sb, 0, "SEQEND"); W(sb, 8, Layer(f));
                }
                else if (pf != null)
                {
                    Head(sb, "POLYLINE", f);
                    W(sb, 66, "1"); P(sb, 10, new gPoint()); W(sb, 70, "64");
                    W(sb, 71, pf.VertexList.Count.ToString(Inv)); W(sb, 72, (pf.FaceList.Count / 4).ToString(Inv));
                    XData(sb, f);
                    foreach (gPoint v in pf.VertexList)
                    {
                        W(sb, 0, "VERTEX"); W(sb, 8, Layer(f)); P(sb, 10, v); W(sb, 70, "192");
                    }
                    for (int k = 0; k + 3 < pf.FaceList.Count; k += 4)
                    {
                        W(sb, 0, "VERTEX"); W(sb, 8, Layer(f)); P(sb, 10, new gPoint()); W(sb, 70, "128");
                        for (int n = 0; n < 4; n++)
                            if (pf.FaceList[k + n] != 0) W(sb, 71 + n, pf.FaceList[k + n].ToString(Inv));
                    }
                    W(sb, 0, "SEQEND"); W(sb, 8, Layer(f));
                }
                else if (ins != null && ins.Block != null)
                {
                    if (!ins.Extra.IsIdentityLinear())
                    {
                        // a 3D-turned insert has no plain INSERT form: its figures are written instead
                        List<vdFigure> parts = new List<vdFigure>();
                        foreach (vdFigure x in ins.Explode()) parts.Add(x);
                        WriteEntities(sb, parts);
                        continue;
                    }
                    Head(sb, "INSERT", f);
                    W(sb, 2, ins.Block.Name); P(sb, 10, ins.InsertionPoint);
                    W(sb, 41, D(ins.Xscale)); W(sb, 42, D(ins.Yscale)); W(sb, 43, D(ins.Zscale));
                    W(sb, 50, D(ins.Rotation * 180.0 / Math.PI));
                    XData(sb, f);
                }
            }
        }

        private static void WriteEntities(StringBuilder sb, vdEntities ents)
        {
            List<vdFigure> l = new List<vdFigure>();
            foreach (vdFigure f in ents) l.Add(f);
            WriteEntities(sb, l);
        }

        private static string Layer(vdFigure f) { return f.Layer == null ? "0" : f.Layer.Name; }

        private static void Head(StringBuilder sb, string type, vdFigure f)
        {
            W(sb, 0, type); W(sb, 8, Layer(f));
            if (f.PenColor != null && f.PenColor.ColorIndex > 0 && f.PenColor.ColorIndex < 256) W(sb, 62, f.PenColor.ColorIndex.ToString(Inv));
            if (f.visibility == vdFigure.VisibilityEnum.Invisible) W(sb, 60, "1");
        }

        private static void XData(StringBuilder sb, vdFigure f)
        {
            if (f.XProperties == null) return;
            foreach (vdXProperty p in f.XProperties)
            {
                if (string.IsNullOrEmpty(p.Name)) continue;
                W(sb, 1001, p.Name);
                object v = p.PropValue;
                if (v == null) continue;
                if (v is int || v is short || v is byte || v is long) W(sb, 1071, Convert.ToInt64(v, Inv).ToString(Inv));
                else if (v is double || v is float) W(sb, 1040, D(Convert.ToDouble(v, Inv)));
                else W(sb, 1000, Convert.ToString(v, Inv));
            }
        }

        private static void P(StringBuilder sb, int code, gPoint p)
        {
            W(sb, code, D(p.x)); W(sb, code + 10, D(p.y)); W(sb, code + 20, D(p.z));
        }

        private static string D(double d)
        {
            string s = d.ToString("R", Inv);
            if (s.IndexOf('E') >= 0) s = d.ToString("0.0###################", Inv);
            return s;
        }

        private static void W(StringBuilder sb, int code, string value)
        {
            sb.Append(code.ToString(Inv).PadLeft(3)).Append("\r\n").Append(value).Append("\r\n");
        }
    }
}
