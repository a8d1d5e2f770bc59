using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CydeTia.Helpers
{
    // Encrypts the data connections' passwords kept in the catalog (Connection.Password) and decrypts them when a session
    // is opened on the connection (Connection.GetDecryptedPassword): AES-256-CBC with a key derived from the shared secret
    // (PBKDF2), a random IV stored in front of the cipher text, the whole written as Base64.
    public static class EncryptHelper
    {
        private static readonly byte[] Salt = Encoding.ASCII.GetBytes("CydeTia.Connection.Password");

        public static string SharedSecret => Resources2.ResourceStrings.SharedText;

        public static string EncryptStringAES(string plainText, string sharedSecret)
        {
            using (var aes = CreateAes(sharedSecret))
            using (var output = new MemoryStream())
            {
                aes.GenerateIV();
                output.Write(BitConverter.GetBytes(aes.IV.Length), 0, sizeof(int));
                output.Write(aes.IV, 0, aes.IV.Length);
                using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] plain = Encoding.UTF8.GetBytes(plainText);
                    crypto.Write(plain, 0, plain.Length);
                }
                return Convert.ToBase64String(output.ToArray());
            }
        }

        public static string DecryptStringAES(string cipherText, string sharedSecret)
        {
            byte[] bytes = Convert.FromBase64String(cipherText);
            using (var aes = CreateAes(sharedSecret))
            using (var input = new MemoryStream(bytes))
            {
                var length = new byte[sizeof(int)];
                input.Read(length, 0, length.Length);
                var iv = new byte[BitConverter.ToInt32(length, 0)];
                input.Read(iv, 0, iv.Length);
                aes.IV = iv;
                using (var crypto = new CryptoStream(input, aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (var reader = new StreamReader(crypto, Encoding.UTF8))
                    return reader.ReadToEnd();
            }
        }

        private static Aes CreateAes(string sharedSecret)
        {
            var aes = Aes.Create();
            using (var key = new Rfc2898DeriveBytes(sharedSecret, Salt, 1000))
                aes.Key = key.GetBytes(aes.KeySize / 8);
            return aes;
        }
    }
}
