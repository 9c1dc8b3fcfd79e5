using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using System.Xml;

namespace obroren
{
    public static class ApplicationHelper
    {
        public static T Read<T>(string fileName)
        {
            try
            {
                IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
                // FileMode.Open throws when the file does not exist; callers have to handle that.
                using (IsolatedStorageFileStream stream = store.OpenFile(fileName, FileMode.Open))
                {
                    XmlSerializer ser = new XmlSerializer(typeof(T));
                    return (T)ser.Deserialize(stream);
                }
            }
            catch (Exception e)
            {
                // Rethrowing this way resets the stack trace of the original exception.
                throw e;
            }

        }
        public static void Write<T>(T obj, string fileName)
        {
            XmlWriterSettings settings = new XmlWriterSettings()
            {
                Indent = true
                                  ,
                IndentChars = "\t"
                                  ,
                // The writer closes the stream when it is disposed, also when serializing throws.
                CloseOutput = true
            };
            try
            {

                IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
                // FileMode.Create replaces any existing file.
                IsolatedStorageFileStream stream = store.OpenFile(fileName, FileMode.Create);
                XmlSerializer ser = new XmlSerializer(typeof(T));
                using (XmlWriter writer = XmlWriter.Create(stream, settings))
                {
                    // Next, we serialize the object to disk.  
                    // To do that, we call the Serialize() method on the XmlSerializer instance.  
                    // The first parameter is the XmlWriter object.  
                    // The second parameter is the object we want to serialize.
                    ser.Serialize(writer, obj);
                }
                // The stream is closed only after the writer is disposed, so buffered XML is
                // flushed first.
                stream.Close();

            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
