using System;
using System.Collections.Generic;
using EncryptionEngine;
using System.IO;

namespace Secure
{
  public partial class Security
    {
        //
        // This is the encryption key for this instance of the application
        // Change the key to make up your very own. Keep within the quote.
        //
        const string m_strEncryptionKey = @"REPLACE_WITH_ENCRYPTION_KEY";
        //***************************************************************
        //                 Generate() This method writes the initiliazation key
        //                          in the file with the corresponding keyname
        //                         
        //***************************************************************
        public string Generate(string section, string keyname, string setting, string filename)
        {
            try
            {
                if (keyname == "Date")
                {
                    // Normalises the date to the short date form of the current culture, which
                    // TimeRemaining later parses back; a FormatException message is returned to
                    // the caller instead of "true".
                    setting = DateTime.Parse(setting).ToShortDateString();
                }
                WriteProfile(section, keyname, setting, filename);

                // Results are strings, "true" or "false", rather than booleans, to match the other
                // public methods.
                return "true";
            }
            catch (FormatException e)
            {
                return e.Message;

            }
            catch
            {
                return "false";
            }
        }
        //***************************************************************
        //                 WriteProfile() encrypts the key for writing to disk
        //                         
        //                         
        //***************************************************************
        private void WriteProfile(string Section, string Key, string Value, string fileN)
        {
            StreamWriter sw;  

            string strText;     // Holds plain Clear text to be encrypted

            EncryptionEngine.EncEngine objEnc;

            string strEncryptedText;

            // Existing files are appended to, so writing a key again adds a new line instead of
            // replacing the old one, and Status acts on the first match.
            if (File.Exists(fileN)) // Check if the file exists, append when it does
            {
                sw = new StreamWriter(fileN,true); //open the file using stream writer class
            }
            else
            {
                sw = new StreamWriter(fileN); //open the file using stream writer class
            }
            // Every line is stored as "Section_Key=Value", which Status matches by its
            // "Section_Key" prefix.
            strText = Section + "_" + Key + "=" + Value;
            strText = strText.Trim();
            objEnc = new EncryptionEngine.EncEngine();
            objEnc.EncryptionKey = m_strEncryptionKey;
            objEnc.InClearText = strText;
            objEnc.Encrypt();
            strEncryptedText = objEnc.CryptedText;
            objEnc = null;
            using (sw)
            {
            sw.WriteLine(strEncryptedText); // Write encrypted text instead
            sw.Close();
            }
        }
        //***************************************************************
        //                 WriteForTesting() Used to test functionality of encryption
        //                          only and was used in the testing phase, not used
        //                          in the finished version. use to encrypt a string
        //*****************************************************************/

        private void WriteForTesting(string strText, string fileN)
        {
            StreamWriter sw;

           

            string strEncryptedText;

            sw = new StreamWriter(fileN); //open the file using stream writer class

            EncryptionEngine.EncEngine objEnc;

            objEnc = new EncryptionEngine.EncEngine();
            objEnc.EncryptionKey = m_strEncryptionKey;
            objEnc.InClearText = strText;
            objEnc.Encrypt();
            strEncryptedText = objEnc.CryptedText;
            objEnc = null;

            using (sw)
            {
                sw.WriteLine(strEncryptedText); // Write encrypted text instead
                sw.Close();
            }
        }

        //***************************************************************
        //                 Status() This method does most of the work by analyzing
        //                          the files input reading the input caculating
        //                          time differences in result
        //                         
        //***************************************************************
        public string Status(string section, string keyname, string setting, string filename)
        {
            List<string> strArray = new List<string>();
            string strGetKeysValues; // holds keyname and value from the file
            string strHoldKey;
            int intKeySring; // string counter int
            int intCompare; // used to bring in the return value of the stringSame
            int intKeyCount; // holds length of the string for substring
            int i;
            string intStatus;
            string strCompare;
            string strHoldDate;
            string strHoldMaxDays;
            try
            {
                strArray = new List<string>();
                // GetProfile creates the file with this key set to "0" when it does not exist, yet
                // still returns an empty list for that call.
                strArray = GetProfile(section, keyname, filename);
                if(strArray.Count>0)
                {
                    strHoldKey = section + "_" + keyname;
                    intKeyCount = 0;
                    intKeyCount = strHoldKey.Length;
                    for (i = 0; i < strArray.Count; i++) // look for 
                    {
                        strGetKeysValues = strArray[i].ToString();
                        // Substring throws when a decrypted line is shorter than the key prefix;
                        // the outer catch then turns the whole call into "false".
                        strGetKeysValues = strGetKeysValues.Substring(0, intKeyCount);
                        intCompare = string.Compare(strGetKeysValues, strHoldKey);
                        if (intCompare == 0)
                        {
                            // The status is the last character of the matched line, so
                            // "Section_Status=0" yields "0"; a value of "10" would also read as
                            // "0".
                            intStatus = strArray[i].Substring(strArray[i].Length - 1);
                            if (intStatus == "0")
                            {
                                strHoldKey = section + "_Date";
                                intKeyCount = strHoldKey.Length;

                                for (intKeySring = 0; intKeySring < strArray.Count; intKeySring++) // look for 
                                {
                                    strGetKeysValues = strArray[intKeySring].ToString();
                                    strGetKeysValues = strGetKeysValues.Substring(0, intKeyCount);
                                    intCompare = string.Compare(strGetKeysValues, strHoldKey);
                                    if (intCompare == 0)
                                    {
                                        // Skips the prefix and the "=" sign, so
                                        // "Trial_Date=1/5/2024" leaves "1/5/2024".
                                        strHoldDate = strArray[intKeySring].Substring(intKeyCount + 1);
                                        strHoldKey = section + "_Remain";
                                        intKeyCount = strHoldKey.Length;
                                        // This reuses the outer Date loop's counter, so once the
                                        // Remain loop finishes the Date loop also ends and control
                                        // falls through to return "".
                                        for (intKeySring = 0; intKeySring < strArray.Count; intKeySring++) // look for 
                                        {
                                            strGetKeysValues = strArray[intKeySring].ToString();
                                            strGetKeysValues = strGetKeysValues.Substring(0, intKeyCount);
                                            intCompare = string.Compare(strGetKeysValues, strHoldKey);
                                            if (intCompare == 0)
                                            {
                                                strHoldMaxDays = strArray[intKeySring].Substring(intKeyCount + 1);
                                                // Send Date and Maxdays to be processed to see if in
                                                //  range of Max days allotted
                                                strCompare = TimeRemaining(strHoldDate, strHoldMaxDays);
                                                // "-50000" is the marker from TimeRemaining for a
                                                // stored date later than now, meaning the clock was
                                                // set back; it is passed on unchanged rather than
                                                // treated as expired.
                                                if(strCompare=="-50000")
                                                {
                                                    return "-50000";
                                                }
                                                // Zero or fewer days left marks the trial expired by
                                                // rewriting its Status line to "1", so later calls
                                                // take the "1" branch without recalculating.
                                                if ((Convert.ToInt32(strCompare) <= 0) && (Convert.ToInt32(strCompare) > -50000))
                                                {
                                                    UpdateStatus(section, "Status", "1", filename);
                                                    return "false";  // return false Expired
                                                }
                                                else
                                                {
                                                    return strCompare;  // return Days remaining
                                                }
                                            }
                                        }
                                    }
                                }
                                // Reached when the status is "0" but no Date or Remain line exists
                                // for the section.
                                return "";

                            }
                            if (intStatus == "1")
                            {
                                return "false"; // Return false Expired
                            }
                            if (intStatus == "2")
                            {
                                return "true"; // Return true Upgraded
                            }
                            if (intStatus == "")
                            {
                                return "false"; // Return false corrupt file
                            }
                        }
                    }
                }
                else
                {
                    // An empty list means the file was missing or unreadable; GetProfile has
                    // already written a "0" status line, and this adds today's date as the trial
                    // start.
                    strHoldDate = System.DateTime.Now.ToShortDateString();
                    WriteProfile(section, "Date", strHoldDate, filename);

                    return "New File";

                }
   
            }
            catch (Exception ex)
            {
                strGetKeysValues = ex.Message.ToString();
            }
            // Every exception and any unmatched status ends here as "false", so callers cannot
            // tell expiry from a read failure.
            return "false";
        } // End Status()
        
        //***************************************************************
        //                 GetProfile() This method reads the encrypted file , reads
        //                     interpret the encrypting into normal text for
        //                     parsing
        //***************************************************************
        private List<string> GetProfile(string Section, string Key, string fileN)
        {

            List<string> strArray = new List<string>();
            StreamReader sr;

            string strText;     // Holds encrypted text to be read from file
            EncryptionEngine.EncEngine objEnc;

            string strCompare; // Holds decrypted text from file

            try
            {
              
                // A missing file is created with the requested key set to "0", which gives a new
                // trial its initial status line.
                if (File.Exists(fileN)) // Check if the file exists, otherwise write a new one
                {
                    sr = new StreamReader(fileN); //open the file using stream reader class
                    using (sr)
                    {
                        objEnc = new EncryptionEngine.EncEngine();


                        // Each line is decrypted on its own, so line order in the file is the
                        // order of the returned list.
                        while ((strText = sr.ReadLine()) != null)
                        {
                            strText = strText.Trim();
                            objEnc.EncryptionKey = m_strEncryptionKey;
                            objEnc.CryptedText = strText;
                            objEnc.Decrypt();

                            strCompare = objEnc.InClearText;  // Decrypyed text to be Parsed to find what is needed
                            strArray.Add(strCompare);
                        
                    
                        }
                        sr.Close();
                        objEnc = null;
                    }
                }
                else  // the file does not exist create one
                {
                    WriteProfile(Section,Key,"0", fileN);
                 
                }
              
            }
            catch (FileNotFoundException)
            {
                WriteProfile(Section,Key, "0", fileN);
                
            }
            catch (Exception ex)
            {
                // Other read or decrypt errors are swallowed and whatever lines were already
                // decoded are returned, possibly an empty list.
                string strError = ex.Message;
         
            }
            // The list holds plain "Section_Key=Value" strings, the same form WriteProfile
            // encrypts.
            return strArray;
        } // End GetProfile()
       
        //***************************************************************
        //                 TimeRemaining() determine if the date of use is correct
        //                          have to redo this check have used for different 
        //                          types of authorizations
        //*****************************************************************/
        private string TimeRemaining(string strFileDate, string strMaxDays)
        {
            DateTime myDate = new DateTime();      // this one is out and out
            DateTime myMaxDate = new DateTime();   // date
            TimeSpan span = new TimeSpan(); // another time variable calculation
            myDate = System.DateTime.Now;
        
            // Parse throws on a non-numeric Remain value; Status catches it and returns "false".
            int intSumDay = int.Parse(strMaxDays);
            myMaxDate = Convert.ToDateTime(strFileDate); // converts stiring back to data
            // A start date in the future means the system clock is earlier than when the trial
            // began.
            if (myDate < myMaxDate)
            {
                return "-50000";
            }
            
            myMaxDate=myMaxDate.AddDays(intSumDay);
            // Days is the whole-day part of the span, truncated toward zero; a start of 10 days
            // ago with 30 allowed gives 19 or 20 depending on the time of day.
            span = myMaxDate.Subtract(myDate);
            string strRemainDays = Convert.ToString(span.Days); 
            
            return strRemainDays;  // return days remaining for the license 
       

        }
 
        //***************************************************************
        //                 AddKey() Sends key to be added and function writes
        //                          to file with it encrypted
        //                         
        //***************************************************************
        public string AddKey(string section, string keyname, string setting, string filename)
        {
            List<string> strArray = new List<string>();
            // Read all keys in file to enable compare between keys
            bool blAdded;
            string strError;
            try
            {
                strArray = new List<string>();
                strArray = ReadKeys(section, keyname, setting, filename);

                //Check if keyname exist, return if found
                blAdded = CheckIfValid(strArray, keyname);
                if(blAdded)
                {
                    return "true";
                }
                
                    return "false";
               
            }
            
            catch (FormatException ex)
            {
                strError = ex.Message;
                return "false";
            }
            catch (Exception ex)
            {
                strError = ex.Message;
                return "false";
            }
        } // End AddKey()
  
       
    }
}
