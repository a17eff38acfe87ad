/*
 * Sets the help file to Example.chm beside the executable, then opens a case limiter named Example
 * that allows three cases. Each command-line argument is registered as a case keyed by its full
 * path, and the refused ones are printed. It then shows the case list and finally the
 * customer-info dialog, whose edits write back into a fresh customer record and a logo path
 * through ref arguments.
 */
using System;
using System.IO;
using Borland.Vcl.Units;
using CaseLimiterUnit;
using CustomerInfo2011Unit;
using CustomerInfoFormUnit;

namespace Example
{
    /// <summary>
    /// Registers the files named on the command line as cases, at most three, then shows the
    /// case list and the customer-info dialog.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        internal static void Main(string[] aArgs)
        {
            Forms.Application.HelpFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Example.chm");
            TCaseLimiter CaseLimiter = new TCaseLimiter("Example", 3, "Security", false);
            foreach (string Arg in aArgs)
            {
                // Resolving to a full path makes a relative and an absolute name for one file the
                // same key.
                string FilePath = Path.GetFullPath(Arg);
                if (!CaseLimiter.UpdateKey(FilePath, Path.GetFileName(FilePath), FilePath, false))
                    Console.WriteLine("Refused: " + FilePath);
            }
            CaseLimiter.ShowCases("File", "Path", "Cases", true);

            TCustomerInfoRecord Customer = new TCustomerInfoRecord();
            Customer.__Initialize__();
            string LogoPath = "";
            string HelpTopic = "CustomerInfo";
            if (TCustomerInfoForm.ShowDlg(TCustomerInfoForm.Meta.Instance, ref Customer.Name, ref Customer.Info[0], ref Customer.Info[1], ref Customer.Info[2], ref Customer.Info[3], ref LogoPath, ref HelpTopic, false))
                Console.WriteLine("Customer: " + Customer.Name + " | " + string.Join(" | ", Customer.Info) + " | logo " + LogoPath);
            else
                Console.WriteLine("Customer info cancelled.");
        }
    }
}
