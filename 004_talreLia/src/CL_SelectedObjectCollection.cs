using System;
using System.Collections.Generic;

using System.Windows.Forms;
using VectorDraw.Actions;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

using aldenor.GEO;
using aldenor.VDRAW;

namespace talreLia
{
  /// <summary>
  /// &auml;hnlich wie <see cref="vdSelection"/>. <br />
  /// Die Klasse wird vom Bagger wie die Klasse <see cref="vdSelection"/> verwendet. <br />
  /// Liste mit ausgew&auml;hlten Objekten.
  /// </summary>
  public partial class CL_SelectedObjectCollection
  {
    #region internal data
    #region Attribute
    /// <summary>
    /// Entries come from the Add overloads. Clear calls ClearSelectedFigure on each entry before
    /// removing it, so the display entities are hidden. Removing entries any other way leaves those
    /// entities in the drawing.
    /// </summary>
    internal List<CL_SelectedFigure> m_liItems;
    /// <summary>
    /// Liste mit ausgewählten Entitäten
    /// </summary>
    internal List<CL_SelectedFigure> Items { get { return m_liItems; } }
    /// <summary>
    /// Anzahl der selektierten Gegenstände
    /// </summary>
    internal int Count { get { return m_liItems.Count; } }

    /// <summary>
    /// The constructor leaves this null. It must be set before Add, the delete methods or
    /// SetVisibilityOfSelectedFigure run, because every entity lookup and deletion goes through it.
    /// </summary>
    internal vdDocument m_vdDocument = null;
    /// <summary>
    /// This is the figure most methods act on. When it is null and the list is not empty, they fall
    /// back to the first item. CheckNearestSelectedFigure resets it and then picks the nearest
    /// figure.
    /// </summary>
    internal CL_SelectedFigure m_clAktSelectedFigure = null;
    /// <summary>
    /// Null whenever no rubberband is drawn. DeleteRubberband resets it to null after removing the
    /// entity.
    /// </summary>
    internal vdHandle m_vdHndlRubberband = null;
    #endregion Attribute

    #region Attribute für die Orientierungslinie
    internal vdHandle m_vdHDL_OrientationLine = null;
    internal vdHandle m_vdHDL_OrientationLine2 = null;
    internal vdHandle m_vdHDL_OrientationLine3 = null;
    internal bool m_bDrawOrientationLineSpur = false;
    /// <summary>
    /// DeleteOrientationLine(ref) removes this spur line on every call. The parameterless
    /// DeleteOrientationLine only calls it when one of the three orientation handles is set, so
    /// with all three null the spur line stays.
    /// </summary>
    internal vdHandle m_vdHDL_OrientationLineSpur = null;
    #endregion Attribute für die Orientierungslinie
    #endregion internal data


    #region Konstruktoren
    //---------------------------------------------------------------------------
    internal CL_SelectedObjectCollection()
    {
      // Liste mit ausgewählten Entitäten
      m_liItems = new List<CL_SelectedFigure>();
    }
    #endregion Konstruktoren


    #region Methoden
    /// <summary>
    /// L&ouml;scht alle gespeicherten selektierten Entit&auml;ten.
    /// </summary>
    public void Clear()
    {
      // löscht die Offset-Linie und den Rubberband
      while (m_liItems.Count > 0)
      {
        // mache alle angezeigten Bearbeitungs-Entitäten unsichtbar
        m_liItems[0].ClearSelectedFigure();

        // entferne das Element aus der Liste
        m_liItems.RemoveAt(0);
      }

      // es ist nichts selektiert
      m_clAktSelectedFigure = null;

      // These run after the list is emptied, so the rubberband and orientation lines are removed
      // even when no figure was selected.
      DeleteRubberband();
      DeleteOrientationLine();
    }


    /// <summary>
    /// F&uuml;gt eine Figur in die Liste der selektierten Objekte hinzu.
    /// </summary>
    /// <param name="vdHndlSelectedFigure">Handle der Figur.</param>
    /// <param name="csToLayer">Eigenschaft der selektierten Linie;<br />
    /// Name des TraceLayers für die berechneten Bearbeitungsflächen.</param>
    /// <param name="dPenWidth">Eigenschaft der selektierten Linie;<br />
    /// Strichbreite der anzuzeigenden Linie.</param>
    /// <param name="nColorIndex">Eigenschaft der selektierten Linie;<br />
    /// Farbe der anzuzeigenden Linie.</param>
    /// <param name="clOffsetParameter">Offsetparameter.</param>
    /// <returns>Returns true wenn die Figure in die Liste eingetragen wurde.</returns>
    public bool Add(vdHandle vdHndlSelectedFigure, string csToLayer, double dPenWidth, int nColorIndex, CL_aldenorPolyOffsetParameter clOffsetParameter)
    {
      // When Create returns null, nothing is added and false is returned.
      CL_SelectedLine clSelectedPolyLine = CL_SelectedLine.Create(m_vdDocument, vdHndlSelectedFigure, csToLayer, dPenWidth, nColorIndex, clOffsetParameter);
      if (clSelectedPolyLine == null) return false;

      // Adding does not change the current figure. It is chosen later by
      // CheckNearestSelectedFigure or by the first-item fallback.
      m_liItems.Add(clSelectedPolyLine);

      return true;
    }


    /// <summary>
    /// F&uuml;gt einen Punkt in die Liste der selektierten Objekte hinzu.
    /// </summary>
    /// <param name="vdHndlSelectedFigure">Handle der Figur.</param>
    /// <param name="clPoint">Punkt der Figur.</param>
    /// <returns>Returns true wenn die Figure in die Liste eingetragen wurde.</returns>
    public bool Add(vdHandle vdHndlSelectedFigure, Point3D clPoint)
    {
      // This overload adds the result of Create without a check and always returns true.
      CL_SelectedPoint clSelectedPoint = CL_SelectedPoint.Create(m_vdDocument, vdHndlSelectedFigure, clPoint);
      m_liItems.Add(clSelectedPoint);

      return true;
    }


    /// <summary>
    /// F&uuml;gt einen Punkt in die Liste der selektierten Objekte hinzu.
    /// </summary>
    /// <param name="vdHndlSelectedFigure">Handle der Figur.</param>
    /// <param name="clPoint">Punkt der Figur.</param>
    /// <param name="csToLayer">Eigenschaft des selektierten Punktes;<br />
    /// Name des TraceLayers für die berechneten Bearbeitungsflächen.</param>
    /// <param name="dRadius">Radius der Kugel, mit der der selektierte Punkt angezeigt wird.</param>
    /// <param name="clOffsetParameter">Offsetparameter.</param>
    /// <returns>Returns true wenn die Figure in die Liste eingetragen wurde.</returns>
    public bool Add(vdHandle vdHndlSelectedFigure, Point3D clPoint, string csToLayer,
                                double dRadius, CL_aldenorPolyOffsetParameter clOffsetParameter)
    {
      // erstelle die notwendigen vdFigure-Objekte für die Visualisierung der selektierten Figur
      CL_SelectedPoint clSelectedPoint = CL_SelectedPoint.Create(m_vdDocument, vdHndlSelectedFigure, clPoint, csToLayer, dRadius, clOffsetParameter);
      m_liItems.Add(clSelectedPoint);

      return true;
    }


    /// <summary>
    /// &Uuml;berpr&uuml;ft welchem Referenzpunkt am n&auml;xhsten zu einer ausgew&auml;hlten Figur ist.
    /// </summary>
    /// <param name="clRefPointLeft">RefPunkt des linken Auslegers.</param>
    /// <param name="clRefPointRight">RefPunkt des rechten Auslegers.</param>
    /// <param name="eAktReferencePointPosition">Welcher Ausleger (links/rechts) ist am n&auml;chsten,
    /// wird von der Funktion gesetzt.</param>
    /// <param name="clAktRefPoint">Der aktive ReferenzPunkt,
    /// wird von der Funktion gesetzt.</param>
    /// <returns>Returns true wenn eine ausgew&auml;hlte Figur am n&auml;hesten zu einem der Referenzpunkte liegt.</returns>
    public bool CheckNearestSelectedFigure(Point3D clRefPointLeft, Point3D clRefPointRight, ref eEquipmentReference eAktReferencePointPosition, out Point3D clAktRefPoint)
    {
      // When false is returned, this stays a default Point3D. The ref eAktReferencePointPosition
      // then keeps the caller's value, because both are written only when a closer figure is
      // found.
      clAktRefPoint = new Point3D();

      // index der zuletzt bekannten unbeendenten Linie
      CL_SelectedFigure clAktSelectedFigure;
      double dTemp;
      // Starting at MaxValue lets the first finite distance become the best.
      double dMinDist = double.MaxValue;
      Point3D clLotPunkt = new Point3D();
      bool bFlag = false;
      int i;

      // wenn es keine selektierte Figuren gibt, dann ist die Rückgabe false
      if (m_liItems.Count <= 0)
      {
        // With an empty list, any earlier current figure is dropped so later calls do not act on
        // it.
        m_clAktSelectedFigure = null;
        return false;
      }


      clAktSelectedFigure = null;	// nichts ist ausgewählt
      dTemp = 0;
      clLotPunkt = new Point3D();
      bFlag = false;
      // Reset before the search. If every distance is NaN, the current figure stays null and the
      // single-figure methods fall back to the first item.
      m_clAktSelectedFigure = null;	// nichts ist ausgewählt

      // untersuchen welche Ausleger und Referenzpunkt am nähesten zu eine der selektierten Linie ist
      for (i = 0; i < m_liItems.Count; i++)
      {
        // Left is checked before right for each figure, and only a strictly smaller distance
        // replaces the best. On ties the earlier figure and the left reference point win, and NaN
        // distances are skipped.
        clAktSelectedFigure = m_liItems[i];

        // Abstände von RefPunkt des linken Auslegers zu den ausgewählten Figuren berechnen
        dTemp = clAktSelectedFigure.DistanceToSelectedFigure(clRefPointLeft, ref clLotPunkt);
        // wurde schon einmal eine Linie gefunden, welche näher als eine der anderen Linien liegt
        if ((!double.IsNaN(dTemp)) && (dTemp < dMinDist))
        {
          eAktReferencePointPosition = eEquipmentReference.Left;
          dMinDist = dTemp;	// gefundene aktuelle Linie, welche den geringsten Abstand zum Anzeigepunkt hat, speichern
          m_clAktSelectedFigure = clAktSelectedFigure;
          bFlag = true;
          clAktRefPoint.Set(clRefPointLeft);
        }

        // Abstände von RefPunkt des rechten Auslegers zu den ausgewählten Figuren berechnen
        dTemp = clAktSelectedFigure.DistanceToSelectedFigure(clRefPointRight, ref clLotPunkt);
        // wurde schon einmal eine Linie gefunden, welche näher als eine der anderen Linien liegt
        if ((!double.IsNaN(dTemp)) && (dTemp < dMinDist))
        {
          eAktReferencePointPosition = eEquipmentReference.Right;
          dMinDist = dTemp;	// gefundene aktuelle Linie, welche den geringsten Abstand zum Anzeigepunkt hat, speichern
          m_clAktSelectedFigure = clAktSelectedFigure;
          bFlag = true;
          clAktRefPoint.Set(clRefPointRight);
        }
      }

      // True only if some distance was below MaxValue. In that case m_clAktSelectedFigure, the
      // side and clAktRefPoint all describe the same winner.
      return bFlag;
    }


    /// <summary>
    /// &Auml;ndert die Richtung des Offsets
    /// </summary>
    /// <param name="clOffsetParameter">Offsetparameter.</param>
    /// <param name="bDGM_On">Die Höhe der Führtmast/Schneidkante wird kontinuierlich an die Höhe des Geländemodells angeglichen.</param>
    public virtual void ChangeSideOfSelectedFigure(CL_aldenorPolyOffsetParameter clOffsetParameter, bool bDGM_On)
    {
      // selektiertes Element kann nicht gedreht werden, kein Listeneintrag gesetzt
      if (m_liItems.Count <= 0)
      {
        // With no items there is nothing to rotate. The orientation line is then left as it is,
        // since the deletion further down is not reached.
        m_clAktSelectedFigure = null;
        return;
      }

			// ist nur ein selektiertes Elemnt vorhanden, dann ist dies das richtige Element
		  if (m_clAktSelectedFigure == null) m_clAktSelectedFigure = m_liItems[0];

		  // Orientierungslinie löschen falls sie angezeigt wird
      DeleteOrientationLine();

      // rotiert das selektierte Element
      m_clAktSelectedFigure.ChangeSideOfSelectedFigure(clOffsetParameter, bDGM_On);
    }


    /// <summary>
    /// &Auml;ndert die Richtung des Offsets
    /// </summary>
    /// <param name="nIndex">Index des Elementes, das rotiert wird.</param>
    /// <param name="clOffsetParameter">Offsetparameter.</param>
    /// <param name="bDGM_On">Die Höhe der Führtmast/Schneidkante wird kontinuierlich an die Höhe des Geländemodells angeglichen.</param>
    public virtual void ChangeSideOfSelectedFigure(int nIndex, CL_aldenorPolyOffsetParameter clOffsetParameter, bool bDGM_On)
    {
      // nIndex prüfen
      if ((nIndex < 0) || (nIndex >= m_liItems.Count)) return;

      // Orientierungslinie löschen falls sie angezeigt wird
      DeleteOrientationLine();

      // rotiert das selektierte Element
      m_liItems[nIndex].ChangeSideOfSelectedFigure(clOffsetParameter, bDGM_On);
    }


    /// <summary>
    /// &Auml;ndert den Abstand des Offsets.
    /// </summary>
    /// <param name="clOffsetParameter">Offsetparameter.</param>
    /// <param name="bDGM_On">Die Höhe der Führtmast/Schneidkante wird kontinuierlich an die Höhe des Geländemodells angeglichen.</param>
    /// <param name="eAktView">Aktuelle Ansicht: Hight sets the view to top. Width sets the view to bottom.
    /// Start_3D sets the view to isometric.</param>
    public void ChangeOffsetOfSelectedFigure(CL_aldenorPolyOffsetParameter clOffsetParameter, bool bDGM_On, eView eAktView)
    {
      // wenn es keine selektierten Punkte gibt, dann ist auch nichts zum modifizieren da
      if (m_liItems.Count <= 0)
      {
        // With no items, nothing is changed and the orientation line is not deleted. Otherwise it
        // is removed before the offset changes, because it was drawn to the offset polyline.
        m_clAktSelectedFigure = null;
        return;
      }

      // ist nur ein selektiertes Elemnt vorhanden, dann ist dies das richtige Element
      if (m_clAktSelectedFigure == null) m_clAktSelectedFigure = m_liItems[0];

      // Orientierungslinie löschen falls sie angezeigt wird
      DeleteOrientationLine();

      // ändert den Offset des selektierten Elements
      m_clAktSelectedFigure.ChangeOffsetOfSelectedFigure(clOffsetParameter, bDGM_On, eAktView);
    }


    /// <summary>
    /// &Auml;ndert den Abstand des Offsets.
    /// </summary>
    /// <param name="nIndex">Index des Elementes, dessen Offset geändert wird.</param>
    /// <param name="clOffsetParameter">Offsetparameter.</param>
    /// <param name="bDGM_On">Die Höhe der Führtmast/Schneidkante wird kontinuierlich an die Höhe des Geländemodells angeglichen.</param>
    /// <param name="eAktView">Aktuelle Ansicht: Hight sets the view to top. Width sets the view to bottom.
    /// Start_3D sets the view to isometric.</param>
    public void ChangeOffsetOfSelectedFigure(int nIndex, CL_aldenorPolyOffsetParameter clOffsetParameter, bool bDGM_On, eView eAktView)
    {
      // nIndex prüfen
      if ((nIndex < 0) || (nIndex >= m_liItems.Count)) return;

      // Orientierungslinie löschen falls sie angezeigt wird
      DeleteOrientationLine();

      // ändert den Offset des selektierten Elements
      m_liItems[nIndex].ChangeOffsetOfSelectedFigure(clOffsetParameter, bDGM_On, eAktView);
    }


    /// <summary>
    /// &Auml;ndert den Abstand des Offsets f&uuml;r alle selektierten Objekte
    /// </summary>
    /// <param name="clOffsetParameter">Offsetparameter.</param>
    /// <param name="bDGM_On">Die Höhe der Führtmast/Schneidkante wird kontinuierlich an die Höhe des Geländemodells angeglichen.</param>
    /// <param name="eAktView">Aktuelle Ansicht: Hight sets the view to top. Width sets the view to bottom.
    /// Start_3D sets the view to isometric.</param>
    public void ChangeOffsetOfAllSelectedFigures(CL_aldenorPolyOffsetParameter clOffsetParameter, bool bDGM_On, eView eAktView)
    {
      // Orientierungslinie löschen falls sie angezeigt wird
      DeleteOrientationLine();

      // ändert den Offset des selektierten Elements
      for(int i = 0; i < m_liItems.Count; i++)  m_liItems[i].ChangeOffsetOfSelectedFigure(clOffsetParameter, bDGM_On, eAktView);
    }


    /// <summary>
    /// Differenz der Höhen (dZ) von generischen Punkt (normalerweise Kettenauflagepunkt) 
    /// zu der selektierten Figur. <br />
    /// Jedes Element aus der Liste wird berechnet und das mit der kleinsten Differenz wird zurückgegeben.
    /// </summary>
    /// <param name="clAktPoint">Referenzpunkt (normalerweise Kettenauflagepunkt).</param>
    /// <param name="dVerticalOffset">Verschiebung der Punkte um diesen Wert in die Richtung des Vektors der Normale nach oben.<br />
    /// Dies wird dann auch berücksichtigt.</param>
    /// <returns>Returns die Differenz der Höhen (dZ) von generischen Punkt (normalerweise Kettenauflagepunkt) 
    /// zu der selektierten Figur.</returns>
    public double DeltaHeightToSelectedFigure(Point3D clAktPoint, double dVerticalOffset)
    {
      // wenn es keine selektierten Punkte gibt, dann ist auch nichts zum modifizieren da
      if (m_liItems.Count <= 0)
      {
        // NaN with no items. Only the current figure, or the first item when none is current, is
        // evaluated; the other items are not compared.
        m_clAktSelectedFigure = null;
        return double.NaN;
      }

      // ist nur ein selektiertes Elemnt vorhanden, dann ist dies das richtige Element
      if (m_clAktSelectedFigure == null) m_clAktSelectedFigure = m_liItems[0];

      return m_clAktSelectedFigure.DeltaHeightToSelectedFigure(clAktPoint, dVerticalOffset);
    }


    /// <summary>
    /// Lotabstand von dem angegeben Referenzpunkt zu der selektierten Figur.
    /// </summary>
    /// <param name="clRefPunkt">Der anzuzeigende Referenzpunkt.<br />
    /// In diesem Punkt wird das n&auml;hste Objekt aus der Liste angezeigt.</param>
    /// <param name="clLotPunkt">Durch diesen Parameter wird der Punkt zur&uuml;ckgegeben, bei dem das Lot vom RefPunkt
    /// auf dem Objekt steht.</param>
    /// <returns>Returns den Lotabstand vom angegeben Referenzpunkt zu der aktuellen Figur.</returns>
    public double DistanceToSelectedFigure(Point3D clRefPunkt, ref Point3D clLotPunkt)
    {
      // wenn es keine selektierten Punkte gibt, dann ist auch nichts zum modifizieren da
      if (m_liItems.Count <= 0)
      {
        // NaN with no items. Callers must test with double.IsNaN, because NaN never compares
        // equal, not even to itself.
        m_clAktSelectedFigure = null;
        return double.NaN;
      }

      // ist nur ein selektiertes Element vorhanden, dann ist dies das richtige Element
      if (m_clAktSelectedFigure == null) m_clAktSelectedFigure = m_liItems[0];

      // This uses the current figure, which need not be the nearest. CheckNearestSelectedFigure
      // must run first for a nearest-figure result.
      return m_clAktSelectedFigure.DistanceToSelectedFigure(clRefPunkt, ref clLotPunkt);
    }


    /// <summary>
    /// Lotabstand von dem angegeben Referenzpunkt zu der selektierten Figur.
    /// </summary>
    /// <param name="dRotation">Rotation des anzuzeigenden Referenzpunktes.<br />
    /// Wird hier der Parameter "double.NaN" übergeben dann wird die Rotation für den Sucharkus (Default-Wert) berechnet.</param>
    /// <param name="clRefPunkt">Der anzuzeigende Referenzpunkt.<br />
    /// In diesem Punkt wird das n&auml;hste Objekt aus der Liste angezeigt.</param>
    /// <param name="clLotPunkt">Durch diesen Parameter wird der Punkt zur&uuml;ckgegeben, bei dem das Lot vom RefPunkt
    /// auf dem Objekt steht.</param>
    /// <returns>Returns den Lotabstand vom angegeben Referenzpunkt zu der aktuellen Figur.</returns>
    public double DistanceToSelectedFigure(double dRotation, Point3D clRefPunkt, ref Point3D clLotPunkt)
    {
      // wenn es keine selektierten Punkte gibt, dann ist auch nichts zum modifizieren da
      if (m_liItems.Count <= 0)
      {
        m_clAktSelectedFigure = null;
        return double.NaN;
      }

      // ist nur ein selektiertes Element vorhanden, dann ist dies das richtige Element
      if (m_clAktSelectedFigure == null) m_clAktSelectedFigure = m_liItems[0];

      // dRotation, including NaN, is handed on unchanged to the figure.
      return m_clAktSelectedFigure.DistanceToSelectedFigure(dRotation, clRefPunkt, ref clLotPunkt);
    }


    /// <summary>
    /// Löscht den Rubberband.
    /// </summary>
    /// <returns>Returns vdHndlRubberband == (vdHandle)null.</returns>
    public vdHandle DeleteRubberband()
    {
      // wenn der Rubberband existiert, dann löschen ...
      if (m_vdHndlRubberband != (vdHandle)null)
      {
        // Rubberband löschen
        CL_aldenorVDRAW.DeleteEntitiy(m_vdDocument, m_vdHndlRubberband);
        // Resetting the handle makes a second call do nothing, and the redraw only happens when
        // something was removed.
        m_vdHndlRubberband = null;

        // Zeichung updaten
        m_vdDocument.Redraw(true);
      }

			// Always null here: either it was null already or it was just reset.
			return m_vdHndlRubberband;
		}


    /// <summary>
    /// Zeichnet den Rubberband Linie vom angegeben Referenzpunkt zur selektierten Linie und zur&uuml;ck zum selbigem 
    /// Referenzpunkt. <br />
    /// Wird dem Parameter bShowRubberband der Wert false übergeben, dann wird die Linie gelöscht. 
    /// Ist der Parameter true, dann wird die Linie gezeichnet. <br />
    /// Wird dabei ein neuer Rubberband gezeichnet, dann wird der alte gelöscht.
    /// </summary>
    /// <param name="clRefPoint">Der Referenzpunkt von welchem aus der Rubberbandline gezeichnet wird.</param>
    /// <param name="bShowRubberband"><c>TRUE</c> - der Rubberband wird gezeichnet.<br />
    /// <c>FALSE</c> - der Rubberband wird gelöscht.</param>
    /// <returns>Rubberband als <see cref="vdHandle"/>.</returns>
    public vdHandle DrawRubberband(Point3D clRefPoint, bool bShowRubberband)
    {
      // Wenn Rubberband angezeigt werden soll, wird der alte gelöscht und der neue gezeichnet.
      // Soll der Rubberband nicht angezeigt werden, wird er nur gelöscht.
      // Ist nichts zu tun, wird er nur gelöscht.
      if (!bShowRubberband)
      {
        // lösche alten Rubberband
        return DeleteRubberband();
      }

      // wenn es keine gespeicherten selektierten Element gibt, dann brauch auch nichts gemacht zu werden
      if (m_liItems.Count <= 0)
      {
        // Returns the existing handle unchanged, which may still refer to a drawn rubberband.
        m_clAktSelectedFigure = null;
        return m_vdHndlRubberband;
      }

      // ist nur ein Element vorhanden, dann ist dies das richtige Element
      if (m_clAktSelectedFigure == null) m_clAktSelectedFigure = m_liItems[0];

      // Rubberband zeichnen
      m_clAktSelectedFigure.DrawRubberband(clRefPoint, ref m_vdHndlRubberband);

      // The handle is passed by ref, so the figure's DrawRubberband can replace the previous
      // rubberband and store the new handle in this field.
      return m_vdHndlRubberband;
    }


    /// <summary>
    /// Zeichnet den Rubberband Linie vom angegeben Referenzpunkt zur selektierten Linie und zur&uuml;ck zum selbigem 
    /// Referenzpunkt. <br />
    /// Wird dem Parameter bShowRubberband der Wert false übergeben, dann wird die Linie gelöscht. 
    /// Ist der Parameter true, dann wird die Linie gezeichnet. <br />
    /// Wird dabei ein neuer Rubberband gezeichnet, dann wird der alte gelöscht.
    /// </summary>
    /// <param name="clRefPointLeft">RefPunkt des linken Auslegers.</param>
    /// <param name="clRefPointRight">RefPunkt des rechten Auslegers.</param>
    /// <param name="bShowRubberband"><c>TRUE</c> - der Rubberband wird gezeichnet.<br />
    /// <c>FALSE</c> - der Rubberband wird gelöscht.</param>
    /// <param name="eAktReferencePointPosition">Welcher Ausleger (links/rechts) ist am n&auml;chsten,
    /// wird von der Funktion gesetzt.</param>
    /// <returns>Rubberband als <see cref="vdHandle"/>.</returns>
    public vdHandle DrawRubberband(Point3D clRefPointLeft, Point3D clRefPointRight,
                                    bool bShowRubberband, ref eEquipmentReference eAktReferencePointPosition)
    {
      // Wenn Rubberband angezeigt werden soll, wird der alte gelöscht und der neue gezeichnet.
      // Soll der Rubberband nicht angezeigt werden, wird er nur gelöscht.
      // Ist nichts zu tun, wird er nur gelöscht.
      if (!bShowRubberband)
      {
        // lösche alten Rubberband
        return DeleteRubberband();
      }


      // überprüft welchem Referenzpunkt am n&auml;xhsten  zu einer ausgew&auml;hlten Figur ist
      Point3D clAktRefPoint;
      // This call resets and re-chooses m_clAktSelectedFigure. On false the current figure is null
      // and an existing rubberband stays as drawn.
      if (CheckNearestSelectedFigure(clRefPointLeft, clRefPointRight, ref eAktReferencePointPosition, out clAktRefPoint))
      {
        // Rubberband zeichnen
        m_clAktSelectedFigure.DrawRubberband(clAktRefPoint, ref m_vdHndlRubberband);
      }

      // gibt den Rubberband zurück
      return m_vdHndlRubberband;
    }


    /// <summary>
    /// Hide the selected figure on the wrong view.
    /// </summary>
    /// <param name="eNewView">Die aktuelle Ansicht.</param>
    /// <param name="bDGM_On">Die Höhe der Führtmast/Schneidkante wird kontinuierlich an die Höhe des Geländemodells angeglichen.</param>
    public void SetVisibilityOfSelectedFigure(eView eNewView, bool bDGM_On)
    {
      // Unlike the other methods, there is no fallback to the first item here; with no current
      // figure, no visibility changes.
      if (m_clAktSelectedFigure == null) return;

      // Crosswise and Lengthwise are the only views in which the unshifted point sphere is shown.
      bool bDrawOrientationLine = (eNewView == eView.Crosswise) || (eNewView == eView.Lengthwise);

      // Die generische Zeichnung des ausgewählten Offset mit Abstand "0"
      // wird nur angezeigt wenn nicht die DGM-Funktion aktiv ist.
      // Sollte die sein, dann wird sie immer und immer angezeigt.
      bool bDrawOffsetWith0 = (!bDGM_On || (bDGM_On && m_clAktSelectedFigure.m_clOffsetParameter != null && (m_clAktSelectedFigure.m_clOffsetParameter.m_dHorizDist != 0)));

      // Wenn der Offset "0" ist, dann wird die angezeigte Figur auch verdeckt.
      // Zeigen sie sowieso auf der gleichen Stelle.
      bool bDrawSelectedFigureWithoutOffset = bDrawOrientationLine;

      // Wird die DGM-Funktion angezeigt, dann ist die Zeichnung vom den ausgewählten Punkt auch
      // verdeckt, zeigt sie sowieso auf der gleichen Stelle.
      bool bDrawSelectedPointWithoutOffset = bDGM_On ? false : bDrawOrientationLine;

      // Offsetfigur unsichtbar machen
      if (m_clAktSelectedFigure.m_vdHndlOffsetFigure != (vdHandle)null)
      {
        // bDrawOffsetWith0 reduces to !bDGM_On || HorizDist != 0. The offset figure is hidden only
        // with DGM on and a horizontal distance of exactly 0. For example, DGM on with 0.0 hides
        // it, while DGM on with 0.5, or DGM off, shows it.
        vdFigure vdplOffsetFigur = (vdFigure)m_vdDocument.FindFromHandle(m_clAktSelectedFigure.m_vdHndlOffsetFigure, typeof(vdFigure));
        // A handle that no longer resolves in the document leaves the visibility as it was.
        if (vdplOffsetFigur != null)
          vdplOffsetFigur.visibility = bDrawOffsetWith0 ? vdFigure.VisibilityEnum.Visible : vdFigure.VisibilityEnum.Invisible;
      }


      // unsichtbar - Kugel für den ausgewählten Messpunkt
      if (m_clAktSelectedFigure.m_eType == eSelectedFigure.Point)
      {
        // The cast relies on m_eType matching the concrete class: a figure flagged Point has to be
        // a CL_SelectedPoint.
        CL_SelectedPoint clSelectedPoint = (CL_SelectedPoint)m_clAktSelectedFigure;

        // unsichtbar - Kugel für den ausgewählten Messpunkt
        if (clSelectedPoint.m_vdHndlSelectedPointSphere != (vdHandle)null)
        {
          vdPolyface vdPlyFcSelectedPoint = (vdPolyface)m_vdDocument.FindFromHandle(clSelectedPoint.m_vdHndlSelectedPointSphere, typeof(vdPolyface));
          // The plain point sphere follows the view only: it is visible in Crosswise and
          // Lengthwise and hidden otherwise.
          if (vdPlyFcSelectedPoint != null) vdPlyFcSelectedPoint.visibility = (bDrawSelectedFigureWithoutOffset ? vdFigure.VisibilityEnum.Visible : vdFigure.VisibilityEnum.Invisible);
        }

        // unsichtbar - Kugel für den aktuellen Key-Messpunkt
        if (clSelectedPoint.m_vdHndlSelectedPointWithOffset != (vdHandle)null)
        {
          vdPolyface vdPlyFcSelectedPoint = (vdPolyface)m_vdDocument.FindFromHandle(clSelectedPoint.m_vdHndlSelectedPointWithOffset, typeof(vdPolyface));
          // The offset sphere is also hidden whenever DGM is on, whatever the view.
          if (vdPlyFcSelectedPoint != null) vdPlyFcSelectedPoint.visibility = (bDrawSelectedPointWithoutOffset ? vdFigure.VisibilityEnum.Visible : vdFigure.VisibilityEnum.Invisible);
        }
      }
    }
    #endregion Methoden


    #region Methoden für die Orientierungslinie des Sucharms
    //---------------------------------------------------------------------------
    /// <summary>
    /// Löscht die Orientierungslinie (<see cref="VectorDraw.Professional.vdFigures.vdInfinityLine"/>) falls vorhanden.
    /// </summary>
    /// <param name="vdHDL_OrientationLine">Eine Hilfslinie anzeigen.
    /// Damit wird z. B. die Orientierung der Maschine zum n&auml;hsten Objekt angezeigt.</param>
    internal void DeleteOrientationLine(ref vdHandle vdHDL_OrientationLine)
    {
      // Orientierungslinie vorhanden?
      if (vdHDL_OrientationLine != (vdHandle)null)
      {
        // gibt es die Orientierungslinie in der Zeichnung?
        vdInfinityLine vdInfinityLineLine = (vdInfinityLine)m_vdDocument.FindFromHandle(vdHDL_OrientationLine, typeof(vdInfinityLine));

        // löscht die Linie
        vdInfinityLineLine.Deleted = true;
        // The entity is flagged Deleted rather than removed from the document, then updated and
        // invalidated so the change shows.
        vdInfinityLineLine.Update();
        vdInfinityLineLine.Invalidate();

        // Cleared through ref, so the caller's field is reset and the next deletion skips it.
        vdHDL_OrientationLine = null;
      }


      // Spurlinie löschen
      if (m_vdHDL_OrientationLineSpur != (vdHandle)null)
      {
        // This runs on every call, whichever orientation handle was passed. Only the first of the
        // deletions in DeleteOrientationLine() finds the spur line.
        vdLine vdLine = (vdLine)m_vdDocument.FindFromHandle(m_vdHDL_OrientationLineSpur, typeof(vdLine));
        vdLine.Deleted = true;
        vdLine.Update();
        vdLine.Invalidate();

        m_vdHDL_OrientationLineSpur = null;
      }
    }


    /// <summary>
    /// Löscht die Orientierungslinie (<see cref="VectorDraw.Professional.vdFigures.vdInfinityLine"/>) falls vorhanden.
    /// </summary>
    internal void DeleteOrientationLine()
    {
      // löscht die Linie
      if (m_vdHDL_OrientationLine != (vdHandle)null) DeleteOrientationLine(ref m_vdHDL_OrientationLine);

      // löscht die RefPunkt Orientierungslinie der Geräteilinie
      if (m_vdHDL_OrientationLine2 != (vdHandle)null) DeleteOrientationLine(ref m_vdHDL_OrientationLine2);

      // löscht die RefPunkt Orientierungslinie der Aktivengeräteilinie
      if (m_vdHDL_OrientationLine3 != (vdHandle)null) DeleteOrientationLine(ref m_vdHDL_OrientationLine3);
    }


    /// <summary>
    /// Zeichnet eine Orientierungslinie (<see cref="VectorDraw.Professional.vdFigures.vdInfinityLine"/>).
    /// </summary>
    /// <param name="clEquipmentReferencePoint">Referencepunkt des Gerätes.</param>
    /// <param name="dRichtung">Rotation des Führtmasts.</param>
    /// <param name="eUnitAngles">Einheit der Winkelangaben.</param>
    /// <param name="eAktView">Zu welcher Ansicht soll gezeichnet werden:<br />
    /// Draufsicht [Hight], Seitenansicht [Width] und 3D [Edge3D].</param>
    /// <param name="csLayer">Name des Layers in dem gezeichnet wird.</param>
    internal void DrawOrientationLine(Point3D clEquipmentReferencePoint, double dRichtung,
                                      eAldenorUnitAngle eUnitAngles, eView eAktView,
                                      string csLayer)
    {
      // wenn es keine selektierten Element gibt, dann brauch auch nichts gemacht zu werden
      if (m_clAktSelectedFigure == null) return;

      // Orientierungslinie werden nur bei Figure vom Typ Linie geziechnet.
      if (m_clAktSelectedFigure.m_eType != eSelectedFigure.Line) return;

      // The cast relies on the Line check above matching CL_SelectedLine.
      CL_SelectedLine clSelectedLine = (CL_SelectedLine)m_clAktSelectedFigure;

      // Spurlinie vorhanden?
      // -> Spurlinie vom Offset zur ausgewählten Linie ziehen
      if (clSelectedLine.m_clSelectedPolyLineWithOffset != null)
      {
        // With an offset line, the blue line goes to the offset polyline in
        // m_vdHDL_OrientationLine and the red one to the base polyline in
        // m_vdHDL_OrientationLine2. The last argument is true only for the first of the two.
        DrawOrientationLine(clSelectedLine.m_clSelectedPolyLineWithOffset, clEquipmentReferencePoint, dRichtung,
          eUnitAngles, eAktView, csLayer, ref m_vdHDL_OrientationLine, System.Drawing.Color.Blue, true);
        DrawOrientationLine(clSelectedLine.m_clSelectedPolyLine, clEquipmentReferencePoint, dRichtung,
          eUnitAngles, eAktView, csLayer, ref m_vdHDL_OrientationLine2, System.Drawing.Color.Red, false);
      }
      else
      {
        // Without an offset line, only one red line is drawn, to the base polyline, and
        // m_vdHDL_OrientationLine2 is not written. A line still held there stays until
        // DeleteOrientationLine runs.
        DrawOrientationLine(clSelectedLine.m_clSelectedPolyLine, clEquipmentReferencePoint, dRichtung,
          eUnitAngles, eAktView, csLayer, ref m_vdHDL_OrientationLine, System.Drawing.Color.Red, true);
      }
    }
    #endregion Methoden für die Orientierungslinie des Sucharms
  }
}
