using System;
using System.Security.Cryptography;
using System.Text;

namespace EncryptionEngine
{

    /// <summary>
    /// Encrypts InClearText into CryptedText, and back, with AES under a key made from
    /// EncryptionKey by an MD5 hash. CryptedText is Base64 of a random IV followed by the
    /// cipher bytes, so each entry stays on one line.
    /// </summary>
    public class EncEngine
    {
        private string m_EncryptionKey;
        private string m_InClearText;
        private string m_CryptedText;
        public string EncryptionKey
        {
            get { return m_EncryptionKey; }
            set { m_EncryptionKey = value; }

        }

        public string InClearText
        {
            get { return m_InClearText; }
            set { m_InClearText = value; }

        }

        public string CryptedText
        {
            get { return m_CryptedText; }
            set { m_CryptedText = value; }

        }

        public void Encrypt()
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = MD5.HashData(Encoding.UTF8.GetBytes(m_EncryptionKey));
                byte[] bytIV = aes.IV;
                byte[] bytCrypted = aes.EncryptCbc(Encoding.UTF8.GetBytes(m_InClearText), bytIV);
                byte[] bytAll = new byte[bytIV.Length + bytCrypted.Length];
                bytIV.CopyTo(bytAll, 0);
                bytCrypted.CopyTo(bytAll, bytIV.Length);
                m_CryptedText = Convert.ToBase64String(bytAll);
            }
        }

        /// <summary>
        /// Line breaks in CryptedText are skipped by the Base64 decoding. Text that is not a
        /// crypted entry throws a FormatException or CryptographicException.
        /// </summary>
        public void Decrypt()
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = MD5.HashData(Encoding.UTF8.GetBytes(m_EncryptionKey));
                byte[] bytAll = Convert.FromBase64String(m_CryptedText);
                int intIVLength = aes.BlockSize / 8;
                byte[] bytClear = aes.DecryptCbc(bytAll.AsSpan(intIVLength), bytAll.AsSpan(0, intIVLength));
                m_InClearText = Encoding.UTF8.GetString(bytClear);
            }
        }
    }
}
