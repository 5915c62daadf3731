/*
 * Saves and loads XML copies of an object of type T, writing failures to the log. SerializeXML
 * first builds the target path from a directory, an optional subfolder and a file name, creating
 * the folder if needed, and then hands off to SerializeXmlFile. The two-argument
 * DeserializeXMLFile sets its flag when the file opened but its content could not be read as T,
 * letting a caller tell a missing file from an unreadable one; the one-argument overload discards
 * that flag.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace obmeno.Utilities
{
    /// <summary>
    /// Like CL_obmenoSerializeXML, but it creates the target folder and logs errors; T needs a
    /// parameterless constructor.
    /// </summary>
    public static class Cl_XmlSerDeser<T> where T : new ()
    {

        /// <summary>
        /// Example: directory C:\data, subfolder cfg and name a.xml give C:\data\cfg\a.xml; a blank
        /// subfolder gives C:\data\a.xml.
        /// </summary>
        public static bool SerializeXML( string _csDirectory,string _csSubdir, string _csFileName, T instanceRef)
        {

            string csValidPath = _csDirectory;

            if ( !string.IsNullOrWhiteSpace(_csSubdir) )
            {
                csValidPath = Path.Combine(csValidPath, _csSubdir) ;
            }

            string csFileName = Path.Combine(csValidPath, _csFileName);

            if (!Directory.Exists(csValidPath))
            {
                try
                {
                    // CreateDirectory also creates any missing parent folders; the existence check
                    // after it returns false if the folder is still not there.
                    Directory.CreateDirectory(csValidPath);
                    if (!Directory.Exists(csValidPath))
                    {
                        return false;
                    }
                }
                catch (Exception exMain)
                {
                    // Logs the outer message and then every inner exception down the chain before
                    // giving up.
                    Logger.writeToLogFile("Directory kann nicht erzeugt werden \r\n" + exMain.Message);
                    Exception exInner = exMain.InnerException;
                    while (exInner != null)
                    {
                        Logger.writeToLogFile(exInner.Message);
                        exInner = exInner.InnerException;
                    }
                    return false;
                }
            }

            return SerializeXmlFile(csFileName, instanceRef);
        }

        //################################################
        // XML-Serialisieren
        //################################################
        /// <summary>
        /// Serialisieren der globalen Settingklasse
        /// </summary>
        /// <param name="csFileName"></param>
        /// <param name="instanceRef"></param>
        public static bool SerializeXmlFile(string csFileName, T instanceRef)
        {
            bool bRet = false;

            // Only null or empty names are rejected here; a whitespace-only name reaches
            // StreamWriter, whose exception is logged and reported as false.
            if (string.IsNullOrEmpty(csFileName))
                return bRet;

            TextWriter textWriter = null;
            try
            {
                textWriter = new StreamWriter(csFileName);
                System.Xml.Serialization.XmlSerializer serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(textWriter, instanceRef);
                bRet = true;
            }
            catch (Exception ex)
            {
                // Only the first inner exception is added to the logged message, unlike the full
                // chain logged by the other methods.
                string cs_exMessage = ex.Message;
                if (ex.InnerException != null)
                {
                    cs_exMessage = cs_exMessage + "\n" + ex.InnerException.Message;
                }
                // Log-Eintrag
                obmeno.Utilities.Logger.writeToLogFile("Exception in Container.SerializeXML : " + cs_exMessage);
            }
            finally
            {
                // Closed in finally so the file is released on both success and failure.
                if (textWriter != null)
                    textWriter.Close();
            }



            return bRet;

        }

        /// <summary>
        /// Deserialisieren der globalen Settingklasse
        /// </summary>
        /// <param name="csFileName"></param>
        /// <returns></returns>
        public static T DeserializeXMLFile(string csFileName, ref bool bDoNotSaveXmls)
        {
            T returnContainer = default(T);

            if (string.IsNullOrWhiteSpace(csFileName))
            {
                // A blank name skips file access and yields a new T without touching the flag.
                returnContainer = default(T) ?? new T();
                return returnContainer;
            }

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                FileStream fileStream = new FileStream(csFileName, FileMode.Open);
                try
                {
                    returnContainer = (T)serializer.Deserialize(fileStream);
                    fileStream.Close();
                    return returnContainer;
                }
                catch (Exception excincoer)
                {
                    obmeno.Utilities.Logger.writeToLogFile("Inner Exception in _Container-Deserialisierung \r\n" + excincoer.Message);
                    Exception exInner = excincoer.InnerException;
                    while (exInner != null)
                    {
                        obmeno.Utilities.Logger.writeToLogFile(exInner.Message);
                        exInner = exInner.InnerException;
                    }
                    if (fileStream != null) fileStream.Close();
                    returnContainer = default(T) ?? new T();
                    // Set only on this path, where the file opened but could not be deserialized;
                    // a missing file goes to the outer catch and leaves the flag as the caller
                    // passed it.
                    bDoNotSaveXmls = true;
                    return returnContainer;
                }
            }
            catch (Exception exouter)
            {
                obmeno.Utilities.Logger.writeToLogFile("Outer Exception in Deserialisierung \r\n" + exouter.Message);
                Exception exInner = exouter.InnerException;
                while (exInner != null)
                {
                    obmeno.Utilities.Logger.writeToLogFile(exInner.Message);
                    exInner = exInner.InnerException;
                }
                returnContainer = default(T) ?? new T();
                return returnContainer;

            }


        }

        public static T DeserializeXMLFile(string csFileName)
        {
            // The flag is a local that is never read, so this overload gives no hint whether the
            // content was unreadable.
            bool bb = false;
            return DeserializeXMLFile(csFileName, ref bb);
            
        }

    }
}
