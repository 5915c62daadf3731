/*
 * Estimates and applies a similarity transform between two coordinate systems, made of a rotation
 * matrix, a translation vector and a scale factor. Point pairs are kept in one list: LoadPoints
 * first reads the source points, which replaces the list, and then reads the target points, which
 * are matched to it by point number. EstimateParameter fits the parameters to the active pairs
 * with an SVD-based Procrustes solution. Set_3D, SetParameter_3D and SetParameter_2D set the
 * parameters directly instead. Transform maps source coordinates to target coordinates and
 * TransformR maps them back. Both need the parameters that one of those methods has stored
 * beforehand.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using aldenor.Matrix;
using aldenor.GEO;

namespace talreLia
{
    public class aldenorTransformation
    {
        internal aldenorTransDimension m_eDimension = aldenorTransDimension.Trans_2D;
        /// <summary>
        /// Shared by the loader, the estimator and the residual pass. Each entry carries the source
        /// and target coordinates, their weights, a use flag, the transformed point and its
        /// residual.
        /// </summary>
        internal List<aldenorPointTransform> m_liPoints = null;
        internal int m_nDimension = 2;
        internal int m_nCountUnbekannte = 0;
        internal CL_aldenorMatrix m_RotationsMatrix = null;
        /// <summary>
        /// Together with the rotation matrix and the scale, these are the values Transform and
        /// TransformR depend on. A null here or a zero scale makes both return ERR_NoTransData.
        /// </summary>
        internal double[] m_TranslationsVektor = null;
        internal double m_dSaklierungsfaktor = 0.0;
        internal double m_dRotationsWinkel_X = 0.0;
        internal double m_dRotationsWinkel_Y = 0.0;
        internal double m_dRotationsWinkel_Z = 0.0;

        /// <summary>
        /// Filled only when EstimateParameter is asked for residuals; they hold the mean and
        /// maximum horizontal residual and the mean signed height residual.
        /// </summary>
        internal double m_dAvrgLageGenauigkeit = 0.0;
        internal double m_dMaxLageGenauigkeit = 0.0;
        internal double m_dHoehenGenauigkeit = 0.0;

        /// <summary>
        /// Unit the derived angle fields are reported in; initialised to degrees.
        /// </summary>
        internal eAldenorUnitAngle m_eUnitAngle = eAldenorUnitAngle.DEGREE;
        internal aldenorTransResult m_eLastResult = aldenorTransResult.NONE;

        /// <summary>
        /// Starts in 3D with an empty list and no parameters, so Transform fails until the
        /// parameters are estimated or set.
        /// </summary>
        public aldenorTransformation()
        {
            m_liPoints = new List<aldenorPointTransform>();
            m_eDimension = aldenorTransDimension.Trans_3D;
            m_nDimension = 3;
            m_nCountUnbekannte = 0;
        }

        /// <summary>
        /// Only points whose use flag is set count. The estimator sizes its matrices with this
        /// number and compares it with the minimum point count.
        /// </summary>
        public int CountActivePoints
        {
            get
            {
                int nCount = 0;
                for (int i = 0; i < this.m_liPoints.Count; i++)
                {
                    if (!this.m_liPoints[i].m_bUsePnt)
                        continue;
                    nCount++;
                }
                return nCount;
            }
        }

        /// <summary>
        /// The live list is returned, so callers can add pairs or switch the use flag of a point
        /// directly.
        /// </summary>
        public List<aldenorPointTransform> Points
        {
            get { return m_liPoints; }
        }

        public int Dimension
        {
            get { return m_nDimension; }
        }

        public eAldenorUnitAngle UnitAngle
        {
            get { return m_eUnitAngle; }
        }

        public CL_aldenorMatrix RotationsMatrix
        {
            get { return m_RotationsMatrix; }
        }

        public double[] TranslationsVektor
        {
            get { return m_TranslationsVektor; }
        }

        public double Saklierungsfaktor
        {
            get { return m_dSaklierungsfaktor; }
        }

        public double RotationsWinkel_X
        {
            get { return m_dRotationsWinkel_X; }
        }

        public double RotationsWinkel_Y
        {
            get { return m_dRotationsWinkel_Y; }
        }

        public double RotationsWinkel_Z
        {
            get { return m_dRotationsWinkel_Z; }
        }

        public double AvrgLageGenauigkeit
        {
            get { return m_dAvrgLageGenauigkeit; }
        }

        public double MaxLageGenauigkeit
        {
            get { return m_dMaxLageGenauigkeit; }
        }

        public double HoehenGenauigkeit
        {
            get { return m_dHoehenGenauigkeit; }
        }

        /// <summary>
        /// Linear search on the source point number with an ordinal, case-sensitive comparison. The
        /// first match wins when numbers repeat, and null means no match.
        /// </summary>
        public aldenorPointTransform GetPoint(string csPointNo)
        {
            for (int i = 0; i < this.m_liPoints.Count; i++)
            {
                if (!this.m_liPoints[i].m_csPntNoUrsprung.Equals(csPointNo))
                    continue;
                return this.m_liPoints[i];
            }
            return null;
        }

        /// <summary>
        /// Each line needs at least seven fields separated by spaces: number, X, Y, Z and three
        /// weights; any further fields are ignored. With bReadOld the file supplies source points;
        /// otherwise it supplies target points for pairs already in the list.
        /// </summary>
        public bool LoadPoints(string csFilename, bool bReadOld)
        {
            // The reader is opened before the try block, so a missing file raises an exception to
            // the caller rather than showing the message box.
            System.IO.StreamReader file = new System.IO.StreamReader(csFilename);

            if (file == null)
                return false;

            // Only a source load resets the list; a target load keeps the pairs so it can fill in
            // their other half.
            if(bReadOld)
                m_liPoints.Clear();

            try
            {
                string csLine = string.Empty;
                string [] sData = null;
                char[] cKey = new char[1] { ' ' };
                aldenorPointTransform clEditPnt = null;
                System.Globalization.CultureInfo clCulture = new System.Globalization.CultureInfo("en-US");

                while (!file.EndOfStream)
                {
                    csLine = file.ReadLine();
                    sData = csLine.Split(cKey, StringSplitOptions.RemoveEmptyEntries);
                    // Short or blank lines are skipped silently, so headers or comments with fewer
                    // than seven fields do not stop the load.
                    if (sData.Length < 7)
                        continue;

                    if (bReadOld)
                    {
                        clEditPnt = new aldenorPointTransform();
                        clEditPnt.m_csPntNoUrsprung = sData[0];

                        // The en-US culture makes '.' the decimal separator regardless of the
                        // machine's regional settings.
                        clEditPnt.m_clPntUrsprung.X = double.Parse(sData[1], clCulture);
                        clEditPnt.m_clPntUrsprung.Y = double.Parse(sData[2], clCulture);
                        clEditPnt.m_clPntUrsprung.Z = double.Parse(sData[3], clCulture);
                        clEditPnt.m_clWeightUrsprung.X = double.Parse(sData[4], clCulture);
                        clEditPnt.m_clWeightUrsprung.Y = double.Parse(sData[5], clCulture);
                        clEditPnt.m_clWeightUrsprung.Z = double.Parse(sData[6], clCulture);
                        m_liPoints.Add(clEditPnt);
                    }
                    else
                    {
                        // Target lines whose number matches no loaded source point are dropped,
                        // and pairs that never get a target line keep their previous target
                        // coordinates.
                        clEditPnt = GetPoint(sData[0]);
                        if (clEditPnt == null)
                            continue;

                        clEditPnt.m_csPntNoZiel = sData[0];

                        clEditPnt.m_clPntZiel.X = double.Parse(sData[1], clCulture);
                        clEditPnt.m_clPntZiel.Y = double.Parse(sData[2], clCulture);
                        clEditPnt.m_clPntZiel.Z = double.Parse(sData[3], clCulture);
                        clEditPnt.m_clWeightZiel.X = double.Parse(sData[4], clCulture);
                        clEditPnt.m_clWeightZiel.Y = double.Parse(sData[5], clCulture);
                        clEditPnt.m_clWeightZiel.Z = double.Parse(sData[6], clCulture);

                    }
                }
            }
            catch(Exception oEx)
            {
                // Points parsed before a malformed line stay in the list even though false is
                // returned.
                System.Windows.Forms.MessageBox.Show(oEx.Message);
                return false;
            }
            finally
            {
                file.Close();
            }

            return true;
        }

        /// <summary>
        /// Writes every point in the list, active or not, numbering the lines from 1 by list
        /// position instead of using the stored point numbers. The weights are written as 1.0, not
        /// the stored ones.
        /// </summary>
        public bool SavePoints(string csFilename, bool bSaveOld)
        {
            System.IO.StreamWriter file = new System.IO.StreamWriter(csFilename);
                        
            if (file == null)
                return false;

            try
            {
                string csLine = string.Empty;
                System.Globalization.CultureInfo clCulture = new System.Globalization.CultureInfo("en-US");

                for (int i = 0; i < m_liPoints.Count; i++)
                {
                    if (bSaveOld)
                    {
                        // Example: the first point at (12.5, 3, -1) becomes "1 12.5000 3.0000
                        // -1.0000  1.0  1.0  1.0 1". The source format repeats the number as an
                        // eighth field, which LoadPoints ignores.
                        csLine = string.Format(clCulture, "{0} {1:F4} {2:F4} {3:F4}  1.0  1.0  1.0 {0}",
                            (i + 1).ToString(), m_liPoints[i].m_clPntUrsprung.X, m_liPoints[i].m_clPntUrsprung.Y, m_liPoints[i].m_clPntUrsprung.Z, (i + 1).ToString());
                    }
                    else
                    {
                        csLine = string.Format(clCulture, "{0} {1:F4} {2:F4} {3:F4}  1.0  1.0  1.0",
                            (i + 1).ToString(), m_liPoints[i].m_clPntZiel.X, m_liPoints[i].m_clPntZiel.Y, m_liPoints[i].m_clPntZiel.Z);
                    }
                    file.WriteLine(csLine);
                }
            }
            catch (Exception oEx)
            {
                System.Windows.Forms.MessageBox.Show(oEx.Message);
                return false;
            }
            finally
            {
                file.Close();
            }

            return true;
        }
               
        /// <summary>
        /// Builds the 3D transform from an explicit translation, scale and three vectors that
        /// become the matrix columns, then derives the angle fields from that matrix.
        /// </summary>
        public void Set_3D(Point3D clTranslation, double dScaling, Point3D clU, Point3D clV, Point3D clKrProd)
        {
            m_eDimension = aldenorTransDimension.Trans_3D;
            m_nDimension = 3;
            
            // Existing arrays are reused while they are 3-sized; the 2-element ones a 2D setup
            // leaves are replaced.
            if (m_RotationsMatrix == null || m_TranslationsVektor == null || m_TranslationsVektor.Length != m_nDimension)
            {
                m_TranslationsVektor = new double[m_nDimension];
                m_RotationsMatrix = new CL_aldenorMatrix(m_nDimension, m_nDimension);
            }
            
            m_dSaklierungsfaktor = dScaling;

            m_TranslationsVektor[0] = clTranslation.X;
            m_TranslationsVektor[1] = clTranslation.Y;
            m_TranslationsVektor[2] = clTranslation.Z;

            // clU fills column 0, clV column 1 and clKrProd column 2, so each vector is the image
            // of one source axis.
            m_RotationsMatrix[0, 0] = clU.X;
            m_RotationsMatrix[1, 0] = clU.Y;
            m_RotationsMatrix[2, 0] = clU.Z;

            m_RotationsMatrix[0, 1] = clV.X;
            m_RotationsMatrix[1, 1] = clV.Y;
            m_RotationsMatrix[2, 1] = clV.Z;

            m_RotationsMatrix[0, 2] = clKrProd.X;
            m_RotationsMatrix[1, 2] = clKrProd.Y;
            m_RotationsMatrix[2, 2] = clKrProd.Z;

            RotationsWinkelFromRotationsMatrix();
        }

        /// <summary>
        /// Builds a 3D transform from three angles and reports OK. Unlike Set_3D, it leaves the
        /// angle fields as they were.
        /// </summary>
        public aldenorTransResult SetParameter_3D(Point3D clTranslation, double dScaling, Point3D clRotationAngle, eAldenorUnitAngle eUnitAngle)
        {
            m_eDimension = aldenorTransDimension.Trans_3D;
            m_nDimension = 3;

            m_TranslationsVektor = clTranslation.Copy();
            m_RotationsMatrix = new CL_aldenorMatrix(m_nDimension, m_nDimension);
            m_dSaklierungsfaktor = dScaling;

            double dAlpha = clRotationAngle.X;
            double dBeta = clRotationAngle.Y;
            double dGamma = clRotationAngle.Z;

            // Angles given in any other unit are first converted to radians, because Math.Sin and
            // Math.Cos expect radians.
            if (eUnitAngle != eAldenorUnitAngle.RADIAN)
            {
                dAlpha = aldenorGeo.Angle2Rad(clRotationAngle.X, eUnitAngle);
                dBeta = aldenorGeo.Angle2Rad(clRotationAngle.Y, eUnitAngle);
                dGamma = aldenorGeo.Angle2Rad(clRotationAngle.Z, eUnitAngle);
            }

            double dSinAlpha = Math.Sin(dAlpha);
            double dCosAlpha = Math.Cos(dAlpha);

            double dSinBeta = Math.Sin(dBeta);
            double dCosBeta = Math.Cos(dBeta);

            double dSinGamma = Math.Sin(dGamma);
            double dCosGamma = Math.Cos(dGamma);

            // The matrix is Rz(gamma) * Ry(beta) * Rx(alpha). Example: alpha = beta = 0 and gamma
            // = 90 degrees give rows (0,-1,0), (1,0,0) and (0,0,1), so (1,0,0) turns into (0,1,0)
            // before scaling.
            m_RotationsMatrix[0, 0] = dCosBeta * dCosGamma;
            m_RotationsMatrix[0, 1] = (dSinAlpha * dSinBeta * dCosGamma) - (dCosAlpha * dSinGamma);
            m_RotationsMatrix[0, 2] = (dCosAlpha * dSinBeta * dCosGamma) + (dSinAlpha * dSinGamma);

            m_RotationsMatrix[1, 0] = dCosBeta * dSinGamma;
            m_RotationsMatrix[1, 1] = (dSinAlpha * dSinBeta * dSinGamma) + (dCosAlpha * dCosGamma);
            m_RotationsMatrix[1, 2] = (dCosAlpha * dSinBeta * dSinGamma) - (dSinAlpha * dCosGamma);

            m_RotationsMatrix[2, 0] = -dSinBeta;
            m_RotationsMatrix[2, 1] = dSinAlpha * dCosBeta;
            m_RotationsMatrix[2, 2] = dCosAlpha * dCosBeta;

            return aldenorTransResult.OK;
        }

        /// <summary>
        /// The 2D form keeps only X and Y of the translation, and it also leaves the angle fields
        /// as they were.
        /// </summary>
        public aldenorTransResult SetParameter_2D(Point3D clTranslation, double dScaling, double dRotationAngle, eAldenorUnitAngle eUnitAngle)
        {
            m_eDimension = aldenorTransDimension.Trans_2D;
            m_nDimension = 2;

            m_TranslationsVektor = new double[m_nDimension];
            m_TranslationsVektor[0] = clTranslation.X;
            m_TranslationsVektor[1] = clTranslation.Y;

            m_RotationsMatrix = new CL_aldenorMatrix(m_nDimension, m_nDimension);
            m_dSaklierungsfaktor = dScaling;

            double dAlpha = dRotationAngle;

            if (eUnitAngle != eAldenorUnitAngle.RADIAN)
                dAlpha = aldenorGeo.Angle2Rad(dRotationAngle, eUnitAngle);
            
            double dSinAlpha = Math.Sin(dAlpha);
            double dCosAlpha = Math.Cos(dAlpha);

            // Counter-clockwise rotation by alpha. Example: 90 degrees maps (1,0) to (0,1).
            m_RotationsMatrix[0, 0] = dCosAlpha;
            m_RotationsMatrix[0, 1] = -dSinAlpha;
            m_RotationsMatrix[1, 0] = dSinAlpha;
            m_RotationsMatrix[1, 1] = dCosAlpha;

            return aldenorTransResult.OK;
        }

        /// <summary>
        /// Recovers the X, Y and Z rotation angles from the matrix built in the order Rz * Ry * Rx,
        /// then converts them into m_eUnitAngle rounded to 8 places via aldenorGeo.
        /// </summary>
        internal void RotationsWinkelFromRotationsMatrix()
        {
            
            // For the Rz*Ry*Rx layout this equals |cos(beta)|. Zero means beta is plus or minus 90
            // degrees, where the X and Z rotations cannot be told apart.
            double dAbsCosBeta = Math.Sqrt((m_RotationsMatrix[0, 0] * m_RotationsMatrix[0, 0]) + (m_RotationsMatrix[1, 0] * m_RotationsMatrix[1, 0]));
            // In that case Z is fixed at 0 and the whole remaining rotation is put into X.
            if(dAbsCosBeta == 0)
            {
                if (m_RotationsMatrix[2, 0] < 0)
                {
                    m_dRotationsWinkel_Y = Math.PI / 2;
                    m_dRotationsWinkel_Z = 0;
                    m_dRotationsWinkel_X = Math.Atan2(m_RotationsMatrix[0, 1],m_RotationsMatrix[1, 1]);
                }
                else
                {
                    m_dRotationsWinkel_Y = -Math.PI / 2;
                    m_dRotationsWinkel_Z = 0;
                    m_dRotationsWinkel_X = -Math.Atan2(m_RotationsMatrix[0, 1], m_RotationsMatrix[1, 1]);
                }
            }
            else
            {
                if (m_eDimension == aldenorTransDimension.Trans_3D)
                {	
                    if (Math.Abs(m_RotationsMatrix[2,0]) != 1)
                    {
                        // Because the second Atan2 argument is non-negative, beta lies between -90
                        // and +90 degrees. Dividing by cos(beta) then leaves the signs used by the
                        // next two Atan2 calls unchanged.
                        m_dRotationsWinkel_Y = Math.Atan2(-m_RotationsMatrix[2, 0], Math.Sqrt((m_RotationsMatrix[0, 0] * m_RotationsMatrix[0, 0]) + (m_RotationsMatrix[1, 0] * m_RotationsMatrix[1, 0])));
                        double dCos = Math.Cos(m_dRotationsWinkel_Y);

                        // Worked example with the 90-degree gamma matrix above: [0,0]=0, [1,0]=1,
                        // [2,0]=0, [2,1]=0 and [2,2]=1 give beta=0, gamma=pi/2 and alpha=0.
                        m_dRotationsWinkel_Z = Math.Atan2(m_RotationsMatrix[1, 0] / dCos, m_RotationsMatrix[0, 0] / dCos);
                        m_dRotationsWinkel_X = Math.Atan2(m_RotationsMatrix[2, 1] / dCos, m_RotationsMatrix[2, 2] / dCos);
                    }
                    else
                    {
                        // This branch handles [2,0] = ±1, where beta is again ±90 degrees and Z is
                        // fixed at 0.
                        m_dRotationsWinkel_Z = 0;
                        if (m_RotationsMatrix[2, 0] < 0)
                        {
                            m_dRotationsWinkel_Y = Math.PI / 2;
                            m_dRotationsWinkel_X = m_dRotationsWinkel_Z + Math.Atan2(m_RotationsMatrix[0, 1],m_RotationsMatrix[0, 2]);
                        }
                        else
                        {
                            m_dRotationsWinkel_Y = -Math.PI / 2;
                            m_dRotationsWinkel_X = -m_dRotationsWinkel_Z + Math.Atan2(-m_RotationsMatrix[0, 1],-m_RotationsMatrix[0, 2]);
                        }
                    }
                }
                else
                {
                    // A 2D matrix has [0,0] = cos(alpha) and [1,0] = sin(alpha), so Atan2 yields the
                    // rotation angle in its full quadrant.
                    m_dRotationsWinkel_X = 0.0;
                    m_dRotationsWinkel_Y = 0.0;
                    m_dRotationsWinkel_Z = Math.Atan2(m_RotationsMatrix[1, 0], m_RotationsMatrix[0, 0]);
                }
            }
            m_dRotationsWinkel_X = aldenorGeo.Rad2AngleRoundedGeZero(m_dRotationsWinkel_X, m_eUnitAngle, 8);
            m_dRotationsWinkel_Y = aldenorGeo.Rad2AngleRoundedGeZero(m_dRotationsWinkel_Y, m_eUnitAngle, 8);
            m_dRotationsWinkel_Z = aldenorGeo.Rad2AngleRoundedGeZero(m_dRotationsWinkel_Z, m_eUnitAngle, 8);
        }

        /// <summary>
        /// Fits scale, rotation and translation so that each target point is approximately the
        /// translation plus the scale times the rotated source point, using only active pairs. With
        /// bMitVerbesserungen it also stores transformed points and residuals, and in every
        /// successful run it writes two point files.
        /// </summary>
        public aldenorTransResult EstimateParameter(aldenorTransDimension eWhatToDo, bool bMitVerbesserungen)
        {
            // bestimmen der parameter deines Procrustes-Algorithmus
            m_eDimension = eWhatToDo;
            m_nDimension = (eWhatToDo == aldenorTransDimension.Trans_3D) ? 3 : 2;
            
            int nAnzPnt = this.CountActivePoints;
            int nMaxCols = Math.Max(m_nDimension, nAnzPnt);

            CL_aldenorMatrix clMat_Pn = new CL_aldenorMatrix(nAnzPnt, m_nDimension);
            CL_aldenorMatrix clMat_Pn_Quer = new CL_aldenorMatrix(nAnzPnt, m_nDimension);
            CL_aldenorMatrix clMat_Pm = new CL_aldenorMatrix(nAnzPnt, m_nDimension);
            CL_aldenorMatrix clMat_Pm_Quer = new CL_aldenorMatrix(nAnzPnt, m_nDimension);
            CL_aldenorMatrix clMat_H = new CL_aldenorMatrix(nAnzPnt, nAnzPnt);

            CL_aldenorMatrix clMat_C = null;
            CL_aldenorMatrix clMat_P = null;
            CL_aldenorMatrix clMat_Q = null;
            CL_aldenorMatrix clMat_QT = null;
            CL_aldenorMatrix clMat_D = null;

            CL_aldenorMatrix clMat_CR = null;
            CL_aldenorMatrix clMat_CT = null;

            CL_aldenorMatrix clMat_XX = null;

            double[] dEW = new double[m_nDimension];

            // The old parameters are cleared before the point check, so a failed estimate leaves
            // Transform returning ERR_NoTransData.
            m_RotationsMatrix = null;
            m_TranslationsVektor = null;
            m_dSaklierungsfaktor = 0.0;

            m_dAvrgLageGenauigkeit = 0.0;
            m_dMaxLageGenauigkeit = 0.0;
            m_dHoehenGenauigkeit = 0.0;
            

            // A 2D estimate needs at least two active pairs and a 3D estimate at least three.
            if (eWhatToDo == aldenorTransDimension.Trans_2D)
            {
                if (nAnzPnt < 2)
                {
                    m_eLastResult = aldenorTransResult.ERR_2D_NotEnoughPoints;
                    return m_eLastResult;
                }
            }

            if (eWhatToDo == aldenorTransDimension.Trans_3D)
            {
                if (nAnzPnt < 3)
                {
                    m_eLastResult = aldenorTransResult.ERR_3D_NotEnoughPoints;
                    return m_eLastResult;
                }
            }

            // Row k of Pn and Pm is the k-th active pair, so source and target rows stay aligned.
            // In 2D, Z is not copied.
            int nRow = 0;
            for (int i = 0; i < m_liPoints.Count; i++)
            {
                if (!m_liPoints[i].m_bUsePnt)
                    continue;
                clMat_Pn[nRow, 0] = m_liPoints[i].m_clPntUrsprung.X;
                clMat_Pn[nRow, 1] = m_liPoints[i].m_clPntUrsprung.Y;
                if (m_eDimension == aldenorTransDimension.Trans_3D)
                    clMat_Pn[nRow, 2] = m_liPoints[i].m_clPntUrsprung.Z;

                clMat_Pm[nRow, 0] = m_liPoints[i].m_clPntZiel.X;
                clMat_Pm[nRow, 1] = m_liPoints[i].m_clPntZiel.Y;
                if (m_eDimension == aldenorTransDimension.Trans_3D)
                    clMat_Pm[nRow, 2] = m_liPoints[i].m_clPntZiel.Z;

                nRow++;
            }

            clMat_Pm_Quer = clMat_Pm.Transpose();
            
            // Mit der Matrix H (14-12) wird die Ausgleichung der drei relativen Orientierungselemente ohne Kopplung vorgenommen.
            // Matrix [I-E*E'/n] erzeugen
            for(int i = 0; i < nAnzPnt; i++)
            {
                for (int j = 0; j < nAnzPnt; j++)
                {
                    if (i == j)
                        clMat_H[i, j] = 1.0 - (1.0 / nAnzPnt);
                    else
                        clMat_H[i, j] = -1.0 / nAnzPnt;
                }
            }
            // C = Pm' * H * Pn is the cross-covariance of the centred target and source
            // coordinates, of size dimension by dimension.
            clMat_Q = clMat_Pm_Quer.Multiply(clMat_H);      // Q=Pm' - ( 1 / n ) * Pm' * ones(nAnzPnt,1)*ones(1,nAnzPnt);
            clMat_C = clMat_Q.Multiply(clMat_Pn);           // C = Q * Pn;

            //[u,d,v] = svd(Q*Pn); // Singulärwertzerlegung nach Q * Pn = u * d * v'
            clMat_P = clMat_C.Copy();
            clMat_D = new CL_aldenorMatrix(m_nDimension, m_nDimension);

            clMat_C.Dump(System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "clMat_C_0.txt"));

            // The SVD leaves clMat_C unchanged and fills clMat_P with the left singular vectors, dEW
            // with the singular values and clMat_D with the right singular vectors.
            CL_aldenorMatrix.Singulaerwertzerlegung(clMat_C, clMat_P, dEW, clMat_D);

            clMat_C.Dump(System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "clMat_C_1.txt"));
            clMat_P.Dump(System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "clMat_P_1.txt"));
            clMat_D.Dump(System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "clMat_Q_1.txt"));
            

            clMat_QT = clMat_P.Transpose();

            clMat_Q = new CL_aldenorMatrix(m_nDimension, m_nDimension); //zeros( size(v,2), size(u,1) );
            for (int i = 0; i < m_nDimension; i++)
            {
                for (int j = 0; j < m_nDimension; j++)
                {
                    clMat_Q[i, j] = 0;
                    clMat_Q[j, j] = dEW[j];
                }
            }

            // With C = U * S * V', where U comes from clMat_P and V from clMat_D, this is V * U',
            // which is the transpose of the rotation.
            clMat_CR = clMat_D.Multiply(clMat_QT);
            clMat_CT = clMat_C.Multiply(clMat_CR);

            // trace(C * V * U') equals trace(S), the sum of the singular values.
            double dSpurP = clMat_CT.Trace();

            clMat_Pn_Quer = clMat_Pn.Transpose(); //Pn'

            clMat_CT = clMat_Pn_Quer.Multiply(clMat_H); // Pn'*H
            clMat_C = clMat_CT.Multiply(clMat_Pn); //Pn'*H*Pn

            // trace(Pn' * H * Pn) is the sum of the squared centred source coordinates, so it is
            // zero if all active source points coincide.
            double dSpurQ = clMat_C.Trace();

            // Scale = sum of singular values / centred source spread. Example: a target that is an
            // exact copy of the source enlarged twice gives lambda = 2.
            double dLambda = dSpurP / dSpurQ;
            double dMaszStabfehler = dLambda - 1.0;

            // komponenten
            clMat_XX = clMat_Pn.Multiply(clMat_CR); //Pn*D*Q'

            /* translation aus dem massstab */
            clMat_CT = clMat_XX.Scale(dLambda);
            // Each row now holds the target point minus the scaled, rotated source point, which is
            // the translation that pair implies.
            clMat_XX = clMat_Pm.Subtract(clMat_CT); //Pm - lambda*Pn*D*Q'
            clMat_CT = clMat_XX.Scale(1.0 / nAnzPnt);
            clMat_Pn_Quer = clMat_CT.Transpose();

            m_dSaklierungsfaktor = dLambda;
            m_TranslationsVektor = new double[m_nDimension];
            double[] dOnes = new double[nMaxCols];

            // Transposing V * U' gives U * V', the matrix that Transform multiplies source points
            // by.
            m_RotationsMatrix = clMat_CR.Transpose();
            // The vector has length max(dimension, point count). Only the first point-count
            // entries are 1, so the product below adds up one value per active pair.
            for (int i=0;i < nAnzPnt; i++)
            {
                dOnes[i] = 1.0;
            }
            
            // Rows were already divided by n, so the sum is their mean. Example: identity
            // rotation, scale 1 and every target shifted by (10,0,0) give the translation
            // (10,0,0).
            m_TranslationsVektor = clMat_Pn_Quer.Multiply(dOnes);
            
            // Abgeleitete Orientierungselemente und Transformation aller Punkte des linken Modells in das Koordinatensystem des rechten Modells (14-22).        

            RotationsWinkelFromRotationsMatrix();

            // Runs after the parameters and angles are stored, because Transform reads them.
            // Inactive points get zero results so stale values from an earlier run are not left
            // behind.
            if (bMitVerbesserungen)
            {
                for (int i = 0; i < m_liPoints.Count; i++)
                {
                    if (!m_liPoints[i].m_bUsePnt)
                    {
                        m_liPoints[i].m_clPntNeu.Set(0, 0, 0);
                        m_liPoints[i].m_clVerbesserung.Set(0, 0, 0);
                        continue;
                    }

                    Transform(m_liPoints[i].m_clPntUrsprung, m_liPoints[i].m_clPntNeu);

                    // The residual is transformed minus target, so a positive value means the fit
                    // overshoots the target coordinate.
                    m_liPoints[i].m_clVerbesserung.X = m_liPoints[i].m_clPntNeu.X - m_liPoints[i].m_clPntZiel.X;
                    m_liPoints[i].m_clVerbesserung.Y = m_liPoints[i].m_clPntNeu.Y - m_liPoints[i].m_clPntZiel.Y;
                    m_liPoints[i].m_clVerbesserung.Z = m_liPoints[i].m_clPntNeu.Z - m_liPoints[i].m_clPntZiel.Z;

                    // Horizontal residual length. Example: residuals of 0.03 and 0.04 give 0.05.
                    double dLage = Math.Sqrt(m_liPoints[i].m_clVerbesserung.X * m_liPoints[i].m_clVerbesserung.X + m_liPoints[i].m_clVerbesserung.Y * m_liPoints[i].m_clVerbesserung.Y);

                    m_dMaxLageGenauigkeit = Math.Max(dLage, m_dMaxLageGenauigkeit);
                    m_dAvrgLageGenauigkeit += dLage;
                    // Signed Z residuals are summed, so opposite errors cancel in the height
                    // figure.
                    m_dHoehenGenauigkeit += m_liPoints[i].m_clVerbesserung.Z;
                }
                // The division uses the active count, which matches the number of terms added in
                // the loop.
                if (CountActivePoints > 0)
                {
                    m_dAvrgLageGenauigkeit /= CountActivePoints;
                    m_dHoehenGenauigkeit /= CountActivePoints;
                }
            }
            // The source coordinates and the target coordinates are written to fixed file names in
            // the application folder, overwriting earlier files on each run.
            SavePoints(System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Bagger_Test.UTD"), true);
            SavePoints(System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Bagger_Test.ZTD"), false);

            return aldenorTransResult.OK;
        }

        /// <summary>
        /// Computes translation + scale * (R * point). In 2D the Z input is ignored and Z is
        /// returned as 0. Example: scale 2, identity R and translation (1,1,1) map (1,2,3) to
        /// (3,5,7).
        /// </summary>
        public aldenorTransResult Transform(Point3D clFromPoint, Point3D clToPoint)
        {
            // beide werte erforderlich für diese transformation
            if ((m_TranslationsVektor == null) || ( m_RotationsMatrix == null) || (m_dSaklierungsfaktor == 0.0))
                return aldenorTransResult.ERR_NoTransData;

            double []XYZ = new double[m_nDimension];
            double[] dPt = null;

            // Von Pm ins Zielsystem transformieren
            XYZ[0] = clFromPoint.X;
            XYZ[1] = clFromPoint.Y;
            if (m_eDimension == aldenorTransDimension.Trans_3D)
                XYZ[2] = clFromPoint.Z;

            // The vector length follows the current dimension, so it has to match the size of the
            // stored matrix.
            dPt = m_RotationsMatrix.Multiply(XYZ);

            // When the product yields null, the output point is zeroed and ERR_DimensionMismatch
            // is returned instead of OK.
            if (dPt != null)
            {
                dPt[0] = m_TranslationsVektor[0] + (dPt[0] * m_dSaklierungsfaktor);
                dPt[1] = m_TranslationsVektor[1] + (dPt[1] * m_dSaklierungsfaktor);
                if (m_eDimension == aldenorTransDimension.Trans_3D)
                {
                    dPt[2] = m_TranslationsVektor[2] + (dPt[2] * m_dSaklierungsfaktor);
                    clToPoint.Set(dPt);
                }
                else
                    clToPoint.Set(dPt[0], dPt[1], 0.0);

            }
            else
            {
                clToPoint.Set( 0.0, 0.0, 0.0);
                return aldenorTransResult.ERR_DimensionMismatch;
            }

            return aldenorTransResult.OK;
        }


        /// <summary>
        /// Inverse direction: subtracts the translation, rotates with the transpose of R, which
        /// equals the inverse for an orthonormal matrix, then divides by the scale.
        /// </summary>
        public aldenorTransResult TransformR(Point3D clFromPoint, Point3D clToPoint)
        {
            // beide werte erforderlich für diese transformation
            if ((m_TranslationsVektor == null) || (m_RotationsMatrix == null) || (m_dSaklierungsfaktor == 0.0))
                return aldenorTransResult.ERR_NoTransData;

            // Only valid while the matrix is orthonormal; SetParameter and EstimateParameter
            // produce one, and Set_3D relies on its three input vectors.
            CL_aldenorMatrix clMat_R = m_RotationsMatrix.Transpose();
            
            double[] XYZ = new double[m_nDimension];
            double[] dPt = null;

            // Von Pm ins Zielsystem transformieren
            XYZ[0] = clFromPoint.X - m_TranslationsVektor[0];
            XYZ[1] = clFromPoint.Y - m_TranslationsVektor[1];
            if (m_eDimension == aldenorTransDimension.Trans_3D)
                XYZ[2] = clFromPoint.Z - m_TranslationsVektor[2];
            
            dPt = clMat_R.Multiply(XYZ);

            if (dPt != null)
            {
                // Continuing the Transform example: (3,5,7) minus (1,1,1) is (2,4,6), the identity
                // rotation leaves it unchanged, and dividing by 2 gives back (1,2,3).
                dPt[0] = dPt[0] / m_dSaklierungsfaktor;
                dPt[1] = dPt[1] / m_dSaklierungsfaktor;
                if (m_eDimension == aldenorTransDimension.Trans_3D)
                {
                    dPt[2] = dPt[2] / m_dSaklierungsfaktor;
                    clToPoint.Set(dPt);
                }
                else
                    clToPoint.Set(dPt[0], dPt[1], 0.0);
            }
            else
            {
                clToPoint.Set(0.0, 0.0, 0.0);
                return aldenorTransResult.ERR_DimensionMismatch;
            }

            return aldenorTransResult.OK;
        }
    }
}
