using System;
using System.IO;
using System.Xml.Serialization;

namespace obmeno.Util
{
    /// <summary>
    /// Generic XML save/load helper that logs failures through Logger and rethrows them to the
    /// caller.
    /// </summary>
    public static class Cl_XmlSerDeser<T>  where T : new() 
    {
        /// <summary>
        /// Serializes the specified _cs directory.
        /// </summary>
        /// <param name="_csDirectory">The _cs directory.</param>
        /// <param name="_csSubdir">The _cs subdir.</param>
        /// <param name="_csFileName">Name of the _cs file.</param>
        /// <param name="instanceRef">The instance reference.</param>
        /// <returns></returns>
        public static bool SerializeXML(string _csDirectory, string _csSubdir, string _csFileName, T instanceRef)
        {
            string csDirectory = _csDirectory;
            string csFileName = string.Empty;

            // A null, empty or whitespace subfolder leaves the file directly in the given
            // directory.
            if (!string.IsNullOrWhiteSpace(_csSubdir))
            {
                csDirectory = Path.Combine(csDirectory, _csSubdir);
            }

            csFileName = Path.Combine(csDirectory, _csFileName);

            // The directory is created on demand; if it still does not exist afterwards the call
            // reports false instead of throwing.
            if (!Directory.Exists(csDirectory))
            {
                try
                {
                    Directory.CreateDirectory(csDirectory);

                    if (!Directory.Exists(csDirectory))
                    {
                        return false;
                    }
                }
                catch (Exception eX)
                {
                    // Traverse the ENTIRE inner exception list, NOT just the first inner exception!
                    //
                    Logger.writeToLogFile("Directory kann nicht erzeugt werden \r\n" + eX.Message);

                    // Every nested inner exception is logged, one line each, before the original
                    // exception is rethrown.
                    for (var ex = eX.InnerException; ex != null; ex = ex.InnerException)
                        Logger.writeToLogFile(ex.Message);

                    throw (eX);
                }
            }

            try
            {
                return Cl_XmlSerDeser<T>.SerializeXmlFile(csFileName, instanceRef);
            }
            catch (Exception eX)
            {
                throw (eX);
            }
        }


        /// <summary>
        /// Serializes the XML file.
        /// </summary>
        /// <param name="csFileName">Name of the _cs file.</param>
        /// <param name="instanceRef">The instance reference.</param>
        /// <returns></returns>
        public static bool SerializeXmlFile(string csFileName, T instanceRef)
        {
            bool bRetVal = false;

            // A null or empty name returns false without touching the disk; a whitespace-only name
            // is passed on to the writer.
            if (string.IsNullOrEmpty(csFileName))  return bRetVal;
            TextWriter textWriter = null;

            try
            {
                // StreamWriter creates or overwrites the target file, so an existing file is
                // replaced.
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

                Logger.writeToLogFile("Exception in Container.SerializeXML : " + exMessage);
                throw (eX);
            }
            finally
            {
                // The writer is closed on both the success and the failure path, so the file
                // handle is released before the exception propagates.
                if (textWriter != null) textWriter.Close();
            }

            return bRetVal;
        }



        /// <summary>
        /// Deserializes the XML file.
        /// </summary>
        /// <param name="csFileName">Name of the _cs file.</param>
        /// <param name="bDoNotSaveXmls">if set to <c>true</c> [b do not save XMLS].</param>
        /// <returns></returns>
        public static T DeserializeXMLFile(string csFileName, ref bool bDoNotSaveXmls)
        {
            T instanceRef = default(T);
            if (string.IsNullOrWhiteSpace(csFileName))
            {
                // For a reference type default(T) is null, so a fresh new T() is returned; for a
                // value type its default is returned.
                instanceRef = (default(T) != null) ? default(T) : new T();
                return instanceRef;
            }

            try
            {

                var serializer = new XmlSerializer(typeof(T));


                // FileMode.Open throws if the file is missing; the outer handler logs that case
                // and rethrows it.
                var stream = new FileStream(csFileName, FileMode.Open);



                try
                {
                    instanceRef = (T)serializer.Deserialize(stream);

                    
                    // The stream is closed by hand on each path because no using block wraps it.
                    stream.Close();
                    return instanceRef;
                }
                catch (Exception eX)
                {
                    // Traverse the ENTIRE inner exception list, NOT just the first inner exception!
                    //
                    Logger.writeToLogFile("Inner Exception in _Container-Deserialisierung \r\n" + eX.Message);

                    for (var ex = eX.InnerException; ex != null; ex = ex.InnerException)
                        Logger.writeToLogFile(ex.Message);


                    if (stream != null) stream.Close();

                    throw (eX);
                }
            }
            catch (Exception eX)
            {
                // Traverse the ENTIRE inner exception list, NOT just the first inner exception!
                //
                Logger.writeToLogFile("Outer Exception in Deserialisierung \r\n" + eX.Message);

                for (var ex = eX.InnerException; ex != null; ex = ex.InnerException)
                    Logger.writeToLogFile(ex.Message);

                throw (eX);
            }
        }

        /// <summary>
        /// Deserializes the XML file.
        /// </summary>
        /// <param name="csFileName">Name of the _cs file.</param>
        /// <returns></returns>
        public static T DeserializeXMLFile(string csFileName)
        {
            // The flag is passed by reference to the overload, but the value it ends up with is
            // not returned to the caller.
            bool bDoNotSaveXmls = false;

            try
            {
                return Cl_XmlSerDeser<T>.DeserializeXMLFile(csFileName, ref bDoNotSaveXmls);
            }
            catch (Exception eX)
            {
                throw (eX);
            }
        }


    }
}   // namespace
