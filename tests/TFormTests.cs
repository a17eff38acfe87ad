/*
 * Drives the case-list and customer-info dialogs through TDialogs.Drive and checks what they show
 * and return. Each test passes Drive the call that opens a modal dialog, plus one step for each
 * form expected to appear in turn. A step reads the form, sets controls and presses a button by
 * its caption. Results are kept in locals and asserted once the modal call returns. Case-list
 * tests compare text snapshots from State, and the layout test compares measurements taken from
 * two variants of one dialog.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CaseLimiterFormUnit;
using CaseLimiterUnit;
using CustomerInfoFormUnit;
using Xunit;

namespace Security.Tests
{
    public class TFormTests
    {
        /// <summary>
        /// Flattens the list form into one string: each row as its text and second column joined by
        /// a slash, rows joined by semicolons, then the used, free and reusable captions, with
        /// hidden appended when the reusable label is not shown; for example, rows a and b with 2
        /// used, 1 free and 0 reusable give a/Path;b/Path used 2 free 1 reusable 0.
        /// </summary>
        internal static string State(TCaseLimiterForm aForm)
        {
            return string.Join(";", aForm.ListView.Items.Cast<ListViewItem>().Select(I => I.Text + "/" + I.SubItems[1].Text))
                + " used " + aForm.CasesUsedLabel.Caption + " free " + aForm.CasesFreeLabel.Caption + " reusable " + aForm.ReusableCasesLabel.Caption
                + (aForm.ReusableCasesLabel.Visible ? "" : " hidden");
        }

        [Fact]
        public void TheCaseListShowsTheCasesAndDeleteFileDeletesTheFileAndItsCase()
        {
            string FileName = Path.GetTempFileName();
            TCaseLimiter Limiter = TCaseLimiterTests.Open("ListDelete", 3);
            TCaseLimiterTests.Update(Limiter, FileName, false, "a");
            TCaseLimiterTests.Update(Limiter, "other", false, "b");
            string Before = null, After = null;
            // The third step reaches the list form again: once the confirmation closes, the list
            // is the newest form and differs from the last one seen, so Drive hands it the next
            // step.
            TDialogs.Drive(() => Limiter.ShowCases("Name", "Path", "", true),
                F => { Before = State((TCaseLimiterForm)F); ((TCaseLimiterForm)F).ListView.Items[0].Selected = true; TDialogs.Click(F, "Delete file"); },
                F => TDialogs.Click(F, "Yes"),
                F => { After = State((TCaseLimiterForm)F); TDialogs.Click(F, "Close"); });
            Assert.Equal("a/Path;b/Path used 2 free 1 reusable 0", Before);
            // Deleting the first case removes its row and raises free from 1 to 2 while used stays
            // 2, and the freed case is counted as reusable.
            Assert.Equal("b/Path used 2 free 2 reusable 1", After);
            Assert.False(File.Exists(FileName));
            Assert.Equal("other", Limiter.ReadData()[0].Key);
        }

        [Fact]
        public void UnlockPurgesTheChosenCaseAndRefreshesTheList()
        {
            TCaseLimiter Limiter = TCaseLimiterTests.Open("ListUnlock", 3);
            TCaseLimiterTests.Update(Limiter, "a", false, "a");
            TCaseLimiterTests.Update(Limiter, "b", false, "b");
            string After = null;
            TDialogs.Drive(() => Limiter.ShowCases("Name", "Path", "", false),
                F => { ((TCaseLimiterForm)F).ListView.Items[1].Selected = true; TDialogs.Click(F, "Unlock"); },
                F => TDialogs.Click(F, "OK"),
                F => { After = State((TCaseLimiterForm)F); TDialogs.Click(F, "Close"); });
            // After unlocking b, the list keeps only a, used drops to 1, and the reusable label is
            // hidden.
            Assert.Equal("a/Path used 1 free 2 reusable 0 hidden", After);
            Assert.Equal(1, Limiter.ReadData().UsedCases);
        }

        [Fact]
        public void CustomerInfoOkReturnsTheEditsAndCancelKeepsTheCallersValues()
        {
            string Name = "", Info0 = "Old", Info1 = "Street", Info2 = "", Info3 = "", LogoPath = "logo.png", HelpTopic = "Topic";
            bool Ok = false;
            TDialogs.Drive(() => Ok = TCustomerInfoForm.ShowDlg(TCustomerInfoForm.Meta.Instance, ref Name, ref Info0, ref Info1, ref Info2, ref Info3, ref LogoPath, ref HelpTopic, false),
                F => { ((TCustomerInfoForm)F).Info0Edit.Text = "Acme"; ((TCustomerInfoForm)F).Info3Edit.Text = "Town"; TDialogs.Click(F, "OK"); });
            Assert.True(Ok);
            // Name comes back equal to the edited Info0, and the values that were not edited pass
            // through unchanged.
            Assert.Equal(new[] { "Acme", "Acme", "Street", "", "Town", "logo.png" }, new[] { Name, Info0, Info1, Info2, Info3, LogoPath });

            TDialogs.Drive(() => Ok = TCustomerInfoForm.ShowDlg(TCustomerInfoForm.Meta.Instance, ref Name, ref Info0, ref Info1, ref Info2, ref Info3, ref LogoPath, ref HelpTopic, false),
                F => { ((TCustomerInfoForm)F).Info0Edit.Text = "Other"; TDialogs.Click(F, "Cancel"); });
            // Cancel returns false and leaves the ref values as the first call set them, so Name
            // stays Acme.
            Assert.False(Ok);
            Assert.Equal("Acme", Name);
        }

        [Fact]
        public void WithoutTopicAndLogoPathHelpHidesAndTheFormShrinks()
        {
            int[][] Layouts = new int[2][];
            for (int I = 0; I < 2; I++)
            {
                // The first pass has a help topic and false as the last argument, the second a
                // blank topic and true; both leave LogoPath empty.
                string Name = "", Info0 = "", Info1 = "", Info2 = "", Info3 = "", LogoPath = "", HelpTopic = I == 0 ? "Topic" : " ";
                TDialogs.Drive(() => TCustomerInfoForm.ShowDlg(TCustomerInfoForm.Meta.Instance, ref Name, ref Info0, ref Info1, ref Info2, ref Info3, ref LogoPath, ref HelpTopic, I == 1),
                    F =>
                    {
                        TCustomerInfoForm Form = (TCustomerInfoForm)F;
                        // Records the height, the gap below OK, the left edges of OK, Cancel and
                        // Help, and whether Help and the logo path edit are visible, as 1 or 0.
                        Layouts[I] = new[] { Form.Height, Form.ClientSize.Height - Form.OkButton.Bottom, Form.OkButton.Left, Form.CancelButton.Left, Form.HelpButton.Left, Form.HelpButton.Visible ? 1 : 0, Form.LogoPathEdit.Visible ? 1 : 0 };
                        Form.Close();
                    });
            }
            int[] Full = Layouts[0], Bare = Layouts[1];
            Assert.Equal(new[] { 1, 1 }, new[] { Full[5], Full[6] });
            // Without a help topic and logo path, the form is 52 pixels shorter with the same
            // margin below OK, OK takes Cancel's old left edge, Cancel takes Help's, and both Help
            // and the logo path edit are hidden.
            Assert.Equal(new[] { Full[0] - 52, Full[1], Full[3], Full[4], 0, 0 }, new[] { Bare[0], Bare[1], Bare[2], Bare[3], Bare[5], Bare[6] });
        }
    }
}
