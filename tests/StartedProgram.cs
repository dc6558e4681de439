/*
 * Base class for the UI tests: its constructor redirects Console.Out into a buffer, Start builds
 * and shows the main form, and tests then send SCPI lines, click keys and read what was printed.
 * Because it replaces Console.Out and tests change static settings, the assembly runs its tests
 * one at a time. Dispose closes the form and puts the console and static settings back.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Agilent.Sa.SystemBase;
using Agilent.SA.Instrument.Shared;
using Agilent.SA.LogicalLicenseInterfaces;
using Agilent.SA.Path;
using Agilent.SA.Utils;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Agilent.SA.PhaseNoise.Tests
{
    /// <summary>Starts the program's own form, as its Main does, and reads what it prints.</summary>
    public abstract class StartedProgram : IDisposable
    {
        /// <summary>
        /// Kept so Dispose can restore the console.
        /// </summary>
        readonly TextWriter m_console = Console.Out;
        readonly StringWriter m_output = new StringWriter();
        ApplicationFormBase m_form;

        protected StartedProgram()
        {
            // xUnit builds a new instance for each test, so each test gets its own empty buffer.
            Console.SetOut(m_output);
        }

        protected ApplicationFormBase Start(string measName = null)
        {
            // Set before the form is built; null gives the default measurement, as in the tests
            // that call Start without a name.
            ApplicationFormBase.MeasurementName = measName;
            m_form = new PhaseNoiseMainForm();
            m_form.Show();
            return m_form;
        }

        protected PhaseNoiseApplication App { get { return (PhaseNoiseApplication)m_form.App; } }

        protected SoftPanel Menu { get { return m_form.View.PanelBase.CurrentContext; } }

        /// <summary>What was printed since the last call.</summary>
        protected string Printed()
        {
            // Trim drops line endings, so a one-line reply compares as plain text.
            string printed = m_output.ToString().Trim();
            m_output.GetStringBuilder().Clear();
            return printed;
        }

        /// <summary>One line through the SCPI port; returns what it printed.</summary>
        protected string Send(string line)
        {
            // Clears earlier output so the result holds only what this line printed.
            Printed();
            m_form.Scpi.Execute(line);
            return Printed();
        }

        /// <summary>Clicks the shown key whose first line is the label: a hardkey or a soft key.</summary>
        protected void Click(string label)
        {
            Printed();
            Key(m_form, label).PerformClick();
        }

        static Button Key(Control parent, string label)
        {
            // Searches depth-first in control order: a visible button whose text up to the first
            // newline equals the label is returned, otherwise its children are searched, and null
            // comes back when nothing matches.
            return parent.Controls.Cast<Control>()
                .Select(c => c is Button && c.Visible && c.Text.Split('\n')[0] == label ? (Button)c : Key(c, label))
                .FirstOrDefault(key => key != null);
        }

        protected bool IsShown(string label) { return Key(m_form, label) != null; }

        public void Dispose()
        {
            m_form?.Close();
            m_form?.Dispose();
            Console.SetOut(m_console);
            // Resets the static settings that tests change, so the next test starts from the
            // standard platform.
            IoUtils.IsFrequencyCountAvailable = true;
            IoUtils.AttenIsAvailable = true;
            IoUtils.PreampMaxFreq = 3.6e9;
            LicenseUtil.InstrumentProductFamily = ProductFamilyEnum.Standard;
            AppHelpProvider.State = false;
        }
    }
}
