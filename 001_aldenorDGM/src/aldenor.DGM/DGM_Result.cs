/*
 * Defines the result codes that the terrain-model functions return. OK is zero and Done follows
 * it; the remaining codes report failures.
 */
namespace aldenor.DGM
{
    /// <summary>Ergebniscodes der DGM-Funktionen; Done = "noch nichts abgeschlossen", verschieden von OK.</summary>
    public enum DGM_Result
    {
        OK = 0,
        Done,
        ERR_Filename_NullOrEmpty,
        ERR_LessThan3Points,
        ERR_OpeningInputFile,
        ERR_OpeningSaveFile,
        ERR_OpeningSaveFile_DA45,
        ERR_ReadingFile,
        ERR_SortingPoints_MultiplePointNo,
        /// <summary>
        /// Each of these four codes names the step of the point-by-point terrain update that
        /// returned false.
        /// </summary>
        DynDGM_FindStartOfSequence_V2_FAILED,
        DynDGM_FindEndOfSequence_V2_FAILED,
        DynDGM_EbenenParameterBerechnen_FAILED,
        DynDGM_InsertSequence_V4_FAILED
    }
}
