/*
 * Drives Secure.Security against fresh temporary files to pin down the answers its trial entries
 * give. Generate writes entries, and Status reports the trial. UpdateStatus changes an existing
 * entry, and AddKey accepts keys. Every path is recorded when it is made, so Dispose can delete it
 * after each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Security.Tests
{
    public class SecurityTests : IDisposable
    {
        /// <summary>
        /// Holds every path handed out by NewFile, including paths that are never created.
        /// </summary>
        private readonly List<string> m_lstFiles = new List<string>();
        private readonly Secure.Security m_objSecurity = new Secure.Security();

        /// <summary>
        /// Returns a unique path in the temp folder without creating the file, so the first call
        /// made on it sees no file.
        /// </summary>
        private string NewFile()
        {
            string strFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dat");
            m_lstFiles.Add(strFile);
            return strFile;
        }

        public void Dispose()
        {
            // File.Delete does nothing for a missing file, so paths that were never written are
            // skipped without error.
            foreach (string strFile in m_lstFiles)
                File.Delete(strFile);
        }

        [Fact]
        public void Status_StartsANewTrialAndCountsItsDaysLeft()
        {
            string strFile = NewFile();
            // The first Status call creates the file. The next call on it answers an empty string,
            // and "29" only once Remain has been set to 30.
            Assert.Equal("New File", m_objSecurity.Status("Trial", "Status", "", strFile));
            Assert.DoesNotContain("Trial_", File.ReadAllText(strFile));
            Assert.Equal("", m_objSecurity.Status("Trial", "Status", "", strFile));
            Assert.Equal("true", m_objSecurity.Generate("Trial", "Remain", "30", strFile));
            Assert.Equal("29", m_objSecurity.Status("Trial", "Status", "", strFile));
        }

        /// <summary>
        /// Writes the Status, Date and Remain entries one by one, the same way the other tests
        /// build a trial, with the start date given by the caller.
        /// </summary>
        private string NewTrial(string strDate)
        {
            string strFile = NewFile();
            m_objSecurity.Generate("Trial", "Status", "0", strFile);
            m_objSecurity.Generate("Trial", "Date", strDate, strFile);
            m_objSecurity.Generate("Trial", "Remain", "30", strFile);
            return strFile;
        }

        [Fact]
        public void Status_StartDateAfterTodayAnswersClockSetBack()
        {
            // ToShortDateString uses the current culture, so the date is written as Generate will
            // parse it.
            string strFile = NewTrial(DateTime.Now.AddDays(2).ToShortDateString());
            Assert.Equal("-50000", m_objSecurity.Status("Trial", "Status", "", strFile));
        }

        [Fact]
        public void Status_ExpiredTrialStaysExpired()
        {
            string strFile = NewTrial("1/1/2020");
            // A second call checks that the expired answer persists.
            Assert.Equal("false", m_objSecurity.Status("Trial", "Status", "", strFile));
            Assert.Equal("false", m_objSecurity.Status("Trial", "Status", "", strFile));
        }

        [Fact]
        public void UpdateStatus_UpgradesTheTrial()
        {
            string strFile = NewFile();
            m_objSecurity.Status("Trial", "Status", "", strFile);
            Assert.Equal("true", m_objSecurity.UpdateStatus("Trial", "Status", "2", strFile));
            Assert.Equal("true", m_objSecurity.Status("Trial", "Status", "", strFile));
            // Upgrading a file that was never created answers false.
            Assert.Equal("false", m_objSecurity.UpdateStatus("Trial", "Status", "2", NewFile()));

            // A line that is no entry: the file is not rewritten, so no line after it is lost.
            string strDamaged = NewFile();
            m_objSecurity.Generate("Trial", "Status", "0", strDamaged);
            // The appended line sits between two real entries, so a lost line after it would show
            // in the comparison.
            File.AppendAllText(strDamaged, "not an entry" + Environment.NewLine);
            m_objSecurity.Generate("Trial", "Remain", "30", strDamaged);
            string strBefore = File.ReadAllText(strDamaged);
            Assert.Equal("false", m_objSecurity.UpdateStatus("Trial", "Status", "2", strDamaged));
            Assert.Equal(strBefore, File.ReadAllText(strDamaged));
        }

        [Fact]
        public void AddKey_RefusesAnUnknownKey()
        {
            Assert.Equal("false", m_objSecurity.AddKey("Trial", "NOT-A-KEY", "", NewFile()));
        }

        [Fact]
        public void Generate_DateThatIsNoDateAnswersTheParseMessage()
        {
            string strFile = NewFile();
            // The expected text comes from DateTime.Parse itself, so the test holds in any culture
            // or language.
            FormatException objError = Assert.Throws<FormatException>(() => DateTime.Parse("no date"));
            Assert.Equal(objError.Message, m_objSecurity.Generate("Trial", "Date", "no date", strFile));
            // A date that fails to parse leaves no file behind.
            Assert.False(File.Exists(strFile));
        }
    }
}
