/*
 * Changes one flag line in an encrypted settings file. UpdateStatus decrypts every line with
 * m_strEncryptionKey and changes the first line reading section_key=0 or section_key=1 to the new
 * setting. It then re-encrypts and rewrites the whole file. Results are the strings "true" or
 * "false", and an unreadable file, no matching line or a failed write all give "false". A separate
 * attribute class carries a description string.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Secure
{
    public partial class Security
    {
        public delegate void SecurityCheck(string sec, string key, string set, string filN);
        public delegate string SecurityAlert(string sec, string key, string set, string filN);

        /// <summary>
        /// Returns true at the first entry equal to strKey, using a case-sensitive comparison. It
        /// strips carriage returns first, so "abc\r" matches "abc". Each stripped entry is written
        /// back into the caller's list, so entries checked before a match stay changed. An empty
        /// list returns false.
        /// </summary>
        private bool CheckIfValid(List<string> KeyList, string strKey)
        {
            int i = 1;
            for (int retVal = 0; retVal < KeyList.Count; retVal++)
            {
                KeyList[retVal] = KeyList[retVal].Replace("\r", "");
                i = string.Compare(KeyList[retVal].ToString(), strKey, false);
                if (i == 0)
                {
                    return true;
                }
            }
            return false;
        }

        public string UpdateStatus(string section, string strKey, string setting, string filename)
        {
            // If reading failed, the list is empty, so nothing matches and the file is left
            // untouched.
            List<string> lstRead = ReadForStatus(filename);
            string strRetVal = ReplaceStatusVal(lstRead, section, strKey, setting, filename);
            if (strRetVal == "true")
            {
                return "true";
            }
            return "false";
        }

        /// <summary>
        /// Returns one cleartext string per line of the file. On any exception an empty list is
        /// returned, so a missing or unreadable file is left as it is and the caller reports "false".
        /// </summary>
        private List<string> ReadForStatus(string filename)
        {
            List<string> lstRead = new List<string>();
            try
            {
                using (StreamReader sr = new StreamReader(filename))
                {
                    EncryptionEngine.EncEngine md5 = new EncryptionEngine.EncEngine();
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        line = line.Trim();
                        // The same engine instance is reused for every line, so the key and
                        // ciphertext are set again on each pass.
                        md5.EncryptionKey = m_strEncryptionKey;
                        md5.CryptedText = line;
                        md5.Decrypt();
                        string clear = md5.InClearText;
                        lstRead.Add(clear);
                    }
                    sr.Close();
                    md5 = null;
                }
            }
            catch (Exception e) { string err = e.Message; lstRead.Clear(); }
            return lstRead;
        }

        /// <summary>
        /// Looks for the exact decrypted line "section_strKey=0" or "section_strKey=1", e.g.
        /// "Main_Run=1", and replaces the first match with "section_strKey=setting".
        /// </summary>
        private string ReplaceStatusVal(List<string> lstUpdate, string section, string strKey, string setting, string filename)
        {
            // Only the values 0 and 1 are recognised. For section "Main", key "Run" and setting
            // "1", either "Main_Run=0" or "Main_Run=1" becomes "Main_Run=1". A line holding any
            // other value, such as "Main_Run=2", is never matched again.
            string strOld = section + "_" + strKey + "=0";
            string strOld2 = section + "_" + strKey + "=1";
            string strNewVal = section + "_" + strKey + "=" + setting;
            string retVal = string.Empty;
            for (int i = 0; i < lstUpdate.Count; i++)
            {
                if (lstUpdate[i].ToString() == strOld)
                {
                    lstUpdate[i] = strNewVal;
                    retVal = WriteAllValues(lstUpdate, filename);
                    if (retVal == "true")
                    {
                        return "true";
                    }
                    else
                    {
                        return "false";
                    }
                }
                else if (lstUpdate[i].ToString() == strOld2)
                {
                    lstUpdate[i] = strNewVal;
                    retVal = WriteAllValues(lstUpdate, filename);
                    if (retVal == "true")
                    {
                        return "true";
                    }
                    else
                    {
                        return "false";
                    }
                }
            }
            return "false";
        }

        private string WriteAllValues(List<string> lstUpdate, string filename)
        {
            try
            {
                // Opening the writer replaces the file's contents, so every line, changed or not,
                // is written back in its original order.
                StreamWriter sw = new StreamWriter(filename);
                for (int i = 0; i < lstUpdate.Count; i++)
                {
                    string strWrite = lstUpdate[i].ToString();
                    // The trim matches the trim applied on read, so lines round-trip without stray
                    // whitespace.
                    strWrite = strWrite.Trim();

                    EncryptionEngine.EncEngine md5 = new EncryptionEngine.EncEngine();
                    md5.EncryptionKey = m_strEncryptionKey;
                    md5.InClearText = strWrite;
                    md5.Encrypt();
                    string encrypted = md5.CryptedText;
                    md5 = null;
                    sw.WriteLine(encrypted);

                }
                sw.Close();
                return "true";
            }
            catch (Exception e)
            { string err = e.Message; return "false"; }
        }
    }

    /// <summary>
    /// Holds one description string. The parameterless constructor leaves it null until the
    /// property is set.
    /// </summary>
    public sealed class SecurityDescriptionAttribute : System.Attribute
    {
        private string msgData;

        public SecurityDescriptionAttribute(string description)
            : base()
        {

            this.msgData = description;

        }

        public SecurityDescriptionAttribute()
            : base()
        {
        }

        public string description
        {

            get
            {

                return msgData;

            }
            set
            {

                msgData = value;

            }

        }

    }
}
