namespace Common
{
    using Alvario.Common.Helper;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Security.Cryptography;
    using System.Text;
    using System.Threading;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// Generic base for settings types serialized as binary XML; every member is static, so all
    /// instances of a closed T share one loaded object and one backup folder.
    /// </summary>
    [Serializable]
    public abstract class XmlParser<T> where T: class
    {
        /// <summary>
        /// Shared result slot for every load path of this T; each read overwrites it, so concurrent
        /// loads of the same T interfere.
        /// </summary>
        private static T _object;
        private static string _pathToSaveBackup = (Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Microsoft\DataManager\BackUp");

        protected XmlParser()
        {
        }

        public static string PathToSaveBackup
        {
            get
            {
                return _pathToSaveBackup;
            }
            set
            {
                _pathToSaveBackup = value;
            }
        }

        /// <summary>
        /// Read by reflection on a fresh instance of T through T's base type, so T must derive
        /// directly from this class and have a public parameterless constructor.
        /// </summary>
        public virtual bool Crypt
        {
            get
            {
                return false;
            }
        }

        public LoadSettings LoadSettings { get; set; }

        /// <summary>
        /// Copies from the current position onward, then rewinds both streams to that same
        /// position; bytes before it are not copied, so the clone is shorter than the source unless
        /// Position starts at zero.
        /// </summary>
        public static System.IO.MemoryStream Clone(MemoryStream ms)
        {
            long position = ms.Position;
            MemoryStream ret = new MemoryStream();
            ms.CopyTo(ret);
            ms.Position = position;
            ret.Position = position;
            return ret;
        }

        public static T GetObject(string xmlFileName)
        {
            return GetObjectBySelf(xmlFileName, true);
        }

        public static void SaveObject(object settingsObj, string path, bool isBackup = true)
        {
            SaveObjectBySelf(settingsObj, path, isBackup);
        }

        private static string ComputeHash(Type SettingsType, object toSave, out PropertyInfo hProp)
        {
            // Properties are sorted by name so the hash input does not depend on reflection order;
            // renaming a property changes the hash.
            List<PropertyInfo> pInfos = new List<PropertyInfo>(SettingsType.GetProperties(~BindingFlags.Static));
            pInfos.Sort((p1, p2) => p1.Name.CompareTo(p2.Name));
            List<byte> bytes = new List<byte>();
            // Only types with a property named exactly "Hash" get a hash; otherwise null is
            // returned and hProp is null.
            hProp = pInfos.Find(prop => (prop.Name == "Hash"));
            if (hProp != null)
            {
                foreach (PropertyInfo subItem in pInfos)
                {
                    // The Hash property itself and anything marked XmlIgnore or XmlArray are left
                    // out, so changing those members never changes the hash.
                    bool shouldSkip = (subItem == hProp);
                    if (!shouldSkip)
                    {
                        foreach (object attribute in subItem.GetCustomAttributes(false))
                        {
                            if (attribute is XmlIgnoreAttribute || attribute is XmlArrayAttribute)
                            {
                                shouldSkip = true;
                                break;
                            }
                        }
                    }
                    if (!shouldSkip)
                    {
                        // Values are lowercased and trimmed, so case or surrounding whitespace
                        // edits do not alter the hash; null values contribute nothing.
                        bytes.AddRange(Encoding.Unicode.GetBytes(Convert.ToString(subItem.GetValue(toSave, null)).ToLower().Trim()));
                    }
                }
                byte[] Data = bytes.ToArray();
                // The first half of the bytes is hashed with MD5 and the rest with SHA1, and the
                // two Base64 strings are joined; with 10 bytes, MD5 covers 0-4 and SHA1 covers
                // 5-9.
                int mid = Data.Length / 2;
                MD5CryptoServiceProvider check01 = new MD5CryptoServiceProvider();
                SHA1CryptoServiceProvider check02 = new SHA1CryptoServiceProvider();
                return Convert.ToBase64String(check01.ComputeHash(Data, 0, mid)) + Convert.ToBase64String(check02.ComputeHash(Data, mid, Data.Length - mid));
            }
            return null;
        }

        /// <summary>
        /// Search order: a file of the same name in the current directory, then the roaming
        /// settings folder, then the given path, then the newest readable backup; the first two are
        /// deleted after a good read once the target path exists.
        /// </summary>
        private static T GetObjectBySelf(string xmlFileName, bool isBackup = true)
        {
            // Reset first, because each probe below tests the shared field rather than its own
            // return value.
            _object = default(T);
            Logger.Log("GetObjectBySelf");
            string fileRelativePath = Path.GetFileName(xmlFileName);
            if (File.Exists(fileRelativePath))
            {
                T o = TryGetObjectBySelf(fileRelativePath);
                if (_object != null)
                {
                    SaveBackupObjectBySelf(_object, xmlFileName);
                    try
                    {
                        if (File.Exists(xmlFileName) && fileRelativePath != null)
                        {
                            File.Delete(fileRelativePath);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            string filePath = Path.Combine(GetSettingsDirectoryPath(), fileRelativePath);
            if (File.Exists(filePath))
            {
                T o = TryGetObjectBySelf(filePath);
                if (_object != null)
                {
                    SaveBackupObjectBySelf(_object, xmlFileName);
                    try
                    {
                        if (File.Exists(xmlFileName))
                        {
                            File.Delete(filePath);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            if (_object == null)
            {
                T o = TryGetObjectBySelf(xmlFileName);
            }
            // Backups are tried only when requested, when nothing loaded and when a backup folder
            // is set.
            if (!isBackup || (_object != null) || PathToSaveBackup == null)
            {
                return _object;
            }
            try
            {
                DirectoryInfo dir = new DirectoryInfo(_pathToSaveBackup);
                if (dir.Exists)
                {
                    FileInfo targetFile = null;
                    List<FileInfo> files = dir.GetFiles(fileRelativePath + @".*.bk", SearchOption.TopDirectoryOnly).ToList();
                    // Newest first, so the first backup that deserializes is the most recent
                    // usable one.
                    files = files.OrderByDescending(item => item.LastWriteTime).ToList();
                    foreach (FileInfo file in files)
                    {
                        if (file.Exists)
                        {
                            T o = TryGetObjectBySelf(file.FullName);
                            if (_object != null)
                            {
                                targetFile = file;
                                IXmlParser parser = _object as IXmlParser;
                                if (parser != null)
                                {
                                    // Marks the object as restored from backup before writing it
                                    // back to the main path.
                                    parser.LoadSettings = LoadSettings.BackUp;
                                    SaveObjectBySelf(parser, xmlFileName, true);
                                    break;
                                }
                                SaveObjectBySelf(_object, xmlFileName, true);
                                break;
                            }
                        }
                    }
                    // After a successful restore all other backups are deleted, leaving only the
                    // one that worked.
                    if (targetFile != null)
                    {
                        foreach (FileInfo file in files)
                        {
                            try
                            {
                                if (file != targetFile)
                                {
                                    file.Delete();
                                }
                            }
                            catch (Exception exception)
                            {
                                Logger.Log(@"Access File Error:" + exception.Message);
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Log(@"Access File Error:" + exception.Message);
            }
            return _object;
        }

        private static void GetObjectCore(Stream objStream)
        {
            Logger.Log("GetObjectCore");
            Type settingsType = typeof(T);
            XmlSerializer serializer = new XmlSerializer(settingsType);
            XmlReader reader = null;
            Stream decryptedStream = new MemoryStream();
            try
            {
                bool isEncrypted = false;
                // Creates a throwaway instance of T only to read its Crypt override.
                isEncrypted = (bool)settingsType.BaseType.GetProperty(@"Crypt").GetValue(Activator.CreateInstance(settingsType), null);
                Logger.Log(@"Is Encrypted " + isEncrypted.ToString());
                if (isEncrypted)
                {
                    decryptedStream = XmlDecoder.DecryptStream(objStream);
                }
                else
                {
                    decryptedStream = objStream;
                }
                Logger.Log(@"Stream Len " + decryptedStream.Length + @" Position " + decryptedStream.Position);
                // The stream is rewound because the encrypted branch or earlier reads may have
                // left it at the end.
                long cpos = decryptedStream.Seek(0, SeekOrigin.Begin);
                reader = XmlDictionaryReader.CreateBinaryReader(decryptedStream, XmlDictionaryReaderQuotas.Max);
                try
                {
                    Logger.Log("Do Deserialize");
                    _object = (T)serializer.Deserialize(reader);
                }
                catch (Exception eeeeeee)
                {
                    Logger.Log(@"Error:" + eeeeeee);
                    objStream.Position = 0;
                    reader = XmlReader.Create(objStream);
                    Logger.Log("Do Deserialize 2");
                    _object = (T)serializer.Deserialize(reader);
                }
                Logger.Log("GetObjectCore Success " + ((_object == null) ? "null" : "not null"));
            }
            catch (Exception eeeeeee)
            {
                Logger.Log(@"Error:" + eeeeeee);
                // Rethrowing with throw ex resets the stack trace; the caller TryGetObjectBySelf
                // logs it and returns the shared field.
                throw eeeeeee;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }
        }

        private static string GetSettingsDirectoryPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Microsoft\DataManager\DataManager");
        }

        /// <summary>
        /// Writes the same content to slots .0.bk to .4.bk; the loop stops after the first pass
        /// that does not throw, so a failure retries from the next slot index.
        /// </summary>
        private static void SaveBackupObjectBySelf(object settingsObj, string filePath)
        {
            MemoryStream ms = null;
            try
            {
                string fileName = Path.GetFileName(filePath);
                ms = SaveObjectCore(settingsObj);
                for (int i = 0; i < 5; i++)
                {
                    try
                    {
                        if (_pathToSaveBackup != null)
                        {
                            if (fileName != null)
                            {
                                string filedest = Path.Combine(_pathToSaveBackup, fileName + @"." + i + @".bk");
                                if (ms != null)
                                {
                                    if (!Directory.Exists(_pathToSaveBackup))
                                    {
                                        Directory.CreateDirectory(_pathToSaveBackup);
                                    }
                                    FileIOHelper.GrantFileAcess(_pathToSaveBackup);
                                    XmlDecoder.SaveStreamtoFile(ms, filedest);
                                    FileIOHelper.GrantFileAcess(filedest);
                                }
                            }
                        }
                        break;
                    }
                    catch (Exception eeeeee)
                    {
                        System.Console.WriteLine(eeeeee);
                    }
                }
            }
            catch (Exception tttttt)
            {
            }
            finally
            {
                if (ms != null)
                {
                    ms.Close();
                }
            }
        }

        /// <summary>
        /// The backup runs on its own thread, in parallel with the main write, and both serialize
        /// the same object instance.
        /// </summary>
        private static void SaveObjectBySelf(object settingsObj, string xmlFileName, bool isBackup)
        {
            if (isBackup)
            {
                Thread t = new Thread(() => SaveBackupObjectBySelf(settingsObj, xmlFileName));
                t.Start();
            }
            MemoryStream ms = null;
            try
            {
                ms = SaveObjectCore(settingsObj);
                if (ms != null)
                {
                    string directoryPath = Path.GetDirectoryName(xmlFileName);
                    if (directoryPath != null && !Directory.Exists(directoryPath))
                    {
                        Directory.CreateDirectory(directoryPath);
                    }
                    FileIOHelper.GrantFileAcess(_pathToSaveBackup);
                    XmlDecoder.SaveStreamtoFile(ms, xmlFileName);
                    FileIOHelper.GrantFileAcess(xmlFileName);
                }
            }
            catch (Exception tttttt)
            {
            }
            finally
            {
                if (ms != null)
                {
                    ms.Close();
                }
            }
        }

        private static System.IO.MemoryStream SaveObjectCore(object SettingsObj)
        {
            System.Type settingsType = SettingsObj.GetType();
            System.Xml.XmlWriter writer;
            MemoryStream xmlMémoryStream = new MemoryStream();
            writer = XmlDictionaryWriter.CreateBinaryWriter(xmlMémoryStream);
            try
            {
                PropertyInfo hProp;
                // The hash is computed and stored into the object before serialization so the
                // written file carries it.
                string hash = ComputeHash(settingsType, SettingsObj, out hProp);
                if (hProp != null)
                {
                    hProp.SetValue(SettingsObj, hash, null);
                }
                XmlSerializer serializer = new XmlSerializer(settingsType);
                if (writer != null)
                {
                    serializer.Serialize(writer, SettingsObj);
                }
                try
                {
                    // If encryption or wrapping throws, the unencrypted serialized stream is
                    // returned.
                    if ((bool)settingsType.BaseType.GetProperty(@"Crypt").GetValue(Activator.CreateInstance(settingsType), null))
                    {
                        xmlMémoryStream = XmlDecoder.EncryptStream(xmlMémoryStream);
                    }
                    else
                    {
                        xmlMémoryStream = XmlDecoder.NoEncryptStream(xmlMémoryStream);
                    }
                }
                catch (Exception eception)
                {
                }
                return xmlMémoryStream;
            }
            catch (System.Exception eeeeee)
            {
                return null;
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Opens with FileShare.ReadWrite so a file still being written by a backup thread can be
        /// read; returns the shared field, which keeps an earlier value if this read fails.
        /// </summary>
        private static T TryGetObjectBySelf(string xmlFileName)
        {
            Logger.Log(@"TryGetObjectBySelf");
            Stream stream = null;
            try
            {
                stream = File.Open(xmlFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                Logger.Log(@"Open File OK" + stream.Length);
                GetObjectCore(stream);
            }
            catch (Exception eeeeee)
            {
                Logger.Log(@"Error:" + eeeeee);
            }
            finally
            {
                try
                {
                    if (stream != null)
                    {
                        stream.Close();
                    }
                }
                catch
                {
                }
            }
            Logger.Log(@"TryGetObjectBySelf Success" + ((_object == null) ? "null" : "not null"));
            return _object;
        }

    }
}
