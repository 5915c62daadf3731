// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using System;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace VectorDraw.Professional.vdFigures
{
    /// <summary>
    /// A placed block: block coordinates are scaled, turned about Z by Rotation (radians), moved to
    /// InsertionPoint, then turned by any 3D transforms applied since (Transformby, CmdRotate3d).
    /// </summary>
    public class vdInsert : vdFigure
    {
        private Matrix m_Extra = new Matrix(); // linear part of later 3D transforms

        public vdBlock Block { get; set; }
        public gPoint InsertionPoint { get; set; } = new gPoint();
        public double Xscale { get; set; } = 1;
        public double Yscale { get; set; } = 1;
        public double Zscale { get; set; } = 1;
        public double Rotation { get; set; }

        /// <summary>The linear part of the 3D transforms applied since placing.</summary>
        internal Matrix Extra { get { return m_Extra; } set { m_Extra = value; } }

        /// <summary>Block coordinates to world.</summary>
        internal Matrix BlockToWorld()
        {
            double c = Math.Cos(Rotation), s = Math.Sin(Rotation);
            Matrix m = new Matrix();
            m.SetLinear(new[] { c * Xscale, -s * Yscale, 0, s * Xscale, c * Yscale, 0, 0, 0, Zscale });
            m.PreMultiply(m_Extra);
            m.Offset = InsertionPoint;
            return m;
        }

        /// <summary>Copies of the block's figures placed in world coordinates, as a new list.</summary>
        public vdEntities Explode()
        {
            vdEntities ents = new vdEntities();
            if (Block == null) return ents;
            Matrix m = BlockToWorld();
            foreach (vdFigure f in Block.Entities)
            {
                if (f.Deleted) continue;
                vdFigure c = f.Clone(Document);
                c.Transformby(m);
                if (c.Layer == null || c.Layer.Name == "0") c.Layer = Layer;
                ents.AddItem(c);
            }
            return ents;
        }

        public override void Transformby(Matrix m)
        {
            InsertionPoint = Tr(m, InsertionPoint);
            Matrix lin = m.Copy();
            lin.Offset = new gPoint();
            m_Extra.PreMultiply(lin);
        }

        protected override void CopyGeometry(vdDocument doc)
        {
            InsertionPoint = Cp(InsertionPoint);
            m_Extra = m_Extra.Copy();
            if (doc != null && Block != null && doc != Block.Entities.Document)
            {
                vdBlock b = doc.Blocks.FindName(Block.Name);
                if (b == null)
                {
                    b = doc.Blocks.Add(Block.Name);
                    foreach (vdFigure f in Block.Entities) b.Entities.AddItem(f.Clone(doc));
                }
                Block = b;
            }
        }
    }
}
