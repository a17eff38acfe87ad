// Stand-in for Borland's VCL.NET runtime (Borland.Vcl.Units), which no registry serves: only the
// routines that the Security library calls, built on System.IO and System.Windows.Forms.
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Borland.Vcl.Units
{
    public static class SysUtils
    {
        public const int faReadOnly = 1;
        public const string EmptyStr = "";

        public static string Trim(string S)
        {
            return S == null ? EmptyStr : S.Trim();
        }

        public static bool ForceDirectories(string Dir)
        {
            Directory.CreateDirectory(Dir);
            // Always true here; Delphi's ForceDirectories returns false when it cannot create the
            // folder, while this stub lets Directory.CreateDirectory throw.
            return true;
        }

        public static string ExtractFilePath(string FileName)
        {
            return FileName.Substring(0, FileName.LastIndexOf(Path.DirectorySeparatorChar) + 1);
        }

        public static string IncludeTrailingPathDelimiter(string S)
        {
            return S.EndsWith(Path.DirectorySeparatorChar.ToString()) ? S : S + Path.DirectorySeparatorChar;
        }

        public static bool FileExists(string FileName)
        {
            return File.Exists(FileName);
        }

        public static bool DeleteFile(string FileName)
        {
            try
            {
                File.Delete(FileName);
            }
            catch (Exception) { return false; }
            return !File.Exists(FileName);
        }

        public static int FileGetAttr(string FileName)
        {
            return (int)File.GetAttributes(FileName);
        }

        public static int FileSetAttr(string FileName, int Attr)
        {
            File.SetAttributes(FileName, (FileAttributes)Attr);
            return 0;
        }

        public static string GUIDToString(Guid GUID)
        {
            return GUID.ToString("B").ToUpperInvariant();
        }

        public static bool AnsiSameText(string S1, string S2)
        {
            return string.Compare(S1, S2, StringComparison.CurrentCultureIgnoreCase) == 0;
        }

        /// <summary>
        /// Delphi's Format for %d, %s and %%: each % directive takes the next argument.
        /// </summary>
        public static string Format(string Format, object[] Args)
        {
            int I = 0;
            // Only %d, %s and %% are handled; Delphi's Format also takes widths, precision and
            // other types such as %f, which this stub leaves as text.
            return Regex.Replace(Format, "%[ds%]", M => M.Value == "%%" ? "%" : Convert.ToString(Args[I++]));
        }

        public static string IntToStr(int Value)
        {
            return Value.ToString();
        }
    }

    public static class Math
    {
        public static int Max(int A, int B)
        {
            return System.Math.Max(A, B);
        }
    }

    public static class Forms
    {
        public static readonly TApplication Application = new TApplication();
    }

    public static class Dialogs
    {
        /// <summary>
        /// Asks for a file in an open dialog. On OK AFileName is the chosen file; on Cancel it stays.
        /// </summary>
        public static bool PromptForFileName(ref string AFileName, string AFilter = "", string ADefaultExt = "", string ATitle = "")
        {
            using (OpenFileDialog Dialog = new OpenFileDialog { FileName = AFileName, Filter = AFilter, DefaultExt = ADefaultExt, Title = ATitle })
            {
                bool Result = Dialog.ShowDialog() == DialogResult.OK;
                if (Result)
                    AFileName = Dialog.FileName;
                return Result;
            }
        }
    }
}
