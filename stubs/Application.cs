// Stands in for the analyzer platform: the application framework a mode builds on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Agilent.SA.Application.SpecialDisplays.MultiMeasViews;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Measurements.LogPlot;
using Agilent.SA.Types;
using Agilent.SA.Utils;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.SA.Data;

namespace Agilent.SA.InstInterfaces
{
    public interface IApplicationInfo
    {
        string Name { get; }
    }

    public interface IMeasurement
    {
        string Name { get; }
        string ScpiName { get; }
    }

    public interface IMeasurementViewContainer
    {
        IMeasurement Measurement { get; }
    }

    public interface IApplication
    {
        string Name { get; }
        IDataDictionary DataDictionary { get; }
        IMeasurement CurrentMeasurement { get; }
        IEnumerable<IMeasurement> Measurements { get; }
        IMeasurement GetMeasurement(string name);
        event EventHandler MeasurementSwappedEvent;
    }
}

namespace Agilent.SA.Application
{
    public class ApplicationInfo : IApplicationInfo
    {
        public string Name { get; set; }
    }

    /// <summary>Tells the platform of a mode's events; here it prints them.</summary>
    public class EventsManager
    {
        public void Post(string message) { Console.WriteLine(message); }
    }

    /// <summary>The base of a mode: its measurements, data dictionary and SCPI commands.</summary>
    public class ApplicationBase : Component, IApplication
    {
        readonly List<IMeasurement> m_measurements = new List<IMeasurement>();
        protected ScpiExtender _scpiExtender = new ScpiExtender();
        protected Dictionary<string, SharingInfo> _sharingTable = new Dictionary<string, SharingInfo>();

        public ApplicationBase()
        {
            DataDictionary = new DataDictionary(CreateGlobalSettings());
        }

        public string ApplicationName { get; set; }
        string IApplication.Name { get { return ApplicationName; } }
        public int HelpContext { get; set; }
        public DataDictionary DataDictionary { get; }
        IDataDictionary IApplication.DataDictionary { get { return DataDictionary; } }
        public ScpiExtender ScpiExtender { get { return _scpiExtender; } }
        public EventsManager EventsManager { get; } = new EventsManager();
        public IMeasurement CurrentMeasurement { get; private set; }
        public IEnumerable<IMeasurement> Measurements { get { return m_measurements; } }
        /// <summary>True only while a state recall runs.</summary>
        public bool IsStateRecalling { get; private set; }
        public bool AmplitudeCorrectionStates { get; private set; }

        public event EventHandler MeasurementSwappedEvent;
        public event EventHandler PresetAfterFirstLoadComplete;

        public virtual void Initialize(IApplicationInfo appInfo, string measName) { }

        /// <summary>The mode's own commands, then the platform's measurement selection and preset.</summary>
        protected internal virtual void AddScpi(ScpiTree theTree)
        {
            theTree.Add(_scpiExtender);
            foreach (IMeasurement measurement in m_measurements)
            {
                IMeasurement selected = measurement;
                theTree.Add(":CONFigure:" + selected.ScpiName, (suffix, argument) => { PreSelectMeasurement(selected); return null; });
            }
            theTree.Add(":CONFigure?", (suffix, argument) => CurrentMeasurement.ScpiName);
            theTree.Add(":SYSTem:PRESet", (suffix, argument) => { DataDictionary.Preset(); return null; });
        }

        protected void AddInitPauResCommands(ScpiTree theTree)
        {
            theTree.Add(":INITiate:PAUSe", (suffix, argument) => CurrentMeasurement.Name + ": paused");
            theTree.Add(":INITiate:RESume", (suffix, argument) => CurrentMeasurement.Name + ": resumed");
        }

        protected internal virtual void DoStart() { }

        protected internal virtual void DoStop() { }

        /// <summary>
        /// Start-up after the view exists: the first load of the start measurement raises its swap,
        /// then DoStart, the first mode preset and its event.
        /// </summary>
        internal void Start()
        {
            MeasurementSwappedEvent?.Invoke(this, EventArgs.Empty);
            DoStart();
            DataDictionary.Preset();
            PresetAfterFirstLoadComplete?.Invoke(this, EventArgs.Empty);
        }

        protected void AddMeasurement(IMeasurement measurement) { m_measurements.Add(measurement); }

        public IMeasurement GetMeasurement(string name) { return m_measurements.FirstOrDefault(m => m.Name == name); }

        protected void SetDefaultOrSelectedMeasurement(IMeasurement meas, string name)
        {
            PreSelectMeasurement(GetMeasurement(name) ?? meas);
        }

        /// <summary>Makes meas current; a change raises MeasurementSwappedEvent.</summary>
        protected virtual void PreSelectMeasurement(IMeasurement meas)
        {
            if (meas == CurrentMeasurement) return;
            CurrentMeasurement = meas;
            MeasurementSwappedEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>A state recall: it restores the recalled state's measurement.</summary>
        public void RecallState(string measName)
        {
            IsStateRecalling = true;
            try
            {
                PreSelectMeasurement(GetMeasurement(measName));
            }
            finally
            {
                IsStateRecalling = false;
            }
        }

        protected void SetAmplitudeCorrectionStates(bool on) { AmplitudeCorrectionStates = on; }

        /// <summary>What the platform holds for every mode: input/output settings and the hardware database.</summary>
        static DataDictionary CreateGlobalSettings()
        {
            var settings = new DataDictionary();
            settings.Add("AmpcorLLAllowed", true);
            settings.Add("PlatformDatabase", new Hashtable { { "PreampMaxFreq", IoUtils.PreampMaxFreq } });
            settings.Add("Input Port", new EnumParameter<InputPort>(false, null) { DefaultValue = InputPort.RF, Value = InputPort.RF });
            IoUtils.RFInputPort = new EnumParameter<RFInputPort>(false, null) { DefaultValue = RFInputPort.RFIn, Value = RFInputPort.RFIn };
            settings.Add("RF Input Port", IoUtils.RFInputPort);
            settings.Add("Internal Preamp", new OnOffParameter());
            settings.Add("Internal Preamp Band", new EnumParameter<PreampBand>(false, null) { DefaultValue = PreampBand.Low, Value = PreampBand.Low });
            foreach (string key in new[] { "ExtGainPreampDb", "ExtGainMsDb", "ExtGainBtsDb", "ExtGainMsLossDb", "ExtGainBtsLossDb" })
            {
                settings.Add(key, new RelativeAmplitudeParameter());
            }
            settings.Add("ExtGainEnum", new EnumParameter<ExtGain>(false, null) { DefaultValue = ExtGain.MS, Value = ExtGain.MS });
            foreach (string measurement in new[] { "MON", "WAV", "LPL", "SFR" })
            {
                settings.Add(measurement, new DataDictionary());
            }
            ((IDataDictionary)settings["LPL"]).Add(NameStrings.MarkerTable, new OnOffParameter());
            return settings;
        }
    }

    public class SharingInfo
    {
        public SharingInfo(string scpiPath, bool readOnly = false, bool disabled = false)
        {
            ScpiPath = scpiPath;
            ReadOnly = readOnly;
            Disabled = disabled;
        }

        public string ScpiPath { get; }
        public bool ReadOnly { get; }
        public bool Disabled { get; }
    }

    /// <summary>The parameters a mode shares with the other modes, by key.</summary>
    public static class StateSharing
    {
        public static IDictionary<string, SharingInfo> Table { get; private set; }

        public static void Configure(IApplication application, IDictionary<string, SharingInfo> table)
        {
            Table = new Dictionary<string, SharingInfo>(table);
        }
    }

    /// <summary>The mode's display: a view per measurement, the current one shown, and its soft panels.</summary>
    public class ApplicationView : UserControl
    {
        readonly Dictionary<IMeasurement, MeasurementViewContainer> m_views = new Dictionary<IMeasurement, MeasurementViewContainer>();
        IMeasurementViewContainer m_activeView;
        protected IApplication _application;
        protected Control _currentMeasView;

        public ApplicationView() { }

        public ApplicationView(InstrumentStyle theStyle, IApplication theApp)
        {
            _application = theApp;
            PanelBase.DataDictionary = theApp.DataDictionary;
            Controls.Add(new Label { Dock = DockStyle.Top, Text = theApp.Name, Font = new Font(FontFamily.GenericSansSerif, 14) });
            theApp.MeasurementSwappedEvent += (sender, e) =>
            {
                MeasurementViewContainer view;
                if (m_views.TryGetValue(theApp.CurrentMeasurement, out view)) ActiveMeasurementView = view;
            };
        }

        public IApplication Application { get { return _application; } }
        public IDataDictionary DataDictionary { get { return _application?.DataDictionary; } }
        public SoftPanelContainer PanelBase { get; } = new SoftPanelContainer();

        public IMeasurementViewContainer ActiveMeasurementView
        {
            get { return m_activeView; }
            set
            {
                m_activeView = value;
                foreach (MeasurementViewContainer view in m_views.Values) view.Visible = view == value;
            }
        }

        /// <summary>The Mode Setup hardkey.</summary>
        protected internal virtual void ProcessModeSetup() { }

        protected void AddView(IMeasurement meas, Type viewType, object[] args)
        {
            var view = (MeasurementViewContainer)Activator.CreateInstance(viewType, args);
            view.Measurement = meas;
            view.Dock = DockStyle.Fill;
            view.Visible = false;
            Controls.Add(view);
            view.BringToFront();
            m_views[meas] = view;
            if (meas == _application.CurrentMeasurement) _currentMeasView = view;
        }
    }
}

namespace Agilent.SA.Application.Controls
{
    public static class ControlsHelper
    {
        /// <summary>Runs the action on the control's thread: posted from another thread, at once on its own.</summary>
        public static void SafeBeginInvoke(Control control, MethodInvoker action)
        {
            if (control.InvokeRequired) control.BeginInvoke(action);
            else action();
        }
    }
}
