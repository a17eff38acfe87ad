using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Security.Tests
{
    /// <summary>
    /// Acts on the dialogs that a call opens, through Application.OpenForms.
    /// </summary>
    internal static class TDialogs
    {
        /// <summary>
        /// Runs aAction. Each time a new form is the newest one open, the next step acts on it;
        /// once the steps are used up, each new form is closed.
        /// </summary>
        internal static void Drive(Action aAction, params Action<Form>[] aSteps)
        {
            int Step = 0;
            Form Last = null;
            using (Timer Timer = new Timer { Interval = 50 })
            {
                Timer.Tick += (s, e) =>
                {
                    Form Newest = Application.OpenForms.Count > 0 ? Application.OpenForms[Application.OpenForms.Count - 1] : null;
                    if (Newest == null || Newest == Last || !Newest.Visible)
                        return;
                    Last = Newest;
                    // Posted, so that a step may open a modal dialog for the next step.
                    Action<Form> Act = Step < aSteps.Length ? aSteps[Step++] : F => F.Close();
                    Newest.BeginInvoke(Act, Newest);
                };
                Timer.Start();
                aAction();
            }
        }

        internal static void Click(Form aForm, string aCaption)
        {
            aForm.Controls.OfType<Button>().First(B => B.Text == aCaption).PerformClick();
        }

        /// <summary>
        /// The text of a message box: Mono's MessageBoxForm draws it from this field.
        /// </summary>
        internal static string MessageText(Form aForm)
        {
            return (string)aForm.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(aForm);
        }
    }
}
