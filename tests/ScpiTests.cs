/*
 * Drives the phase noise program through its SCPI port and checks the printed replies and the
 * parameter and measurement state that result. Each test calls Start from StartedProgram, which
 * builds and shows the main form, then uses Send, which clears earlier output, executes one line
 * and returns what that line printed. Tests that need a different platform change static IoUtils
 * settings before Start, and Dispose puts them back.
 */
using Agilent.SA.Application.ResourceCatalog.files.Common;
using Agilent.SA.Measurements;
using Agilent.SA.Utils;
using Keysight.SA.Data;
using Xunit;

namespace Agilent.SA.PhaseNoise.Tests
{
    public class ScpiTests : StartedProgram
    {
        [Fact]
        public void ConfigureSelectsLogPlotInSingleMode()
        {
            Start();

            // With no argument Start opens the monitor measurement, whose reply uses the long form
            // "MONitor"; the lower-case query below checks that header matching ignores case.
            Assert.Equal("MONitor", Send(":CONF?"));
            Assert.Contains("LPL: single mode", Send(":CONF:LPLot"));
            Assert.Equal("LPLot", Send(":configure?"));
        }

        [Fact]
        public void StateRecallKeepsTheRecalledSweepMode()
        {
            Start();
            // Discards the startup output so the empty-string check below covers only what
            // RecallState printed.
            Printed();

            App.RecallState("LPL");

            Assert.Equal("LPL", App.CurrentMeasurement.Name);
            Assert.Equal("", Printed());
        }

        [Fact]
        public void CarrierSearchRunsOnlyInLogPlotAndSpotFrequency()
        {
            Start();

            // In the default monitor measurement the search prints nothing; the later sends check
            // the long header form and a header without a leading colon.
            Assert.Equal("", Send(":FREQ:CARR:SEAR"));
            Send(":CONF:LPLot");
            Assert.Equal("LPL: carrier search", Send(":SENSe:FREQuency:CARRier:SEARch"));
            Send(":CONF:SFR");
            Assert.Equal("SFR: carrier search", Send("FREQ:CARR:SEAR"));
        }

        [Fact]
        public void CarrierSearchNeedsTheFrequencyCounter()
        {
            // Set before Start so the program starts without a frequency counter; Dispose restores
            // it to true.
            IoUtils.IsFrequencyCountAvailable = false;
            Start("LPL");

            Assert.Equal("-113,\"Undefined header\"", Send(":FREQ:CARR:SEAR"));
        }

        [Fact]
        public void PreselectorCentreRunsTheCommonCentring()
        {
            Start();

            Assert.Equal("Preselector centered", Send(":POW:PCEN"));
        }

        [Fact]
        public void MinimumCarrierPowerIsClampedAndPresetToMinus50()
        {
            Start();

            // Traced values: -40 is kept, 99 reads back as 30 and -300 as -200, so the range is
            // -200 to 30, and preset then gives -50; the short and long headers reach the same
            // parameter.
            Send(":CARR:THR:MIN -40");
            Assert.Equal("-40", Send(":CARR:THR:MIN?"));
            Send(":SENS:POW:CARR:MIN 99");
            Assert.Equal("30", Send(":SENSe:POWer:CARRier:MINimum?"));
            Send("SENS:CARR:THR:MIN -300");
            Assert.Equal("-200", Send(":CARR:THR:MIN?"));
            Send(":SYST:PRES");
            Assert.Equal("-50", Send(":CARR:THR:MIN?"));
            // Checks that SafeGet hands back the same object as the indexer.
            Assert.Same(App.DataDictionary["MinCarrierPower"], App.DataDictionary.SafeGet<IDoubleParameter>("MinCarrierPower"));
        }

        [Fact]
        public void NoiseFloorExtensionCommandReachesItsEvents()
        {
            Start();

            Assert.Equal("Noise floor extension on", Send(":NFE ON"));
            Assert.Equal("1", Send(":SENS:NFE?"));
        }

        [Fact]
        public void LimitFailQueryCoversTheCollectedMeasurements()
        {
            Start();

            Assert.Equal("0", Send(":CALC:CLIM:FAIL?"));
            ((Measurement)App.GetMeasurement("WAV")).LimitFailed = true;
            Assert.Equal("1", Send(":CALC:CLIM:FAIL?"));
        }

        [Fact]
        public void PeakQueryCoversTraceOneToSix()
        {
            Start();

            // Trace 6 is accepted and prints nothing, while trace 7 gives error -114.
            Assert.Equal("", Send(":CALC:DATA6:COMP? PEAK"));
            Assert.Equal("-114,\"Header suffix out of range\"", Send(":CALC:DATA7:COMP? PEAK"));
        }

        [Fact]
        public void PauseAndResumeActOnTheCurrentMeasurement()
        {
            Start();

            Assert.Equal("MON: paused", Send(":INIT:PAUS"));
            Assert.Equal("MON: resumed", Send(":INITiate:RESume"));
        }

        [Fact]
        public void UnknownHeaderIsAnErrorAndThePortGoesOn()
        {
            Start();

            Assert.Equal("-113,\"Undefined header\"", Send(":BOGUS"));
            // A normal reply after the error shows the port keeps executing after an unknown
            // header.
            Assert.Equal("MONitor", Send(":CONF?"));
        }

        [Fact]
        public void PresetEnablesInternalPreampWhenThePlatformHasOne()
        {
            Start();
            var preamp = (IParameter)App.DataDictionary["Internal Preamp"];

            Send(":SYST:PRES");

            Assert.True(preamp.Enabled);
            Assert.Equal(CommonResources.DisabledMessageInternalPreamp, preamp.DisabledErrorMessage);
        }

        [Fact]
        public void PresetDisablesInternalPreampWithoutOne()
        {
            // A zero maximum preamp frequency gives a platform without an internal preamp, so both
            // preamp parameters must be disabled with the not-available message; Dispose restores
            // 3.6e9.
            IoUtils.PreampMaxFreq = 0;
            Start();

            Send(":SYST:PRES");

            foreach (string key in new[] { "Internal Preamp", "Internal Preamp Band" })
            {
                var parameter = (IParameter)App.DataDictionary[key];
                Assert.False(parameter.Enabled);
                Assert.Equal(CommonResources.DisableMessageInternalPreampNotAvailable, parameter.DisabledErrorMessage);
            }
        }
    }
}
