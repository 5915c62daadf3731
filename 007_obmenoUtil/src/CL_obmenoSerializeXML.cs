/*
 * Writes an object of type T to an XML file and reads it back with XmlSerializer. The config-based
 * wrappers look up folder and file names in appSettings, build a path and call the file-level
 * methods. No method here throws for the caller: writing reports failure as false, and reading
 * falls back to a fresh or default instance.
 */
using System;
using System.Configuration;
using System.IO;
using System.Xml.Serialization;


namespace obmeno.Util
{
    public static class CL_obmenoSerializeXML<T> where T: new()  {


        public static bool SerializeXML(string dirKey, string subdir, string fileKey,  ref T instanceRef)
        {

            string xmlFile = ConfigurationManager.AppSettings[fileKey];
            string xmlDir = ConfigurationManager.AppSettings[dirKey];

            // Only string.Empty skips the subfolder; for a null subdir, Path.Combine throws.
            if (subdir != string.Empty)
            {
                xmlDir = Path.Combine(xmlDir, subdir);
            }

            xmlFile = Path.Combine(xmlDir, xmlFile);

            // Returns false when the folder cannot be created, before any attempt to write.
            if (!Directory.Exists(xmlDir))
            {
                try
                {
                    Directory.CreateDirectory(xmlDir);

                    if (!Directory.Exists(xmlDir))
                    {
                        return false;
                    }
                }
                catch (System.Exception)
                {
                    return false;
                }
            }


            // instanceRef is taken by ref but passed on by value, so the caller's variable is
            // never replaced.
            return CL_obmenoSerializeXML<T>.SerializeXmlFile(xmlFile, instanceRef);
        }



        public static bool SerializeXmlFile(string csFileName, T instanceRef)
        {
            bool bRetVal = false;

            // Blank names are rejected up front; any exception while writing also yields false,
            // and the finally block closes the writer either way.
            if (string.IsNullOrWhiteSpace(csFileName)) return bRetVal;
            TextWriter textWriter = null;

            try
            {
                textWriter = new StreamWriter(csFileName);

                var serializer = new XmlSerializer(typeof(T));

                serializer.Serialize(textWriter, instanceRef);
                bRetVal = true;
                
            }
            catch (Exception eX)
            {
                string exMessage = eX.Message;

                if( eX.InnerException != null )
                {
                    exMessage = exMessage + "\n" +  eX.InnerException.Message;
                }
            }
            finally
            {
                if (textWriter != null) textWriter.Close();
            }

            return bRetVal;
        }



        public static T DeserializeXML(string fileKey)
        {


            string xmlFile = ConfigurationManager.AppSettings[fileKey];
            // Reading always uses the fixed "DataDir" setting, unlike SerializeXML, which takes a
            // directory key.
            string xmlDir = ConfigurationManager.AppSettings["DataDir"];

            xmlFile = Path.Combine(xmlDir, xmlFile);

            return CL_obmenoSerializeXML<T>.DeserializeXMLFile(xmlFile);

        }




        public static T DeserializeXMLFile(string csFileName)
        {
            T instanceRef = default(T);
            if (string.IsNullOrWhiteSpace(csFileName))
            {
                // For reference types default(T) is null, so a new T() is returned; for value
                // types default(T) is returned. Callers of a class type never get null.
                instanceRef = (default(T) != null) ? default(T) : new T();
                return instanceRef;
            }

            try
            {

                var serializer = new XmlSerializer(typeof(T));


                var stream = new FileStream(csFileName, FileMode.Open);



                try
                {
                    // Closes the stream on success, and the inner catch closes it on failure. An
                    // exception from opening the file falls through to the outer catch.
                    instanceRef = (T)serializer.Deserialize(stream);

                    
                    stream.Close();
                    return instanceRef;
                    
                }
                catch (Exception)
                {
                    if (stream != null) stream.Close();

                    instanceRef = (default(T) != null) ? default(T) : new T();
                    return instanceRef;
                }
            }
            catch (Exception)
            {
                    instanceRef = (default(T) != null) ? default(T) : new T();
                    return instanceRef;
            }
        }

    }
}
