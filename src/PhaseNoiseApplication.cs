/*
 * Builds the phase noise mode, its measurements and its mode-level parameters. The constructor
 * creates parameters and SCPI bindings that stand alone: a preselector-center action, an optional
 * carrier-search action, an external gain selection, an attenuator optimization setting, noise
 * floor extension and a minimum carrier power. Initialize then creates up to four measurements,
 * links each to the same version string, adds them, picks a starting one, shares state with other
 * modes and hooks events. AddScpi reads _calcClimitsFail, which Initialize creates, so it needs
 * Initialize to have run first. DoStart and DoStop switch amplitude corrections on and off and
 * force preamp-only external gain, and several events put the log plot measurement into single
 * mode.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Agilent.SA.Application;
using Agilent.SA.Application.ResourceCatalog.files.Common;
using Agilent.SA.Application.ResourceCatalog.files.PhaseNoise;
using Agilent.SA.Controls;
using Agilent.SA.InstInterfaces;
using Agilent.SA.LicenseHandlerInterfaces;
using Agilent.SA.LogicalLicenseInterfaces;
using Agilent.SA.Measurements;
using Agilent.SA.Measurements.LogPlot;
using Agilent.SA.Measurements.MonitorSpectrum;
using Agilent.SA.Measurements.PhaseNoiseUtils;
using Agilent.SA.Measurements.SpotFrequency;
using Agilent.SA.Measurements.Waveform;
using Agilent.SA.Serialize;
using Agilent.SA.Types;
using Agilent.SA.Utils;

using Keysight.Ccl.Api.UI.Scpi;
using Keysight.SA.Data;
using Keysight.SA.InstConfInterfaces;

using Xsa.Measurement.Core;

namespace Agilent.SA.PhaseNoise {
	/// <summary>
	/// Application Class
	/// </summary>
	public partial class PhaseNoiseApplication : ApplicationBase {
		/// <summary>
		/// Trace count passed to CalcDataCompPeak when AddScpi builds it.
		/// </summary>
		public const int MAX_NUM_OF_TRACE_INDEX = 6;
		#region Private Variables
		// declare measurements
		private PhaseNoiseMonitorSpectrum m_monitorSpectrum;
		/// <summary>
		/// Created in Initialize; the shown code treats it as never null after that and calls it
		/// without a check.
		/// </summary>
		private PhaseNoiseWaveformMeas m_waveformMeas;
		private LogPlotMeasurement m_logPlot;
		private SpotFrequencyMeasurement m_spotFreq;
		/// <summary>
		/// Fetched from the DataDictionary in Initialize; the preset handler reads its
		/// "PreampMaxFreq" entry.
		/// </summary>
		private Hashtable m_platformDB;
		/// <summary>
		/// Created in AddScpi rather than in the constructor or Initialize.
		/// </summary>
		private CalcDataCompPeak m_calcDataCompPeak;
		/// <summary>
		/// Null until Initialize creates it; AddScpi calls it without a null check.
		/// </summary>
		private CalcClimitsFail _calcClimitsFail;

		/// <summary>
		/// Mode-level external gain choice; DoStart writes Preamp to it on every start, whatever
		/// was saved.
		/// </summary>
		private IEnumParameter m_extGainValueSelect;

		/// <summary>
		/// Its Enabled state follows the input port handlers, which turn it off when RF input 2
		/// mmWave is selected.
		/// </summary>
		private IEnumParameter m_optAttenMinClip;
		private IOnOffParameter m_noiseFloorExtension;
		/// <summary>
		/// Looked up in InitializeEvents and kept so Dispose can detach the handler.
		/// </summary>
		private IEnumParameter m_inputPort;
		private IEnumParameter m_rfInputPort;

		/// <summary>
		/// Held in a field so the object that ties noise floor extension to the EventsManager stays
		/// referenced as long as the application.
		/// </summary>
		private NoiseReducParamEvents m_noiseReducParamEvents;
		private CommonPreselectorCenter m_commonPreselCenter;
	    /// <summary>
	    /// One action object serves the data dictionary key, the SCPI command and
	    /// CommonPreselectorCenter, so a trigger from any of them calls the same action.
	    /// </summary>
	    private ImmediateAction m_preselectorCenter;
		private IRelativeAmplitudeParameter m_peakToMeanRatio;
		private IAmplitudeParameter m_minCarrierPower;
		#endregion

		/// <summary>
		/// Construction of this object
		/// </summary>
		public PhaseNoiseApplication() {
			// Runs before the rest of the constructor and creates the peak-to-average ratio
			// parameter against _scpiExtender with a start value of 0.0.
			InitializeComponent();

			// Set the name of this application
			ApplicationName = "PhaseNoise";

			HelpContext = 3527;

			m_preselectorCenter = new ImmediateAction();
			// The action is put in the data dictionary under "Preselector Center" and bound to a
			// SCPI command just below.
			DataDictionary.Add( "Preselector Center",
			                    m_preselectorCenter );
			_scpiExtender.SetImmediateActionCommand( m_preselectorCenter, "[:SENSe]:POWer[:RF]:PCENter" );
			m_commonPreselCenter = new CommonPreselectorCenter( m_preselectorCenter );

            // On instruments without frequency counting, neither the "AutoTuneAction" key nor the
            // carrier-search SCPI command exists.
            if (IoUtils.IsFrequencyCountAvailable)
            {
                // The callback is AutoTune, which passes the request to the current measurement.
                var autoTuneAction = new ImmediateAction {CallbackDelegate = new MethodInvoker(AutoTune)};
                DataDictionary.Add("AutoTuneAction", autoTuneAction);
                ScpiExtender.SetImmediateActionCommand(autoTuneAction, "[:SENSe]:FREQuency:CARRier:SEARch");	
            }

			// Default and value are both Preamp, so a fresh object, a preset and DoStart agree;
			// saved on create and in setup files.
			m_extGainValueSelect = new EnumParameter<ExtGain>(false, null)
			                       	{
			                       		Key = "ExternalGainValueSelection",
			                       		DefaultValue = ExtGain.Preamp,
			                       		Value = ExtGain.Preamp,
			                       		SaveRecallType = SaveRecallType.Create|SaveRecallType.SetupFile
			                       	};

			// SaveRecallType.None keeps this setting out of saved and recalled state; its key is
			// added to the dictionary in InitializeModeParams.
			m_optAttenMinClip = new EnumParameter<PowRfRangeOptCommandType>(true, null)
			                    	{
			                    		DefaultValue = PowRfRangeOptCommandType.MinClip,
			                    		DisabledErrorMessage = "",
			                    		FormatProvider = null,
			                    		Key = "Optimize Mechanical Atten Range",
			                    		Value = PowRfRangeOptCommandType.MinClip,
			                    		WrapAround = true,
			                    		SaveRecallType = SaveRecallType.None
			                    	};

			// The same state object goes into the field, the SCPI registration and the event
			// wiring, so all three act on one value.
			var noiseFloorExtension = NoiseReducStateFactory.CreateNfeState( false );
			m_noiseFloorExtension = noiseFloorExtension;

			NoiseReducStateFactory.AddNfeScpi( _scpiExtender,
			                                   noiseFloorExtension,
			                                   null );

			m_noiseReducParamEvents =
				new NoiseReducParamEvents ( noiseFloorExtension, EventsManager );

			//minimum carrier power
			m_minCarrierPower = new AmplitudeParameter();
			m_minCarrierPower.Key = "MinCarrierPower";
			m_minCarrierPower.FormatString = "{0:A4}dBm";
			m_minCarrierPower.DefaultValue = -50.0;
			m_minCarrierPower.MinValue = -200.0;
			m_minCarrierPower.MaxValue = 30.0;
			m_minCarrierPower.DisplayName = Agilent.SA.Application.ResourceCatalog.SoftpanelResources.MinCarrierLvl;
			m_minCarrierPower.SaveRecallType = SaveRecallType.Create | SaveRecallType.SetupFile;
			// Command and query share one SCPI path; the alias registers a second path for the
			// same parameter.
			ScpiExtender.SetScpiCommand(m_minCarrierPower, "[SENSe]:CARRier:THReshold:MINimum");
			ScpiExtender.SetScpiQuery(m_minCarrierPower, "[SENSe]:CARRier:THReshold:MINimum?");
			ScpiExtender.SetScpiAlias(m_minCarrierPower, "[:SENSe]:POWer:CARRier:MINimum", true, true);
		}

		/// <summary>
		/// Called at the end of Initialize, after base.Initialize has filled the dictionary; a
		/// missing key or a value that is not an IEnumParameter makes the cast or the subscription
		/// throw.
		/// </summary>
		private void InitializeEvents() {
			m_inputPort = (IEnumParameter)DataDictionary["Input Port"];
			m_inputPort.ValueChanged += InputPortOrRfInputPort_ValueChanged;
			m_rfInputPort = (IEnumParameter)DataDictionary["RF Input Port"];
			m_rfInputPort.ValueChanged += InputPortOrRfInputPort_ValueChanged;
		}

		/// <summary>
		/// Shared by both port parameters: a change to either recomputes the flag, so picking RF
		/// input 2 on an instrument with mmWave input disables attenuator optimization, and any
		/// other choice enables it again.
		/// </summary>
		private void InputPortOrRfInputPort_ValueChanged( object sender, EventArgs e ) {
			m_optAttenMinClip.Enabled = !IoUtils.RFInput2mmWaveAvailableAndRF2Selected;
		}

		/// <summary>
		/// Detaches the handlers attached in Initialize; the null checks cover the case where
		/// InitializeEvents never ran and the port fields are still null.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if ( disposing ) {
				MeasurementSwappedEvent -= PhaseNoiseApplication_MeasurementSwappedEvent;

				if ( DataDictionary != null ) {
					DataDictionary.Presetted -= DataDictionary_Presetted;
				} // if

				if ( m_inputPort != null ) {
					m_inputPort.ValueChanged -= InputPortOrRfInputPort_ValueChanged;
				} // if

				if ( m_rfInputPort != null ) {
					m_rfInputPort.ValueChanged -= InputPortOrRfInputPort_ValueChanged;
				} // if
			} // if

			// The base class is disposed only after this class's handlers are detached.
			base.Dispose( disposing );
		} // Dispose()

		/// <summary>
		/// Called first in the constructor.
		/// </summary>
		private void InitializeComponent() {
			m_peakToMeanRatio = AttenParamFactory.CreatePeakToAverageRatio( _scpiExtender, 0.0, true );
		}

		/// <summary>
		/// Initializes this application object
		/// </summary>
		/// <param name="appInfo">The application's context info</param>
		/// <param name="measName">The currently selected measurementName</param>
		public override void Initialize( IApplicationInfo appInfo,
			                             string measName ) {
			// Base initialization runs first so the dictionary entries read below
			// ("PlatformDatabase", "AmpcorLLAllowed", the input ports) are in place.
			base.Initialize( appInfo, measName );

			var appsettings = new AssemblySettings();
			string port = appsettings["macFactoryPort"];
			string host = appsettings["macFactoryHost"];
			string mode = appsettings["macFactoryMode"];
			// This version setting forms the "PhaseNoise." string that every measurement is linked
			// with further down.
			string appver = appsettings["ApplicationVersion"];

			// Get the platform database object
			m_platformDB = DataDictionary.SafeGet<Hashtable>("PlatformDatabase");

			// Obtain license information.
			ILogicalLicenseHandler licenseHandler = LicenseHandlerHelper.GetLicenseHandler();
			ILogicalLicenseInfo license = licenseHandler.GetLicenseInfo( "PhaseNoise" );
			PhaseNoiseLicenseUtils pnlicinfo = new PhaseNoiseLicenseUtils();

			var monitorCfg = new MeasConfig();
			// External mixing follows the license; BTS/MS external gain and CF step stay off, and
			// RF input 2 mmWave is supported.
			monitorCfg.SupportExternalMixing = IoUtils.ExtMixerIsLicensed;
			monitorCfg.UseExtGainBtsMs = false;
			monitorCfg.UseCFStep = false;
			monitorCfg.Support_RF2_Input_mmWave = true;

			// The entry must hold a boxed bool; unboxing null or any other type throws. The same
			// check is repeated for each of the four configurations.
			if ((bool)DataDictionary["AmpcorLLAllowed"]) {
				monitorCfg.SupportAmpcor = true;
			} // if

			// create measurements
			if ( LicenseUtil.InstrumentProductFamily != ProductFamilyEnum.Trek )
			{
				m_monitorSpectrum = new PhaseNoiseMonitorSpectrum( this, monitorCfg );
			} // if
            
			// The waveform configuration repeats the monitor settings in its own config type.
			var cfg = new WaveformMeasConfig();

			cfg.UseExtGainBtsMs = false;
			cfg.SupportExternalMixing = IoUtils.ExtMixerIsLicensed;
			cfg.Support_RF2_Input_mmWave = true;
			cfg.UseCFStep = false;
			if ((bool)DataDictionary["AmpcorLLAllowed"]) {
				cfg.SupportAmpcor = true;
			} // if

			m_waveformMeas = new PhaseNoiseWaveformMeas( this, cfg );

			// Create the Log Plot measurement object
			var logPlotCfg = new LogPlotMeasConfig();
			if (IoUtils.ExtMixerIsLicensed) {
				logPlotCfg.SupportExternalMixing = true;
			} // if

			if ((bool)DataDictionary["AmpcorLLAllowed"])
			{
				logPlotCfg.SupportAmpcor = true;
			} // if
			logPlotCfg.Support_RF2_Input_mmWave = true;

			// "LPL" and "SFR" are the identifiers handed to the log plot and spot frequency
			// measurements.
			m_logPlot = new LogPlotMeasurement( "LPL",
			                                    this,
			                                    logPlotCfg );

            // Create the Spot Frequency measurement object
            var spotFreqCfg = new MeasConfig();
            if (IoUtils.ExtMixerIsLicensed) {
                spotFreqCfg.SupportExternalMixing = true;
            } // if

            if ((bool)DataDictionary["AmpcorLLAllowed"])
            {
                spotFreqCfg.SupportAmpcor = true;
            } // if
            spotFreqCfg.Support_RF2_Input_mmWave = true;

            m_spotFreq = new SpotFrequencyMeasurement( "SFR", 
                                                        this,
                                                        spotFreqCfg);

			// Attach the measurements (when applicable)
			string fullAppVersion = "PhaseNoise." + appver;
			// Every measurement that exists gets the same string; an application version of v
			// gives "PhaseNoise.v".
			if (m_monitorSpectrum != null) {
                m_monitorSpectrum.ConstructRelationWithMac(fullAppVersion);				
			}

			m_waveformMeas.ConstructRelationWithMac( fullAppVersion );
			m_logPlot.ConstructRelationWithMac( fullAppVersion );
			m_spotFreq.ConstructRelationWithMac( fullAppVersion );

            // Adding the parameters and scpi command to the Spot Frequency measurement
		    if ( IoUtils.ExtMixerIsLicensed ) {
                m_spotFreq.AddNonClippingParameters( true );
            }

			// Attach the measurements to the application
			if ( m_monitorSpectrum != null ) {
				AddMeasurement(m_monitorSpectrum);
			}
			AddMeasurement( m_spotFreq );
			AddMeasurement( m_logPlot );
			AddMeasurement( m_waveformMeas );

			// Select initial measurement

			IMeasurement initSelMeas = m_monitorSpectrum ?? (IMeasurement)m_waveformMeas;
			SetDefaultOrSelectedMeasurement( initSelMeas, measName );

			// Sharing is set up after every measurement has been added.
			ConfParameterSharing();

			InitializeModeParams();


			// Must exist before AddScpi runs, which calls its AddScpi without a null check.
			_calcClimitsFail = new CalcClimitsFail();
			DataCollector.Collect(_calcClimitsFail, this, false, ScpiExtender);

			// Handlers are attached last, after m_platformDB and the measurements they use are
			// set.
			MeasurementSwappedEvent += PhaseNoiseApplication_MeasurementSwappedEvent;
			DataDictionary.Presetted += DataDictionary_Presetted;
			PresetAfterFirstLoadComplete += OnPresetAfterFirstLoadComplete;
            InitializeEvents();
		}

		/// <summary>
		/// Adds the mode's keyed parameters to the data dictionary under their keys.
		/// </summary>
		private void InitializeModeParams() {
			DataDictionary.Add( m_minCarrierPower.Key, m_minCarrierPower );
			DataDictionary.Add( m_extGainValueSelect.Key, m_extGainValueSelect );
			DataDictionary.Add( m_optAttenMinClip.Key, m_optAttenMinClip );
		}

		/// <summary>
		/// The base tree comes first, then init/pause/resume, the limit-fail calculation and the
		/// compressed peak data calculation for 6 traces.
		/// </summary>
		protected override void AddScpi( ScpiTree theTree ) {
			base.AddScpi( theTree );
			AddInitPauResCommands( theTree );			
			_calcClimitsFail.AddScpi(theTree);

			m_calcDataCompPeak = new CalcDataCompPeak( MAX_NUM_OF_TRACE_INDEX, true, this );
			m_calcDataCompPeak.AddScpi( theTree );
		} // AddScpi()


		/// <summary>
		/// Phase noise uses only preamp external gain: the preamp gain is enabled, the MS and BTS
		/// gain and loss entries are disabled, and both gain selectors are set to Preamp. Each
		/// lookup uses "as", so an entry of another type is skipped.
		/// </summary>
		protected override void DoStart() {

			var extGain = DataDictionary["ExtGainPreampDb"] as IRelativeAmplitudeParameter;

			if (extGain != null) {

				//for phase noise extGain is always preamp.
				extGain.Enabled = true;
			}

			extGain = DataDictionary["ExtGainMsDb"] as IRelativeAmplitudeParameter;

			if (extGain != null) {
				extGain.Enabled = false;
			}

			extGain = DataDictionary["ExtGainBtsDb"] as IRelativeAmplitudeParameter;

			if (extGain != null) {
				extGain.Enabled = false;
			}

			IRelativeAmplitudeParameter extGainLoss = DataDictionary["ExtGainMsLossDb"] as IRelativeAmplitudeParameter;

			if (extGainLoss != null) {
				extGainLoss.Enabled = false;
			}

			extGainLoss = DataDictionary["ExtGainBtsLossDb"] as IRelativeAmplitudeParameter;

			if (extGainLoss != null) {
				extGainLoss.Enabled = false;
			}

			IEnumParameter extGainEnum = DataDictionary["ExtGainEnum"] as IEnumParameter;

			if (extGainEnum != null) {

				extGainEnum.Value = ExtGain.Preamp;
			}

			m_extGainValueSelect.Value = ExtGain.Preamp;

			// Amplitude corrections are switched on only after the base start has run.
			base.DoStart();

			SetAmplitudeCorrectionStates(true);

		}

		/// <summary>
		/// The reverse order of DoStart: corrections go off before the base stop.
		/// </summary>
		protected override void DoStop() {
			SetAmplitudeCorrectionStates(false);
			base.DoStop();
		}

		/// <summary>
		/// Each entry maps a parameter key to a SCPI path, nearly all marked disabled: true. Where
		/// a hardware feature is missing the key is still added, with an empty SCPI string.
		/// </summary>
		private void ConfParameterSharing() {

			//common parameters
			_sharingTable.Add( "Center Frequency", new SharingInfo( "[:SENSe]:FREQuency:CARRier", disabled: true ) );
			_sharingTable.Add( "SignalTracking", new SharingInfo( "[:SENSe]:FREQuency:CARRier:TRACk[:STATe]", disabled: true ) );
			_sharingTable.Add( "TrackingSpan", new SharingInfo( "[:SENSe]:FREQuency:CARRier:TRACk:SPAN", disabled: true ) );
			_sharingTable.Add( "TrackingSpanAuto", new SharingInfo( "[:SENSe]:FREQuency:CARRier:TRACk:SPAN:AUTO", disabled: true ) );
			_sharingTable.Add( "TrackingAccuracy", new SharingInfo( "[:SENSe]:FREQuency:CARRier:TRACk:ACCuracy", disabled: true ) );
            _sharingTable.Add("DANLMethod", new SharingInfo("[:SENSe]:DANL:METHod", disabled: true));

            //Video Trigger
            _sharingTable.Add("Video Trigger Level", new SharingInfo(":TRIGger[:SEQuence]:VIDeo:LEVel", disabled: true));
            _sharingTable.Add("Video Trigger Slope", new SharingInfo(":TRIGger[:SEQuence]:VIDeo:SLOPe", disabled: true));
            _sharingTable.Add("Video Trigger Delay", new SharingInfo(":TRIGger[:SEQuence]:VIDeo:DELay", disabled: true));
            _sharingTable.Add("Video Trigger Delay State", new SharingInfo(":TRIGger[:SEQuence]:VIDeo:DELay:STATe", disabled: true));

            //Line Trigger
            _sharingTable.Add("Line Trigger Slope", new SharingInfo(":TRIGger[:SEQuence]:LINE:SLOPe", disabled: true));
            _sharingTable.Add("Line Trigger Delay", new SharingInfo(":TRIGger[:SEQuence]:LINE:DELay", disabled: true));
            _sharingTable.Add("Line Trigger Delay State", new SharingInfo(":TRIGger[:SEQuence]:LINE:DELay:STATe", disabled: true));

            //Ext Array Trigger
            _sharingTable.Add("External Array Trigger Level", new SharingInfo(ScpiStrings.TrigSeqExtLev, disabled: true));
            _sharingTable.Add("External Array Trigger Slope", new SharingInfo(ScpiStrings.TrigSeqExtSlop, disabled: true));
            _sharingTable.Add("External Array Trigger Delay", new SharingInfo(ScpiStrings.TrigSeqExtDel, disabled: true));
            _sharingTable.Add("External Array Trigger Delay State", new SharingInfo(ScpiStrings.TrigSeqExtDelStat, disabled: true));
            _sharingTable.Add("External Array Trigger Zero Span Delay Comp", new SharingInfo(ScpiStrings.TrigSeqExtDelComp, disabled: true));

            //RfBurst Trigger
            _sharingTable.Add("RFBurst Trigger Level Abs", new SharingInfo(":TRIGger[:SEQuence]:RFBurst:LEVel:ABSolute", disabled: true));
            _sharingTable.Add("RFBurst Trigger Level Type", new SharingInfo(":TRIGger[:SEQuence]:RFBurst:LEVel:TYPE", disabled: true));
            _sharingTable.Add("RFBurst Trigger Level Rel", new SharingInfo(":TRIGger[:SEQuence]:RFBurst:LEVel:RELative", disabled: true));
            _sharingTable.Add("RFBurst Trigger Slope", new SharingInfo(":TRIGger[:SEQuence]:RFBurst:SLOPe", disabled: true));
            _sharingTable.Add("RFBurst Trigger Delay", new SharingInfo(":TRIGger[:SEQuence]:RFBurst:DELay", disabled: true));
            _sharingTable.Add("RFBurst Trigger Delay State", new SharingInfo(":TRIGger[:SEQuence]:RFBurst:DELay:STATe", disabled: true));
            _sharingTable.Add("RFBurst Trigger Zero Span Delay Comp", new SharingInfo(":TRIGger[:SEQuence]:RFBurst:DELay:COMPensation", disabled: true));
            _sharingTable.Add("RFBurst Trigger Freq Selectivity", new SharingInfo(":TRIGger[:SEQuence]:RFBurst:FSELectivity[:STATe]", disabled: true));

            // Periodic Timer Trigger
            _sharingTable.Add("Periodic Timer Period", new SharingInfo(":TRIGger[:SEQuence]:FRAMe:PERiod", disabled: true));
            // The only entry here that passes positional arguments rather than disabled: true.
            _sharingTable.Add("Periodic Timer Offset RUI", new SharingInfo(":TRIGger[:SEQuence]:FRAMe:ADJust", false, true));
            _sharingTable.Add("Periodic Timer Offset MUI", new SharingInfo(":TRIGger[:SEQuence]:FRAMe:OFFSet", disabled: true));
            _sharingTable.Add("Periodic Timer Reset Offset Display", new SharingInfo(":TRIGger[:SEQuence]:FRAMe:OFFSet:DISPlay:RESet", disabled: true));
            _sharingTable.Add("Periodic Timer Sync Source", new SharingInfo(":TRIGger[:SEQuence]:FRAMe:SYNC", disabled: true));
            _sharingTable.Add("GateFrameSyncHoldoff", new SharingInfo("TRIGger[:SEQuence]:FRAMe:SYNC:HOLDoff", disabled: true));
            _sharingTable.Add("GateFrameSyncHoldoffState", new SharingInfo("TRIGger[:SEQuence]:FRAMe:SYNC:HOLDoff:STATe", disabled: true));
            _sharingTable.Add("Periodic Timer Trigger Delay", new SharingInfo(":TRIGger[:SEQuence]:FRAMe:DELay", disabled: true));
            _sharingTable.Add("Periodic Timer Trigger Delay State", new SharingInfo(":TRIGger[:SEQuence]:FRAMe:DELay:STATe", disabled: true));

            // Automatic Trigger Time
            _sharingTable.Add("Automatic Trigger Time", new SharingInfo("TRIGger[:SEQuence]:ATRigger[:TIME]", disabled: true));
            _sharingTable.Add("Automatic Trigger Time State", new SharingInfo(":TRIGger[:SEQuence]:ATRigger:STATe", disabled: true));

            // Common Trigger Parameters
            _sharingTable.Add("Trigger Holdoff", new SharingInfo("TRIGger[:SEQuence]:HOLDoff", disabled: true));
            _sharingTable.Add("Trigger Holdoff State", new SharingInfo(":TRIGger[:SEQuence]:HOLDoff:STATe", disabled: true));

            //RFBurst Bandwidth
            _sharingTable.Add("RFBurst Trigger Bandwidth", new SharingInfo(":TRIGger[:SEQuence]:RFBurst:PATH", disabled: true));
            _sharingTable.Add("RFBurst Trigger Bandwidth Auto", new SharingInfo(":TRIGger[:SEQuence]:RFBurst:PATH:AUTO", disabled: true));
            
            //periodic timer frame
            _sharingTable.Add("Period Timer RfBurst Trigger Bandwidth", new SharingInfo(":TRIGger[:SEQuence]:FRAMe:PATH", disabled: true));
            _sharingTable.Add("Period Timer RfBurst Trigger Bandwidth Auto", new SharingInfo(":TRIGger[:SEQuence]:FRAMe:PATH:AUTO", disabled: true));

            //TRIGGER SHARING ADD INFO
            BackplaneTriggerParamSharing.AddSharingInfo(_sharingTable);
            InternalTriggerParamSharing.AddSharingInfo(_sharingTable);

            // Attenuator entries get their SCPI paths only when an attenuator is present, and
            // otherwise an empty string.
            _sharingTable.Add("Mechanical Atten", new SharingInfo(IoUtils.AttenIsAvailable ? ScpiStrings.SensPowRfAtt : string.Empty, disabled: true));
            _sharingTable.Add("Mechanical Atten Auto", new SharingInfo(IoUtils.AttenIsAvailable ? ScpiStrings.SensPowRfAttAuto : string.Empty, disabled: true));
            _sharingTable.Add("Electrical Atten", new SharingInfo(IoUtils.AttenIsAvailable ? ScpiStrings.SensPowRfEatt : string.Empty, disabled: true));
            _sharingTable.Add("Electrical Atten State", new SharingInfo(IoUtils.AttenIsAvailable ? ScpiStrings.SensPowRfEattStat : string.Empty, disabled: true));
            _sharingTable.Add("SecondInputAtten", new SharingInfo(IoUtils.RFInput2mmWaveAvailable ? ScpiStrings.SensPowRfFrat : string.Empty, disabled: true));
            _sharingTable.Add("Pre-Adjust Atten", new SharingInfo(ScpiStrings.SensPowRfRangOptAtt, disabled: true));
            _sharingTable.Add("RF Input Range", new SharingInfo(IoUtils.AttenIsAvailable ? ScpiStrings.SensPowRfRangAuto : string.Empty, disabled: true));
            _sharingTable.Add("Mechanical Atten Step Size", new SharingInfo(IoUtils.AttenIsAvailable ? ScpiStrings.SensPowRfAttStep : string.Empty, disabled: true));
            _sharingTable.Add("Max Mixer Level", new SharingInfo(ScpiStrings.SensPowRfMixRangUpp, disabled: true));
            _sharingTable.Add("Internal Preamp", new SharingInfo(ScpiStrings.SensPowRfGainStat, disabled: true));
            _sharingTable.Add("Internal Preamp Band", new SharingInfo(ScpiStrings.SensPowRfGainBand, disabled: true));
            _sharingTable.Add("Preselector Adjust", new SharingInfo("[:SENSe]:POWer[:RF]:PADJust", disabled: true));
            // Shared with no SCPI path at all.
            _sharingTable.Add("IsBandZero", new SharingInfo(string.Empty, disabled: true));
            _sharingTable.Add("OnlyInHyraxBand", new SharingInfo(string.Empty, disabled: true));
            _sharingTable.Add("Microwave Path Control", new SharingInfo("[:SENSe]:POWer[:RF]:MW:PATH", disabled: true));
            _sharingTable.Add("Microwave Preselector Bypass BWC", new SharingInfo("[:SENSe]:POWer[:RF]:MW:PRESelector[:STATe]", disabled: true));
			_sharingTable.Add("FrontEnd Gain", new SharingInfo(ScpiStrings.ServPowFeGain, disabled: true));
			_sharingTable.Add("FrontEnd Gain Mode", new SharingInfo(ScpiStrings.ServPowFeGainMode, disabled: true));
			_sharingTable.Add("RangeInDbm", new SharingInfo(IoUtils.RFInputPowerRangingAvailable ? ScpiStrings.SensPowRfRange : string.Empty, disabled: true));
			_sharingTable.Add("Mixer Level Offset", new SharingInfo(IoUtils.RFInputPowerRangingAvailable ? ScpiStrings.SensPowRfRangeMixOffset : string.Empty, disabled: true));

			//PhaseNoise Option BFP measurement parameter from GateParamFactory
			if (PhaseNoiseLicenseUtils.IsOptionBFPLicensed)
			{
				GateParamFactory.AddStateSharing(_sharingTable, true);
			}

		    // Applied last so the configuration sees every entry added above.
		    Agilent.SA.Application.StateSharing.Configure( this, _sharingTable );
		}

		/// <summary>
		/// Only log plot and spot frequency respond; with any other current measurement the carrier
		/// search does nothing.
		/// </summary>
		private void AutoTune()
		{
			if (CurrentMeasurement is LogPlotMeasurement)
			{
				((LogPlotMeasurement)CurrentMeasurement).AutoTune();
			}
			else if (CurrentMeasurement is SpotFrequencyMeasurement)
			{
				((SpotFrequencyMeasurement)CurrentMeasurement).AutoTune();
			}
		}

		/// <summary>
		/// A "PreampMaxFreq" of 0.0 means no internal preamp: the preamp and its band are disabled
		/// with the English not-available message. Any other value leaves Enabled untouched and
		/// sets the localized disabled message. The entry must be a boxed double.
		/// </summary>
		private void DataDictionary_Presetted( object sender, EventArgs e ) {
			var preampMaxFreq = (double)m_platformDB["PreampMaxFreq"];

			bool internalPreampAvailable = true;

			if ( preampMaxFreq == 0.0 ) {
				internalPreampAvailable = false;
			}

			var internalPreamp = DataDictionary.SafeGet<IBooleanParameter>("Internal Preamp");
			var internalPreampBand = DataDictionary.SafeGet<IEnumParameter>("Internal Preamp Band");

			if ( !internalPreampAvailable ){
				internalPreamp.Enabled = false;
				internalPreampBand.Enabled = false;
				internalPreamp.DisabledErrorMessage = ApplicationResourceHelper.GetEnglishMessage( CommonResources.DisableMessageInternalPreampNotAvailable );	
				internalPreampBand.DisabledErrorMessage = ApplicationResourceHelper.GetEnglishMessage( CommonResources.DisableMessageInternalPreampNotAvailable );

			} else {
				internalPreamp.DisabledErrorMessage = ApplicationResourceHelper.GetMessage( CommonResources.DisabledMessageInternalPreamp );
				internalPreampBand.DisabledErrorMessage = ApplicationResourceHelper.GetMessage( CommonResources.DisabledMessageInternalPreamp );
			}						
		}

		/// <summary>
		/// A swap, a preset after first load and a measurement preselect all go through
		/// SetLogPlotInSingleMode.
		/// </summary>
		private void PhaseNoiseApplication_MeasurementSwappedEvent(object sender, EventArgs e)
		{
            SetLogPlotInSingleMode();
		}

		private void OnPresetAfterFirstLoadComplete(object sender, EventArgs eventArgs)
		{
            SetLogPlotInSingleMode(); 
		}

        /// <summary>
        /// The base preselect runs first so the single-mode check sees the measurement it leaves
        /// current.
        /// </summary>
        protected override void PreSelectMeasurement( IMeasurement meas ) {
            base.PreSelectMeasurement( meas );
            SetLogPlotInSingleMode();
        }

        private void SetLogPlotInSingleMode() {
            // Skipped during state recall so the recalled sweep mode is kept; only a current log
            // plot measurement is changed.
            if ( !IsStateRecalling && CurrentMeasurement is LogPlotMeasurement ) {
                ((LogPlotMeasurement)CurrentMeasurement).SetToSingleMode();
            }
        }


    } // PhaseNoiseApplication
}
