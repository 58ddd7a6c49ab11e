// Stand-in for the host maker's encryption library (eCopyEncryption), not the real one: a reversible
// cipher for stored passwords, AES under a fixed key with a fresh IV before the text, in base64.
using System;
using System.Security.Cryptography;
using System.Text;

namespace eCopyEncryption
{
    public class Encryption
    {
        public enum EncType { MultiLastDigits }

        private static readonly Encryption Instance = new Encryption();
        private readonly byte[] _key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("eCopyEncryption stand-in"));

        public static Encryption GetInstance()
        {
            return Instance;
        }

        public string EncryptString(string text, EncType encType)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            using (var aes = Aes.Create())
            {
                aes.Key = _key;
                var plain = Encoding.UTF8.GetBytes(text);
                var cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                var result = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(result, 0);
                cipher.CopyTo(result, aes.IV.Length);
                return Convert.ToBase64String(result);
            }
        }

        public string DecryptString(string text, EncType encType)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            var data = Convert.FromBase64String(text);
            using (var aes = Aes.Create())
            {
                aes.Key = _key;
                var iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                var plain = aes.CreateDecryptor().TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                return Encoding.UTF8.GetString(plain);
            }
        }
    }
}
