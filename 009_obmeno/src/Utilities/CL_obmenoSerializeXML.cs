/*
 * Writes an object of type T to an XML file and reads it back with XmlSerializer. Neither method
 * lets an exception escape: saving reports success as a bool, and loading falls back to a newly
 * constructed T, which the new() constraint allows, when the name is blank or the file cannot be
 * opened or parsed.
 */
using System.IO;
using System.Xml.Serialization;
using System;

namespace obmeno.Utilities
{


    public static class CL_obmenoSerializeXML<T> where T:new()
    {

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

            // A blank name returns false before any file is touched.
            if (string.IsNullOrWhiteSpace(csFileName))
                return bRet;

            TextWriter textWriter = null;
            try
            {
                // The file is created or emptied before serializing, so a failure inside Serialize
                // can leave a partial file behind.
                textWriter = new StreamWriter(csFileName);
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(textWriter, instanceRef);
                bRet = true;
            }
            catch (Exception ex)
            {
                string cs_exMessage = ex.Message;
                if (ex.InnerException != null)
                {
                    cs_exMessage = cs_exMessage + "\n" + ex.InnerException.Message;
                }
            }
            finally
            {
                // Closing in finally releases the file whether or not serialization succeeded.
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
        public static T DeserializeXMLFile(string csFileName)
        {
            T returnContainer = default(T);

            if (string.IsNullOrWhiteSpace( csFileName ))
            {
                 // For a reference type, default(T) is null, so a freshly constructed T is
                 // returned.
                 returnContainer = default(T) ?? new T();
                 return returnContainer;
            }

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                // FileMode.Open throws when the file does not exist; the outer catch turns that
                // into a new T.
                FileStream fileStream = new FileStream(csFileName, FileMode.Open);
                try
                {
                    returnContainer = (T)serializer.Deserialize(fileStream);
                    fileStream.Close();
                    return returnContainer;
                }
                catch (Exception)
                {
                    // Content that cannot be read as T lands here; the stream is closed before a
                    // new T is returned.
                    if (fileStream != null) fileStream.Close();
                    returnContainer = default(T) ?? new T();
                    return returnContainer;
                }
            }
            catch (Exception)
            {
                 returnContainer = default(T) ?? new T();
                 return returnContainer;

            }


        }
    }
}
