/*
 * Serializes every entry of the shared error list in HelpfulClass.RegistryCleaner to the named
 * file as an XmlRegistryError array, replacing any existing content. Restorer reads files of this
 * same array type back.
 */
using System.IO;
using System.Xml.Serialization;
using Common;

namespace RegistryCleaner
{
    static class Backuper
    {
        public static void CreateBackup(string fileName, RegistryScannerMasterClass scan)
        {
            Logger.Log("CreateBackup(){");
            XmlSerializer serializer = new XmlSerializer(typeof(XmlRegistryError[]));
            StreamWriter writer = new StreamWriter(fileName, false);
            XmlRegistryError[] r = new XmlRegistryError[HelpfulClass.RegistryCleaner.Error.Count];
            for (int i = 0; i < r.Length; i++)
                r[i] = HelpfulClass.RegistryCleaner.Error[i].XmlItem;
            serializer.Serialize(writer, r);
            writer.Close();
            Logger.Log("} CreateBackup()");
        }
    }
}
