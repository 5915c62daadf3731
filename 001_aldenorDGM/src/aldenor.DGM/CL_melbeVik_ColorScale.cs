/*
 * Maps a number linearly onto five fixed colors, from blue over cyan, lime and yellow to red, by
 * blending each RGB channel between the two neighbouring colors. The range is fixed in the
 * constructor and cannot be changed later.
 */
using System;
using System.Drawing;

namespace aldenor.DGM
{
    /// <summary>Farbskala: ordnet einem Wert zwischen Minimum und Maximum eine Farbe blau-grün-gelb-rot zu.</summary>
    public class CL_melbeVik_ColorScale
    {
        private static readonly Color[] s_vFarben = { Color.Blue, Color.Cyan, Color.Lime, Color.Yellow, Color.Red };
        private readonly double m_dMin, m_dMax;

        public CL_melbeVik_ColorScale(double dMin, double dMax)
        {
            m_dMin = dMin;
            m_dMax = dMax;
        }

        /// <summary>Werte außerhalb des Bereichs erhalten die Randfarbe.</summary>
        public Color GetColor(double dWert)
        {
            // If Max is not above Min, t is 0 and every value gets blue; a NaN input also ends in
            // blue through the next check.
            double t = (m_dMax > m_dMin) ? (dWert - m_dMin) / (m_dMax - m_dMin) : 0.0;
            if (double.IsNaN(t) || t <= 0) return s_vFarben[0];
            if (t >= 1) return s_vFarben[s_vFarben.Length - 1];
            // There are four segments. With range 0..100 and value 37.5: t=0.375, f=1.5, i=1,
            // u=0.5, which blends cyan and lime to (0,255,128) once 127.5 is rounded.
            double f = t * (s_vFarben.Length - 1);
            int i = (int)Math.Floor(f);
            double u = f - i;
            Color a = s_vFarben[i], b = s_vFarben[i + 1];
            return Color.FromArgb((int)Math.Round(a.R + (b.R - a.R) * u), (int)Math.Round(a.G + (b.G - a.G) * u), (int)Math.Round(a.B + (b.B - a.B) * u));
        }
    }
}
