using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Alvario.Common.Helper
{
    /// <summary>
    /// The stream forms of the XML settings files. A file whose settings type has Crypt set is
    /// AES-256 (CBC, PKCS7 padding) encrypted under the settings-file key: a random 16-byte IV,
    /// then the cipher text. Any other file is the serialized bytes as they are.
    /// </summary>
    public static class XmlDecoder
    {
        private static readonly byte[] Key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("CleanMyPC settings file"));

        /// <summary>
        /// The whole content of the stream, encrypted, in a new stream.
        /// </summary>
        public static MemoryStream EncryptStream(MemoryStream plain)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = Key;
                aes.GenerateIV();
                var result = new MemoryStream();
                result.Write(aes.IV, 0, aes.IV.Length);
                using (var encryptor = aes.CreateEncryptor())
                {
                    var data = plain.ToArray();
                    var cipher = encryptor.TransformFinalBlock(data, 0, data.Length);
                    result.Write(cipher, 0, cipher.Length);
                }
                result.Position = 0;
                return result;
            }
        }

        /// <summary>
        /// Reads the encrypted stream from its start and gives the plain content in a new stream.
        /// </summary>
        public static MemoryStream DecryptStream(Stream encrypted)
        {
            encrypted.Position = 0;
            var data = new MemoryStream();
            encrypted.CopyTo(data);
            var bytes = data.ToArray();
            using (var aes = Aes.Create())
            {
                aes.Key = Key;
                var iv = new byte[aes.BlockSize / 8];
                if (bytes.Length < iv.Length)
                    throw new CryptographicException("The settings file is too short to be encrypted.");
                System.Array.Copy(bytes, iv, iv.Length);
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor())
                    return new MemoryStream(decryptor.TransformFinalBlock(bytes, iv.Length, bytes.Length - iv.Length));
            }
        }

        /// <summary>
        /// The whole content of the stream, unchanged, in a new stream, so it outlives the writer
        /// that owns the original.
        /// </summary>
        public static MemoryStream NoEncryptStream(MemoryStream plain)
        {
            return new MemoryStream(plain.ToArray());
        }

        /// <summary>
        /// Writes the whole content of the stream to the file, replacing it.
        /// </summary>
        public static void SaveStreamtoFile(MemoryStream stream, string path)
        {
            File.WriteAllBytes(path, stream.ToArray());
        }
    }
}
