using System;
using System.Collections.Generic;
using System.IO;
using aldenor.TG;
using aldenor.GEO;
using aldenor.DataBase;
using aldenor.Tools;
namespace aldenor.DGM
{
    /// <summary>
    /// Each instance is one grid of a model. Blocks are joined through NextBlock into one chain
    /// that starts at the root (level 0) and holds the sub-blocks, while MotherBlock points one
    /// level up. A sub-block's place in its mother is the half-open index range IndexMinMoBlk to
    /// IndexMaxMoBlk. The cached sine and cosine fields change only in BlockGroesseErmitteln,
    /// SetSinPktMax, CreateSubBlock and LoadDB, so the Rotation and Einfallen setters alone leave
    /// the coordinate methods working with the old angles.
    /// </summary>
    public class CL_melbeVik_BLOCK
    {
        /// <summary>
        /// The client handle is passed on unchanged to the blocks that CreateSubBlock and LoadDB
        /// construct; nothing else in this class reads it. The user-break delegate stored beside it
        /// is handled the same way: it is stored and handed on, never invoked here.
        /// </summary>
        private CL_melbeVik_App m_clApp;

        // Index im DB
        private int m_nId;
        // Index im DB des zugehoerigen Modells
        private int m_nId_Modell;
        // Index im DB des Mutterblocks
        private int m_nId_Mother;

        // dieser Block erscheint neu in DB
        private bool m_bNew;
        // dieser Block wurde modifiziert
        private bool m_bModified;
        // Block ist ausgewaehlt
        private bool m_bSelected;
        // Punkt min Koordinaten
        private Point3D m_PktMin;
        // Punkt max Koordinaten
        private Point3D m_PktMax;
        // Step des Blockes
        private Point3D m_Step;

        // Rotation (Winkel Y-Achse <-> WGK-Ost)
        private double m_dRichtung;
        // Einfallen des Blockes zur Horizontalen
        private double m_dEinfallen;

        // Sinus der Rotation
        private double m_dSinus;
        // Cosinus der Rotation
        private double m_dCosinus;
        // Sinus des Einfallwinkels
        private double m_dSinEinf;
        // Cosinus des Einfallwinkels
        private double m_dCosEinf;

        // Blockbezeichnung
        private string m_csName;

        // folgender Block
        private CL_melbeVik_BLOCK m_clNextBlock;
        // uebergeordneter (mother) Block
        private CL_melbeVik_BLOCK m_clMotherBlock;

        // index im uebergeordneten Block wo der Block beginnt
        private int[] m_nIndMinMoBlk = new int[3];
        // index im uebergeordneten Block wo der Block endet
        private int[] m_nIndMaxMoBlk = new int[3];
        // Anzahl Blockelemente ri 0, ms 1, z 2
        private int[] m_nAnzBlk = new int[3];
        // Ebene im Modell
        private int m_nLevel;

        // Flag welches angibt, ob ein Subblock existiert
        private int[,,] m_vnSubFlag = null;

        // Wertefeld des Blockes (Volumen, Attribute)
        private CL_melbeVik_BLOCK_VOL_ATT[,,] m_vclWerte = null;

        // Function to check User break
        // Zeigt auf eine Funktion die aufgerufen wird,
        // damit man im Client z. B. die Zeit abfragen kann,
        // um eine Funktionsunterbrechnung zu erkennen
        private aldenorFktChkUsrBreak m_FktCheckUserBreak = null;


        /// <summary>
        /// Without a client both handles stay null. Initialize then sets the default 1000 x 1000 x
        /// 100 box with steps of 25.
        /// </summary>
        public CL_melbeVik_BLOCK()
        {
            // Kein Client vorhanden
            m_clApp = null;
            m_FktCheckUserBreak = null;
            this.Initialize();
        }

        /// <summary>
        /// CreateSubBlock and LoadDB build their blocks through this constructor with this block's
        /// handles, so one client and one break delegate serve the whole chain.
        /// </summary>
        public CL_melbeVik_BLOCK(CL_melbeVik_App clApp, aldenorFktChkUsrBreak FktCheckUserBreak)
        {
            // Client handle
            m_clApp = clApp;
            m_FktCheckUserBreak = FktCheckUserBreak;
            this.Initialize();
        }

        /// <summary>
        /// Stays -1 until iSaveDB assigns the next free bl_raster id or LoadDB reads the stored
        /// one. GetMotherBlock matches on this value.
        /// </summary>
        public int ID
        {
            get { return m_nId; }
        }

        //**
        // der zugehoerigen Modell ID des Blocks
        //**
        public int ID_Modell
        {
            get { return m_nId_Modell; }
        }

        //**
        // Bezeichnung des Blocks
        //**
        public string Name
        {
            get { return m_csName; }
            set { m_csName = value; }
        }

        //**
        // die Ebene des Blocks im Modell
        //**
        public int Level
        {
            // Level 0 marks the root, and CreateSubBlock sets the mother's level plus one.
            // SetSubFlags, InterpoliereAttribut and iSaveDB all branch on this value.
            get { return m_nLevel; }
        }

        //**
        // der Block ist neu (noch nicht in DB gespeichert)
        //**
        public bool IsNew
        {
            // Setting this to true makes the next SaveDB insert the block under a fresh id.
            // iSaveDB clears it again right after the insert.
            get { return m_bNew; }
            set { m_bNew = value; }
        }

        //**
        // die Anzahl Elemente in den Richtungen ri, ms und z
        //**
        public int[] CountBlock
        {
            // Returns the live array, so writing through it changes the grid size without touching
            // PktMax or the value array. SetSinPktMax recomputes PktMax from the counts, and
            // AllocVolAtt sizes a new value array from them.
            get { return m_nAnzBlk; }
        }

        public Point3D PktMin
        {
            get { return m_PktMin; }
            // The setter writes into the existing Point3D through Set and does not keep the
            // caller's reference. The getter, however, hands out the stored object itself, so
            // changing its X, Y or Z moves the block.
            set { m_PktMin.Set(value); }
        }

        public Point3D PktMax
        {
            get { return m_PktMax; }
            set { m_PktMax.Set(value); }
        }

        public Point3D Step
        {
            get { return m_Step; }
            // Step.X spaces the ri direction and Step.Z is the layer height. Step.Y is the length
            // along the ms direction: its horizontal spacing is Step.Y times the cosine of the
            // dip, and each row drops by Step.Y times the sine of the dip.
            set { m_Step.Set(value); }
        }

        public double Rotation
        {
            get { return m_dRichtung; }
            // The angle is only stored here. The sine and cosine used by the coordinate methods
            // change only when BlockGroesseErmitteln or SetSinPktMax runs.
            set { m_dRichtung = value; }
        }


        public double Einfallen
        {
            get { return m_dEinfallen; }
            // Like Rotation, this changes the cached dip sine and cosine only through
            // BlockGroesseErmitteln or SetSinPktMax.
            set { m_dEinfallen = value; }
        }


        public int[,,] SubFlag
        {
            // Null until SetSubFlags runs. After that, each cell holds the number of sub-blocks
            // whose mother range covers it, so 0 means the cell is not refined.
            get { return m_vnSubFlag; }
        }


        public int[] IndexMinMoBlk
        {
            get { return m_nIndMinMoBlk; }
            // Replaces the array reference, so the block and the caller then share one array. The
            // values are 0-based element indices in the mother; bl_raster stores them 1-based.
            set { m_nIndMinMoBlk = value; }
        }

        public int[] IndexMaxMoBlk
        {
            get { return m_nIndMaxMoBlk; }
            set { m_nIndMaxMoBlk = value; }
        }

        public CL_melbeVik_BLOCK NextBlock
        {
            get { return m_clNextBlock; }
            // The chain order matters: SetSelectionSet pairs table rows with it, and iSaveDB hands
            // out ids along it.
            set { m_clNextBlock = value; }
        }

        public CL_melbeVik_BLOCK MotherBlock
        {
            get { return m_clMotherBlock; }
            set { m_clMotherBlock = value; }
        }

        public CL_melbeVik_BLOCK_VOL_ATT[,,] VOL_ATT_Values
        {
            // Null until AllocVolAtt, LoadVolumenDB or LoadAttributDB runs; the array is indexed
            // [ri, ms, z].
            get { return m_vclWerte; }
        }


        //***********************************************
        // Block initialisieren
        //***********************************************
        public void Initialize()
        {
            // Resets the block to a default 1000 x 1000 x 100 box with steps of 25, which matches
            // the 40 x 40 x 4 counts set below (1000 / 25 = 40, 100 / 25 = 4). Links and the value
            // and flag arrays are simply dropped; Free releases the following blocks first and
            // then calls this.
            m_csName = "NN";

            // -1 marks a block that has no database row yet.
            m_nId = -1;
            m_nId_Modell = -1;
            m_nId_Mother = -1;
            m_nLevel = 0;

            m_bNew = false;
            m_bModified = false;
            m_bSelected = false;

            // Punkt min Koordinaten
            m_PktMin = new Point3D();

            // Punkt max Koordinaten
            m_PktMax = new Point3D(1000.0, 1000.0, 100.0);
            // Step im Block
            m_Step = new Point3D(25.0, 25.0, 25.0);

            // Anzahl Elemente
            m_nAnzBlk[0] = 40;
            m_nAnzBlk[1] = 40;
            m_nAnzBlk[2] = 4;

            // Position im Mutterblock
            m_nIndMinMoBlk[0] = 0;
            m_nIndMinMoBlk[1] = 0;
            m_nIndMinMoBlk[2] = 0;

            // Position im Mutterblock
            m_nIndMaxMoBlk[0] = 40;
            // The default mother range spans the full 40 x 40 x 4 grid. CreateSubBlock likewise
            // gives a new sub-block a range covering the whole of its mother.
            m_nIndMaxMoBlk[1] = 40;
            m_nIndMaxMoBlk[2] = 4;

            // Rotation (Winkel Y-Achse <-> WGK-Ost),
            // Einfallen des Blockes zur Horizontalen
            m_dRichtung = 0.0;
            m_dEinfallen = 0.0;

            // Sinus der Rotation, Cosinus der Rotation
            m_dSinus = 0.0;
            // A cosine of 1 and a sine of 0 match the zero angles, so the coordinate methods work
            // on an unrotated, flat grid until the caches are refreshed.
            m_dCosinus = 1.0;
            // Sinus des Einfallwinkels
            m_dSinEinf = 0.0;
            // Cosinus des Einfallwinkels
            m_dCosEinf = 1.0;

            m_vnSubFlag = null;
            m_vclWerte = null;

            // Clearing the links here lets Free end with Initialize once it has released the rest
            // of the chain.
            m_clNextBlock = null;
            m_clMotherBlock = null;

            return;

        }   // m_clDGM.Initialize();


        //***********************************************
        // Speicher fuer Blockdaten reservieren
        //***********************************************
        internal bool AllocVolAtt()
        {
            m_vclWerte = null;

            // Any earlier array is replaced, so values loaded before are lost. The size comes from
            // the current counts, which is 40 x 40 x 4 = 6400 cells with the defaults.
            m_vclWerte = new CL_melbeVik_BLOCK_VOL_ATT[m_nAnzBlk[0], m_nAnzBlk[1], m_nAnzBlk[2]];
            if (m_vclWerte == null) return false;

            for (int iz = 0; iz < m_nAnzBlk[2]; iz++)
            {
                for (int ih = 0; ih < m_nAnzBlk[1]; ih++)
                {
                    for (int ir = 0; ir < m_nAnzBlk[0]; ir++)
                    {
                        // Each cell gets its own object, so a later write to dWert, bDefined or
                        // clFarbe in one cell does not touch its neighbours.
                        m_vclWerte[ir, ih, iz] = new CL_melbeVik_BLOCK_VOL_ATT();
                        if (m_vclWerte[ir, ih, iz] == null) return false;
                    }
                }
            }

            return true;

        }   // AllocVolAtt()


        //***********************************************
        // Freigabe des reservierten Feldes
        //***********************************************
        internal void FreeVolAtt()
        {
            // Only the reference is dropped. SetFarben and GetNextRandKantenRaster return early
            // when it is null, while SetVolProzente and CreateIsoRaster expect it to be set.
            if (m_vclWerte != null) m_vclWerte = null;

            return;

        }   // FreeVolAtt()


        //***********************************************
        // Freigabe des reservierten Feldes
        //***********************************************
        internal void Free()
        {
            // Releases the rest of the chain first, by recursion, so the call depth grows with the
            // number of following blocks. After Initialize the block is back at its defaults with
            // no links.
            if (m_clNextBlock != null)
            {
                m_clNextBlock.Free();
                m_clNextBlock = null;
            }

            if (m_vnSubFlag != null) m_vnSubFlag = null;
            FreeVolAtt();

            Initialize();

            return;

        }   // m_clDGM.Free(); 

        //***********************************************
        // der Mutterblock mit angegebener ID
        //***********************************************
        public CL_melbeVik_BLOCK GetMotherBlock(int nId)
        {
            // Searches from this block along NextBlock, so only blocks at or after it can be
            // found, and the first block with a matching id wins. Blocks not yet saved all carry
            // id -1, so a search for -1 returns the first of them.
            for (CL_melbeVik_BLOCK clBlock = this; clBlock != null; clBlock = clBlock.m_clNextBlock)
            {
                if (clBlock.m_nId == nId)
                    return clBlock;
            }

            return null;

        }   // m_clDGM.GetMotherBlock(int nId);


        //**
        //**
        // einen neuen Subblock erzeugen
        //**
        //**
        public CL_melbeVik_BLOCK CreateSubBlock()
        {
            // The new block knows its mother through MotherBlock only and is not placed in the
            // NextBlock chain here. SetSubFlags, iSaveDB and the other chain walks only see blocks
            // that are in the chain.
            CL_melbeVik_BLOCK clSubBlock = new CL_melbeVik_BLOCK(m_clApp, this.m_FktCheckUserBreak);
            clSubBlock.m_bNew = true;
            // die Id setze ich im Save, da diese erst vergeben werden kann wenn man weiss,
            // wie viele Blocke gespeichert werden      
            clSubBlock.m_nId = -1;
            clSubBlock.m_nId_Modell = this.m_nId_Modell;
            clSubBlock.m_nId_Mother = this.m_nId;
            clSubBlock.m_nLevel = this.m_nLevel + 1;
            // Halving the step and doubling the counts below keeps the same extent: a row of 40
            // elements at step 25 becomes 80 elements at 12.5, and both are 1000 long.
            clSubBlock.m_Step.Set((this.m_Step.X * 0.5), (this.m_Step.Y * 0.5), (this.m_Step.Z * 0.5));
            clSubBlock.m_PktMin.Set(this.m_PktMin);
            clSubBlock.m_PktMax.Set(this.m_PktMax);
            for (int i = 0; i < 3; i++)
            {
                // The sub-block starts out covering its entire mother, from 0 up to the mother's
                // counts as a half-open range.
                clSubBlock.m_nIndMinMoBlk[i] = 0;
                clSubBlock.m_nIndMaxMoBlk[i] = this.m_nAnzBlk[i];
                clSubBlock.m_nAnzBlk[i] = this.m_nAnzBlk[i] * 2;
            }
            // The angles and their cached sines and cosines are copied, so the sub-block's grid
            // keeps its mother's orientation without another trig refresh.
            clSubBlock.m_dRichtung = this.m_dRichtung;
            clSubBlock.m_dSinus = this.m_dSinus;
            clSubBlock.m_dCosinus = this.m_dCosinus;
            clSubBlock.m_dEinfallen = this.m_dEinfallen;
            clSubBlock.m_dSinEinf = this.m_dSinEinf;
            clSubBlock.m_dCosEinf = this.m_dCosEinf;
            // Der Mutterblock wird gesetzt
            clSubBlock.m_clMotherBlock = this;
            return clSubBlock;
        }


        //***********************************************
        // Subflaglisten setzen
        //***********************************************
        public bool SetSubFlags()
        {
            int ir, ih, iz;
            CL_melbeVik_BLOCK clBlock;
            CL_melbeVik_BLOCK clMoBlock;

            for (clBlock = this; clBlock != null; clBlock = clBlock.m_clNextBlock)
            {
                // First pass: every block from this one onwards gets a zeroed flag array sized by
                // its own counts. Each mother must lie in this part of the chain, because the
                // second pass writes into the mother's array.
                clBlock.m_vnSubFlag =
                    new int[clBlock.m_nAnzBlk[0], clBlock.m_nAnzBlk[1], clBlock.m_nAnzBlk[2]];

                if (clBlock.m_vnSubFlag == null) return false;

                for (ir = 0; ir < clBlock.m_nAnzBlk[0]; ir++)
                {
                    for (ih = 0; ih < clBlock.m_nAnzBlk[1]; ih++)
                    {
                        for (iz = 0; iz < clBlock.m_nAnzBlk[2]; iz++)
                        {
                            clBlock.m_vnSubFlag[ir, ih, iz] = 0;
                        }
                    }
                }
            }

            clBlock = this;

            while (clBlock != null)
            {
                // The root has no mother range to mark.
                if (clBlock.m_nLevel == 0)
                {
                    clBlock = clBlock.m_clNextBlock;
                    continue;
                }

                if ((clMoBlock = clBlock.m_clMotherBlock) == null)
                {
                    clBlock = clBlock.m_clNextBlock;
                    continue;
                }

                // Each mother cell inside the half-open range gets one count per sub-block that
                // covers it, so two sub-blocks over the same cell leave 2 there. Example: a range
                // of 10..12 in ri, 0..40 in ms and 0..4 in z marks 2 x 40 x 4 = 320 mother cells.
                for (iz = clBlock.m_nIndMinMoBlk[2]; iz < clBlock.m_nIndMaxMoBlk[2]; iz++)
                {
                    for (ih = clBlock.m_nIndMinMoBlk[1]; ih < clBlock.m_nIndMaxMoBlk[1]; ih++)
                    {
                        for (ir = clBlock.m_nIndMinMoBlk[0]; ir < clBlock.m_nIndMaxMoBlk[0]; ir++)
                        {
                            clMoBlock.m_vnSubFlag[ir, ih, iz]++;
                        }
                    }
                }

                clBlock = clBlock.m_clNextBlock;

            }
            
            return true;

        }   // SetSubFlags()


        //***********************************************
        // alle Blockelemente einfaerben
        //***********************************************
        public void SetFarben(bool bOnlyDefinedValues, CL_melbeVik_ColorScale clAktFbSkala)
        {
            // Does nothing when no values are allocated.
            if (m_vclWerte == null) return;

            int ir, ih;

            for (int iz = 0; iz < m_nAnzBlk[2]; iz++)
            {
                for (ir = 0; ir < m_nAnzBlk[0]; ir++)
                {
                    for (ih = 0; ih < m_nAnzBlk[1]; ih++)
                    {
                        // With bOnlyDefinedValues set, cells that were never loaded get White;
                        // otherwise every cell gets the scale colour for its dWert. Once values
                        // exist, the scale object must not be null.
                        if (bOnlyDefinedValues == true && m_vclWerte[ir, ih, iz].bDefined == false)
                        {
                            m_vclWerte[ir, ih, iz].clFarbe = System.Drawing.Color.White;
                        }
                        else
                            m_vclWerte[ir, ih, iz].clFarbe = clAktFbSkala.GetColor(m_vclWerte[ir, ih, iz].dWert);
                    }
                }
            }

            return;

        }   // public void SetFarben(bool bOnlyDefinedValues, CL_melbeVik_ColorScale clAktFbSkala)


        //***********************************************
        // Werte aller Blockelemente in Prozent des Elementvolumens umrechnen
        //***********************************************
        public void SetVolProzente()
        {
            double dzInhalt;
            long ir, ih, iz;

            // The element content is divided by 100 so that dividing by it turns an absolute
            // volume into a percentage. Example: 7812.5 out of a 15625 element becomes 50. A zero
            // content leaves every value unchanged.
            dzInhalt = m_Step.Z * m_dCosEinf * m_Step.Y * m_Step.X;

            if (dzInhalt == 0.0) return;

            dzInhalt /= 100.0;

            // The value array is not checked for null, so it must be allocated first. Each value
            // is divided in place, so a second call divides again.
            for (iz = 0; iz < m_nAnzBlk[2]; iz++)
            {
                for (ih = 0; ih < m_nAnzBlk[1]; ih++)
                {
                    for (ir = 0; ir < m_nAnzBlk[0]; ir++)
                    {
                        m_vclWerte[ir, ih, iz].dWert /= dzInhalt;
                    }
                }
            }

            return;

        }   // public void SetVolProzente()


        //***********************************************
        // berechnet zu den angegebenen Indizes einen Geo-Punkt
        //***********************************************
        public void PunktKoordinaten(Point3D Punkt, int ir, int ih, int iz)
        {
            // Gives the node (lower corner) of element ir, ih, iz. ri runs along the rotated X
            // axis in steps of Step.X; ms runs along the rotated Y axis with horizontal spacing
            // Step.Y times the dip cosine and a drop of Step.Y times the dip sine per row; z rises
            // by Step.Z per layer. Example with no rotation, dip sine 0.5, dip cosine 0.866 and
            // steps of 25: node (2, 4, 1) lies +50 in X, +86.6 in Y and 25 - 4 * 12.5 = -25 in
            // height from PktMin. Indices equal to the counts give the far boundary nodes.
            double drMs = (m_Step.Y * m_dCosEinf);
            Punkt.X = m_PktMin.X + m_Step.X * ir * m_dCosinus + (drMs * ih) * m_dSinus;
            Punkt.Y = m_PktMin.Y - m_Step.X * ir * m_dSinus + (drMs * ih) * m_dCosinus;
            Punkt.Z = m_PktMin.Z - ih * m_Step.Y * m_dSinEinf + iz * m_Step.Z;

            return;

        }   // m_clDGM.PunktKoordinaten();


        //***********************************************
        // berechnet zu den angegebenen Indizes einen Geo-Punkt
        //***********************************************
        public Point3D PunktKoordinaten(int ir, int ih, int iz)
        {
            // Uses the same formula as the overload above but returns a new Point3D instead of
            // filling the caller's.
            double drMs;

            Point3D Punkt = new Point3D();

            drMs = (m_Step.Y * m_dCosEinf);
            Punkt.X = m_PktMin.X + m_Step.X * ir * m_dCosinus + (drMs * ih) * m_dSinus;
            Punkt.Y = m_PktMin.Y - m_Step.X * ir * m_dSinus + (drMs * ih) * m_dCosinus;
            Punkt.Z = m_PktMin.Z - ih * m_Step.Y * m_dSinEinf + iz * m_Step.Z;

            return Punkt;

        }   // m_clDGM.PunktKoordinaten();


        //***********************************************
        // berechnet zu den angegebenen Indizes einen Blockmittelpunkt
        //***********************************************
        public void MittelpunktKoordinaten(Point3D Punkt, int ir, int ih, int iz)
        {
            double drMs;
            // Adding 0.5 to each index moves from the element's lower corner to its centre. With
            // steps of 25 and no angles, element (0, 0, 0) has its centre at PktMin + (12.5, 12.5,
            // 12.5).
            double driR = ir + 0.5;
            double driH = ih + 0.5;
            double driZ = iz + 0.5;

            drMs = (m_Step.Y * m_dCosEinf);
            Punkt.X = m_PktMin.X + m_Step.X * driR * m_dCosinus + (drMs * driH) * m_dSinus;
            Punkt.Y = m_PktMin.Y - m_Step.X * driR * m_dSinus + (drMs * driH) * m_dCosinus;
            Punkt.Z = m_PktMin.Z - driH * m_Step.Y * m_dSinEinf + driZ * m_Step.Z;

            return;

        }   // m_clDGM.MittelpunktKoordinaten();


        //***********************************************
        // berechnet von den angegebenen Indizes die Koordinaten des Blockmittelpunktes
        //***********************************************
        public Point3D MittelpunktKoordinaten(int ir, int ih, int iz)
        {
            // Returning form of the centre computation above.
            double drMs;
            double driR = ir + 0.5;
            double driH = ih + 0.5;
            double driZ = iz + 0.5;

            Point3D Punkt = new Point3D();

            drMs = (m_Step.Y * m_dCosEinf);
            Punkt.X = m_PktMin.X + m_Step.X * driR * m_dCosinus + (drMs * driH) * m_dSinus;
            Punkt.Y = m_PktMin.Y - m_Step.X * driR * m_dSinus + (drMs * driH) * m_dCosinus;
            Punkt.Z = m_PktMin.Z - driH * m_Step.Y * m_dSinEinf + driZ * m_Step.Z;

            return Punkt;

        }   // m_clDGM.MittelpunktKoordinaten();


        //***********************************************
        // berechnet zu den angegebenen Indizes einen Geo-Punkt
        // dFaktorZ ist ein multipilkations Faktor fuer
        // den Berechnung des Z-Wertes
        // der Z-Wert bezieht sich auf den Anfangspunkt des Stammblockes
        //***********************************************
        public void PunktKoordFaktor(Point3D Punkt, int ir, int ih, int iz, double dFaktorZ)
        {
            CL_melbeVik_BLOCK clBlock;
            CL_melbeVik_BLOCK clMoBlock;

            double drMs = (m_Step.Y * m_dCosEinf);
            Punkt.X = m_PktMin.X + m_Step.X * ir * m_dCosinus + (drMs * ih) * m_dSinus;
            Punkt.Y = m_PktMin.Y - m_Step.X * ir * m_dSinus + (drMs * ih) * m_dCosinus;

            // With a factor of 1 the result is the same as PunktKoordinaten. Otherwise only the
            // vertical steps are scaled by dFaktorZ. Because a sub-block's own PktMin.Z holds
            // unscaled heights, the height is rebuilt from the root: each level up adds its start
            // z index times the mother's Step.Z times the factor, and subtracts its start ms index
            // times the mother's Step.Y times the dip sine.
            if (dFaktorZ == 1.0)
            {
                Punkt.Z = m_PktMin.Z - ih * m_Step.Y * m_dSinEinf + iz * m_Step.Z;
            }
            else
            {
                double z = iz * m_Step.Z * dFaktorZ - ih * m_Step.Y * m_dSinEinf;
                clBlock = this;
                clMoBlock = clBlock.m_clMotherBlock;
                // Example without dip and with factor 2: a sub-block with Step.Z 12.5 that starts
                // at z index 2 of a root with Step.Z 25 gives iz = 1 a height of 1 * 12.5 * 2 + 2
                // * 25 * 2 = 125 above the root's PktMin.Z.
                while (clMoBlock != null)
                {
                    z += clBlock.m_nIndMinMoBlk[2] * clMoBlock.m_Step.Z * dFaktorZ - clBlock.m_nIndMinMoBlk[1] * clMoBlock.m_Step.Y * m_dSinEinf;
                    clBlock = clMoBlock;
                    clMoBlock = clBlock.m_clMotherBlock;
                }

                // When the loop ends, clBlock is the root, the first block up the chain without a
                // mother.
                Punkt.Z = clBlock.m_PktMin.Z + z; 
            }

            return;

        }   // m_clDGM.PunktKoordFaktor();


        //***********************************************
        // berechnet von den angegebenen WGK-Koordinaten die Block-Koordinaten
        //***********************************************
        public void TransGkToBlockKoord(Point3D PktBlock, Point3D PktGk)
        {
            // Rotates by the inverse of the turn used in PunktKoordinaten. A node Step.X * ir
            // along ri, taken relative to the transformed PktMin, lands at X = Step.X * ir and Y =
            // 0. The rotation is about the coordinate origin, so callers compare the result with
            // the transformed PktMin. Heights pass through unchanged, with no dip removed.
            PktBlock.X = PktGk.X * m_dCosinus - PktGk.Y * m_dSinus;
            PktBlock.Y = PktGk.X * m_dSinus + PktGk.Y * m_dCosinus;
            PktBlock.Z = PktGk.Z;

            return;

        }   // m_clDGM.TransGkToBlockKoord()


        //***********************************************
        // berechnet von den angegebenen WGK-Koordinaten die Block-Koordinaten
        //***********************************************
        public Point3D TransGkToBlockKoord(Point3D PktGk)
        {
            Point3D Punkt = new Point3D();

            // Returning form of the rotation above.
            Punkt.X = PktGk.X * m_dCosinus - PktGk.Y * m_dSinus;
            Punkt.Y = PktGk.X * m_dSinus + PktGk.Y * m_dCosinus;
            Punkt.Z = PktGk.Z;

            return Punkt;

        }   // m_clDGM.TransGkToBlockKoord()


        //***********************************************
        // Blockgroesse (Anzahl Ri, Ms und z-Blockelemente) aus der Bounding-Box berechnen
        //***********************************************
        public void BlockGroesseErmitteln(bool bDoAnzZ)
        {
            // The angles go through CLgtcTG.RADIANSG before Math.Sin and Math.Cos, which take
            // radians. From here on, every coordinate method uses these cached values.
            m_dSinus = Math.Sin(CLgtcTG.RADIANSG(m_dRichtung));
            m_dCosinus = Math.Cos(CLgtcTG.RADIANSG(m_dRichtung));

            m_dSinEinf = Math.Sin(CLgtcTG.RADIANSG(m_dEinfallen));
            m_dCosEinf = Math.Cos(CLgtcTG.RADIANSG(m_dEinfallen));

            // Both corners are rotated into the block frame so that the counts can be taken
            // directly along ri and ms.
            Point3D Punkt1 = TransGkToBlockKoord(m_PktMin);
            Point3D Punkt2 = TransGkToBlockKoord(m_PktMax);

            Point3D PointMin = new Point3D();
            Point3D PointMax = new Point3D();

            double driMs;

            // einen Punkt suchen wo die Minimalen Koordinatenwerten sind
            if (Punkt1.X > Punkt2.X)
            {
                // PointMin serves as the temporary for the swaps, which leave Punkt1 with the
                // smaller X and Y and Punkt2 with the larger; Z is not swapped.
                PointMin.X = Punkt1.X;
                Punkt1.X = Punkt2.X;
                Punkt2.X = PointMin.X;
            }
            if (Punkt1.Y > Punkt2.Y)
            {
                PointMin.Y = Punkt1.Y;
                Punkt1.Y = Punkt2.Y;
                Punkt2.Y = PointMin.Y;
            }

            // Blockgroesse ermittlen (Anzahl nX, nY , nZ)
            PointMin.Set(Punkt1);
            m_nAnzBlk[0] = 0;
            // Counting steps until the far corner, less a tolerance of 0.1 % of the step, rounds
            // partial elements up but ignores rounding noise. An extent of 1000 with step 25 gives
            // 40 (975 < 999.975 but 1000 is not); an extent of 1010 gives 41.
            while (PointMin.X < Punkt2.X - (m_Step.X * 0.001))
            {
                PointMin.X += m_Step.X;
                m_nAnzBlk[0]++;
            }
            m_nAnzBlk[1] = 0;
            driMs = (m_Step.Y * m_dCosEinf);
            // The ms count uses the horizontal spacing Step.Y times the dip cosine, so a steeper
            // dip packs more rows into the same plan extent.
            while (PointMin.Y < Punkt2.Y - (driMs * 0.001))
            {
                PointMin.Y += driMs;
                m_nAnzBlk[1]++;
            }

            // When bDoAnzZ is false, the existing z count is kept. Otherwise layers are counted up
            // to Punkt2.Z, starting from the height of the far ri/ms node at iz = 0, which already
            // includes the dip drop of all rows.
            if (bDoAnzZ == true)
            {
                PunktKoordinaten(PointMax, m_nAnzBlk[0], m_nAnzBlk[1], 0);

                m_nAnzBlk[2] = 0;
                while (PointMax.Z < Punkt2.Z - (m_Step.Z * 0.001))
                {
                    PointMax.Z += m_Step.Z;
                    m_nAnzBlk[2]++;
                }
            }

            // PktMax is then set to the far node of the whole grid, so it can move outward from
            // the value given: with an extent of 1010 and step 25 it ends up 1025 from PktMin
            // along ri.
            PunktKoordinaten(m_PktMax, m_nAnzBlk[0], m_nAnzBlk[1], m_nAnzBlk[2]);

            return;

        }   // m_clDGM.BlockGroesseErmitteln();


        //***********************************************
        // Cosinus und Sinus von Rotation und Einfallen neu notieren
        //***********************************************
        public void SetSinPktMax()
        {
            // Call this after Rotation or Einfallen change, or after the counts are set directly,
            // as LoadDB does for the root. The counts themselves are not recomputed.
            m_dSinus = Math.Sin(CLgtcTG.RADIANSG(m_dRichtung));
            m_dCosinus = Math.Cos(CLgtcTG.RADIANSG(m_dRichtung));

            m_dSinEinf = Math.Sin(CLgtcTG.RADIANSG(m_dEinfallen));
            m_dCosEinf = Math.Cos(CLgtcTG.RADIANSG(m_dEinfallen));

            PunktKoordinaten(m_PktMax, m_nAnzBlk[0], 
                             m_nAnzBlk[1], 
                             m_nAnzBlk[2]);
        }   // m_clDGM.SetSinPktMax();


        //***********************************************
        // Blockindizes zu einem angegebenen Geo-Punkt ausgeben
        //***********************************************
        public bool GetIndizes(Point3D point, out int ix, out int iy, out int iz)
        {
            // Returns, for each axis, the node index at or beyond the point, not the element that
            // contains it. The result is false when the point lies before PktMin or beyond the
            // grid; beyond the grid, the index is clamped to the count.
            Point3D geo_MIN = new Point3D();
            Point3D geo_Pt = new Point3D();
            Point3D geo_Pt1 = new Point3D();
            Point3D geo_Punkt = new Point3D();
            int[] nPos = new int[3];
            double drMs;
            int nPosIz;

            bool bBack = true;

            TransGkToBlockKoord(geo_MIN, m_PktMin);
            TransGkToBlockKoord(geo_Pt, point);
            geo_Pt1.Set(geo_MIN);

            // den X index suchen
            if (geo_Pt.X < geo_Pt1.X) bBack = false;
            nPos[0] = 0;
            // Stepping with a 0.1 % tolerance rounds up: with step 25, a point 60 along ri gives 3
            // (nodes 0, 25, 50, 75), while a point exactly 50 along gives 2. LoadDB relies on this
            // to turn a sub-block's PktMax into the end of its mother range.
            while (geo_Pt1.X < geo_Pt.X - m_Step.X * 0.001)
            {
                geo_Pt1.X += m_Step.X;
                nPos[0]++;
            }

            // den Y index suchen
            if (geo_Pt.Y < geo_Pt1.Y) bBack = false;
            nPos[1] = 0;
            drMs = (m_Step.Y * m_dCosEinf);
            while (geo_Pt1.Y < geo_Pt.Y - drMs * 0.001)
            {
                geo_Pt1.Y += drMs;
                nPos[1]++;
            }

            // den Z index suchen
            PunktKoordinaten(geo_Punkt, nPos[0], nPos[1], 0);
            if (geo_Pt.Z < geo_Punkt.Z) bBack = false;
            nPos[2] = 0;
            while (geo_Punkt.Z < geo_Pt.Z - m_Step.Z * 0.001)
            {
                geo_Punkt.Z += m_Step.Z;
                nPos[2]++;
            }

            // An index equal to the count is the far boundary and still counts as inside; only
            // larger indices are clamped and flagged.
            for (nPosIz = 0; nPosIz < 3; nPosIz++)
            {
                if (nPos[nPosIz] > m_nAnzBlk[nPosIz])
                {
                    nPos[nPosIz] = m_nAnzBlk[nPosIz];
                    bBack = false;
                }
            }

            ix = nPos[0];
            iy = nPos[1];
            iz = nPos[2];

            return bBack;

        }   // GetIndizes()


        //***********************************************
        // Blockelement-Indizes zu einem angegebenen Geo-Punkt ausgeben
        //***********************************************
        internal bool GetElementIndizes(Point3D point, out int ix, out int iy, out int iz)
        {
            Point3D geo_MIN = new Point3D();
            Point3D geo_Pt = new Point3D();
            int[] nPos = new int[3];
            double drMs;
            bool bBack = true;

            TransGkToBlockKoord(geo_MIN, m_PktMin);
            TransGkToBlockKoord(geo_Pt, point);
            drMs = (m_Step.Y * m_dCosEinf);

            // Truncating division gives the element that contains the point, unlike the node
            // search in GetIndizes: 60 along ri with step 25 gives 2. The small added tolerance
            // moves a point a hair short of a boundary into the next element (49.999 + 0.0025 over
            // 25 gives 2). The cast truncates towards zero, so points up to one step before PktMin
            // also give 0.
            nPos[0] = (int)((geo_Pt.X - geo_MIN.X + m_Step.X * 0.0001) / m_Step.X);
            nPos[1] = (int)((geo_Pt.Y - geo_MIN.Y + m_Step.Y * 0.0001) / drMs);
            // Adding back the row's dip drop, nPos[1] times Step.Y times the dip sine, levels the
            // height before it is divided into layers; geo_MIN.Z equals PktMin.Z because the
            // transform keeps Z. No index is clamped, and the result is always true.
            nPos[2] = (int)((geo_Pt.Z - geo_MIN.Z + nPos[1] * m_Step.Y * m_dSinEinf + m_Step.Z * 0.0001) / m_Step.Z);

            ix = nPos[0];
            iy = nPos[1];
            iz = nPos[2];

            return bBack;

        }   // GetElementIndizes()


        public bool CreateStructureTbl(CL_aldenorTypeTable clTblBlk)
        {
            // Rebuilds the table with one row (id, level, name) per block, in chain order starting
            // at this block. SetSelectionSet later reads the rows back in the same order.
            clTblBlk.Clear();

            for (CL_melbeVik_BLOCK clBlock = this; clBlock != null; clBlock = clBlock.m_clNextBlock)
            {
                clTblBlk.AddToList(clBlock. m_nId, clBlock.m_nLevel, clBlock.m_csName);
            }

            if (clTblBlk.Count == 0) return false;

            return true;

        }   // m_clDGM.CreateStructureTbl()


        //***********************************************
        // die ID des selektierten Blocks fuer ClientApplikation 
        // ermitteln und den Block als selektiert markieren
        //***********************************************
        internal int SetSelectionSet(CL_aldenorTypeTable clTblBlk, ref CL_melbeVik_BLOCK clAktSelBlock)
        {
            // Row i of the table is paired with the i-th block of the chain from this block, so
            // the table must come from CreateStructureTbl on the same chain, with unchanged length
            // and order. Each visited block has its flag set or cleared. If several rows are
            // selected, clAktSelBlock ends on the last of them, and the return value counts them
            // all.
            int nAnz = 0;

            CL_melbeVik_BLOCK clBlock = this;
            for (int i = 0; i < clTblBlk.Count; i++)
            {
                if (clTblBlk[i].m_bSelected == true)
                {
                    clBlock.m_bSelected = true;
                    clAktSelBlock = clBlock;
                    nAnz++;
                }
                else
                    clBlock.m_bSelected = false;

                clBlock = clBlock.m_clNextBlock;

            }

            return nAnz;

        }   // m_clDGM.SetSelectionSet()


        private void WelcheRasterElemente(CL_melbeVik_VolTriang clDreieck, out int iRasXmin, out int iRasXmax, out int iRasYmin, out int iRasYmax)
        {
            int i;
            double dXmin;
            double dXmax;
            double dYmin;
            double dYmax;
            double dX, dY;
            double driR, driH;
            int iriMin;
            int iriMax;
            int iriHmin;
            int iriHmax;
            double dRasterInc;

            // The block origin and each triangle corner go through aldenorGeo.TransR and TransH
            // with the block's sine and cosine. The corners are then taken relative to the origin
            // and enclosed in a box.
            driR = aldenorGeo.TransR(m_PktMin.X, m_PktMin.Y, m_dSinus, m_dCosinus);
            driH = aldenorGeo.TransH(m_PktMin.X, m_PktMin.Y, m_dSinus, m_dCosinus);

            dX = aldenorGeo.TransR(clDreieck.m_Koordinaten[0].X, clDreieck.m_Koordinaten[0].Y, m_dSinus, m_dCosinus);
            dY = aldenorGeo.TransH(clDreieck.m_Koordinaten[0].X, clDreieck.m_Koordinaten[0].Y, m_dSinus, m_dCosinus);

            dXmin = dX - driR;
            dYmin = dY - driH;
            dXmax = dXmin;
            dYmax = dYmin;

            for (i = 1; i < 3; i++)
            {
                dX = aldenorGeo.TransR(clDreieck.m_Koordinaten[i].X, clDreieck.m_Koordinaten[i].Y, m_dSinus, m_dCosinus);
                dY = aldenorGeo.TransH(clDreieck.m_Koordinaten[i].X, clDreieck.m_Koordinaten[i].Y, m_dSinus, m_dCosinus);

                dXmin = Math.Min((dX - driR), dXmin);
                dYmin = Math.Min((dY - driH), dYmin);
                dXmax = Math.Max((dX - driR), dXmax);
                dYmax = Math.Max((dY - driH), dYmax);
            }

            // Truncation gives the first element the box touches, and the loops below raise the
            // upper bounds until they cover the box, giving half-open ranges for the caller.
            // Example with step 25 and a box from 30 to 80: the first element is 1 and the upper
            // bound 3 is raised to 4, so elements 1 to 3 (25 to 100) are visited.
            dRasterInc = (m_Step.Y * m_dCosEinf);
            iriMin = (int)(dXmin / m_Step.X);
            iriMax = (int)(dXmax / m_Step.X);
            iriHmin = (int)(dYmin / dRasterInc);
            iriHmax = (int)(dYmax / dRasterInc);

            // Both ranges are clamped to the grid, so a triangle lying outside the block gives an
            // empty or shortened range.
            if (iriMin < 0) iriMin = 0;
            if (iriHmin < 0) iriHmin = 0;

            while (iriMax * m_Step.X < dXmax) iriMax++;
            if (iriMax > m_nAnzBlk[0]) iriMax = m_nAnzBlk[0];

            while (iriHmax * dRasterInc < dYmax) iriHmax++;
            if (iriHmax > m_nAnzBlk[1]) iriHmax = m_nAnzBlk[1];

            iRasXmin = iriMin;
            iRasXmax = iriMax;
            iRasYmin = iriHmin;
            iRasYmax = iriHmax;

        }   // DGM_clDGM.WelcheRasterElemente()


        //***********************************************
        // berechnet zu den angegebenen Indizes einen 
        // Massenraster
        //***********************************************
        private void RasterMassendifferenz(CL_melbeVik_AufAbtragRaster clAbAufRas,
                                          CL_melbeVik_VolTriang clDreieckL,
                                          CL_melbeVik_VolTriang clDreieckH,
                                          int nHoriz,
                                          double dZBezug )
        {

            int ir, im, i;
            int ihoriz = 0;

            int iRasXmin;
            int iRasXmax;
            int iRasYmin;
            int iRasYmax;

            eDgmBLOCK_Compare eCom;

            // The cutter and the two helper triangles are created once and reused for every cell
            // and every triangle piece.
            CL_melbeVik_Vol2Triang clRDreD = new CL_melbeVik_Vol2Triang();
            CL_melbeVik_VolFlaeche clFl1 = null;
            CL_melbeVik_VolTriang clMesh1 = new CL_melbeVik_VolTriang();
            CL_melbeVik_VolTriang clMesh2 = new CL_melbeVik_VolTriang();
            Point3D[] dreipunkte = new Point3D[3];
            double[] zliste1 = new double[3];
            double[] zliste2 = new double[3];
            double dArea;

            dreipunkte[0] = new Point3D();
            dreipunkte[1] = new Point3D();
            dreipunkte[2] = new Point3D();

            // den Rasterbereich berechnen,
            // !!! der gefütert wird !!!
            WelcheRasterElemente(clDreieckL, out iRasXmin, out iRasXmax, out iRasYmin, out iRasYmax);

            // The raster range comes from clDreieckL alone, and cells are visited as [ir, im],
            // with im running along ms.
            for (im = iRasYmin; im < iRasYmax; im++)
            {
                for (ir = iRasXmin; ir < iRasXmax; ir++)
                {
                    // All four cases run, HGNDdrZuHGNDhor included.
                    for (eCom = eDgmBLOCK_Compare.LGNDdrZuLGNDhor; (int)eCom < 4; eCom++)
                    {
                        switch (eCom)
                        {
                            case eDgmBLOCK_Compare.LGNDdrZuLGNDhor:
                                // Planes nHoriz and nHoriz + 1 bound the layer being evaluated,
                                // and each surface triangle is compared against both.
                                ihoriz = nHoriz;
                                break;
                            case eDgmBLOCK_Compare.LGNDdrZuHGNDhor:
                                ihoriz = nHoriz + 1;
                                break;
                            case eDgmBLOCK_Compare.HGNDdrZuLGNDhor:
                                ihoriz = nHoriz;
                                break;
                            case eDgmBLOCK_Compare.HGNDdrZuHGNDhor:
                                ihoriz = nHoriz + 1;
                                break;
                        }

                        for (i = 0; i < 2; i++)
                        {
                            // At plane ihoriz the cell is split along its diagonal from (ir + 1,
                            // im) to (ir, im + 1) into a lower-left and an upper-right triangle,
                            // both carrying the plane's node heights.
                            if (i == 0)
                            {
                                PunktKoordinaten(dreipunkte[0], ir, im, ihoriz);
                                PunktKoordinaten(dreipunkte[1], ir + 1, im, ihoriz);
                                PunktKoordinaten(dreipunkte[2], ir, im + 1, ihoriz);
                            }
                            else
                            {
                                PunktKoordinaten(dreipunkte[0], ir, im + 1, ihoriz);
                                PunktKoordinaten(dreipunkte[1], ir + 1, im, ihoriz);
                                PunktKoordinaten(dreipunkte[2], ir + 1, im + 1, ihoriz);
                            }

                            clMesh1.Set(dreipunkte[0], dreipunkte[1], dreipunkte[2]);

                            // A quick bounding-box rejection against clDreieckL's box. The H cases
                            // use the same box, so only cells near clDreieckL go on to the exact
                            // cut.
                            if (clDreieckL.m_dXmin > clMesh1.m_dXmax ||
                                clDreieckL.m_dXmax < clMesh1.m_dXmin ||
                                clDreieckL.m_dYmin > clMesh1.m_dYmax ||
                                clDreieckL.m_dYmax < clMesh1.m_dYmin
                                ) continue;


                            switch (eCom)
                            {
                                case eDgmBLOCK_Compare.LGNDdrZuLGNDhor:
                                case eDgmBLOCK_Compare.LGNDdrZuHGNDhor:
                                    // clDreieckL is cut in the first two cases and clDreieckH in
                                    // the last two.
                                    clRDreD.Cut2Triangs(clDreieckL, clMesh1);
                                    break;
                                case eDgmBLOCK_Compare.HGNDdrZuLGNDhor:
                                case eDgmBLOCK_Compare.HGNDdrZuHGNDhor:
                                    clRDreD.Cut2Triangs(clDreieckH, clMesh1);
                                    break;
                            }

                            if (clRDreD.m_nAnzFlaechen == 0)
                                continue;

                            // The cut yields up to two polygons, m_Fl1 and m_Fl2. Each is split
                            // into a fan of triangles around its first point, so a polygon with 5
                            // points gives 3 triangles. Their X and Y come from the polygon, and
                            // both height lists come from m_dZD1L and m_dZD2H.
                            for (int ifl = 1; ifl <= clRDreD.m_nAnzFlaechen; ifl++)
                            {
                                if (ifl == 1) clFl1 = clRDreD.m_Fl1;
                                else clFl1 = clRDreD.m_Fl2;

                                clMesh2.m_Koordinaten[0].X = clFl1.m_Pkt[0].X;
                                clMesh2.m_Koordinaten[0].Y = clFl1.m_Pkt[0].Y;
                                zliste1[0] = clFl1.m_dZD1L[0];
                                zliste2[0] = clFl1.m_dZD2H[0];

                                for (int n = 1; n < clFl1.m_nAnzPkt - 1; n++)
                                {
                                    clMesh2.m_Koordinaten[1].X = clFl1.m_Pkt[n].X;
                                    clMesh2.m_Koordinaten[1].Y = clFl1.m_Pkt[n].Y;
                                    clMesh2.m_Koordinaten[2].X = clFl1.m_Pkt[n + 1].X;
                                    clMesh2.m_Koordinaten[2].Y = clFl1.m_Pkt[n + 1].Y;

                                    zliste1[1] = clFl1.m_dZD1L[n];
                                    zliste1[2] = clFl1.m_dZD1L[n + 1];
                                    zliste2[1] = clFl1.m_dZD2H[n];
                                    zliste2[2] = clFl1.m_dZD2H[n + 1];

                                    // DeltaVolumen takes dZBezug and returns a volume together
                                    // with the piece's area; only positive volumes are booked.
                                    double transportvol = clMesh2.DeltaVolumen(zliste1, zliste2, dZBezug, out dArea);

                                    switch (eCom)
                                    {
                                        // The contribution at plane nHoriz is booked with a minus
                                        // sign and the one at nHoriz + 1 with a plus, so each cell
                                        // collects the difference between the two planes. For
                                        // example, 500 at nHoriz and 200 at nHoriz + 1 leave -500
                                        // + 200 = -300 in that cell's Auftrag. The clDreieckH
                                        // cases fill Abtrag the same way.
                                        case eDgmBLOCK_Compare.LGNDdrZuLGNDhor:
                                            if (transportvol > 0.0) clAbAufRas.AddAuftrag(ir, im, -transportvol, dArea); 
                                            break;

                                        case eDgmBLOCK_Compare.LGNDdrZuHGNDhor:
                                            if (transportvol > 0.0) clAbAufRas.AddAuftrag(ir, im, transportvol, dArea); 
                                            break;

                                        case eDgmBLOCK_Compare.HGNDdrZuLGNDhor:
                                            if (transportvol > 0.0) clAbAufRas.AddAbtrag(ir, im, -transportvol, dArea); 
                                            break;

                                        case eDgmBLOCK_Compare.HGNDdrZuHGNDhor:
                                            if (transportvol > 0.0) clAbAufRas.AddAbtrag(ir, im, transportvol, dArea); 
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return;

        }   // DGM_clDGM.RasterMassendifferenz()


        internal bool Massenberechnung(CL_melbeVik_AufAbtragRaster clAbAufRas, string szVolTempFile, int nHoriz, double dZBezug)
        {
            CL_melbeVik_VolTriang clTri1 = new CL_melbeVik_VolTriang();
            CL_melbeVik_VolTriang clTri2 = new CL_melbeVik_VolTriang();
            Point3D geo1 = new Point3D();
            Point3D geo2 = new Point3D();
            Point3D geo3 = new Point3D();
            // CLgtcTG.georoundoff is a shared static tolerance. It is tightened to 1e-13 for the
            // geometry calls below and then set back to the saved value, so later code sees its
            // old setting.
            double dBuffer = CLgtcTG.georoundoff;

            CLgtcTG.georoundoff = 1.0E-13;

            // den Volumen-Raster nullen
            clAbAufRas.SetZero();

            // The raster was zeroed just before, so after each call it holds only layer nHoriz,
            // and BerechneVolumina reads it out before the next call. A missing file makes the
            // FileStream constructor throw, and the exception reaches the caller.
            FileStream fiTemp = new FileStream(szVolTempFile, FileMode.Open, FileAccess.Read);
            if (fiTemp == null) return false;

            BinaryReader sr = new BinaryReader(fiTemp, System.Text.Encoding.ASCII);
            if (sr == null) return false;
            
            // Each record holds two triangles of three points each, 18 doubles or 144 bytes: first
            // the triangle used as clDreieckL, then the one used as clDreieckH. A file whose
            // length is not a multiple of 144 bytes ends in an EndOfStreamException from
            // ReadDouble.
            while (sr.BaseStream.Position < sr.BaseStream.Length)
            {
                geo1.X = sr.ReadDouble();
                geo1.Y = sr.ReadDouble();
                geo1.Z = sr.ReadDouble();
                geo2.X = sr.ReadDouble();
                geo2.Y = sr.ReadDouble();
                geo2.Z = sr.ReadDouble();
                geo3.X = sr.ReadDouble();
                geo3.Y = sr.ReadDouble();
                geo3.Z = sr.ReadDouble();
                clTri1.Set(geo1, geo2, geo3);

                geo1.X = sr.ReadDouble();
                geo1.Y = sr.ReadDouble();
                geo1.Z = sr.ReadDouble();
                geo2.X = sr.ReadDouble();
                geo2.Y = sr.ReadDouble();
                geo2.Z = sr.ReadDouble();
                geo3.X = sr.ReadDouble();
                geo3.Y = sr.ReadDouble();
                geo3.Z = sr.ReadDouble();
                clTri2.Set(geo1, geo2, geo3);

                // Pairs are skipped when the area aldenorGeo.Flaecheninhalt gives for the first
                // triangle is below 0.01 in absolute value, whichever way its corners wind.
                if (Math.Abs(aldenorGeo.Flaecheninhalt(clTri1.m_Koordinaten, 3)) < 0.01) continue;

                RasterMassendifferenz(clAbAufRas, clTri1, clTri2, nHoriz, dZBezug);
            }

            fiTemp.Close();

            CLgtcTG.georoundoff = dBuffer;

            return true;

        }   // m_clDGM.Massenberechnung()


        internal bool BerechneVolumina(CL_aldenorDB clDB, string szVolTempFile, int nVolumenId, double dZBezug)
        {
            // Raster anlegen
            CL_melbeVik_AufAbtragRaster clAbAufRas = new CL_melbeVik_AufAbtragRaster(m_nAnzBlk[0], m_nAnzBlk[1]);
            if (clAbAufRas == null)
            {
                return false;
            }

            // alle Elemente des Blockes bearbeiten
            // das Volumen in das Datenbank schreiben
            int ir, ih, iz;
            double dVolumen;
            double drInh;
            // The full element volume is Step.X * Step.Y * Step.Z times the dip cosine; with steps
            // of 25 and no dip it is 15625.
            drInh = m_Step.Z * m_dCosEinf * m_Step.Y * m_Step.X;

            for (iz = 0; iz < m_nAnzBlk[2]; iz++)
            {
                // The whole triangle file is read again for each layer, with iz passed as the
                // lower plane.
                Massenberechnung(clAbAufRas, szVolTempFile, iz, dZBezug);   //  Volumen berechnen

                for (ih = 0; ih < m_nAnzBlk[1]; ih++)
                {
                    for (ir = 0; ir < m_nAnzBlk[0]; ir++)
                    {

                        // Net volume per cell: anything under 0.1 becomes 0 and is not written,
                        // and anything within 0.1 of a full element becomes exactly full, so
                        // 15624.95 is stored as 15625.
                        dVolumen = clAbAufRas.Auftrag(ir, ih) - clAbAufRas.Abtrag(ir, ih);

                        if (dVolumen >= 0.1)
                        {
                            if (dVolumen > drInh - 0.1)
                                dVolumen = drInh;
                        }
                        else
                            dVolumen = 0.0;

                        // One bl_volumen row is written per element with a positive volume. Unless
                        // the caller already has the database open, AddVolumenDB opens, commits
                        // and closes for each row.
                        if (dVolumen > 0.0)
                            AddVolumenDB(clDB, ir, ih, iz, nVolumenId, dVolumen);

                    }    // for (ir = 0; ir < m_nAnzBlk[0]; ir++)

                }    // for (ih = 0; ih < m_nAnzBlk[1]; ih++)

            }    // for (iz = 0; iz < m_nAnzBlk[2]; iz++)
            
            return true;

        }   // m_clDGM.BerechneVolumina()


        internal bool InterpoliereAttribut(CL_aldenorDB clDB, CL_melbeVik clNetz, int nAttributID)
        {
            bool bBack;
            int ir, ih, iz;
            int irBlk, ihBlk, izBlk;
            int iPosSav = -1;
            Point3D P1 = new Point3D();
            Point3D P2 = new Point3D();
            Point3D Mitte = new Point3D();
            double dAttrWert;

            // A sub-block that starts above the bottom layer of its mother, or that has such an
            // ancestor, does not reach layer 0 of the model. In that case the method returns true
            // without writing anything.
            if (m_nLevel > 0)
            {
                CL_melbeVik_BLOCK clMo = this;
                if (clMo.m_nIndMinMoBlk[2] > 0) return true;
                while (clMo.m_clMotherBlock != null)
                {
                    clMo = clMo.m_clMotherBlock;
                    if (clMo.m_nIndMinMoBlk[2] > 0) return true;
                }
            }

            iz = 0;

            // Only layer 0 is sampled. Each cell's point is the midpoint between nodes (ir, ih, 0)
            // and (ir + 1, ih + 1, 0), the centre of its base face, which includes half a row of
            // dip drop.
            for (ir = 0; ir < m_nAnzBlk[0]; ir++)
            {
                for (ih = 0; ih < m_nAnzBlk[1]; ih++)
                {
                    PunktKoordinaten(P1, ir, ih, iz);
                    PunktKoordinaten(P2, ir + 1, ih + 1, iz);

                    Mitte.X = (P1.X + P2.X) * 0.5;
                    Mitte.Y = (P1.Y + P2.Y) * 0.5;
                    Mitte.Z = (P1.Z + P2.Z) * 0.5;

                    // When InterpolPktHoehe succeeds, Mitte.Z holds the surface height. iPosSav is
                    // passed by ref on every call, so its value carries from one cell to the next.
                    if ((bBack = clNetz.InterpolPktHoehe(Mitte, ref iPosSav)) == true)
                    {
                        // Without attributes on clNetz, the value stored is the surface height,
                        // written to cell (ir, ih, 0).
                        dAttrWert = Mitte.Z;

                        irBlk = ir;
                        ihBlk = ih;
                        izBlk = iz;

                        if (clNetz.MitAttributen == true)
                        {

                            // With attributes, the element is looked up again from the point,
                            // which now sits at surface height, so the row can land in the higher
                            // z layer the surface passes through. The attribute value then
                            // replaces the height, and a failed attribute interpolation writes
                            // nothing.
                            GetElementIndizes(Mitte, out irBlk, out ihBlk, out izBlk);


                            bBack = clNetz.InterpolPktAttribut(Mitte, ref iPosSav, out dAttrWert);
                        }

                        if (bBack)
                            AddAttributDB(clDB, irBlk, ihBlk, izBlk, nAttributID, dAttrWert);
                    }

                }    // for (ih = 0; ih < m_nAnzBlk[1]; ih++)

            }    // for (ir= 0; ir < m_nAnzBlk[0]; ir++)

            return true;

        }   // InterpoliereAttribut()


        internal bool CreateIsoRaster(CL_melbeVik_IsoGrid clIsoRaster, int nIndZ)
        {
            bool bBack = true;

            // Isoliniengrid vorbereiten
            clIsoRaster.Clear();
            // The grid is cleared and sized to the block's ri and ms counts before any point is
            // added.
            clIsoRaster.CountXR = m_nAnzBlk[0];
            clIsoRaster.CountYH = m_nAnzBlk[1];

            int iPktNr;
            Point3D Mitte;

            for (int iHor = 0; iHor < m_nAnzBlk[1]; iHor++)
            {
                for (int iri = 0; iri < m_nAnzBlk[0]; iri++)
                {
                    // Undefined cells are left out. Each defined cell adds its centre on layer
                    // nIndZ with its value as the height, and the first failed AddNewPunkt ends
                    // the method with false. The value array must be allocated and nIndZ must be
                    // below the z count.
                    if (m_vclWerte[iri, iHor, nIndZ].bDefined != true) continue;

                    Mitte = MittelpunktKoordinaten(iri, iHor, nIndZ);
                    Mitte.Z = m_vclWerte[iri, iHor, nIndZ].dWert;

                    if ((bBack = clIsoRaster.Punkte.AddNewPunkt(Mitte, null, out iPktNr)) == false)
                        return bBack;
                } 
            }

            return bBack;

        }   // m_clDGM.CreateIsoRaster()


        public int GetNextRandKantenRaster(int nIndZni, List<Point3D> clPunkte, out System.Drawing.Color clAktFarbe)
        {
            // Traces the boundary of the region, on layer nIndZni, that holds the first coloured
            // cell and shares its colour. When clPunkte is given, the boundary nodes are appended
            // to it. The return value starts at 2 and grows by one at each change of direction; it
            // is 0 when no values exist or every cell is Color.Empty, and clAktFarbe then stays
            // White.
            clAktFarbe = System.Drawing.Color.White;

            int nAnzKanten = 0;

            // kein Block mit Wertefeld (Isotop, Dichte, Attribut usw.)
            if (m_vclWerte == null) return nAnzKanten;

            int nRandElementRi = -1;
            int nRandElementHo = -1;
            // Rows ih form the outer loop and ri the inner one. The first cell whose colour
            // differs from Color.Empty becomes the start, and setting both counters to their
            // limits leaves both loops.
            for (int iHor = 0; iHor < m_nAnzBlk[1]; iHor++)
            {
                for (int iri = 0; iri < m_nAnzBlk[0]; iri++)
                {
                    if (m_vclWerte[iri, iHor, nIndZni].clFarbe != System.Drawing.Color.Empty)
                    {
                        nRandElementRi = iri;
                        nRandElementHo = iHor;
                        clAktFarbe = m_vclWerte[iri, iHor, nIndZni].clFarbe;
                        iri = m_nAnzBlk[0];
                        iHor = m_nAnzBlk[1];
                    }
                }
            }

            if (nRandElementRi == -1 && nRandElementHo == -1) return nAnzKanten;


            int ir = nRandElementRi;
            int ih = nRandElementHo;

            // The start cell's west edge, from node (ir, ih) to node (ir, ih + 1), is the first
            // boundary piece; the walk continues from its upper end, heading north.
            nAnzKanten = 2;
            if (clPunkte != null)
            {
                clPunkte.Add(PunktKoordinaten(ir, ih, nIndZni));
                clPunkte.Add(PunktKoordinaten(ir, ih + 1, nIndZni));
            }

            ir = nRandElementRi;
            ih = nRandElementHo + 1;
            bool bFound = true;
            eDgmBLOCK_RiSearch eSearch = eDgmBLOCK_RiSearch.RI_NORD;
            eDgmBLOCK_RiSearch eStart = eDgmBLOCK_RiSearch.RI_WEST;
            int i = 0;
            // The walk moves from node to node, and each direction tests the cell on one side of
            // the edge it would follow: west tests cell (ir - 1, ih), north (ir, ih), east (ir, ih
            // - 1) and south (ir - 1, ih - 1). Up to three directions are tried per step, in enum
            // order starting at eStart, and i skips candidates already known to fail.
            do
            {
                for (int idx = i; idx < 3; idx++)
                {
                    switch ((eDgmBLOCK_RiSearch)(((int)eStart + idx) % 4))
                    {
                        case eDgmBLOCK_RiSearch.RI_WEST:
                            if (ir > 0 && ih < m_nAnzBlk[1])
                            {
                                if (m_vclWerte[ir - 1, ih, nIndZni].clFarbe.Equals(clAktFarbe))
                                {
                                    // A move in a new direction counts as another edge; going on
                                    // in the same direction does not.
                                    if (eSearch != eDgmBLOCK_RiSearch.RI_WEST) nAnzKanten++;
                                    if (clPunkte != null) clPunkte.Add(PunktKoordinaten(ir - 1, ih, nIndZni));
                                    ir--;
                                    // The walk stops once it is back at the start cell's node
                                    // (nRandElementRi, nRandElementHo). Each move appends the new
                                    // node to clPunkte.
                                    bFound = !(ir == nRandElementRi && ih == nRandElementHo);
                                    idx = 3;
                                    if (bFound == true)
                                    {
                                        eSearch = eDgmBLOCK_RiSearch.RI_WEST;
                                        // After each move, eStart makes the next search begin at
                                        // the direction paired with the one just taken: after west
                                        // it begins at south, after north at west, after east at
                                        // north, and after south at east. Setting i to 1 or 2
                                        // skips options that the grid bounds or the next cell's
                                        // colour already rule out.
                                        eStart = eDgmBLOCK_RiSearch.RI_SUED;
                                        i = 0;
                                        if (ir <= 0)
                                            i = 2;
                                        else
                                        {
                                            if (!(m_vclWerte[ir - 1, ih, nIndZni].clFarbe.Equals(clAktFarbe)))
                                                i = 2;
                                        }
                                    }
                                }
                            }
                            break;
                        case eDgmBLOCK_RiSearch.RI_NORD:
                            if (ih < m_nAnzBlk[1] && ir < m_nAnzBlk[0])
                            {
                                if (m_vclWerte[ir, ih, nIndZni].clFarbe.Equals(clAktFarbe))
                                {
                                    if (eSearch != eDgmBLOCK_RiSearch.RI_NORD) nAnzKanten++;
                                    if (clPunkte != null) clPunkte.Add(PunktKoordinaten(ir, ih + 1, nIndZni));
                                    ih++;
                                    bFound = !(ir == nRandElementRi && ih == nRandElementHo);
                                    idx = 3;
                                    if (bFound == true)
                                    {
                                        eSearch = eDgmBLOCK_RiSearch.RI_NORD;
                                        eStart = eDgmBLOCK_RiSearch.RI_WEST;
                                        i = 0;
                                        if (ih >= m_nAnzBlk[1])
                                            i = 2;
                                        else
                                        {
                                            if (ir == 0)
                                                i = 1;
                                            else
                                            {
                                                if (!(m_vclWerte[ir, ih, nIndZni].clFarbe.Equals(clAktFarbe)))
                                                    i = 2;
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        case eDgmBLOCK_RiSearch.RI_OST:
                            if (ih > 0 && ir < m_nAnzBlk[0])
                            {
                                if (m_vclWerte[ir, ih - 1, nIndZni].clFarbe.Equals(clAktFarbe))
                                {
                                    if (eSearch != eDgmBLOCK_RiSearch.RI_OST) nAnzKanten++;
                                    if (clPunkte != null) clPunkte.Add(PunktKoordinaten(ir + 1, ih, nIndZni));
                                    ir++;
                                    bFound = !(ir == nRandElementRi && ih == nRandElementHo);
                                    idx = 3;
                                    if (bFound == true)
                                    {
                                        eSearch = eDgmBLOCK_RiSearch.RI_OST;
                                        eStart = eDgmBLOCK_RiSearch.RI_NORD;
                                        i = 0;
                                        if (ir >= m_nAnzBlk[0])
                                            i = 2;
                                        else
                                        {
                                            if (ih >= m_nAnzBlk[1])
                                                i = 1;
                                            else
                                            {
                                                if (!(m_vclWerte[ir, ih - 1, nIndZni].clFarbe.Equals(clAktFarbe)))
                                                    i = 2;
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        case eDgmBLOCK_RiSearch.RI_SUED:
                            if (ir > 0 && ih > 0)
                            {
                                if (m_vclWerte[ir - 1, ih - 1, nIndZni].clFarbe.Equals(clAktFarbe))
                                {
                                    if (eSearch != eDgmBLOCK_RiSearch.RI_SUED) nAnzKanten++;
                                    if (clPunkte != null) clPunkte.Add(PunktKoordinaten(ir, ih - 1, nIndZni));
                                    ih--;
                                    bFound = !(ir == nRandElementRi && ih == nRandElementHo);
                                    idx = 3;
                                    if (bFound == true)
                                    {
                                        eSearch = eDgmBLOCK_RiSearch.RI_SUED;
                                        eStart = eDgmBLOCK_RiSearch.RI_OST;
                                        i = 0;
                                        if (ih <= 0)
                                            i = 2;
                                        else
                                        {
                                            if (ir >= m_nAnzBlk[0])
                                                i = 1;
                                            else
                                            {
                                                if (!(m_vclWerte[ir - 1, ih - 1, nIndZni].clFarbe.Equals(clAktFarbe)))
                                                    i = 2;
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            while (bFound);

            return nAnzKanten;

        }   // m_clDGM.GetNextRandKantenRaster()


        //***********************************************
        // die hoechste ID Nummer für DBTablen Modell und Raster aus Datenbank holen
        //***********************************************
        internal bool GetMaxIds(CL_aldenorDB clDB, out int nMaxBlModellId, out int nMaxBlRasterId)
        {
            // Any exception from either query is caught and reported as false, leaving -1 in each
            // output no value reached.
            nMaxBlModellId = -1;
            nMaxBlRasterId = -1;

            try
            {
                nMaxBlModellId = clDB.GetMaxId("SELECT MAX(ID) FROM BL_MODELL");
                nMaxBlRasterId = clDB.GetMaxId("SELECT MAX(ID) FROM BL_RASTER");
            }
            catch
            {
                return false;
            }

            return true;

        }   // m_clDGM.GetMaxIds(out nMaxBlModellId, out nMaxBlRasterId)


        //***********************************************
        // kompletter Block (evtl mit aufgehängten Subblocks) speichern
        // dazu gehören:
        // BL_MODELL
        // BL_RASTER
        // Die Eintraege in den Tabellen haben die Form:
        // Datum des INSERTs, Datum des Updates, BL_MODELL_ID....
        //***********************************************
        public bool SaveDB(CL_aldenorDB clDB)
        {
            if (clDB == null) return false;

            // The writes themselves happen in iSaveDB, which is handed to clDB.Save as a delegate;
            // the result is whatever Save returns.
            aldenorDB_Save_Delegate FktSaveDB = new aldenorDB_Save_Delegate(iSaveDB);
            return clDB.Save(FktSaveDB);
        }


        private void iSaveDB(CL_aldenorDB clDb)
        {
            CL_melbeVik_BLOCK clBlock;
            int nMaxBlModellId;
            int nMaxBlRasterId;
            string szSql = string.Empty;
            string[] csPars = null;
            CL_aldenorDB_Command clCmd = null;

            try
            {
                // calculation of the last Id when saving
                if (! GetMaxIds(clDb, out nMaxBlModellId, out nMaxBlRasterId))
                    return;

                // ***
                // Stammblock
                // ***
                clBlock = this;

                // wenn der Block neu zu speichern ist, dann inkrement die 
                // nMaxBlModellId um noch nicht gespeicherte Modelle zu beachten 
                // und schreibe einen Model-DB-Entry
                if (clBlock.m_nLevel == 0)
                {
                    if (clBlock.m_bNew) 
                    {
                        // A new root gets the next model id, which new sub-blocks below copy from
                        // their mothers. The model row stores PktMin, rotation, dip and name.
                        nMaxBlModellId ++;
                        clBlock.m_nId_Modell = nMaxBlModellId;
                        szSql =  "INSERT INTO " +
                                 "bl_modell (id, t_einfuegung, t_aenderung, rechts, hoch, nn, richtung, einfallen, bezeichnung) " +
                                 "VALUES (?p1?, ?p2?, ?p3?, ?p4?, ?p5?, ?p6?, ?p7?, ?p8?, ?p9?)";
                        csPars = clDb.NewParameterArray(1, 9, ref szSql);
                        clCmd = clDb.NewCommand(szSql);
                        clDb.SetTransaction(clCmd);
                        clCmd.Parameters_Add(csPars[0], aldenorDbType.dbType_INT32);
                        clCmd.Parameters_Add(csPars[1], aldenorDbType.dbType_DATE);
                        clCmd.Parameters_Add(csPars[2], aldenorDbType.dbType_DATE);
                        clCmd.Parameters_Add(csPars[3], aldenorDbType.dbType_FLOAT);
                        clCmd.Parameters_Add(csPars[4], aldenorDbType.dbType_FLOAT);
                        clCmd.Parameters_Add(csPars[5], aldenorDbType.dbType_FLOAT);
                        clCmd.Parameters_Add(csPars[6], aldenorDbType.dbType_FLOAT);
                        clCmd.Parameters_Add(csPars[7], aldenorDbType.dbType_FLOAT);
                        clCmd.Parameters_Add(csPars[8], aldenorDbType.dbType_TEXT);
                        clCmd.Parameters_Value(csPars[0], clBlock.m_nId_Modell);
                        clCmd.Parameters_Value(csPars[1], DateTime.Now);
                        clCmd.Parameters_Value(csPars[2], DateTime.Now);
                        clCmd.Parameters_Value(csPars[3], clBlock.m_PktMin.X);
                        clCmd.Parameters_Value(csPars[4], clBlock.m_PktMin.Y);
                        clCmd.Parameters_Value(csPars[5], clBlock.m_PktMin.Z);
                        clCmd.Parameters_Value(csPars[6], clBlock.m_dRichtung);
                        clCmd.Parameters_Value(csPars[7], clBlock.m_dEinfallen);
                        clCmd.Parameters_Value(csPars[8], clBlock.m_csName);

                        clCmd.ExecuteNonQuery();
                    }
                    if (clBlock.m_bModified) 
                    {
                        // A modified root rewrites the same columns, found by the model id it
                        // already has.
                        szSql = "UPDATE bl_modell SET t_aenderung=?p1?, rechts=?p2?, hoch=?p3?, nn=?p4?, richtung=?p5?, " +
                                "einfallen=?p6?, bezeichnung=?p7? WHERE id=" + clBlock.m_nId_Modell.ToString();
                        csPars = clDb.NewParameterArray(1, 7, ref szSql);
                        clCmd = clDb.NewCommand(szSql);
                        clDb.SetTransaction(clCmd);
                        clCmd.Parameters_Add(csPars[0], aldenorDbType.dbType_DATE);
                        clCmd.Parameters_Add(csPars[1], aldenorDbType.dbType_FLOAT);
                        clCmd.Parameters_Add(csPars[2], aldenorDbType.dbType_FLOAT);
                        clCmd.Parameters_Add(csPars[3], aldenorDbType.dbType_FLOAT);
                        clCmd.Parameters_Add(csPars[4], aldenorDbType.dbType_FLOAT);
                        clCmd.Parameters_Add(csPars[5], aldenorDbType.dbType_FLOAT);
                        clCmd.Parameters_Add(csPars[6], aldenorDbType.dbType_TEXT);
                        clCmd.Parameters_Value(csPars[0], DateTime.Now);
                        clCmd.Parameters_Value(csPars[1], clBlock.m_PktMin.X);
                        clCmd.Parameters_Value(csPars[2], clBlock.m_PktMin.Y);
                        clCmd.Parameters_Value(csPars[3], clBlock.m_PktMin.Z);
                        clCmd.Parameters_Value(csPars[4], clBlock.m_dRichtung);
                        clCmd.Parameters_Value(csPars[5], clBlock.m_dEinfallen);
                        clCmd.Parameters_Value(csPars[6], clBlock.m_csName);

                        clCmd.ExecuteNonQuery();
                    }
                }

                // ***
                // alle Daten in der bl_raster Tabelle gelten nun
                // zu einem bereits gespeicherten Blockmodell
                // ***
                for (; clBlock != null; clBlock = clBlock.m_clNextBlock)
                {
                    // der letzte Raster Id wird inkrement 
                    // und neuer Block wird gespeichert
                    if (clBlock.m_bNew)
                    {
                        // Ids are handed out in chain order, and a new sub-block copies its
                        // mother's model and raster ids at this point, so a new mother must come
                        // earlier in the chain than its sub-blocks. The chain LoadDB builds places
                        // each sub-block after its mother.
                        nMaxBlRasterId++;
                        clBlock.m_nId = nMaxBlRasterId;
                        // A root grid points to itself as its mother, which is how level 0 is
                        // stored. A sub-block takes the ids its mother has now.
                        if (clBlock.m_nLevel == 0) clBlock.m_nId_Mother = clBlock.m_nId;
                        else if (clBlock.m_clMotherBlock != null)
                        {
                            clBlock.m_nId_Modell = clBlock.m_clMotherBlock.m_nId_Modell;
                            clBlock.m_nId_Mother = clBlock.m_clMotherBlock.m_nId;
                        }

                        szSql = "INSERT INTO bl_raster (id, t_einfuegung, t_aenderung, modell_id, ebene, mutter_id, "
                              + "startindex_r, startindex_h, startindex_z, step_r, step_h, step_z, "
                              + "anzahl_r, anzahl_h, anzahl_z, bezeichnung) "
                              + "VALUES (?p1?, ?p2?, ?p3?, ?p4?, ?p5?, ?p6?, ?p7?, ?p8?, ?p9?, "
                              + "?p10?, ?p11?, ?p12?, ?p13?, ?p14?, ?p15?, ?p16?)";
                        csPars = clDb.NewParameterArray(1, 16, ref szSql);
                        clCmd = clDb.NewCommand(szSql);
                        clDb.SetTransaction(clCmd);

                        clCmd.Parameters_Add(csPars[0], aldenorDbType.dbType_INT32);
                        clCmd.Parameters_Add(csPars[1], aldenorDbType.dbType_DATE);
                        clCmd.Parameters_Add(csPars[2], aldenorDbType.dbType_DATE);
                        clCmd.Parameters_Add(csPars[3], aldenorDbType.dbType_INT32);
                        clCmd.Parameters_Add(csPars[4], aldenorDbType.dbType_INT32);
                        clCmd.Parameters_Add(csPars[5], aldenorDbType.dbType_INT32);
                        clCmd.Parameters_Add(csPars[6], aldenorDbType.dbType_INT32);
                        clCmd.Parameters_Add(csPars[7], aldenorDbType.dbType_INT32);
                        clCmd.Parameters_Add(csPars[8], aldenorDbType.dbType_INT32);
                        clCmd.Parameters_Add(csPars[9], aldenorDbType.dbType_FLOAT);
                        clCmd.Parameters_Add(csPars[10], aldenorDbType.dbType_FLOAT);
                        clCmd.Parameters_Add(csPars[11], aldenorDbType.dbType_FLOAT);
                        clCmd.Parameters_Add(csPars[12], aldenorDbType.dbType_INT32);
                        clCmd.Parameters_Add(csPars[13], aldenorDbType.dbType_INT32);
                        clCmd.Parameters_Add(csPars[14], aldenorDbType.dbType_INT32);
                        clCmd.Parameters_Add(csPars[15], aldenorDbType.dbType_TEXT);

                        clCmd.Parameters_Value(csPars[0], clBlock.m_nId);
                        clCmd.Parameters_Value(csPars[1], DateTime.Now);
                        clCmd.Parameters_Value(csPars[2], DateTime.Now);
                        clCmd.Parameters_Value(csPars[3], clBlock.m_nId_Modell);
                        clCmd.Parameters_Value(csPars[4], clBlock.m_nLevel);
                        clCmd.Parameters_Value(csPars[5], clBlock.m_nId_Mother);
                        // Start indices are stored 1-based and LoadDB subtracts the 1 again, so an
                        // m_nIndMinMoBlk of 10 is written as 11.
                        clCmd.Parameters_Value(csPars[6], clBlock.m_nIndMinMoBlk[0] + 1);
                        clCmd.Parameters_Value(csPars[7], clBlock.m_nIndMinMoBlk[1] + 1);
                        clCmd.Parameters_Value(csPars[8], clBlock.m_nIndMinMoBlk[2] + 1);
                        clCmd.Parameters_Value(csPars[9], clBlock.m_Step.X);
                        clCmd.Parameters_Value(csPars[10], clBlock.m_Step.Y);
                        clCmd.Parameters_Value(csPars[11], clBlock.m_Step.Z);
                        clCmd.Parameters_Value(csPars[12], clBlock.m_nAnzBlk[0]);
                        clCmd.Parameters_Value(csPars[13], clBlock.m_nAnzBlk[1]);
                        clCmd.Parameters_Value(csPars[14], clBlock.m_nAnzBlk[2]);
                        clCmd.Parameters_Value(csPars[15], clBlock.m_csName);

                        // das neu definierte Subblock muss nun in Datenbank gespeichert werden
                        clCmd.ExecuteNonQuery();

                        // der Block speicherstatus wird auf false gesetzt, 
                        // so dass bei einem Speichervorgang nur neue Subblocks berücksichtigt werden
                        clBlock.m_bNew = false;
                        // Clearing both flags right after the insert keeps the UPDATE below from
                        // running for the same block, and later saves skip the block until a flag
                        // is set again.
                        clBlock.m_bModified = false;

                    }
                    // der Block ist schon gespeichert und es werden nur veraenderungen berücksichtigt
                    if (clBlock.m_bModified)
                    {
                        // A modified block keeps its id, so the WHERE clause finds its stored row.
                        // die Blockdaten werden aktualisiert
                        szSql = "UPDATE bl_raster SET t_aenderung=?p1?, modell_id=?p2?, ebene=?p3?, mutter_id=?p4?, "
                              + "startindex_r=?p5?, startindex_h=?p6?, startindex_z=?p7?, step_r=?p8?, step_h=?p9?, step_z=?p10?, "
                              + "anzahl_r=?p11?, anzahl_h=?p12?, anzahl_z=?p13?, bezeichnung=?p14? WHERE id="
                              + clBlock.m_nId.ToString();
                        csPars = clDb.NewParameterArray(1, 14, ref szSql);

                        clCmd = clDb.NewCommand(szSql);
                        clDb.SetTransaction(clCmd);

                        clCmd.Parameters_Add(csPars[0], aldenorDbType.dbType_DATE);
                        clCmd.Parameters_Add(csPars[1], aldenorDbType.dbType_INT32);
                        clCmd.Parameters_Add(csPars[2], aldenorDbType.dbType_INT32);
                        clCmd.Parameters_Add(csPars[3], aldenorDbType.dbType_INT32);
                        clCmd.Parameters_Add(csPars[4], aldenorDbType.dbType_INT32);
                        clCmd.Parameters_Add(csPars[5], aldenorDbType.dbType_INT32);
                        clCmd.Parameters_Add(csPars[6], aldenorDbType.dbType_INT32);
                        clCmd.Parameters_Add(csPars[7], aldenorDbType.dbType_FLOAT);
                        clCmd.Parameters_Add(csPars[8], aldenorDbType.dbType_FLOAT);
                        clCmd.Parameters_Add(csPars[9], aldenorDbType.dbType_FLOAT);
                        clCmd.Parameters_Add(csPars[10], aldenorDbType.dbType_INT32);
                        clCmd.Parameters_Add(csPars[11], aldenorDbType.dbType_INT32);
                        clCmd.Parameters_Add(csPars[12], aldenorDbType.dbType_INT32);
                        clCmd.Parameters_Add(csPars[13], aldenorDbType.dbType_TEXT);

                        clCmd.Parameters_Value(csPars[0], DateTime.Now);
                        clCmd.Parameters_Value(csPars[1], clBlock.m_nId_Modell);
                        clCmd.Parameters_Value(csPars[2], clBlock.m_nLevel);
                        clCmd.Parameters_Value(csPars[3], clBlock.m_nId_Mother);
                        clCmd.Parameters_Value(csPars[4], clBlock.m_nIndMinMoBlk[0] + 1);
                        clCmd.Parameters_Value(csPars[5], clBlock.m_nIndMinMoBlk[1] + 1);
                        clCmd.Parameters_Value(csPars[6], clBlock.m_nIndMinMoBlk[2] + 1);
                        clCmd.Parameters_Value(csPars[7], clBlock.m_Step.X);
                        clCmd.Parameters_Value(csPars[8], clBlock.m_Step.Y);
                        clCmd.Parameters_Value(csPars[9], clBlock.m_Step.Z);
                        clCmd.Parameters_Value(csPars[10], clBlock.m_nAnzBlk[0]);
                        clCmd.Parameters_Value(csPars[11], clBlock.m_nAnzBlk[1]);
                        clCmd.Parameters_Value(csPars[12], clBlock.m_nAnzBlk[2]);
                        clCmd.Parameters_Value(csPars[13], clBlock.m_csName);

                        clCmd.ExecuteNonQuery();
                    }
                } // for (; clBlock != null; clBlock = clBlock.m_clNextBlock)
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return;

        }   // private void iSaveDB(CL_aldenorDB clDb)


        public bool UpdateMainBlockDB(CL_aldenorDB clDB)
        {
            if (clDB == null) return false;

            // Transaction rule shared by the database methods here: when the connection is closed
            // on entry, the method opens it, starts a transaction, commits or rolls back itself
            // and closes it again. When the connection is already open, the statements run in the
            // caller's transaction and nothing is committed here.
            bool bLastTransaction = clDB.IsClosed;
            bool bRet = true;

            if (bLastTransaction)
            {
                clDB.Open();
                clDB.BeginTransaction();
            }

            try
            {
                // Both of this block's rows are rewritten from memory: the model row by
                // m_nId_Modell and the raster row by m_nId, with start indices again stored
                // 1-based. For a block that was never saved, both ids are -1.
                string szSql = "UPDATE bl_modell SET t_aenderung=?p1?, rechts=?p2?, hoch=?p3?, nn=?p4?, richtung=?p5?, "
                             + "einfallen=?p6?, bezeichnung=?p7? WHERE id=" + m_nId_Modell.ToString();
                string[] csPars = clDB.NewParameterArray(1, 7, ref szSql);

                CL_aldenorDB_Command clCmd = clDB.NewCommand(szSql);
                clDB.SetTransaction(clCmd);

                clCmd.Parameters_Add(csPars[0], aldenorDbType.dbType_DATE);
                clCmd.Parameters_Add(csPars[1], aldenorDbType.dbType_FLOAT);
                clCmd.Parameters_Add(csPars[2], aldenorDbType.dbType_FLOAT);
                clCmd.Parameters_Add(csPars[3], aldenorDbType.dbType_FLOAT);
                clCmd.Parameters_Add(csPars[4], aldenorDbType.dbType_FLOAT);
                clCmd.Parameters_Add(csPars[5], aldenorDbType.dbType_FLOAT);
                clCmd.Parameters_Add(csPars[6], aldenorDbType.dbType_TEXT);

                clCmd.Parameters_Value(csPars[0], DateTime.Now);
                clCmd.Parameters_Value(csPars[1], m_PktMin.X);
                clCmd.Parameters_Value(csPars[2], m_PktMin.Y);
                clCmd.Parameters_Value(csPars[3], m_PktMin.Z);
                clCmd.Parameters_Value(csPars[4], m_dRichtung);
                clCmd.Parameters_Value(csPars[5], m_dEinfallen);
                clCmd.Parameters_Value(csPars[6], m_csName);

                clCmd.ExecuteNonQuery();

                // die Blockdaten werden aktualisiert
                szSql = "UPDATE bl_raster SET t_aenderung=?p1?, modell_id=?p2?, ebene=?p3?, mutter_id=?p4?, "
                      + "startindex_r=?p5?, startindex_h=?p6?, startindex_z=?p7?, step_r=?p8?, step_h=?p9?, step_z=?p10?, "
                      + "anzahl_r=?p11?, anzahl_h=?p12?, anzahl_z=?p13?, bezeichnung=?p14? WHERE id="
                      + m_nId.ToString();
                csPars = clDB.NewParameterArray(1, 14, ref szSql);

                clCmd = clDB.NewCommand(szSql);
                clDB.SetTransaction(clCmd);

                clCmd.Parameters_Add(csPars[0], aldenorDbType.dbType_DATE);
                clCmd.Parameters_Add(csPars[1], aldenorDbType.dbType_INT32);
                clCmd.Parameters_Add(csPars[2], aldenorDbType.dbType_INT32);
                clCmd.Parameters_Add(csPars[3], aldenorDbType.dbType_INT32);
                clCmd.Parameters_Add(csPars[4], aldenorDbType.dbType_INT32);
                clCmd.Parameters_Add(csPars[5], aldenorDbType.dbType_INT32);
                clCmd.Parameters_Add(csPars[6], aldenorDbType.dbType_INT32);
                clCmd.Parameters_Add(csPars[7], aldenorDbType.dbType_FLOAT);
                clCmd.Parameters_Add(csPars[8], aldenorDbType.dbType_FLOAT);
                clCmd.Parameters_Add(csPars[9], aldenorDbType.dbType_FLOAT);
                clCmd.Parameters_Add(csPars[10], aldenorDbType.dbType_INT32);
                clCmd.Parameters_Add(csPars[11], aldenorDbType.dbType_INT32);
                clCmd.Parameters_Add(csPars[12], aldenorDbType.dbType_INT32);
                clCmd.Parameters_Add(csPars[13], aldenorDbType.dbType_TEXT);

                clCmd.Parameters_Value(csPars[0], DateTime.Now);
                clCmd.Parameters_Value(csPars[1], m_nId_Modell);
                clCmd.Parameters_Value(csPars[2], m_nLevel);
                clCmd.Parameters_Value(csPars[3], m_nId_Mother);
                clCmd.Parameters_Value(csPars[4], m_nIndMinMoBlk[0] + 1);
                clCmd.Parameters_Value(csPars[5], m_nIndMinMoBlk[1] + 1);
                clCmd.Parameters_Value(csPars[6], m_nIndMinMoBlk[2] + 1);
                clCmd.Parameters_Value(csPars[7], m_Step.X);
                clCmd.Parameters_Value(csPars[8], m_Step.Y);
                clCmd.Parameters_Value(csPars[9], m_Step.Z);
                clCmd.Parameters_Value(csPars[10], m_nAnzBlk[0]);
                clCmd.Parameters_Value(csPars[11], m_nAnzBlk[1]);
                clCmd.Parameters_Value(csPars[12], m_nAnzBlk[2]);
                clCmd.Parameters_Value(csPars[13], m_csName);

                clCmd.ExecuteNonQuery();

                if (bLastTransaction) clDB.Commit();
            }
            catch
            {
                // Any exception turns into false. Inside the caller's transaction nothing is
                // rolled back here, so that decision stays with the caller.
                if (bLastTransaction) clDB.Rollback();
                bRet =  false;
            }
            finally
            {
                if (bLastTransaction && clDB.IsOpen)
                    clDB.Close();
            }

            return bRet;

        }   // public bool UpdateMainBlockDB(CL_aldenorDB clDB)


        //***********************************************
        // komplettes Blockmodell mit allen Rastern, Volumen und Attributen loeschen
        //***********************************************
        public bool DeleteDB(CL_aldenorDB clDB, int nId_Modell)
        {
            if (clDB == null) return false;

            bool bLastTransaction = clDB.IsClosed;
            bool bRet = true;

            if (bLastTransaction)
            {
                clDB.Open();
                clDB.BeginTransaction();
            }

            try
            {
                string szSql;
                bool bFound;

                // Rows are removed from the dependent tables first (attributes, volumes, rasters)
                // and the model row last. The commit happens only when at least one Delete
                // reported true; otherwise an own transaction is just closed. The result is true
                // unless an exception occurred, even when nothing was found.
                szSql = String.Format("DELETE FROM bl_attribut WHERE modell_id={0}", nId_Modell);
                bFound = clDB.Delete(szSql);
                szSql = String.Format("DELETE FROM bl_volumen WHERE modell_id={0}", nId_Modell);
                bFound |= clDB.Delete(szSql);
                szSql = String.Format("DELETE FROM bl_raster WHERE modell_id={0}", nId_Modell);
                bFound |= clDB.Delete(szSql);
                szSql = String.Format("DELETE FROM bl_modell WHERE id={0}", nId_Modell);
                bFound |= clDB.Delete(szSql);

                if (bFound && bLastTransaction) clDB.Commit();
            }
            catch
            {
                if (bLastTransaction) clDB.Rollback();
                bRet = false;
            }
            finally
            {
                if (bLastTransaction && clDB.IsOpen) clDB.Close();
            }

            return bRet;

        }   // public bool DeleteDB()


        //***********************************************
        // einen Raster (Subblock) mit seinen Volumen und Attributen loeschen
        //***********************************************
        public bool DeleteSubBlockDB(CL_aldenorDB clDB, int nId_Raster)
        {
            if (clDB == null) return false;

            bool bLastTransaction = clDB.IsClosed;
            bool bRet = true;

            if (bLastTransaction)
            {
                clDB.Open();
                clDB.BeginTransaction();
            }

            try
            {
                string szSql;
                bool bFound;

                // Only rows keyed by this raster id are removed, attributes and volumes before the
                // raster row, and the in-memory chain is not changed. Commit and result follow the
                // same rules as in DeleteDB.
                szSql = String.Format("DELETE FROM bl_attribut WHERE raster_id={0}", nId_Raster);
                bFound = clDB.Delete(szSql);
                szSql = String.Format("DELETE FROM bl_volumen WHERE raster_id={0}", nId_Raster);
                bFound |= clDB.Delete(szSql);
                szSql = String.Format("DELETE FROM bl_raster WHERE id={0}", nId_Raster);
                bFound |= clDB.Delete(szSql);

                if (bFound && bLastTransaction) clDB.Commit();
            }
            catch
            {
                if (bLastTransaction) clDB.Rollback();
                bRet = false;
            }
            finally
            {
                if (bLastTransaction && clDB.IsOpen) clDB.Close();
            }

            return bRet;

        }   // public bool DeleteSubBlockDB()


        //***********************************************
        // Id is die Blockmodell-ID
        //***********************************************
        public bool LoadDB(CL_aldenorDB clDB, int nId_Modell)
        {
            if (clDB == null) return false;

            CL_melbeVik_BLOCK clBlock, clMoBlock;
            string szSql = string.Empty;

            CL_aldenorDB_Command clCmd = null;
            CL_aldenorDB_SqlReader clReader = null;

            bool bLastTransaction = clDB.IsClosed;

            // Whole Block Free
            this.Initialize();

            // Initialize has dropped the old chain, angles and counts, and the rows below rebuild
            // them. The connection is opened here only if it was closed, and no transaction is
            // started for reading.
            if (bLastTransaction) clDB.Open();

            try
            {
                // ***
                // Stammblock
                // ***
                szSql = string.Format("SELECT id, rechts, hoch, nn, richtung, einfallen, bezeichnung "
                                    + "FROM bl_modell WHERE id={0}", nId_Modell);
                clCmd = clDB.NewCommand(szSql);
                clReader = clCmd.ExecuteReader();

                // If no model row exists, PktMin, the angles and the name keep their defaults and
                // loading carries on.
                if (clReader.Read())
                {
                    m_PktMin.X = clReader.GetDouble(1);
                    m_PktMin.Y = clReader.GetDouble(2);
                    m_PktMin.Z = clReader.GetDouble(3);
                    m_dRichtung = clReader.GetDouble(4);
                    m_dEinfallen = clReader.GetDouble(5);
                    m_csName = clReader.GetString(6);
                }
                clReader.Close();

                // ***
                // alle Subblocks
                // ***
                szSql = string.Format("SELECT id, modell_id, ebene, mutter_id, startindex_r, startindex_h, "
                                    + "startindex_z, step_r, step_h, step_z, anzahl_r, anzahl_h, anzahl_z, bezeichnung "
                                    + "FROM bl_raster WHERE modell_id={0} ORDER BY ebene", nId_Modell);
                // Ordering by level loads every mother before its sub-blocks, so GetMotherBlock
                // can find it and the mother's trig values are already set when they are copied.
                clCmd = clDB.NewCommand(szSql);
                clReader = clCmd.ExecuteReader();

                while (clReader.Read())
                {
                    int lEbNr = clReader.GetInt32(2);

                    // The level-0 row fills this block itself; every other row becomes a new
                    // block.
                    if (lEbNr == 0) clBlock = this; 
                    else
                    { 
                        clBlock = new CL_melbeVik_BLOCK(m_clApp, this.m_FktCheckUserBreak);
                        if (clBlock == null) return false;
                    }
                    clBlock.m_nId            = clReader.GetInt32(0);
                    clBlock.m_nId_Modell     = clReader.GetInt32(1);
                    clBlock.m_nLevel         = lEbNr;
                    clBlock.m_nId_Mother     = clReader.GetInt32(3);
                    // Start indices come 1-based from the table, so a stored 11 becomes 10.
                    clBlock.m_nIndMinMoBlk[0] = clReader.GetInt32(4) - 1;
                    clBlock.m_nIndMinMoBlk[1] = clReader.GetInt32(5) - 1;
                    clBlock.m_nIndMinMoBlk[2] = clReader.GetInt32(6) - 1;
                    clBlock.m_Step.X         = clReader.GetDouble(7);
                    clBlock.m_Step.Y         = clReader.GetDouble(8);
                    clBlock.m_Step.Z         = clReader.GetDouble(9);
                    clBlock.m_nAnzBlk[0] = clReader.GetInt32(10);
                    clBlock.m_nAnzBlk[1] = clReader.GetInt32(11);
                    clBlock.m_nAnzBlk[2] = clReader.GetInt32(12);
                    clBlock.m_csName         = clReader.GetString(13);

                    clBlock.m_csName = clBlock.m_csName.Trim();
                    // Names are trimmed, and an empty one becomes ID_ followed by the raster id,
                    // such as ID_7.
                    if (string.IsNullOrEmpty(clBlock.m_csName)) clBlock.m_csName = string.Format("ID_{0}", clBlock.m_nId);

                    // The root gets its trig values and PktMax from its own counts; its PktMin
                    // came from the model row.
                    if (clBlock.m_nLevel == 0)
                        clBlock.SetSinPktMax();
                    else 
                    {
                        // suche nach dem Mutterblock
                        if ((clMoBlock = this.GetMotherBlock(clBlock.m_nId_Mother)) == null) 
                        {
                            // A missing mother ends the load with false, and the blocks already
                            // chained stay in place.
                            clBlock = null;
                            return false;
                        }

                        // The sub-block is inserted right after its mother, so every block sits
                        // behind its mother in the chain, and later-loaded siblings end up in
                        // front of earlier ones.
                        clBlock.m_clNextBlock = clMoBlock.m_clNextBlock;
                        clMoBlock.m_clNextBlock = clBlock;
                        clBlock.m_clMotherBlock = clMoBlock;

                        // setze die Block-Informationen von seinem Mutterblock im diesen Subblock
                        clBlock.m_dRichtung     = clMoBlock.m_dRichtung;
                        clBlock.m_dEinfallen    = clMoBlock.m_dEinfallen;
                        clBlock.m_dSinus        = clMoBlock.m_dSinus;
                        clBlock.m_dCosinus      = clMoBlock.m_dCosinus;
                        clBlock.m_dSinEinf      = clMoBlock.m_dSinEinf;
                        clBlock.m_dCosEinf      = clMoBlock.m_dCosEinf;
                        // Block
                        clMoBlock.PunktKoordinaten(clBlock.m_PktMin, clBlock.m_nIndMinMoBlk[0],
                                                        clBlock.m_nIndMinMoBlk[1],
                                                        clBlock.m_nIndMinMoBlk[2]);
                        // PktMin is the mother's node at the start indices, PktMax is the
                        // sub-block's own far node, and GetIndizes on that corner gives the end of
                        // the mother range. Example without angles: with mother step 25, start
                        // (10, 0, 0) and 40 sub-elements of 12.5, PktMin lies 250 along ri and
                        // PktMax at 750, so the range ends at mother index 30.
                        clBlock.PunktKoordinaten(clBlock.m_PktMax, clBlock.m_nAnzBlk[0],
                                                        clBlock.m_nAnzBlk[1],
                                                        clBlock.m_nAnzBlk[2]);
                        clMoBlock.GetIndizes(clBlock.m_PktMax, out clBlock.m_nIndMaxMoBlk[0],
                                                               out clBlock.m_nIndMaxMoBlk[1],
                                                               out clBlock.m_nIndMaxMoBlk[2]);
                    }
                }
                clReader.Close();
            }
            catch
            {
                return false;
            }
            finally
            {
                if (bLastTransaction && clDB.IsOpen) clDB.Close();
            }

            return true;

        }   // public bool LoadDB(lID_Modell)


        //***********************************************
        //**
        //**   DB Routinen für Volumen
        //**
        //***********************************************

        internal bool AddVolumenDB(CL_aldenorDB clDB, int lR, int lH, int lZ, int lVolumenID, double dVolumen)
        {
            if (clDB == null) return false;

            bool bLastTransaction = clDB.IsClosed;
            bool bRet = true;

            if (bLastTransaction)
            {
                clDB.Open();
                clDB.BeginTransaction();
            }

            try
            {
                // Inserts one row for element (lR, lH, lZ) of this raster, keyed by its model and
                // raster ids with 1-based indices. For a block still at id -1, the row carries -1
                // in both id columns.
                string szSql = "INSERT INTO bl_volumen (modell_id, raster_id, index_r, index_h, index_z, volumen_id, volumen) "
                             + "VALUES (?p1?, ?p2?, ?p3?, ?p4?, ?p5?, ?p6?, ?p7?)";
                string[] csPars = clDB.NewParameterArray(1, 7, ref szSql);
                CL_aldenorDB_Command clCmd = clDB.NewCommand(szSql);

                clDB.SetTransaction(clCmd);

                clCmd.Parameters_Add(csPars[0], aldenorDbType.dbType_INT32);
                clCmd.Parameters_Add(csPars[1], aldenorDbType.dbType_INT32);
                clCmd.Parameters_Add(csPars[2], aldenorDbType.dbType_INT32);
                clCmd.Parameters_Add(csPars[3], aldenorDbType.dbType_INT32);
                clCmd.Parameters_Add(csPars[4], aldenorDbType.dbType_INT32);
                clCmd.Parameters_Add(csPars[5], aldenorDbType.dbType_INT32);
                clCmd.Parameters_Add(csPars[6], aldenorDbType.dbType_FLOAT);

                clCmd.Parameters_Value(csPars[0], m_nId_Modell);
                clCmd.Parameters_Value(csPars[1], m_nId);
                clCmd.Parameters_Value(csPars[2], lR + 1);
                clCmd.Parameters_Value(csPars[3], lH + 1);
                clCmd.Parameters_Value(csPars[4], lZ + 1);
                clCmd.Parameters_Value(csPars[5], lVolumenID);
                clCmd.Parameters_Value(csPars[6], dVolumen);

                clCmd.ExecuteNonQuery();

                if (bLastTransaction) clDB.Commit();
            }
            catch
            {
                if (bLastTransaction) clDB.Rollback();
                bRet = false;
            }
            finally
            {
                if (bLastTransaction && clDB.IsOpen)
                    clDB.Close();
            }

            return bRet;

        }   // public bool AddVolumenDB()


        //***********************************************
        // wenn bUseView = true, dann wird die View verwendet
        // die von einigen Parameteren wie Sort. Nameabh. eingeschraenkt wurde,
        // so dass die Kontrollen wenige Daten erhalten.
        //***********************************************
        internal bool LoadVolumenDB(CL_aldenorDB clDB, int nVolumenID, bool bUseView, string csView)
        {
            if (clDB == null) return false;

            int nAnzElemente;
            int ir, ih, iz;
            int nPosAkt;
            int nPosLast;
            double dVolumen;
            string szSqlTable;
            string szSql;

            CL_aldenorDB_Command clCmd = null;
            CL_aldenorDB_SqlReader clReader = null;

            bool bLastTransaction = clDB.IsClosed;

            // Speicher für Wertemodell reservieren
            if (!AllocVolAtt())  return false;

            // The value array is allocated anew before anything is read, so earlier values are
            // gone even if the load fails; on failure the array is released and left null.
            nAnzElemente = m_nAnzBlk[0] * m_nAnzBlk[1] * m_nAnzBlk[2];
            nPosLast = nAnzElemente - 1;

            // A view named by the caller replaces BL_VOLUMEN. Because the name is placed directly
            // into the statement text, it must pass IsValidSqlName first.
            if (bUseView) szSqlTable = csView;
            else szSqlTable = "BL_VOLUMEN";

            if (!IsValidSqlName(szSqlTable))
            {
                FreeVolAtt();
                return false;
            }

            if (bLastTransaction)
                clDB.Open();

            try
            {

                // Rows are filtered to this raster and one volume id, and the numeric ids are
                // written directly into the text.
                szSql = "SELECT modell_id, raster_id, index_r, index_h, index_z, volumen_id, volumen " +
                        "FROM " + szSqlTable + " WHERE modell_id=" + m_nId_Modell + " AND raster_id=" + m_nId
                            + " AND volumen_id=" + nVolumenID;
                clCmd = clDB.NewCommand(szSql);
                clReader = clCmd.ExecuteReader();

                while (clReader.Read())
                {
                    // Daten vom Datenbank holen !!! ACHTUNG: Indices im DB von 1-nX usw. gezaehlt
                    ir = clReader.GetInt32(2) - 1;
                    ih = clReader.GetInt32(3) - 1;
                    iz = clReader.GetInt32(4) - 1;
                    dVolumen = clReader.GetDouble(6);

                    // der Blockindex von den Elementen
                    nPosAkt = iz * m_nAnzBlk[0] * m_nAnzBlk[1] + ih * m_nAnzBlk[0] + ir;

                    // nPosAkt is the position in the grid with ri varying fastest, and rows beyond
                    // the last element are skipped. With counts 40, 40, 4, the last element (39,
                    // 39, 3) sits at 3 * 1600 + 39 * 40 + 39 = 6399.
                    if (nPosAkt > nPosLast) continue;

                    // Only cells that appear in the table become defined; the rest stay as
                    // AllocVolAtt left them.
                    m_vclWerte[ir, ih, iz].dWert = dVolumen;
                    m_vclWerte[ir, ih, iz].bDefined = true;

                }

                clReader.Close();
            }
            catch
            {
                FreeVolAtt();
                return false;
            }
            finally
            {
                if (bLastTransaction && clDB.IsOpen) clDB.Close();
            }

            return true;

        }   // m_clDGM.LoadVolumenDB()


        internal bool DelVolumenDB(CL_aldenorDB clDB, int nVolumenID)
        {
            if (clDB == null) return false;

            bool bLastTransaction = clDB.IsClosed;
            bool bRet = true;

            if (bLastTransaction)
            {
                clDB.Open();
                clDB.BeginTransaction();
            }

            try
            {
                string szSql;
                bool bFound;

                // Removes every element row of this raster for one volume id, with the same commit
                // rule as DeleteDB.
                szSql = String.Format("DELETE FROM bl_volumen WHERE modell_id={0} AND raster_id={1} AND volumen_id={2}", m_nId_Modell, m_nId, nVolumenID);
                bFound = clDB.Delete(szSql);

                if (bFound && bLastTransaction) clDB.Commit();
            }
            catch
            {
                if (bLastTransaction) clDB.Rollback();
                bRet = false;
            }
            finally
            {
                if (bLastTransaction && clDB.IsOpen) clDB.Close();
            }

            return bRet;

        }   // public bool DelVolumenDB()


        //***********************************************
        //**
        //**   DB Routinen fuer DGM-Attribute
        //**
        //***********************************************

        internal bool AddAttributDB(CL_aldenorDB clDB, int lR, int lH, int lZ, int nAttributID, double dAttrWert)
        {
            if (clDB == null) return false;

            bool bLastTransaction = clDB.IsClosed;
            bool bRet = true;

            if (bLastTransaction)
            {
                clDB.Open();
                clDB.BeginTransaction();
            }

            try
            {
                // Mirrors AddVolumenDB for bl_attribut: one row per element and attribute id, with
                // 1-based indices. InterpoliereAttribut calls it once per sampled cell.
                string szSql = "INSERT INTO bl_attribut (modell_id, raster_id, index_r, index_h, index_z, attribute_id, wert) "
                             + "VALUES (?p1?, ?p2?, ?p3?, ?p4?, ?p5?, ?p6?, ?p7?)";
                string[] csPars = clDB.NewParameterArray(1, 7, ref szSql);

                CL_aldenorDB_Command clCmd = clDB.NewCommand(szSql);

                clDB.SetTransaction(clCmd);

                clCmd.Parameters_Add(csPars[0], aldenorDbType.dbType_INT32);
                clCmd.Parameters_Add(csPars[1], aldenorDbType.dbType_INT32);
                clCmd.Parameters_Add(csPars[2], aldenorDbType.dbType_INT32);
                clCmd.Parameters_Add(csPars[3], aldenorDbType.dbType_INT32);
                clCmd.Parameters_Add(csPars[4], aldenorDbType.dbType_INT32);
                clCmd.Parameters_Add(csPars[5], aldenorDbType.dbType_INT32);
                clCmd.Parameters_Add(csPars[6], aldenorDbType.dbType_FLOAT);

                clCmd.Parameters_Value(csPars[0], m_nId_Modell);
                clCmd.Parameters_Value(csPars[1], m_nId);
                clCmd.Parameters_Value(csPars[2], lR + 1);
                clCmd.Parameters_Value(csPars[3], lH + 1);
                clCmd.Parameters_Value(csPars[4], lZ + 1);
                clCmd.Parameters_Value(csPars[5], nAttributID);
                clCmd.Parameters_Value(csPars[6], dAttrWert);

                clCmd.ExecuteNonQuery();

                if (bLastTransaction) clDB.Commit();
            }
            catch
            {
                if (bLastTransaction) clDB.Rollback();
                bRet = false;
            }
            finally
            {
                if (bLastTransaction && clDB.IsOpen) clDB.Close();
            }

            return bRet;

        }   // public bool AddAttributDB()


        internal bool LoadAttributDB(CL_aldenorDB clDB, int nAttributID, bool bUseView, string csView)
        {
            if (clDB == null) return false;

            int nAnzElemente;
            int ir, ih, iz;
            int nPosAkt;
            int nPosLast;
            double dWert;
            string szSqlTable;
            string szSql;

            CL_aldenorDB_Command clCmd = null;
            CL_aldenorDB_SqlReader clReader = null;

            bool bLastTransaction = clDB.IsClosed;

            // Speicher für Wertemodell reservieren
            if (!AllocVolAtt()) return false;
            
            // Follows the same steps as LoadVolumenDB, reading bl_attribut or the given view for
            // one attribute id into dWert and bDefined.
            nAnzElemente = m_nAnzBlk[0] * m_nAnzBlk[1] * m_nAnzBlk[2];
            nPosLast = nAnzElemente - 1;

            if (bUseView) szSqlTable = csView;
            else szSqlTable = "BL_ATTRIBUT";

            if (!IsValidSqlName(szSqlTable))
            {
                FreeVolAtt();
                return false;
            }

            if (bLastTransaction) clDB.Open();

            try
            {
                szSql =  "SELECT modell_id, raster_id, index_r, index_h, index_z, attribute_id, wert "
                        +"FROM " + szSqlTable + " WHERE modell_id=" + m_nId_Modell + " AND raster_id=" + m_nId
                        + " AND attribute_id=" + nAttributID;
                clCmd = clDB.NewCommand(szSql);
                clReader = clCmd.ExecuteReader();

                while (clReader.Read())
                {
                    // Daten vom Datenbank holen !!! ACHTUNG: Indices im DB von 1-nX usw. gezaehlt
                    ir = clReader.GetInt32(2) - 1;
                    ih = clReader.GetInt32(3) - 1;
                    iz = clReader.GetInt32(4) - 1;
                    dWert = clReader.GetDouble(6);


                    // der Blockindex von den Elementen
                    nPosAkt = iz * m_nAnzBlk[0] * m_nAnzBlk[1] + ih * m_nAnzBlk[0] + ir;

                    if (nPosAkt > nPosLast) continue;

                    m_vclWerte[ir, ih, iz].dWert = dWert;
                    m_vclWerte[ir, ih, iz].bDefined = true;

                }

                clReader.Close();
            }
            catch
            {
                FreeVolAtt();
                return false;
            }
            finally
            {
                if (bLastTransaction && clDB.IsOpen) clDB.Close();
            }

            return true;

        }   // m_clDGM.LoadAttributDB()


        internal bool DelAttributDB(CL_aldenorDB clDB, int nAttributID)
        {
            if (clDB == null) return false;

            bool bLastTransaction = clDB.IsClosed;
            bool bRet = true;

            if (bLastTransaction)
            {
                clDB.Open();
                clDB.BeginTransaction();
            }

            try
            {
                string szSql;
                bool bFound;

                // Removes this raster's rows for one attribute id, with the same commit rule as
                // DeleteDB.
                szSql = String.Format("DELETE FROM bl_attribut WHERE modell_id={0} AND raster_id={1} AND attribute_id={2}", m_nId_Modell, m_nId, nAttributID);
                bFound = clDB.Delete(szSql);

                if (bFound && bLastTransaction) clDB.Commit();
            }
            catch
            {
                if (bLastTransaction) clDB.Rollback();
                bRet = false;
            }
            finally
            {
                if (bLastTransaction && clDB.IsOpen) clDB.Close();
            }

            return bRet;

        }   // public bool DelAttributDB()


        public bool GetMinMaxAttribut(CL_aldenorDB clDB, int nAttributID, bool bUseView, string csView, out double dMinimum, out double dMaximum)
        {
            dMinimum = 0.0;
            dMaximum = 0.0;

            if (clDB == null) return false;

            string szSqlTable;
            string szSql;

            CL_aldenorDB_Command clCmd = null;
            CL_aldenorDB_SqlReader clReader = null;

            bool bLastTransaction = clDB.IsClosed;

            if (bUseView) szSqlTable = csView;
            else szSqlTable = "BL_ATTRIBUT";

            if (!IsValidSqlName(szSqlTable))
            {
                return false;
            }

            if (bLastTransaction) clDB.Open();

            try
            {
                // Unlike the loaders, this query has no raster_id filter, so minimum and maximum
                // span every raster of the model. Both outputs stay 0.0 when the query fails, and
                // an invalid view name returns false before the database is touched.
                szSql = "SELECT MIN(wert) AS MIN_VAL, MAX(wert) AS MAX_VAL " +
                        "FROM " + szSqlTable + " WHERE modell_id=" + m_nId_Modell + " AND attribute_id=" + nAttributID;
                clCmd = clDB.NewCommand(szSql);
                clReader = clCmd.ExecuteReader();

                while (clReader.Read())
                {
                    // Daten vom Datenbank holen
                    dMinimum = clReader.GetDouble(0);
                    dMaximum = clReader.GetDouble(1);

                }

                clReader.Close();
            }
            catch
            {
                return false;
            }
            finally
            {
                if (bLastTransaction && clDB.IsOpen) clDB.Close();
            }

            return true;

        }   // m_clDGM.GetMinMaxAttribut()


        public static bool CreateTypeTable(CL_aldenorDB clDB, CL_aldenorTypeTable clTblBlk)
        {
            // Static: lists every model as id and name from bl_modell, whatever block instance
            // exists.
            return clTblBlk.LoadDB_ByColumn(clDB, "bl_modell", "ID", "BEZEICHNUNG", null);
        }   // m_clDGM.CreateTypeTable()


        //***********************************************
        // Auswahlliste fuer Blockattribute.
        // Vor dem Aufruf muss die ID gesetzt sein, bei der Anwendung
        // "LADEN" nur clDGM.m_Id = schon in der Typelist ausgewaehlte ID.
        // Bei anderer Anwendung, muss vor diesem Aufruf die streucture
        // (FCT_GetStruct) geladen werden und aus der Typeliste ist die ausgewaehlte
        // ID zu uebernehmen.
        // Wenn bUseView = true, dann wird die angegebene View
        // anstelle der Attributtabelle verwendet.
        //***********************************************
        public void CreateTypeTableAttribut(CL_aldenorDB clDB, 
                                            CL_aldenorTypeTable clTblBlkAttr,
                                            bool bUseView,
                                            string csView)
        {
            string szWhere = null;
            string szAttrTable = string.Empty;

            // With a model id set, only attribute types that occur for this model in the attribute
            // table or view are listed; with -1, every type in BL_ATTRIBUTE is listed. An invalid
            // view name returns without loading anything.
            if (!(ID_Modell == -1))
            {
                if (bUseView) szAttrTable = csView;
                else szAttrTable = "BL_ATTRIBUT";

                if (!IsValidSqlName(szAttrTable)) return;

                szWhere = string.Format(" WHERE ID IN (SELECT DISTINCT attribute_id FROM {0} WHERE modell_id={1})", szAttrTable, ID_Modell);
            }

            clTblBlkAttr.LoadDB_ByColumn(clDB, "BL_ATTRIBUTE", "ID", "BEZEICHNUNG", szWhere);

            clTblBlkAttr.Sort();

            return;

        }   // m_clDGM.CreateTypeTableAttribut(CL_aldenorDB clDB)


        //***********************************************
        // prueft, ob ein Tabellen- oder Viewname nur erlaubte Zeichen enthaelt
        //***********************************************
        private static bool IsValidSqlName(string csName)
        {
            // Accepts only letters, digits, underscore and dot, so a qualified name such as
            // schema.view_1 passes while one with a space, quote or semicolon fails; null or empty
            // names are rejected. char.IsLetterOrDigit also accepts letters outside ASCII.
            if (string.IsNullOrEmpty(csName)) return false;

            foreach (char c in csName)
            {
                if (!(char.IsLetterOrDigit(c) || c == '_' || c == '.')) return false;
            }

            return true;
        }

    }   // class CL_melbeVik_BLOCK
}
