// Stands in for the analyzer platform: measurements, their views, calculations and parameter factories.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Agilent.SA.Application;
using Agilent.SA.Controls;
using Agilent.SA.InstInterfaces;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements
{
    public class MeasConfig
    {
        public bool SupportExternalMixing { get; set; }
        public bool UseExtGainBtsMs { get; set; }
        public bool UseCFStep { get; set; }
        public bool Support_RF2_Input_mmWave { get; set; }
        public bool SupportAmpcor { get; set; }
    }

    public class Measurement : IMeasurement
    {
        public Measurement(string name, string scpiName, IApplication application, MeasConfig config)
        {
            Name = name;
            ScpiName = scpiName;
            Application = application;
            Config = config;
        }

        public string Name { get; }
        public string ScpiName { get; }
        public IApplication Application { get; }
        public MeasConfig Config { get; }
        public string MacName { get; private set; }
        public bool LimitFailed { get; set; }
        /// <summary>Trace data by trace number; the instrument acquires none here.</summary>
        public Dictionary<int, double[]> Traces { get; } = new Dictionary<int, double[]>();

        /// <summary>Links the measurement to the measurement factory of that name.</summary>
        public void ConstructRelationWithMac(string macName) { MacName = macName; }

        protected void Report(string action) { Console.WriteLine(Name + ": " + action); }
    }

    /// <summary>:CALCulate:CLIMits:FAIL? over the measurements collected into it.</summary>
    public class CalcClimitsFail
    {
        public List<Measurement> Measurements { get; } = new List<Measurement>();

        public void AddScpi(ScpiTree tree)
        {
            tree.Add(":CALCulate:CLIMits:FAIL?", (suffix, argument) => Measurements.Any(m => m.LimitFailed) ? "1" : "0");
        }
    }

    public static class DataCollector
    {
        public static void Collect(CalcClimitsFail calc, IApplication application, bool addScpi, ScpiExtender extender)
        {
            calc.Measurements.AddRange(application.Measurements.OfType<Measurement>());
            if (addScpi) calc.AddScpi(extender);
        }
    }

    /// <summary>:CALCulate:DATA&lt;n&gt;:COMPress? PEAK: the peaks of trace n of the current measurement.</summary>
    public class CalcDataCompPeak
    {
        readonly int m_maxTrace;
        readonly IApplication m_application;

        public CalcDataCompPeak(int maxTrace, bool allowQuery, IApplication application)
        {
            m_maxTrace = maxTrace;
            m_application = application;
        }

        public void AddScpi(ScpiTree tree)
        {
            tree.Add(":CALCulate:DATA<n>:COMPress?", (trace, argument) =>
            {
                if (trace < 1 || trace > m_maxTrace) return "-114,\"Header suffix out of range\"";
                if (!argument.Equals("PEAK", StringComparison.OrdinalIgnoreCase)) return "-224,\"Illegal parameter value\"";
                double[] data;
                ((Measurement)m_application.CurrentMeasurement).Traces.TryGetValue(trace, out data);
                data = data ?? new double[0];
                var peaks = Enumerable.Range(1, Math.Max(0, data.Length - 2))
                    .Where(i => data[i] > data[i - 1] && data[i] >= data[i + 1])
                    .Select(i => i.ToString(CultureInfo.InvariantCulture) + "," + data[i].ToString(CultureInfo.InvariantCulture));
                return string.Join(",", peaks);
            });
        }
    }

    public class CommonPreselectorCenter
    {
        public CommonPreselectorCenter(ImmediateAction action)
        {
            action.CallbackDelegate = Center;
        }

        void Center() { Console.WriteLine("Preselector centered"); }
    }
}

namespace Agilent.SA.Application.SpecialDisplays.MultiMeasViews
{
    /// <summary>A measurement's view; it shows the measurement's name.</summary>
    public class MeasurementViewContainer : UserControl, IMeasurementViewContainer
    {
        readonly Label m_label = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(FontFamily.GenericSansSerif, 20) };
        readonly string m_title;
        IMeasurement m_measurement;

        public MeasurementViewContainer(string title)
        {
            m_title = title;
            Controls.Add(m_label);
        }

        public IMeasurement Measurement
        {
            get { return m_measurement; }
            set { m_measurement = value; m_label.Text = m_title + "\n(" + value.Name + ")"; }
        }
    }
}

namespace Agilent.SA.Measurements.MonitorSpectrum
{
    using Agilent.SA.Application.SpecialDisplays.MultiMeasViews;

    public class MonitorSpectrumMeasurement : Measurement
    {
        public MonitorSpectrumMeasurement(string name, IApplication application, MeasConfig config) : base(name, "MONitor", application, config) { }
    }

    public class MonitorSpectrumViewContainer : MeasurementViewContainer
    {
        public MonitorSpectrumViewContainer() : base("Monitor Spectrum") { }
    }
}

namespace Agilent.SA.Measurements.Waveform
{
    using Agilent.SA.Application.SpecialDisplays.MultiMeasViews;

    public class WaveformMeasConfig : MeasConfig { }

    public class WaveformMeasurement : Measurement
    {
        public WaveformMeasurement(string name, IApplication application, MeasConfig config) : base(name, "WAVeform", application, config) { }
    }

    public class WaveformViewContainer : MeasurementViewContainer
    {
        public WaveformViewContainer() : base("I/Q Waveform") { }
    }
}

namespace Agilent.SA.Measurements.LogPlot
{
    using Agilent.SA.Application.SpecialDisplays.MultiMeasViews;

    public static class NameStrings
    {
        public const string MarkerTable = "Marker Table";
    }

    public class LogPlotMeasConfig : MeasConfig { }

    public class LogPlotMeasurement : Measurement
    {
        public LogPlotMeasurement(string name, IApplication application, MeasConfig config) : base(name, "LPLot", application, config) { }

        public void AutoTune() { Report("carrier search"); }

        public void SetToSingleMode() { Report("single mode"); }
    }

    public class LogPlotViewContainer : MeasurementViewContainer
    {
        public LogPlotViewContainer() : base("Log Plot") { }
    }
}

namespace Agilent.SA.Measurements.SpotFrequency
{
    using Agilent.SA.Application.SpecialDisplays.MultiMeasViews;

    public class SpotFrequencyMeasurement : Measurement
    {
        public SpotFrequencyMeasurement(string name, IApplication application, MeasConfig config) : base(name, "SFRequency", application, config) { }

        public void AutoTune() { Report("carrier search"); }

        /// <summary>Only called with the external mixer licence, which is refused.</summary>
        public void AddNonClippingParameters(bool addScpi) { }
    }

    public class SpotFrequencyViewContainer : MeasurementViewContainer
    {
        public SpotFrequencyViewContainer() : base("Spot Frequency") { }
    }
}

namespace Agilent.SA.Measurements.PhaseNoiseUtils
{
    public static class NoiseReducStateFactory
    {
        public static IOnOffParameter CreateNfeState(bool state)
        {
            return new OnOffParameter { Key = "NoiseFloorExtension", DefaultValue = state, Value = state };
        }

        public static void AddNfeScpi(ScpiExtender extender, IOnOffParameter state, IParameter adaptive)
        {
            extender.SetScpiAlias(state, "[:SENSe]:NFE[:STATe]", true, true);
        }
    }

    /// <summary>Reports each change of the noise floor extension state through the events manager.</summary>
    public class NoiseReducParamEvents
    {
        public NoiseReducParamEvents(IOnOffParameter state, EventsManager events)
        {
            state.ValueChanged += (sender, e) => events.Post("Noise floor extension " + (state.Value ? "on" : "off"));
        }
    }
}

namespace Xsa.Measurement.Core
{
    public static class AttenParamFactory
    {
        public static IRelativeAmplitudeParameter CreatePeakToAverageRatio(ScpiExtender extender, double value, bool enabled)
        {
            return new RelativeAmplitudeParameter { DefaultValue = value, Value = value, Enabled = enabled };
        }
    }

    public static class GateParamFactory
    {
        public static void AddStateSharing(IDictionary<string, SharingInfo> table, bool disabled)
        {
            table.Add("Gate State", new SharingInfo("[:SENSe]:SWEep:EGATe[:STATe]", disabled: disabled));
        }
    }

    public static class BackplaneTriggerParamSharing
    {
        public static void AddSharingInfo(IDictionary<string, SharingInfo> table)
        {
            table.Add("Backplane Trigger Slope", new SharingInfo(":TRIGger[:SEQuence]:BACKplane:SLOPe", disabled: true));
        }
    }

    public static class InternalTriggerParamSharing
    {
        public static void AddSharingInfo(IDictionary<string, SharingInfo> table)
        {
            table.Add("Internal Trigger Level", new SharingInfo(":TRIGger[:SEQuence]:INTernal:LEVel", disabled: true));
        }
    }
}

namespace Keysight.SA.InstConfInterfaces
{
    public static class ScpiStrings
    {
        public const string TrigSeqExtLev = ":TRIGger[:SEQuence]:EXTernal:LEVel";
        public const string TrigSeqExtSlop = ":TRIGger[:SEQuence]:EXTernal:SLOPe";
        public const string TrigSeqExtDel = ":TRIGger[:SEQuence]:EXTernal:DELay";
        public const string TrigSeqExtDelStat = ":TRIGger[:SEQuence]:EXTernal:DELay:STATe";
        public const string TrigSeqExtDelComp = ":TRIGger[:SEQuence]:EXTernal:DELay:COMPensation";
        public const string SensPowRfAtt = "[:SENSe]:POWer[:RF]:ATTenuation";
        public const string SensPowRfAttAuto = "[:SENSe]:POWer[:RF]:ATTenuation:AUTO";
        public const string SensPowRfEatt = "[:SENSe]:POWer[:RF]:EATTenuation";
        public const string SensPowRfEattStat = "[:SENSe]:POWer[:RF]:EATTenuation:STATe";
        public const string SensPowRfFrat = "[:SENSe]:POWer[:RF]:FRATtenuation";
        public const string SensPowRfRangOptAtt = "[:SENSe]:POWer[:RF]:RANGe:OPTimize:ATTenuation";
        public const string SensPowRfRangAuto = "[:SENSe]:POWer[:RF]:RANGe:AUTO";
        public const string SensPowRfAttStep = "[:SENSe]:POWer[:RF]:ATTenuation:STEP[:INCRement]";
        public const string SensPowRfMixRangUpp = "[:SENSe]:POWer[:RF]:MIXer:RANGe[:UPPer]";
        public const string SensPowRfGainStat = "[:SENSe]:POWer[:RF]:GAIN[:STATe]";
        public const string SensPowRfGainBand = "[:SENSe]:POWer[:RF]:GAIN:BAND";
        public const string ServPowFeGain = ":SERVice:POWer:FE:GAIN";
        public const string ServPowFeGainMode = ":SERVice:POWer:FE:GAIN:MODE";
        public const string SensPowRfRange = "[:SENSe]:POWer[:RF]:RANGe";
        public const string SensPowRfRangeMixOffset = "[:SENSe]:POWer[:RF]:RANGe:MIXer:OFFSet";
    }
}
