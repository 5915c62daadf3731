/*
 * Keeps a list of per-layer snapshots (name, locked, frozen) for a VectorDraw document, filled
 * either by Create from the document or by Deserialize from an XML file. SetDrawing or SetDrawing1
 * then writes the stored flags back onto the document's layers, so one of the fill methods has to
 * run first. Layers that cannot be found (or, for SetDrawing, created from the special-layer list)
 * lose their entry during that write-back, which also prunes the list. Serialize and Deserialize
 * persist the list through XmlSerializer and report no errors.
 */
using System;
using System.Collections.Generic;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using System.Xml.Serialization;
using System.IO;
using System.Windows;

namespace obmeno.VD_Tools
{
    /// <summary>
    /// Registers the element type with XmlSerializer so the list items are written and read as
    /// CL_gV_LayerState elements.
    /// </summary>
    [XmlInclude(typeof(CL_gV_LayerState))]
    public class CL_gV_LayerSettings : List<CL_gV_LayerState>
    {
        #region Constructors

        /// <summary>
        /// A parameterless constructor is required by XmlSerializer to build the list during
        /// Deserialize.
        /// </summary>
        public CL_gV_LayerSettings()
        {
        }

        /// <summary>
        /// Legt gleich die Layersteueung des VD-Dokumentes an
        /// </summary>
        /// <param name="clVDpro"></param>
        public CL_gV_LayerSettings(vdDocument clVDpro)
        {
            Create(clVDpro);
        }

        #endregion Constructors

        #region Data Methods

        /// <summary>
        /// Prüft, ob ein Layer vorhanden ist
        /// </summary>
        /// <param name="csLayerName"></param>
        /// <returns></returns>
        public bool Exists(string csLayerName)
        {
            CL_gV_LayerState clLS = null;
            // Plain Equals is ordinal and case-sensitive, so "Layer1" and "layer1" count as
            // different entries, unlike the case-insensitive special-layer matching further down.
            for (int i = this.Count - 1; i >= 0; i--)
            {
                clLS = this[i];
                if (clLS.m_csName.Equals(csLayerName))
                    return true;
            }
            return false;
        }

        internal void AddIfNotExists(string csLayerName, vdDocument clVDpro)
        {
            if (this.Exists(csLayerName))
                return;

            // The two-argument overload creates the layer in the document when it is missing; the
            // new entry then takes that layer's current lock and frozen flags and its stored name.
            vdLayer clLayer = this.GetOrCreateLayer(clVDpro, csLayerName);
            CL_gV_LayerState clGVLS = new CL_gV_LayerState(clLayer.Name, clLayer.Lock, clLayer.Frozen);
            this.Add(clGVLS);
        }

        /// <summary>
        /// Die aktuelle Layersteuerung des VD-Dokumentes in die Liste übernehmen
        /// </summary>
        /// <param name="clVDpro"></param>
        public void Create(vdDocument clVDpro)
        {
            CL_gV_LayerState clGVLS = null;
            vdLayer clLayer = null;

            // Clearing first makes the list mirror the document exactly, in the order of its
            // Layers collection, instead of adding duplicates.
            this.Clear();
            for (int n = 0; n < clVDpro.Layers.Count; n++)
            {
                clLayer = clVDpro.Layers[n];
                clGVLS = new CL_gV_LayerState(clLayer.Name, clLayer.Lock, clLayer.Frozen);
                this.Add(clGVLS);
            }
        }

        internal vdLayer GetOrCreateLayer(vdDocument clVDpro, string csLayerName)
        {
            if (clVDpro != null)
            {
                // Any exception from finding or adding the layer is swallowed, so the caller only
                // ever sees a layer or null; a null document also yields null.
                try
                {
                    vdLayer cl = clVDpro.Layers.FindName(csLayerName);
                    if (cl == null)
                        cl = clVDpro.Layers.Add(csLayerName);

                    return cl;
                }
                catch
                {
                }
            }
            return null;
        }

        /// <summary>
        /// Bei allen Layern im VD-Dokument die Eigenschaften locked und frozen setzen
        /// </summary>
        /// <param name="clVDpro"></param>
        public void SetDrawing1(vdDocument clVDpro)
        {
            CL_gV_LayerState clGVLS = null;
            vdLayer clLayer = null;

            // Iterates backwards so that Remove inside the loop shifts only entries that have
            // already been visited.
            for (int n = this.Count - 1; n >= 0; n--)
            {
                clGVLS = this[n];
                // Passing null as the special-layer list means no layer is ever created here: an
                // entry whose layer is not in the document is removed from the list.
                clLayer = this.GetOrCreateLayer(clVDpro, clGVLS.m_csName, null);
                if (clLayer == null)
                {
                    this.Remove(clGVLS);
                    clGVLS = null;
                }
                else
                {
                    clLayer.Frozen = clGVLS.m_bFrozen;
                    clLayer.Lock = clGVLS.m_bLocked;
                }
            }
        }

        internal vdLayer GetOrCreateLayer(vdDocument clVDpro, string csLayerName, List<string> liSpecialLayers)
        {
            if (clVDpro != null)
            {
                try
                {
                    vdLayer cl = clVDpro.Layers.FindName(csLayerName);
                    // A missing layer is created only when its name matches the special list;
                    // otherwise cl stays null and the entry gets dropped by SetDrawing.
                    if (cl == null && liSpecialLayers != null)
                    {
                        for (int n = 0; n < liSpecialLayers.Count; n++)
                        {
                            // A trailing "*" turns the entry into a case-insensitive prefix.
                            // Example: with {"Temp*", "Grid"}, "TEMP_01" matches the prefix "Temp"
                            // and is created, while "GridLines" is not equal to "Grid" and returns
                            // null. A lone "*" leaves an empty prefix that matches every name.
                            if (liSpecialLayers[n].EndsWith("*"))
                            {
                                string cs = liSpecialLayers[n].Substring(0, liSpecialLayers[n].Length - 1);
                                if (csLayerName.StartsWith(cs, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    cl = clVDpro.Layers.Add(csLayerName);
                                    break;
                                }
                            }
                            else
                            {
                                if (csLayerName.Equals(liSpecialLayers[n], StringComparison.InvariantCultureIgnoreCase))
                                {
                                    cl = clVDpro.Layers.Add(csLayerName);
                                    break;
                                }
                            }
                        }
                    }
                    return cl;
                }
                catch
                {
                }
            }
            return null;
        }

        /// <summary>
        /// Bei allen Layern im VD-Dokument die Eigenschaften locked und frozen setzen
        /// </summary>
        /// <param name="clVDpro"></param>
        /// <param name="liSpecialLayers"></param>
        public void SetDrawing(vdDocument clVDpro, List<string> liSpecialLayers)
        {
            CL_gV_LayerState clGVLS = null;
            vdLayer clLayer = null;

            for (int n = this.Count - 1; n >= 0; n--)
            {
                clGVLS = this[n];
                // Same write-back as SetDrawing1, except that missing layers named in
                // liSpecialLayers are created before their stored frozen and locked flags are
                // applied.
                clLayer = this.GetOrCreateLayer(clVDpro, clGVLS.m_csName, liSpecialLayers);
                if (clLayer == null)
                {
                    this.Remove(clGVLS);
                    clGVLS = null;
                }
                else
                {
                    clLayer.Frozen = clGVLS.m_bFrozen;
                    clLayer.Lock = clGVLS.m_bLocked;
                }
            }
        }

        #endregion Data Methods

        #region XML-Serialisierung

        /// <summary>
        /// Serialisiert die aktuelle Liste in eine Datei
        /// </summary>
        /// <param name="strFileName"></param>
        public virtual void Serialize(string strFileName)
        {
            // A null or empty path returns without writing anything or signalling the caller.
            if (strFileName == null || strFileName.Length <= 0)
                return;

            TextWriter clWriter = null;
            try
            {
                // StreamWriter overwrites an existing file at this path.
                clWriter = new StreamWriter(strFileName);

                // Uses the runtime type, so a derived list serializes under its own type.
                XmlSerializer clSerializer = new XmlSerializer(this.GetType());
                clSerializer.Serialize(clWriter, this);
            }
            catch (Exception ex)
            {
                string cs = ex.Message;
                if (ex.InnerException != null)
                {
                    string csTxt = ex.InnerException.Message;
                }
            }
            finally
            {
                if (clWriter != null)
                    clWriter.Close();
            }
        }

        /// <summary>
        /// Fügt eine Datei in die aktuelle Liste ein.
        /// Diese muss vorher gelöscht werden, wenn sie mit den Werten der datei überschrieben werden soll.
        /// </summary>
        /// <param name="strFilename"></param>
        /// <returns></returns>
        public bool Deserialize(string strFilename)
        {
            if (string.IsNullOrEmpty(strFilename))
                return false;

            CL_gV_LayerSettings clSet = null;

            try
            {
                // Reads into a separate instance first, so the current contents are replaced only
                // after the whole file has parsed.
                XmlSerializer clDeserializer = new XmlSerializer(typeof(CL_gV_LayerSettings));
                FileStream clFs = new FileStream(strFilename, FileMode.Open);

                try
                {
                    clSet = (CL_gV_LayerSettings)clDeserializer.Deserialize(clFs);
                    clFs.Close();

                    // The list is cleared and refilled, so the file's entries replace the current
                    // ones rather than being appended.
                    this.Clear();
                    for (int n = 0; n < clSet.Count; n++)
                        this.Add(clSet[n]);
                    return true;
                }
                catch (Exception ex)
                {
                    string cs = ex.Message;
                    if (ex.InnerException != null)
                    {
                        string csTxt = ex.InnerException.Message;
                    }
                    // On a parse failure the stream is closed and false is returned, and this list
                    // keeps its previous entries.
                    if (clFs != null)
                        clFs.Close();
                    return false;
                }
            }
            catch (Exception ex)
            {
                string cs = ex.Message;
                if (ex.InnerException != null)
                {
                    string csTxt = ex.InnerException.Message;
                }
                return false;
            }
        }

        #endregion XML-Serialisierung
    }
}
