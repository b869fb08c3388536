using System;
using DateTimeComparer;
using Secure;

namespace Example
{
    /// <summary>
    /// Usage: START END TRIALFILE KEY. Prints the gap from START to END, then runs TRIALFILE's
    /// trial through Security and checks KEY against the built-in key list.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            string strMonth;
            string strDay;
            string strYear;
            IDates objDates = new clsDateTime();
            objDates.StartDate = Convert.ToDateTime(args[0]);
            objDates.EndDate = Convert.ToDateTime(args[1]);
            objDates.CompareDates(out strMonth, out strDay, out strYear);
            Console.WriteLine(strYear + " years, " + strMonth + " months, " + strDay + " days");

            string strTrialFile = args[2];
            Security objSecurity = new Security();
            string strStatus = objSecurity.Status("Trial", "Status", "", strTrialFile);
            Console.WriteLine(strStatus);
            if (strStatus == "New File")
            {
                objSecurity.Generate("Trial", "Remain", "30", strTrialFile);
                Console.WriteLine(objSecurity.Status("Trial", "Status", "", strTrialFile));
            }

            // No keys file is made beside the trial file, so AddKey checks its built-in list.
            string strKeysFile = strTrialFile + ".keys";
            string strAdded = objSecurity.AddKey("Trial", args[3], "", strKeysFile);
            Console.WriteLine(strAdded);
            if (strAdded == "true")
            {
                objSecurity.UpdateStatus("Trial", "Status", "2", strTrialFile);
                Console.WriteLine(objSecurity.Status("Trial", "Status", "", strTrialFile));
            }
        }
    }
}
