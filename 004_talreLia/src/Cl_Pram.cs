/*
 * Keeps a pram's size, its transport point and direction, a status, and a placement computed from
 * live position updates, and draws the pram as a VectorDraw block insert. Initialize_VD supplies
 * the document and block name that the drawing methods use. DataChanged recomputes the placement
 * only while the status is Moving. Draw rebuilds the insert from that placement unless the status
 * is Undefinied, and inserts nothing in the Lengthwise view. Setting Status to Undefinied from
 * another status erases the drawn insert and deletes the block definition.
 */
using System;
using aldenor.GEO;
using aldenor.VDRAW;

using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;

namespace talreLia
{
    public class Cl_Pram
    {
        #region Initialize_Members

        /// <summary>
        /// Unit for every direction value here; DataChanged uses it to convert to radians.
        /// </summary>
        internal aldenor.GEO.eAldenorUnitAngle m_eUnitAngles = eAldenorUnitAngle.eAldenorUnitAngle_DEG;
        internal double m_dLength = 30.0;             // [m]
        internal double m_dWidth = 10.0;              // [m]
        internal double m_dDepth = 2.0;              // [m]
        /// <summary>
        /// Offset, in the unrotated pram frame, from the placement point to the point whose
        /// position DataChanged receives; DataChanged rotates it and subtracts it.
        /// </summary>
        internal aldenor.GEO.Point3D m_clTransportPosition = new aldenor.GEO.Point3D(10.0, 2.5, 0.0);
        /// <summary>
        /// Subtracted from each incoming direction, so the pram's rotation is zero when the
        /// incoming direction equals this value.
        /// </summary>
        internal double m_dTransportDirection = 0.0;                                                // [deg] Absolute direction        
        internal ePramStatus m_ePramStatus = ePramStatus.Undefinied;

        internal double m_dDirection = 0.0;                                                            // [deg] Absolute direction
        internal double m_dDirectionRad = 0.0;       // [rad] Absolute direction
        /// <summary>
        /// Insert point of the block, written by DataChanged and read by Insert_Pram.
        /// </summary>
        internal aldenor.GEO.Point3D m_clActualPosition = new aldenor.GEO.Point3D(10.0, 5.0, 0.0);

        internal string m_csBlockPram = string.Empty;

        internal VectorDraw.Professional.vdObjects.vdDocument m_vdDocument = null;
        internal string m_csLayerPram = "OBMENO_Pilot_1";

        internal vdHandle m_vdHDL_Pram = null;
        /// <summary>
        /// Collects the inserts this object creates so that Update_Pram and Delete_Pram can erase
        /// them together.
        /// </summary>
        internal vdEntities m_vdEnts_Pram = null;

        /// <summary>
        /// Alpha applied to the insert's pen; 255 is the largest byte value.
        /// </summary>
        internal int m_nTransparency = 255;
        internal eView m_eAktView = eView.Start_3D;

        #endregion

        #region Initialize

        public Cl_Pram()
        {
        }

        /// <summary>
        /// Set gives the clone its own point objects. The document, handle and entity collection
        /// are the same references, so erasing through the clone also erases the original's insert.
        /// </summary>
        public Cl_Pram Clone()
        {
            Cl_Pram clClone = new Cl_Pram();
            clClone.m_eUnitAngles = m_eUnitAngles;
            clClone.m_dLength = m_dLength;
            clClone.m_dWidth = m_dWidth;
            clClone.m_dDepth = m_dDepth;
            clClone.m_clTransportPosition.Set(m_clTransportPosition);
            clClone.m_dTransportDirection = m_dTransportDirection;
            clClone.m_ePramStatus = m_ePramStatus;

            clClone.m_dDirection = m_dDirection;
            clClone.m_dDirectionRad = m_dDirectionRad;
            clClone.m_clActualPosition.Set(m_clActualPosition);

            clClone.m_csBlockPram = m_csBlockPram;

            clClone.m_vdDocument = m_vdDocument;
            clClone.m_csLayerPram = m_csLayerPram;
            clClone.m_vdHDL_Pram = m_vdHDL_Pram;
            clClone.m_vdEnts_Pram = m_vdEnts_Pram;

            clClone.m_nTransparency = m_nTransparency;
            clClone.m_eAktView = m_eAktView;

            return clClone;
        }

        #endregion

        #region Public Members

        public double Length
        {
            get { return m_dLength; }
            set { m_dLength = value; }
        }
        public double Width
        {
            get { return m_dWidth; }
            set { m_dWidth = value; }
        }
        public double Depth
        {
            get { return m_dDepth; }
            set { m_dDepth = value; }
        }

        public aldenor.GEO.eAldenorUnitAngle UnitAngles
        {
            get { return m_eUnitAngles; }
            set { m_eUnitAngles = value; }
        }
        public aldenor.GEO.Point3D TransportPosition
        {
            get { return m_clTransportPosition; }
            set { m_clTransportPosition = value; }
        }
        public double TransportDirection
        {
            get { return m_dTransportDirection; }
            set { m_dTransportDirection = value; }
        }

        public ePramStatus Status
        {
            get { return m_ePramStatus; }
            set
            {
                // Only the change into Undefinied triggers cleanup; setting it again does nothing,
                // and other changes draw nothing until Draw runs.
                if ((value == ePramStatus.Undefinied) && (m_ePramStatus != ePramStatus.Undefinied))
                    Delete_Pram();

                m_ePramStatus = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int Transparency
        {
            get { return m_nTransparency; }
            set { m_nTransparency = value; }
        }

        #endregion

        #region Pram

        /// <summary>
        /// Must come before Draw, and before any deletion with a non-empty block name, because
        /// those paths use m_vdDocument, which starts as null.
        /// </summary>
        public void Initialize_VD(vdDocument vdDoc, string csBlockPrahm)
        {
            m_vdDocument = vdDoc;
            m_csBlockPram = csBlockPrahm;
        }

        internal void Delete_BlockEntity(string csBlockNameOrPath)
        {
            if (string.IsNullOrEmpty(csBlockNameOrPath)) return;

            // Blocks are looked up by file name without folder or extension, so a path is reduced
            // to that name first.
            string csname = System.IO.Path.GetFileNameWithoutExtension(csBlockNameOrPath);
            VectorDraw.Professional.vdPrimaries.vdBlock clBlock = m_vdDocument.Blocks.FindName(csname);
            if (clBlock != null)
            {
                clBlock.Deleted = true;
                clBlock.Update();
            }
        }

        public void Delete_Pram()
        {
            if (m_vdEnts_Pram != null)
            {
                m_vdEnts_Pram.EraseAll();
                m_vdEnts_Pram.RemoveAll();
            }

            Delete_BlockEntity(m_csBlockPram);
        }


        /// <summary>
        /// Insert the Pram
        /// </summary>
        private void Insert_Pram()
        {
            // Nothing is inserted while the status is Undefinied.
            if (m_ePramStatus == ePramStatus.Undefinied) return;

            // Insert Pram
            m_vdHDL_Pram = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument, this.m_csBlockPram, m_clActualPosition, m_dLength, m_dWidth, m_dDepth,
                                                       m_dDirectionRad, m_csLayerPram, null);

            if (m_vdEnts_Pram == null)
                m_vdEnts_Pram = new vdEntities();

            // The new insert is fetched by its handle to give it a black pen with the configured
            // alpha and alpha-blending transparency.
            vdInsert clPram = (vdInsert)m_vdDocument.FindFromHandle(m_vdHDL_Pram, typeof(vdInsert));

            clPram.PenColor.FromSystemColor(System.Drawing.Color.Black);
            clPram.PenColor.AlphaBlending = (byte)this.m_nTransparency;

            clPram.TransparencyMethod = VectorDraw.Professional.vdPrimaries.vdFigure.TransparencyMethodEnum.AlphaBlending;
            clPram.Update();
            clPram.Invalidate();

            // Registered so the next Update_Pram or Delete_Pram removes it.
            m_vdEnts_Pram.AddItem(clPram);
        }

        /// <summary>
        /// Update the Pram
        /// </summary>
        private void Update_Pram()
        {
            // Erasing before the checks keeps at most one insert from this object in the drawing,
            // and none in the Lengthwise view.
            if (m_vdEnts_Pram != null)
            {
                m_vdEnts_Pram.EraseAll();
                m_vdEnts_Pram.RemoveAll();
            }

            if (m_ePramStatus == ePramStatus.Undefinied) return;

            if (m_eAktView != eView.Lengthwise)
            {
                Insert_Pram();
            }
        }

        /// <summary>
        /// Places the pram so its transport point lands on clNewPosition. The rotation is the new
        /// direction minus the transport direction, and the transport offset is rotated by it and
        /// subtracted. Example: offset (10, 2.5, 0), rotation 90 degrees and new position (100, 50,
        /// 0) give a rotated offset of (−2.5, 10) and a placement of (102.5, 40, 0). Exceptions are
        /// swallowed, so a failure keeps whatever was assigned before it.
        /// </summary>
        public void DataChanged(Point3D clNewPosition, double dNewRichtung)
        {
            if (this.m_ePramStatus != ePramStatus.Moving) return;

            try
            {
                m_dDirection = dNewRichtung - m_dTransportDirection;
                m_dDirectionRad = aldenorGeo.Angle2Rad(m_dDirection, m_eUnitAngles);

                double dSin = Math.Sin(m_dDirectionRad);
                double dCos = Math.Cos(m_dDirectionRad);

                double dX = (m_clTransportPosition.X * dCos) - (m_clTransportPosition.Y * dSin);
                double dY = (m_clTransportPosition.X * dSin) + (m_clTransportPosition.Y * dCos);

                m_clActualPosition.X = clNewPosition.X - dX;
                m_clActualPosition.Y = clNewPosition.Y - dY;
                m_clActualPosition.Z = clNewPosition.Z - m_clTransportPosition.Z;
            }
            catch { }
        }

        #endregion

        #region Update

        
        
        /// <summary>
        /// Stores the view before rebuilding so that Update_Pram can skip insertion in the
        /// Lengthwise view.
        /// </summary>
        public void Draw(eView eAktView)
        {
            if (this.m_ePramStatus == ePramStatus.Undefinied) return;

            m_eAktView = eAktView;
            Update_Pram();
        }
        #endregion
        
    }
}
