/*
 * Enums for a transformation's dimension, whose values equal its axis count, and its result codes,
 * with errors numbered from 100.
 */
using System.Windows.Forms;

namespace talreLia
{
    public enum aldenorTransDimension
    {
        Trans_2D = 2,
        Trans_3D = 3,
    }
    public enum aldenorTransResult
    {
        NONE = 0,
        OK = 1,
        ERR_NoTransData = 100,
        ERR_DimensionMismatch = 101,
        ERR_2D_NotEnoughPoints = 1000,
        ERR_3D_NotEnoughPoints = 2000,
    }
}
