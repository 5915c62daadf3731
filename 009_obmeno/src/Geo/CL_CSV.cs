using System;
using LINQtoCSV;


namespace obmeno.Geo
  {
  #region Codetabelle CSV-Exchange-Format---------------------------------------------------------

  /// <summary>
  /// One row of the exported code table; the code is written in CSV column 1.
  /// </summary>
  public class CL_CSV_CodeTableOut
    {
    #region Attributes

    private string m_csCode;
    [CsvColumn(FieldIndex = 1)]
    public string Code { get { return m_csCode; } set { m_csCode = value; } }
    #endregion
    } // public class CL_CSV_CodeTableOut


  /// <summary>
  /// ein einfaches Attribut (der Codename kann auf einzelne Spalten verteilt sein
  /// </summary>
  public class CL_obmenoCode
    {
    #region Attributes

    private string m_csCode;
    /// <summary>
    /// Der Code in der csv-Tabelle (könnte gesplittet sein- dann ist dieses Feld nicht verwendbar!!)
    /// </summary>
    public string Code { get { return m_csCode; } set { m_csCode = value; } }

    #endregion


    #region Construction
    public CL_obmenoCode()
      {
      Code = System.String.Empty;
      } // CL_obmenoCode()


    public CL_obmenoCode(string csCode)
      {
      Code = csCode;
      }


    #endregion CL_obmenoCode()



    /// <summary>
    /// Copies the code value. As the code is a string, the copy and the original can be changed
    /// separately.
    /// </summary>
    public CL_obmenoCode Clone()
      {
      CL_obmenoCode clNeu = new CL_obmenoCode();
      clNeu.Code = this.Code;

      return clNeu;
      } // CL_obmenoCode Clone()

    } // public class CL_obmenoCode
  #endregion

  } // namespace obmeno.Geo
