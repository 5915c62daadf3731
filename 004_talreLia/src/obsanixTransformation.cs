/*
 * Enums naming view directions, an anchored or moving status, a left, middle, right or automatic
 * reference, and a selected figure kind.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using VectorDraw.Actions;
using VectorDraw.Geometry;
using VectorDraw.Render;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.Control;
using VectorDraw.Professional.Dialogs;

namespace talreLia
{
    public enum eView
    {
        Start_3D,
        Top,
        Top_Forward,
        Lengthwise,
        Crosswise,
        LengthwiseBack,
        CrosswiseRight,
    }
    public enum ePramStatus
    {
        /// <summary>
        /// Values are implicit from 0, so Undefinied is the default of an unset field of this type.
        /// </summary>
        Undefinied,
        Anchored,
        Moving,
    }
    public enum eEquipmentReference
    {
        Left,
        Middle,
        Right,
        Auto,
    }
    /// <summary>
    /// Without an access modifier this enum is internal, unlike the other three.
    /// </summary>
    enum eSelectedFigure
    {
        Unknown,
        Line,
        Point,
    }

}
