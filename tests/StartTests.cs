/*
 * Starts the program in different ways and checks which measurements exist, which one is current
 * and which view is shown, then follows the parameter settings made at start. Start takes an
 * optional measurement name: an unknown name falls back to monitor spectrum, and the Trek product
 * family has no monitor spectrum and starts in waveform. Other tests check the preamp external
 * gain forced at start, amplitude corrections turned off on close, and the SCPI paths put into the
 * shared state table, which change when the attenuator is absent.
 */
using System.Linq;
using System.Windows.Forms;
using Agilent.SA.Application;
using Agilent.SA.LogicalLicenseInterfaces;
using Agilent.SA.Measurements.LogPlot;
using Agilent.SA.Types;
using Agilent.SA.Utils;
using Keysight.SA.Data;
using Xunit;

namespace Agilent.SA.PhaseNoise.Tests
{
    public class StartTests : StartedProgram
    {
        [Fact]
        public void StartsInMonitorSpectrumWithItsViewShown()
        {
            var form = Start();

            // The measurements are expected in exactly this order.
            Assert.Equal(new[] { "MON", "SFR", "LPL", "WAV" }, App.Measurements.Select(m => m.Name));
            Assert.Equal("MON", App.CurrentMeasurement.Name);
            Assert.IsType<PhaseNoiseMonitorSpecViewContainer>(form.View.ActiveMeasurementView);
            // Being the active view is not enough; it must also be visible.
            Assert.True(((Control)form.View.ActiveMeasurementView).Visible);
        }

        [Fact]
        public void ArgumentNamesTheMeasurementToStartIn()
        {
            var form = Start("LPL");

            Assert.Equal("LPL", App.CurrentMeasurement.Name);
            Assert.IsType<LogPlotViewContainer>(form.View.ActiveMeasurementView);
            // No Printed call came before this one, so the text covers everything since the test
            // began, including the start in LPL.
            Assert.Contains("LPL: single mode", Printed());
            // After each Click, Menu is the soft panel the key opened, so the casts check which
            // panel appeared and which of its buttons are enabled.
            Click("Save");
            Assert.True(((ExportDataPanel)Menu).TraceButton.Enabled);
            Click("Recall");
            Click("Data (Import)");
            var import = (ImportDataPanel)Menu;
            Assert.True(import.TraceButton.Enabled && import.OpenButton.Enabled);
        }

        [Fact]
        public void UnknownMeasurementNameFallsBackToMonitorSpectrum()
        {
            Start("XYZ");

            Assert.Equal("MON", App.CurrentMeasurement.Name);
        }

        [Fact]
        public void TrekFamilyHasNoMonitorSpectrumAndStartsInWaveform()
        {
            // Set before Start and reset to Standard by Dispose.
            LicenseUtil.InstrumentProductFamily = ProductFamilyEnum.Trek;
            var form = Start();

            Assert.Null(App.GetMeasurement("MON"));
            Assert.Equal("WAV", App.CurrentMeasurement.Name);
            Assert.IsType<PhaseNoiseWaveformViewContainer>(form.View.ActiveMeasurementView);
        }

        [Fact]
        public void StartForcesPreampExternalGainAndStopTurnsCorrectionsOff()
        {
            var form = Start();
            var data = App.DataDictionary;

            Assert.Equal(ExtGain.Preamp, ((IEnumParameter)data["ExtGainEnum"]).Value);
            Assert.Equal(ExtGain.Preamp, ((IEnumParameter)data["ExternalGainValueSelection"]).Value);
            Assert.True(((IParameter)data["ExtGainPreampDb"]).Enabled);
            foreach (string key in new[] { "ExtGainMsDb", "ExtGainBtsDb", "ExtGainMsLossDb", "ExtGainBtsLossDb" })
            {
                Assert.False(((IParameter)data[key]).Enabled, key);
            }
            Assert.True(App.AmplitudeCorrectionStates);

            // The application is kept in a local so the same object can still be read after the
            // form closes.
            var app = App;
            form.Close();
            Assert.False(app.AmplitudeCorrectionStates);
        }

        [Fact]
        public void SecondRfInputWithMmWaveDisablesAttenuatorRangeOptimisation()
        {
            Start();
            var rfInput = (IEnumParameter)App.DataDictionary["RF Input Port"];
            var optimise = (IParameter)App.DataDictionary["Optimize Mechanical Atten Range"];

            // Switching to the second RF input disables the option, and switching back enables it
            // again.
            rfInput.Value = RFInputPort.RFIn2;
            Assert.False(optimise.Enabled);

            rfInput.Value = RFInputPort.RFIn;
            Assert.True(optimise.Enabled);
        }

        [Fact]
        public void SharedParametersCarryThisModesScpiPaths()
        {
            Start();
            var table = StateSharing.Table;

            Assert.Equal("[:SENSe]:FREQuency:CARRier", table["Center Frequency"].ScpiPath);
            Assert.Equal("[:SENSe]:POWer[:RF]:PADJust", table["Preselector Adjust"].ScpiPath);
            Assert.NotEmpty(table["Mechanical Atten"].ScpiPath);
            // Gate State is left out of the shared table.
            Assert.DoesNotContain("Gate State", table.Keys);
        }

        [Fact]
        public void WithoutAttenuatorItsSharedParametersGetNoScpiPath()
        {
            // With no attenuator the four attenuator entries get an empty SCPI path, while
            // Pre-Adjust Atten keeps one.
            IoUtils.AttenIsAvailable = false;
            Start();
            var table = StateSharing.Table;

            foreach (string key in new[] { "Mechanical Atten", "Mechanical Atten Auto", "Electrical Atten", "RF Input Range" })
            {
                Assert.Equal("", table[key].ScpiPath);
            }
            Assert.NotEmpty(table["Pre-Adjust Atten"].ScpiPath);
        }
    }
}
