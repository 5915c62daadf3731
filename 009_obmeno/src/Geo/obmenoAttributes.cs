/*
 * Attribute records for drawing objects: a base record with code, description, layer name,
 * attachment, symbol, an XData kind, creation and change times and an optional VectorDraw handle,
 * plus point and line variants that add their own fields. The Update methods change values and
 * stamp LastChangedAt, while the plain property setters leave it untouched. The handle, settable
 * only from inside the assembly, is resolved against a vdDocument on each call to VdrawFigure, and
 * HighLight builds on that lookup to toggle highlighting on the linked figure.
 */
using System;

using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace obmeno.Geo
{

    /// <summary>
    /// Attribute der OBMENO-Zeichnung
    /// </summary>
    public class CL_PaL_BaseAttributes
    {
        private string m_cs_Code;
        private string m_cs_Description;
        private string m_cs_Layername;
        private string m_cs_Attachment;
        private string m_cs_Symbol;

        /// <summary>
        /// Each constructor sets this: the base constructor runs first and sets Unkown, then the
        /// point and line constructors overwrite it with Point or Line.
        /// </summary>
        private eOBMENO_XDataID m_XdataID;

        /// <summary>
        /// CreatedAt is written only by the constructor and its own setter; LastChangedAt is also
        /// restamped by every Update method.
        /// </summary>
        private DateTime m_CreatedAt;
        private DateTime m_LastChangedAt;

        // privat
        private vdHandle m_VdrawHandle;

        /// <summary>
        /// Code
        /// </summary>
        public string Code
        {
            // Setting a value through any property stores it as given, with no checks and no
            // change to LastChangedAt; use the Update methods when the change time should move.
            set { m_cs_Code = value; }
            get { return m_cs_Code; }
        }

        /// <summary>
        /// Beschreibung
        /// </summary>
        public string Description
        {
            set { m_cs_Description = value; }
            get { return m_cs_Description; }
        }

        /// <summary>
        /// Layername der Vdraw-Zeichnung
        /// </summary>
        public string Layername
        {
            set { m_cs_Layername = value; }
            get { return m_cs_Layername; }
        }

        /// <summary>
        /// Anhänge
        /// </summary>
        public string Attachment
        {
            set { m_cs_Attachment = value; }
            get { return m_cs_Attachment; }
        }

        /// <summary>
        /// Symbol
        /// </summary>
        public string Symbol
        {
            set { m_cs_Symbol  = value; }
            get { return m_cs_Symbol; }
        }

        /// <summary>
        /// Xdaten-ID OBMENO
        /// </summary>
        public eOBMENO_XDataID obmenoXDataID
        {
            set { m_XdataID = value; }
            get { return m_XdataID; }
        }

        /// <summary>
        /// Datum-Zeit der Erzeugung
        /// </summary>
        public DateTime CreatedAt
        {
            set { m_CreatedAt = value; }
            get { return m_CreatedAt; }
        }

        /// <summary>
        /// Datum-Zeit der letzten ändern
        /// </summary>
        public DateTime LastChangedAt
        {
            set { m_LastChangedAt = value; }
            get { return m_LastChangedAt; }
        }

        /// <summary>
        /// ctor
        /// </summary>
        public CL_PaL_BaseAttributes()
        {
            Code = string.Empty;
            Description = string.Empty;
            // Every new record starts on this layer; the other string fields start empty rather
            // than null.
            Layername = "OBMENO_Geo";
            Attachment = string.Empty;
            Symbol = string.Empty;
            // Two separate DateTime.Now reads in local time, so on a fresh record the two values
            // can differ by a few ticks.
            CreatedAt = DateTime.Now;
            LastChangedAt = DateTime.Now;
            obmenoXDataID = eOBMENO_XDataID.Unkown;
            m_VdrawHandle = null;
        }


        /// <summary>
        /// Vdraw-Handle auf
        ///  vdFigure
        /// </summary>
        internal vdHandle m_VdHandle
        {
            // The only setter for the handle; outside the assembly it can only be read through
            // VdrawHandle.
            get { return m_VdrawHandle; }
            set { m_VdrawHandle = value; }
        }
        

        /// <summary>
        /// read-only .. Zugriff auf VdrawHandle
        /// </summary>
        public vdHandle VdrawHandle { get { return m_VdrawHandle; } }


        /// <summary>
        /// Figure auf Handle
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <returns></returns>
        public vdFigure VdrawFigure(vdDocument clVdDocument)
        {
            // Returns null while no handle is set; otherwise the document looks the handle up with
            // vdFigure as the requested type and the result is cast to vdFigure.
            vdFigure rVdFigure = null;
            if (m_VdrawHandle != null)
                rVdFigure = (vdFigure)clVdDocument.FindFromHandle(m_VdrawHandle, typeof(vdFigure));

            return rVdFigure;
        }


        /// <summary>
        /// Highlighten
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="bOn"></param>
        public void HighLight(vdDocument clVdDocument, bool bOn)
        {

            vdFigure rVdFigure = null;
            // The figure is looked up again on every call, so a record whose handle is not found
            // in the given document is passed over without any effect.
            rVdFigure = VdrawFigure(clVdDocument);

            if( rVdFigure != null)
            {
                // After the flag is set, Invalidate and then Update are called on the figure so
                // the drawing is refreshed with the new highlight state.
                rVdFigure.HighLight = bOn;
                rVdFigure.Invalidate();

                rVdFigure.Update();
            }

        }
        /// <summary>
        /// Code ändern
        /// </summary>
        /// <param name="csNewCode"></param>
        public void UpdateCode(string csNewCode)
        {
            // Each single-field Update method writes one value and restamps LastChangedAt;
            // CreatedAt stays as it was.
            Code = csNewCode;
            LastChangedAt = DateTime.Now;
        }

        /// <summary>
        /// Beschreibung ändern
        /// </summary>
        /// <param name="csNewDescription"></param>
        public void UpdateDescription(string csNewDescription)
        {
            Description = csNewDescription;
            LastChangedAt = DateTime.Now;
        }

        /// <summary>
        /// Layernamen ändern
        /// </summary>
        /// <param name="csNewLayername"></param>
        public void UpdateLayername(string csNewLayername)
        {
            Layername = csNewLayername;
            LastChangedAt = DateTime.Now;
        }

        /// <summary>
        /// Anhang ändern
        /// </summary>
        /// <param name="csNewAttachment"></param>
        public void UpdateAttachment(string csNewAttachment)
        {
            Attachment = csNewAttachment;
            LastChangedAt = DateTime.Now;
        }

        /// <summary>
        /// Änderungsroutine für Code, Desc, Layer
        /// </summary>
        /// <param name="csNewCode"></param>
        /// <param name="csNewDescription"></param>
        /// <param name="csNewLayername"></param>
        public void Update(string csNewCode, string csNewDescription, string csNewLayername)
        {
            // Sets all three values under one change time; null arguments are stored as null.
            Code = csNewCode;
            Description = csNewDescription;
            Layername = csNewLayername;
            LastChangedAt = DateTime.Now;

        }

    }
    /// <summary>
    /// Attribute der OBMENO-Zeichnung
    /// </summary>
    public class CL_PaL_PointAttributes : CL_PaL_BaseAttributes
    {


        private string m_cs_PointNo;
        private double m_d_Scale;
        private string m_cs_Precision;
        private string m_cs_DeviceInfo;

        /// <summary>
        /// Punktnummer
        /// </summary>
        public string PointNo
        {
            set { m_cs_PointNo = value; }
            get { return m_cs_PointNo; }
        }

        /// <summary>
        /// Skalierung
        /// </summary>
        public double Scale
        {
            set { m_d_Scale = value; }
            get { return m_d_Scale; }
        }

        /// <summary>
        /// Messgenauigkeit
        /// </summary>
        public string Precision
        {
            set { m_cs_Precision = value; }
            get { return m_cs_Precision; }
        }

        /// <summary>
        /// String für Device
        /// </summary>
        public string DeviceInfo
        {
            set { m_cs_DeviceInfo = value; }
            get { return m_cs_DeviceInfo; }
        }

        /// <summary>
        /// ctor
        /// </summary>
        public CL_PaL_PointAttributes()
        {
            // The base constructor has already run, so code, layer, timestamps and handle hold
            // their defaults before these point fields are set; Scale starts at 1.0.
            PointNo = string.Empty;
            Scale = 1.0;
            Precision = string.Empty;
            DeviceInfo = string.Empty;
            obmenoXDataID = eOBMENO_XDataID.Point;
        }

        /// <summary>
        /// Punktnummer ändern
        /// </summary>
        /// <param name="csNewPointNo"></param>
        public void UpdatePointNo(string csNewPointNo)
        {
            PointNo = csNewPointNo;
            LastChangedAt = DateTime.Now;
        }
        /// <summary>
        /// Änderungsroutine für alle Einträge
        /// </summary>
        /// <param name="csNewCode"></param>
        /// <param name="csNewDescription"></param>
        /// <param name="csNewLayername"></param>
        /// <param name="csNewPointNo"></param>
        public void Update(string csNewCode, string csNewDescription, string csNewLayername, string csNewPointNo)
        {
            // This overload adds the point number to the three-value base Update; the base version
            // stays callable on a point record and then leaves PointNo unchanged.
            PointNo        = csNewPointNo ;
            Code           = csNewCode;
            Description    = csNewDescription;
            Layername      = csNewLayername;
            LastChangedAt  = DateTime.Now;
        }
    }


        /// <summary>
        /// Attribute der OBMENO-Zeichnung
        /// </summary>
        public class CL_PaL_LineAttributes : CL_PaL_BaseAttributes
        {

            /// <summary>
            /// Gibt an, ob Array geschlossen ist
            /// </summary>
            private bool m_b_Closed;

            /// <summary>
            /// Gibt an, ob Array eine Fläche ist
            /// </summary>
            private bool m_b_IsArea;

            /// <summary>
            /// Farbe
            /// </summary>
            private aldenor.GEO.aldenorTools.CL_aldenorColor m_cl_aldenorColor;

            /// <summary>
            /// Breite
            /// </summary>
            private double m_d_Width;

            /// <summary>
            /// Closed, IsArea, aldenorColor and Width are plain stored values; changing them does
            /// not touch LastChangedAt, and the line record has no Update method of its own.
            /// </summary>
            public bool Closed
            {
                set { m_b_Closed = value; }
                get { return m_b_Closed; }
            }

            public bool IsArea
            {
                set { m_b_IsArea = value; }
                get { return m_b_IsArea; }
            }

            public aldenor.GEO.aldenorTools.CL_aldenorColor aldenorColor
        {
                set { m_cl_aldenorColor = value; }
                get { return m_cl_aldenorColor; }
            }

            /// <summary>
            /// Breite
            /// </summary>
            public double Width
            {
                set { m_d_Width = value; }
                get { return m_d_Width; }
            }



            /// <summary>
            /// ctor
            /// </summary>
            public CL_PaL_LineAttributes()
            {
                Closed = false;
                IsArea = false;
                // A new color object per record, so two line records never start out sharing one
                // color instance.
                aldenorColor = new aldenor.GEO.aldenorTools.CL_aldenorColor();
                Width = 0.0;
                obmenoXDataID = eOBMENO_XDataID.Line;
            }



        }
}
