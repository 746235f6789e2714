/*
 * Turns an XML string into an object of type T with XmlSerializer, as ItemManager does for its
 * item table.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class FileUtils
{
    /**
     * 解析XML文件
     */
    public static T DeSerialXML<T>(string content)
    {
        XmlSerializer ser = new XmlSerializer(typeof(T));
        using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(content)))
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            // DTDs are refused and no resolver is set, so the reader fetches no external entities
            // or documents.
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(ms, settings))
            {
                return (T)ser.Deserialize(reader);
            }
        }
    }
}
