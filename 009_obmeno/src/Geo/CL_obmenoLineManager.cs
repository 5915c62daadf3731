/*
 * Drives the interactive capture of measured lines and arcs into a VectorDraw document and keeps
 * an obmeno line model in step with the drawn figure. A capture session begins with StartLine,
 * StartArc or StartAppendToLine, which store the document, symbol and current line in instance
 * fields. The add, remove, close, end and cancel methods then work on that shared state, so they
 * must be called after a start call and before the session ends. Each measured point becomes a
 * control point through the point manager and is also placed in the line's Polyline and in the
 * drawn vdPolyline at the same position. New lines take their layer and description from paired
 * flag and text properties, read through ActualLayername and ActualDescription, while offsets and
 * joins build finished lines in one call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VectorDraw;
using aldenor;

namespace obmeno.Geo
  {
   public class CL_obmenoLineManager
      {
      #region Attributes

        /// <summary>
        /// Supplies new control points and the collection of used point numbers. The point-adding
        /// methods dereference it without a check, so it must be set before capture; only
        /// RemovePointNo tolerates null.
        /// </summary>
        private obmeno.Geo.CL_obmenoPointManager m_clPointManager=null; public obmeno.Geo.CL_obmenoPointManager obmenoPointManager { get { return m_clPointManager; } set { m_clPointManager = value; } }

        /// <summary>
        /// Document of the running capture, set by the start methods and reset to null by
        /// CancelLine (when a polyline existed), EndArc and CancelArc.
        /// </summary>
        internal VectorDraw.Professional.vdObjects.vdDocument m_clVdDocument = null;
        internal obmeno.Geo.CL_obmenoLineSymbol m_obmenoCurrentLineSymbol = null;
        internal obmeno.Geo.CL_obmenoLine m_obmenoCurrentLine = null;
        /// <summary>
        /// Handle of the vdPolyline drawn for the current line. It stays null until the second
        /// point is added, and several methods treat null as meaning that no figure exists yet.
        /// </summary>
        internal VectorDraw.Professional.vdObjects.vdHandle m_vdHndlDigiPolyLine =null;
        /// <summary>
        /// Kept consistent with m_csDescriptionText by DoNoDescription and DescriptionText:
        /// switching the flag on clears the text, and blank text switches the flag on.
        /// </summary>
        internal bool m_bNoDescription = true;
        internal string m_csDescriptionText = System.String.Empty;

        /// <summary>
        /// Kept consistent with m_csLayername by DoAutoLayer and Layername, in the same way as the
        /// description pair above.
        /// </summary>
        internal bool m_bLayer_Auto = true;
        internal string m_csLayername = System.String.Empty;

        /// <summary>
        /// Created through CmdArc once three points can be fitted, adjusted on later points, and
        /// deleted by EndArc or CancelArc.
        /// </summary>
        private VectorDraw.Professional.vdPrimaries.vdFigure m_vdArc = null; // temporärer VD-Primary beim Setzen eines Bogens



        /// <summary>
        /// Only the arc methods use this list; EndArc and CancelArc clear it, so points of one arc
        /// never carry into the next.
        /// </summary>
        private System.Collections.Generic.List<aldenor.GEO.Point3D> m_liPoints = new List<aldenor.GEO.Point3D>(); // für die ausgeglichenen Bogenpunkte
      #endregion


      #region Construction

        public CL_obmenoLineManager(obmeno.Geo.CL_obmenoPointManager clPointManager )
        {obmenoPointManager = clPointManager;}

      #endregion




      #region Standard Punktattribute

      #region foctories



      /// <summary>
      /// Builds a line model from a symbol: code, width, colour and line type come from the symbol,
      /// the layer goes through ActualLayername and the description through ActualDescription, and
      /// both timestamps get the same current time.
      /// </summary>
      public obmeno.Geo.CL_obmenoLine GetNew_obmenoLine(obmeno.Geo.CL_obmenoLineSymbol _obmenoLineSymbol)
        {
        obmeno.Geo.CL_obmenoLine clNeu = new obmeno.Geo.CL_obmenoLine();

        clNeu.Attributes.Code = _obmenoLineSymbol.Code;
        clNeu.Attributes.Width = _obmenoLineSymbol.Width;
        // With auto layer on, the symbol's layer is used, e.g. "Roads"; after Layername =
        // "Survey", every new line gets "Survey" instead.
        clNeu.Attributes.Layername = ActualLayername(_obmenoLineSymbol.Layername);
        // A new colour object is built from the symbol's SysColor, so the line does not hold the
        // symbol's colour instance.
        clNeu.Attributes.aldenorColor = new aldenor.GEO.aldenorTools.CL_aldenorColor( _obmenoLineSymbol.aldenorColor.SysColor);

        clNeu.Attributes.Description = ActualDescription();

        clNeu.Attributes.CreatedAt = System.DateTime.Now;
        clNeu.Attributes.LastChangedAt = System.DateTime.Now;

        clNeu.Attributes.Symbol = _obmenoLineSymbol.Linetype;
        return clNeu;
        } // CL_obmenoLine GetNew_obmenoLine()


      #endregion


      #region Layer

      /// <summary>
      /// Setting true also clears any manual layer name, so a later switch back to manual starts
      /// from an empty name.
      /// </summary>
      public bool DoAutoLayer
        {
        get { return m_bLayer_Auto; }
        set
          {
          m_bLayer_Auto = value;
          if (m_bLayer_Auto) m_csLayername = System.String.Empty;
          } // set
        } // bool DoAutoLayer


      /// <summary>
      /// Any non-blank value turns auto layer off; null, "" or "  " turns it back on, so the flag
      /// never disagrees with the stored name.
      /// </summary>
      public string Layername
        {
        get { return m_csLayername; }
        set
          {
          m_csLayername=value;
          if (System.String.IsNullOrWhiteSpace(m_csLayername))
            m_bLayer_Auto = true;
          else
              m_bLayer_Auto = false;
          }//set
        }



      

      /// <summary>
      /// Returns the given standard layer while auto layer is on, otherwise the manually set name.
      /// </summary>
      public string ActualLayername(string csStandardLayername)
        {
        string csActualLayername = m_bLayer_Auto ? csStandardLayername : m_csLayername;
        return csActualLayername;        
        } // string ActualLayername(string csStandardLayername)


      #endregion

      #region Description

      /// <summary>
      /// Besschreibung nicht vergeben
      /// </summary>
      public bool DoNoDescription
        {
        // Setting the flag true empties the stored text, so ActualDescription returns "" until new
        // text is set.
        get { return m_bNoDescription; }
        set { m_bNoDescription = value; if (m_bNoDescription) m_csDescriptionText = System.String.Empty; }
        } // bool DoNoDescription


      /// <summary>
      /// vom User vorgegebene Description
      /// </summary>
      public string DescriptionText
        {
        get { return m_csDescriptionText; }
        set
          {
          // Blank or null text sets the no-description flag; e.g. "Fence" clears the flag and
          // ActualDescription then returns "Fence".
          m_csDescriptionText = value;
          if (System.String.IsNullOrWhiteSpace(m_csDescriptionText))
            m_bNoDescription = true;
          else
              m_bNoDescription = false;
          }
        } // string DescriptionText



      /// <summary>
      /// die anzuwendende Beschreibung anhand der Einstellungen ermitteln
      /// </summary>
      public string ActualDescription()
        {
        // While the flag is on the result is always empty, whatever text was stored before.
        string csDescription = m_bNoDescription ? System.String.Empty : m_csDescriptionText;
        return csDescription;
        } // string ActualDescription()



      #endregion


      #endregion


      #region  Numbers

      /// <summary>
      /// Frees the point numbers of every control point of the given line in the point manager's
      /// used-number collection; it does nothing when the manager or that collection is null.
      /// </summary>
      public void RemovePointNo(obmeno.Geo.CL_obmenoLine clObmenoLine)
        {
        if (obmenoPointManager == null) return;
        if (obmenoPointManager.m_UsedPointNo == null) return;

        foreach (CL_obmenoPoint clObmenoPoint in clObmenoLine.ControlPoints.PointEntries.Values)
          {
            obmenoPointManager.m_UsedPointNo.Remove(clObmenoPoint.Attributes.PointNo);
          }
        } // RemovePointNo

      #endregion-------------------------------------------


      #region Service-Functions for obmenoMeasureApplication


      #region add new Line
      /// <summary>
      /// Erstellen einer LEERE Polyline im VD-Document
      /// Initialisierung bestimmter Verwaltungsattribute
      /// </summary>
      public CL_obmenoLine StartLine(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, obmeno.Geo.CL_obmenoLineSymbol _obmenoLineSymbol)
        {
        // Stores the symbol used later by AddPointToLine to draw the polyline.
        this.m_obmenoCurrentLineSymbol = _obmenoLineSymbol;
        this.m_obmenoCurrentLine = this.GetNew_obmenoLine(_obmenoLineSymbol);

        // Resetting the handle makes the next AddPointToLine create a new figure instead of
        // extending the previous line's polyline.
        m_vdHndlDigiPolyLine = null;

        m_clVdDocument = clVdDocument;

        return m_obmenoCurrentLine;

        } // StartLine()
      #endregion

      #region add new Point
      /// <summary>
      /// Neuen Punkt hinzufügen
      /// Polyline mit neuen Punkt erweitern
      /// Zusätzliche Attribute erstellen
      /// </summary>
      public aldenor.GEO.Point3D AddPointToLine(aldenor.GEO.Point3D clAktNewPoint,bool bAppend, CL_obmenoPointSymbol _obmenoPointSymbol, string csPrecision,string csDevice ,string csApplicationName ,  string csTheme)
        {
        // The copy goes into the line's Polyline, while the caller's object is what gets returned.
        aldenor.GEO.Point3D clRet = new aldenor.GEO.Point3D(clAktNewPoint);
        // The point manager gets its own copy of the coordinate for the control point.
        CL_obmenoPoint clObmenoPoint = this.obmenoPointManager.GetNew_obmenoPoint(new aldenor.GEO.Point3D(clAktNewPoint),_obmenoPointSymbol,csPrecision,csDevice);

        this.m_obmenoCurrentLine.ControlPoints.Add(clObmenoPoint); // wird am Schluss zum Löschen gebraucht 

        // With bAppend false the point goes to the front: Polyline A,B plus C gives C,A,B, and the
        // vertex list below receives the same insert so model and figure indices match.
        if (bAppend) this.m_obmenoCurrentLine.Polyline.Add(clRet); else this.m_obmenoCurrentLine.Polyline.Insert(0,clRet);  // wird am Schluss zum Speichern gebraucht

        // The figure is created only when exactly two points exist, from the whole Polyline; with
        // a line type on the symbol the overload with line type and scale is used.
        if (this.m_obmenoCurrentLine.Polyline.Count == 2)
           {
           if (this.m_obmenoCurrentLineSymbol.Linetype != null)
             this.m_vdHndlDigiPolyLine = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(this.m_clVdDocument, this.m_obmenoCurrentLine.Polyline, this.m_obmenoCurrentLineSymbol.Width, this.m_obmenoCurrentLine.Attributes.Layername, this.m_obmenoCurrentLineSymbol.aldenorColor.SysColor, this.m_obmenoCurrentLineSymbol.Linetype,1.00, null);
             else
             this.m_vdHndlDigiPolyLine = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(this.m_clVdDocument, this.m_obmenoCurrentLine.Polyline, this.m_obmenoCurrentLineSymbol.Width, this.m_obmenoCurrentLine.Attributes.Layername, this.m_obmenoCurrentLineSymbol.aldenorColor.SysColor, null);
           } // if (this.m_obmenoCurrentLine.Polyline.Count == 2)
        else
          {
          // Otherwise the figure found through the stored handle is extended in the same direction
          // as the model, if the lookup returns one.
          VectorDraw.Professional.vdFigures.vdPolyline clPolyline = (VectorDraw.Professional.vdFigures.vdPolyline)this.m_clVdDocument.FindFromHandle(this.m_vdHndlDigiPolyLine, typeof(VectorDraw.Professional.vdFigures.vdPolyline));
          VectorDraw.Geometry.gPoint clGPoint = new VectorDraw.Geometry.gPoint(clAktNewPoint.X, clAktNewPoint.Y,clAktNewPoint.Z);
          if (clPolyline != null)
            {
            if (bAppend) clPolyline.VertexList.Add(clGPoint); else clPolyline.VertexList.InsertAt(0,new VectorDraw.Geometry.Vertex(clGPoint));
            // The figure is invalidated and updated after every change so the drawing shows the
            // new vertex at once.
            clPolyline.Invalidate();
            clPolyline.Update();
            } // if (clDigiPolyLine != null)
          } // else


        // The control point marker is drawn for every point, including the first, which has no
        // polyline yet.
        this.m_obmenoCurrentLine.DrawMeasuredPoint(this.m_clVdDocument, clObmenoPoint, csApplicationName, csTheme);

        return clAktNewPoint;

        } // void AddPointToLine(aldenor.GEO.Point3D clNewPoint)
      #endregion

      #region Remove last point
      /// <summary>
      /// anstelle des eigentlichen AktNewPoint wird der letzte gültige Punkt der Polyline zurückgegeben
      /// </summary>
      public aldenor.GEO.Point3D RemoveLastPointOfLine()
        {
        // With fewer than two points nothing is removed and the stored last point itself, not a
        // copy, is returned.
        if (this.m_obmenoCurrentLine.Polyline.Count < 2) return this.m_obmenoCurrentLine.Polyline[this.m_obmenoCurrentLine.Polyline.Count-1]; 

        else // if (m_clPolyLinePoints3Ds.Count < 2)
          {
          // The last element is removed, which is the newest point only when points were appended
          // rather than inserted at the front.
          aldenor.GEO.Point3D clAktNewPoint = this.m_obmenoCurrentLine.Polyline[this.m_obmenoCurrentLine.Polyline.Count - 1];
          VectorDraw.Professional.vdFigures.vdPolyline clPolyline = (VectorDraw.Professional.vdFigures.vdPolyline)this.m_clVdDocument.FindFromHandle(this.m_vdHndlDigiPolyLine, typeof(VectorDraw.Professional.vdFigures.vdPolyline));
          if (clPolyline != null)
            {
            // Removing one of two points would leave a single vertex, so the whole figure is
            // deleted and the handle cleared in the manager and the line; the next AddPointToLine
            // reaching two points creates it again.
            if (this.m_obmenoCurrentLine.Polyline.Count == 2)
              {
              clPolyline.Deleted = true;
              this.m_vdHndlDigiPolyLine = null;
              this.m_obmenoCurrentLine.Attributes.m_VdHandle = this.m_vdHndlDigiPolyLine;
              }
            else
              {

              clPolyline.VertexList.RemoveAt(clPolyline.VertexList.Count - 1);

              }

            clPolyline.Invalidate();
            clPolyline.Update();

            // Model point and control point are removed only when the figure was found, keeping
            // model and drawing in step.
            this.m_obmenoCurrentLine.Polyline.RemoveAt(this.m_obmenoCurrentLine.Polyline.Count - 1);
            this.m_obmenoCurrentLine.ControlPoints.Remove(clAktNewPoint, this.m_clVdDocument);
            } // if (clDigiPolyLine != null)

          // E.g. Polyline A,B,C becomes A,B and a copy of B is returned as the new current end.
          clAktNewPoint = new aldenor.GEO.Point3D(this.m_obmenoCurrentLine.Polyline[this.m_obmenoCurrentLine.Polyline.Count - 1]);
          return clAktNewPoint;
          } // else //if (clPointsDown.Count < 2)

        } // aldenor.GEO.Point3D RemoveLastPointOfLine()
      #endregion

      #region Beenden der Messung

       /// <summary>
       /// Finishes a simple line: with XData it stores derived length or surface and standard XData
       /// on the figure, then hands the figure's handle to the line model.
       /// </summary>
       public CL_obmenoLine EndLine(aldenor.VDRAW.CL_aldenorXData clXData)
        {
        if (clXData != null)
          {
          // No polyline was ever created (fewer than two points), so there is no line to return.
          if (m_vdHndlDigiPolyLine == null) return null;

          VectorDraw.Professional.vdFigures.vdPolyline clVdPolyline = (VectorDraw.Professional.vdFigures.vdPolyline)m_clVdDocument.FindFromHandle(this.m_vdHndlDigiPolyLine, typeof(VectorDraw.Professional.vdFigures.vdPolyline));
          if (clVdPolyline != null)
            {
            m_obmenoCurrentLine.SetAttributesDescriptionLenghtOrSurface(clVdPolyline, m_clVdDocument);

            clXData.Add_Standard(clVdPolyline); // Appname/Thema und die im pszAttributsListe angegebenen Attribute (parameterabhängig!)

            clVdPolyline.Invalidate();
            clVdPolyline.Update();
            } // if (clDigiPolyLine != null)
          }


        // Moving the handle to the line and clearing it here detaches the figure from the manager,
        // so later session calls don't treat it as in progress.
        this.m_obmenoCurrentLine.Attributes.m_VdHandle = this.m_vdHndlDigiPolyLine;
        this.m_vdHndlDigiPolyLine = null;

        return this.m_obmenoCurrentLine;


        } // bool EndLine( ... 


       public void CancelLine()
         {
         // Without a polyline only the control point markers are removed; the current line and
         // document stay set.
         if (this.m_vdHndlDigiPolyLine == null) // es ist noch kein Liniensegment vorhanden, es waren nur Messpunkte selektiert
           {
           if (this.m_clVdDocument != null)
             this.m_obmenoCurrentLine.ControlPoints.RemoveAll(this.m_clVdDocument); // die MESSPUNKTE
           }
         else
           {
           // die POLYLINE ist zu entfernen 
           VectorDraw.Professional.vdFigures.vdPolyline clPolyline = (VectorDraw.Professional.vdFigures.vdPolyline)this.m_clVdDocument.FindFromHandle(this.m_vdHndlDigiPolyLine, typeof(VectorDraw.Professional.vdFigures.vdPolyline));
           if (clPolyline != null)
             {
             clPolyline.Deleted = true;
             clPolyline.Invalidate();
             clPolyline.Update();
             } // if (clPolyline != null)
           // die MESSPUNKTE zu entfernen 
           this.m_obmenoCurrentLine.ControlPoints.RemoveAll(this.m_clVdDocument);

           // Model points and control points are cleared and the session state reset, so a new
           // StartLine is needed before more points are added.
           this.m_obmenoCurrentLine.Polyline.Clear();
           this.m_obmenoCurrentLine.ControlPoints.PointEntries.Clear();
           this.m_obmenoCurrentLine = null;

           this.m_vdHndlDigiPolyLine = null;
           this.m_clVdDocument = null;
           } // else


         }


       /// <summary>
       /// Schließen der Linie zum Ring
       /// </summary>
       public void CloseLine()
         {
         // Marks figure and model as closed; nothing happens when the figure is not found, e.g.
         // before the second point.
         VectorDraw.Professional.vdFigures.vdPolyline clVdPolyline = (VectorDraw.Professional.vdFigures.vdPolyline)this.m_clVdDocument.FindFromHandle(this.m_vdHndlDigiPolyLine, typeof(VectorDraw.Professional.vdFigures.vdPolyline));
         if (clVdPolyline != null)
           {
           clVdPolyline.Flag = VectorDraw.Professional.Constants.VdConstPlineFlag.PlFlagCLOSE;
           this.m_obmenoCurrentLine.Polyline.Closed=true;
           this.m_obmenoCurrentLine.Attributes.Closed = true;


           // Derived values are recomputed after the closed flags are set, so they reflect the
           // closed ring.
           this.m_obmenoCurrentLine.SetAttributesDescriptionLenghtOrSurface(clVdPolyline, m_clVdDocument);

           clVdPolyline.Invalidate();
           clVdPolyline.Update();
           } // if (clDigiPolyLine != null)
         } // void CloseLine()


       /// <summary>
       /// Schließen der Linie zur Fläche
       /// </summary>
       public void CloseLineAsArea()
         {
         // Like CloseLine, but also flags the line as an area and fills the figure.
         VectorDraw.Professional.vdFigures.vdPolyline clVdPolyline = (VectorDraw.Professional.vdFigures.vdPolyline)this.m_clVdDocument.FindFromHandle(this.m_vdHndlDigiPolyLine, typeof(VectorDraw.Professional.vdFigures.vdPolyline));
         if (clVdPolyline != null)
           {
           clVdPolyline.Flag = VectorDraw.Professional.Constants.VdConstPlineFlag.PlFlagCLOSE;
           this.m_obmenoCurrentLine.Polyline.Closed = true;
           this.m_obmenoCurrentLine.Attributes.Closed = true;
           this.m_obmenoCurrentLine.Attributes.IsArea = true;

           this.m_obmenoCurrentLine.SetAttributesDescriptionLenghtOrSurface(clVdPolyline, m_clVdDocument);

           clVdPolyline.HatchProperties = new VectorDraw.Professional.vdObjects.vdHatchProperties();
           clVdPolyline.HatchProperties.FillMode = VectorDraw.Professional.Constants.VdConstFill.VdFillModeSolid;
           // The solid fill takes the pen's colour index, so the fill matches the line colour with
           // the given alpha.
           clVdPolyline.HatchProperties.FillColor.ColorIndex = clVdPolyline.PenColor.ColorIndex;
           clVdPolyline.HatchProperties.FillColor.AlphaBlending = 155;

           clVdPolyline.Invalidate();
           clVdPolyline.Update();
           } // if (clDigiPolyLine != null)
         } // void CloseLineAsArea()



    #endregion

      #region Beenden der Messungs
    #region zugehörige Class

    // Bogen



    public CL_obmenoLine StartArc(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, obmeno.Geo.CL_obmenoLineSymbol _obmenoLineSymbol, string csPrecision, string csDevice)
      {
      // Starts an arc session the same way as StartLine; precision and device are not stored here.
      this.m_obmenoCurrentLineSymbol = _obmenoLineSymbol;
      this.m_obmenoCurrentLine = this.GetNew_obmenoLine(_obmenoLineSymbol);

      m_vdHndlDigiPolyLine = null;

      m_clVdDocument = clVdDocument;

      return m_obmenoCurrentLine;

      } // StartArc()



    /// <summary>
    /// Collects arc points and, from the third point on, fits a circle to all collected points and
    /// shows it as a temporary arc that is refitted on each further point.
    /// </summary>
    public aldenor.GEO.Point3D AddPointToArc(aldenor.GEO.Point3D clAktNewPoint , CL_obmenoPointSymbol _obmenoPointSymbol, string csPrecision, string csDevice)
      {
      aldenor.GEO.Point3D clRet = new aldenor.GEO.Point3D(clAktNewPoint);
      CL_obmenoPoint clObmenoPoint = this.obmenoPointManager.GetNew_obmenoPoint(new aldenor.GEO.Point3D(clAktNewPoint), _obmenoPointSymbol, csPrecision, csDevice);


      m_obmenoCurrentLine.ControlPoints.Add(clObmenoPoint); // wird am Schluss zum Löschen gebraucht 
      m_liPoints.Add(clRet);

      // Ab dem 3. Punkt kann der Bogen (aktueller Distanzenkreies um den Mittelpunkt des umspannenden Dreiecks) gezeichnet werden
      if (m_liPoints.Count >= 3)
        {
        // Mittelpunkt ermitteln
        aldenor.GEO.aldenorEllipse clEllipse = new aldenor.GEO.aldenorEllipse();
        // Only a result of 0 leads to drawing; any other return leaves the arc as it was.
        Int32 n = clEllipse.Ausgleichung(m_liPoints, false);
        if (n == 0)
          {
          // EndAngle muß größer StartAngle sein
          aldenor.GEO.Point3D clCenterPt = new aldenor.GEO.Point3D(clEllipse.m_dX, clEllipse.m_dY,clAktNewPoint.Z);
          // Bearings from the fitted centre to the first and the newest point become the start and
          // end angles after conversion with RichtWklGon2MathCCRad.
          double dStartAngle_ = clCenterPt.Richtungswinkel(m_liPoints[0]);
          double dEndAngle_ = clCenterPt.Richtungswinkel(m_liPoints[m_liPoints.Count - 1]);
          dStartAngle_ = aldenor.GEO.aldenorGeo.RichtWklGon2MathCCRad(dStartAngle_);
          dEndAngle_ = aldenor.GEO.aldenorGeo.RichtWklGon2MathCCRad(dEndAngle_);

          // Cross product of centre-to-first and centre-to-second vectors: centre (0,0), first
          // (1,0), second (0,1) gives 1 and keeps the order; second (0,-1) gives -1 and swaps
          // start and end, so the arc runs between them in the other direction.
          double dDreh = (m_liPoints[0].X - clCenterPt.X) * (m_liPoints[1].Y - clCenterPt.Y) - (m_liPoints[0].Y - clCenterPt.Y) * (m_liPoints[1].X - clCenterPt.X);
          if (dDreh < 0)
            {
            Double dTemps = dStartAngle_;
            dStartAngle_ = dEndAngle_;
            dEndAngle_ = dTemps;
            } // if (dDreh < 0)

          // Later points only move and resize the existing arc; the fit's m_dA serves as radius.
          if (m_vdArc != null)
            {

            (m_vdArc as VectorDraw.Professional.vdFigures.vdArc).Center.SetValue(clCenterPt.X, clCenterPt.Y, clCenterPt.Z);
            (m_vdArc as VectorDraw.Professional.vdFigures.vdArc).Radius = clEllipse.m_dA;
            (m_vdArc as VectorDraw.Professional.vdFigures.vdArc).StartAngle = dStartAngle_;
            (m_vdArc as VectorDraw.Professional.vdFigures.vdArc).EndAngle = dEndAngle_;

            m_vdArc.Invalidate();
            m_vdArc.Update();
            }
          else
            {
            // The first successful fit creates the arc with CmdArc, takes it as the document's
            // last entity and highlights it as a preview.
            if (this.m_obmenoCurrentLineSymbol != null)
              {
              m_clVdDocument.CommandAction.CmdArc(new VectorDraw.Geometry.gPoint(clEllipse.m_dX, clEllipse.m_dY,clAktNewPoint.Z), clEllipse.m_dA, dStartAngle_, dEndAngle_);

              m_vdArc = aldenor.VDRAW.CL_aldenorVDRAW.LastEntity(m_clVdDocument);

              m_vdArc.HighLight = true;
              }
            } // else
          }
        } // if (m_liPoints.Count >= 3)

      // The caller's point is returned unchanged; the list holds the copy.
      return clAktNewPoint;
      }// AddPointToArc()


    /// <summary>
    /// Turns the preview arc into a permanent polyline, or cancels when no arc was drawn.
    /// </summary>
    public CL_obmenoLine EndArc(string csApplicationName, string csTheme)
      {
      if (m_liPoints.Count >= 3 && m_vdArc != null)
        {
        m_vdArc.HighLight = false;
        // The arc's shape becomes a point list that replaces the line's Polyline; the collected
        // control points stay on the line.
        aldenor.GEO.PolyLine3D clPolyline = aldenor.VDRAW.CL_aldenorVDRAW.GetPolyVekFromEntity(m_vdArc, false); 
        aldenor.VDRAW.CL_aldenorXData clXData = new aldenor.VDRAW.CL_aldenorXData(csApplicationName, csTheme, 210); // mit Standard und PlineObjektType füllen
        VectorDraw.Professional.vdObjects.vdHandle clHandle = null;
        if (this.m_obmenoCurrentLineSymbol.Linetype != null)
          clHandle = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(this.m_clVdDocument, clPolyline, this.m_obmenoCurrentLineSymbol.Width, this.m_obmenoCurrentLine.Attributes.Layername, this.m_obmenoCurrentLineSymbol.aldenorColor.SysColor, this.m_obmenoCurrentLineSymbol.Linetype,1.00, clXData);
          else
          clHandle = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(this.m_clVdDocument, clPolyline, this.m_obmenoCurrentLineSymbol.Width, this.m_obmenoCurrentLine.Attributes.Layername, this.m_obmenoCurrentLineSymbol.aldenorColor.SysColor, clXData);
        this.m_obmenoCurrentLine.Polyline = clPolyline;
        this.m_obmenoCurrentLine.Attributes.m_VdHandle = clHandle;

        // The temporary arc is deleted once its permanent polyline exists.
        m_vdArc.Deleted = true;
        m_vdArc.Invalidate();
        m_vdArc.Update();
        m_vdArc = null;
        }
      else
        {
        // With fewer than three points or no fitted arc the session is cancelled and null is
        // returned.
        CancelArc();
        m_obmenoCurrentLine=null;
        } // else

      // Document and point list are reset in both branches, ending the arc session.
      m_clVdDocument=null;
      this.m_liPoints.Clear();
      return m_obmenoCurrentLine;

      }// EndArc()

    /// <summary>
    /// Requires a current line, since its Polyline and control points are cleared unconditionally.
    /// </summary>
    public void CancelArc()
      {
      this.m_liPoints.Clear();
      this.m_obmenoCurrentLine.Polyline.Clear();
      this.m_obmenoCurrentLine.ControlPoints.PointEntries.Clear();
      this.m_obmenoCurrentLine = null;
      m_clVdDocument=null;

      if (m_vdArc !=null)
        {
        m_vdArc.Deleted = true;
        m_vdArc.Invalidate();
        m_vdArc.Update();
        m_vdArc= null;
        } // if (m_vdArc !=null)
      } // CancelArc()


    #endregion

    #region Append to existing Line


    /// <summary>
    /// Adopts an existing line and its figure handle so AddPointToLine extends that figure at its
    /// end.
    /// </summary>
    public aldenor.GEO.Point3D StartAppendToLine(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, obmeno.Geo.CL_obmenoLine clObmenoLine, obmeno.Geo.CL_obmenoLineSymbol _obmenoLineSymbol, aldenor.GEO.Point3D clPickedPoint)
      {
      this.m_obmenoCurrentLine = clObmenoLine;
      this.m_vdHndlDigiPolyLine = clObmenoLine.Attributes.m_VdHandle;
      this.m_obmenoCurrentLineSymbol = _obmenoLineSymbol;
      m_clVdDocument = clVdDocument;

      // File firstpoint - clickedpoint
      if (clPickedPoint != null)
        {
        // E.g. line (0,0)-(10,0) picked at (1,0): distances 1 and 9, so the line is reversed and
        // appending continues from (0,0).
        if (clPickedPoint.Distance2D(clObmenoLine.Polyline[0]) < clPickedPoint.Distance2D(clObmenoLine.Polyline[clObmenoLine.Polyline.Count - 1]))
          {
          // der geclickte punkt ist näher am 1.PP als am letzten PP
          clObmenoLine.Reverse(clVdDocument);
          }
        } // if (clPickedPoint != null)

      // A copy of the end where new points will be appended.
      aldenor.GEO.Point3D clRet = new aldenor.GEO.Point3D(clObmenoLine.Polyline[clObmenoLine.Polyline.Count - 1]);
      return clRet;
      } // bool StartAppendToLine


    /// <summary>
    /// Swaps the end to append at; returns null without a current line.
    /// </summary>
    public aldenor.GEO.Point3D  ReversePolylineToAppendToLine()
      {
      if (this.m_obmenoCurrentLine == null) return null;

      // ReversePolyline
      this.m_obmenoCurrentLine.Reverse(m_clVdDocument);

      aldenor.GEO.Point3D clAktNewPoint = new aldenor.GEO.Point3D(this.m_obmenoCurrentLine.Polyline[this.m_obmenoCurrentLine.Polyline.Count - 1]);
      return clAktNewPoint;

      }


    /// <summary>
    /// Like EndLine, but does not return null without a figure and does not recompute derived
    /// values.
    /// </summary>
    public CL_obmenoLine EndAppendToLine(aldenor.VDRAW.CL_aldenorXData clXData)
      {

      if (clXData != null)
        {
        VectorDraw.Professional.vdFigures.vdPolyline clPolyline = (VectorDraw.Professional.vdFigures.vdPolyline)this.m_clVdDocument.FindFromHandle(this.m_vdHndlDigiPolyLine, typeof(VectorDraw.Professional.vdFigures.vdPolyline));
        if (clPolyline != null)
          {

          clXData.Add_Standard(clPolyline);

          clPolyline.Invalidate();
          clPolyline.Update();
          } // if (clDigiPolyLine != null)
        } // if (clXData != null)

      if (this.m_obmenoCurrentLine!= null) 
        this.m_obmenoCurrentLine.Attributes.m_VdHandle = this.m_vdHndlDigiPolyLine;

      this.m_vdHndlDigiPolyLine = null;

      return m_obmenoCurrentLine;

      }



    #endregion

    #endregion

    #region als Forget

    public aldenor.GEO.Point3D  AddMeasuredStartOrEndPointToLine(VectorDraw.Professional.vdObjects.vdDocument clVdDocument,CL_obmenoLine clObmenoLine,aldenor.GEO.Point3D clMeasuredPoint, bool bAtStart, CL_obmenoPointSymbol _obmenoPointSymbol, string csPrecision, string csDevice, string csApplicationName, string csTheme)
      {
      // The control point is created before the closed check; closed lines get no geometry change
      // and are only redrawn.
      CL_obmenoPoint clObmenoPoint = this.obmenoPointManager.GetNew_obmenoPoint(new aldenor.GEO.Point3D(clMeasuredPoint), _obmenoPointSymbol, csPrecision, csDevice);

      if (clObmenoLine.Attributes.Closed == false)
        {

        int nIndex = -1;
        bool bEtwasEntfernt = true;
        aldenor.GEO.Point3D clPoint3DFestpunkt = new aldenor.GEO.Point3D();
        // Gives the distance to the line, a nearby fixed point, its vertex index and whether
        // something was removed; the branches below rely on index and flag.
        double dDistanz = clObmenoLine.Polyline.Distance2D_EX(clMeasuredPoint, ref clPoint3DFestpunkt, ref nIndex, ref bEtwasEntfernt);
        // The caller's bAtStart is overwritten: with 5 points, index 1 is below 5/2 = 2 and
        // selects the start.
        bAtStart = (nIndex < clObmenoLine.Polyline.Count / 2);

        // For two-point lines the side is decided by which vertex is nearer the returned fixed
        // point instead.
        if (clObmenoLine.Polyline.Count == 2)
          {
          // was ist näher: erster(0) oder zweiter(1) Punkt des Polylines
          double dDist0 = clObmenoLine.Polyline[0].Distance2D(clPoint3DFestpunkt);
          double dDist1 = clObmenoLine.Polyline[1].Distance2D(clPoint3DFestpunkt);

          bAtStart = (dDist0 < dDist1);
          } // if (clObmenoLine.Polyline.Count == 2)

        if (bEtwasEntfernt)
          {
          // eine neue Distanz brauchen Punkte
          if (bAtStart)
            {
            // E.g. index 2 at the start removes the first two points, so the measured point then
            // replaces vertex 0.
            for (Int32 n = 0; n < nIndex; n++) clObmenoLine.RemovePoint(0, clVdDocument);
            nIndex = 0;
            }
          else
            {
            if (clObmenoLine.Polyline.Count == 2) nIndex = 1;
            else
              {
              // E.g. 6 points and index 3 remove 6-3-1 = 2 trailing points, leaving indices 0..3,
              // and vertex 3 gets the measured point.
              Int32 n2 = clObmenoLine.Polyline.Count - nIndex-1;
              for (Int32 n = 0; n < n2; n++) clObmenoLine.RemovePoint(clObmenoLine.Polyline.Count - 1, clVdDocument);
              }
            }
          
          clObmenoLine.UpdatePoint(clMeasuredPoint, nIndex);
          clObmenoLine.ControlPoints.Add(clObmenoPoint);
          }
        else
          {
          // Without removal the measured point becomes a new first or last vertex.
          clObmenoLine.AddPoint(clObmenoPoint, bAtStart ? 0 : clObmenoLine.Polyline.Count);
          }
        } // if (clObmenoLine.Attributes.Closed != true)


      // The whole line is redrawn after any change.
      clObmenoLine.Draw(clVdDocument, csApplicationName,csTheme);
      return clMeasuredPoint;
      }
    #endregion


    /// <summary>
    /// VDLine[3D]-Offset
    /// </summary>
    public obmeno.Geo.CL_obmenoLine CreatePoly3DOffset(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, CL_obmenoLineSymbol clLineSymbol, aldenor.VDRAW.CL_aldenorPolyOffsetParameter clOffsetParameter ,string csApplicationName,string csTheme)
      {
      CL_obmenoLine clNewLine = null;

      aldenor.GEO.PolyLine3D clPolyline;
      // The symbol's ARGB colour is turned into the document's colour index for the offset
      // parameters.
      Int32 nColorIndex=aldenor.VDRAW.CL_aldenorVDRAW.ColorArgbToIndex(clVdDocument, clLineSymbol.aldenorColor.Argb);
      clOffsetParameter.m_dPenWidth = clLineSymbol.Width;
      // The layer follows the auto-layer setting like any new line.
      clOffsetParameter.m_csLayer = ActualLayername(clLineSymbol.Layername);
      clOffsetParameter.m_nColorIndex=nColorIndex;

      aldenor.VDRAW.CL_aldenorXData clXData = new aldenor.VDRAW.CL_aldenorXData(csApplicationName, csTheme, 220); // mit Standard und PlineObjektType füllen

      // A null handle means no offset was created, and null is returned.
      VectorDraw.Professional.vdObjects.vdHandle hPolyline = VD_Tools.CL_obmenoVDRAW.CreatePoly3DOffset(clVdDocument, clOffsetParameter, out clPolyline, clXData);
      if (hPolyline != null)
        {
        clNewLine = this.GetNew_obmenoLine(clLineSymbol);
        clNewLine.Polyline = clPolyline;
        clNewLine.Attributes.m_VdHandle = hPolyline;

        // The new line's control point markers are drawn with the given application name and
        // theme.
        clNewLine.DrawAllMeasuredPoints(clVdDocument,csApplicationName,csTheme); // mit dem OBMENO-Standard

        } // if (m_vdHndlPolyine != null)
      return clNewLine;

      } // CL_obmenoLine CreatePoly3DOffset()



    /// <summary>
    /// 2 Polylines zu einer neuen VD-Polyline zusammenführen
    /// </summary>
    public obmeno.Geo.CL_obmenoLine JoinPolylines(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, obmeno.Geo.CL_obmenoLineSymbol clLineSymbol, aldenor.GEO.PolyLine3D clPolyline1, aldenor.GEO.PolyLine3D clPolyline2 ,obmeno.Geo.CL_obmenoLine clObmenoLine1 ,obmeno.Geo.CL_obmenoLine clObmenoLine2, string csApplicationName, string csTheme)
      {


      // Joins two point lists into one new line: the pair of ends closest in 3D decides which list
      // is reversed before the second is appended to the first.
      obmeno.Geo.CL_obmenoLine clNewLine = null;

      double dDistanceStartStart = clPolyline1[0].Distance3D(clPolyline2[0]);

      double dDistance1 = clPolyline1[0].Distance3D(clPolyline2[clPolyline2.Count - 1]);
      double dDistance=System.Math.Min(dDistanceStartStart, dDistance1);
             dDistance = System.Math.Min(clPolyline1[clPolyline1.Count - 1].Distance3D(clPolyline2[0]), dDistance);
      double dDistance2= clPolyline1[clPolyline1.Count - 1].Distance3D(clPolyline2[clPolyline2.Count - 1]);
      dDistance = System.Math.Min(dDistance2, dDistance);
      // Ties follow this order: end-end first, then start-start, then start1-end2; end1-start2
      // needs no reversal. E.g. (0,0)-(10,0) with (20,0)-(10,0) meet end to end, so the second
      // list is reversed and the result runs (0,0),(10,0),(10,0),(20,0).
      if (dDistance == dDistance2)
        clPolyline2.Invers();
      else if (dDistance == dDistanceStartStart)
        clPolyline1.Invers();
      else if (dDistance == dDistance1)
        {
        clPolyline1.Invers();
        // Reversing both turns start1-end2 into end1-start2.
        clPolyline2.Invers();
        }

      // The given first polyline itself grows; it becomes the new line's Polyline.
      clPolyline1.Append(clPolyline2);


      clNewLine = GetNew_obmenoLine(clLineSymbol);
      clNewLine.Polyline = clPolyline1;

      // Control points of both source lines are added to the new line under keys assigned by its
      // own collection.
      if (clObmenoLine1 != null)
        {
        foreach (Int32 n in clObmenoLine1.ControlPoints.PointEntries.Keys)
          {
          Int32 nIndex = n; // neue Linie, neue Punkte-Nummern
          CL_obmenoPoint clObmenoPnt = clObmenoLine1.ControlPoints.GetValue(nIndex);
          clNewLine.ControlPoints.Add(clObmenoPnt);
          } // foreach (int n in clObmenoLine.ControlPoints.PointEntries.Keys)
        }

      if (clObmenoLine2 != null)
        {
        foreach (Int32 n in clObmenoLine2.ControlPoints.PointEntries.Keys)
          {
          Int32 nIndex = n; // neue Linie, neue Punkte-Nummern
          CL_obmenoPoint clObmenoPnt = clObmenoLine2.ControlPoints.GetValue(nIndex);
          clNewLine.ControlPoints.Add(clObmenoPnt);
          } // foreach (int n in clObmenoLine.ControlPoints.PointEntries.Keys)
        }

      // The joined line is drawn with the LineCalculated XData ID.
      clNewLine.Draw(clVdDocument, csApplicationName, csTheme, obmeno.Geo.eOBMENO_XDataID.LineCalculated);


      return clNewLine;
      } // bool JoinPolylines()

    /// <summary>
    /// 2 Polylines zu einer neuen VD-Polyline zusammenführen
    /// </summary>
    public obmeno.Geo.CL_obmenoLine JoinPolylines(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, obmeno.Geo.CL_obmenoLineSymbol clLineSymbol, obmeno.Geo.CL_obmenoLine clObmenoLine1, obmeno.Geo.CL_obmenoLine clObmenoLine2, string csApplicationName, string csTheme)
      {

      // New PolyLine3D objects are passed on, so the reversals and Append act on them rather than
      // on the Polyline instances held by the source lines.
      aldenor.GEO.PolyLine3D clPolyline1 = new aldenor.GEO.PolyLine3D(clObmenoLine1.Polyline);
      aldenor.GEO.PolyLine3D clPolyline2 = new aldenor.GEO.PolyLine3D(clObmenoLine2.Polyline);


      CL_obmenoLine clNewLine = JoinPolylines(clVdDocument, clLineSymbol, clPolyline1, clPolyline2,clObmenoLine1,clObmenoLine2, csApplicationName, csTheme);
      // Description is recomputed for the joined geometry.
      clNewLine.UpdateLineDescription(clVdDocument);

      return clNewLine;

      } // bool JoinPolylines()

      #endregion
      } // class CL_obmenoLinemanager
  } // namespace obmeno
