/*
 * Builds the phase-noise application view: at construction it registers data export and import
 * panels with the save/recall service, adjusts the recall panel, adds one view for each of four
 * measurement codes the application returns, and subscribes to measurement swaps. The trace
 * export, trace import and open buttons start disabled. Each later swap looks up the registered
 * panels again and enables those buttons only when the current measurement is a log plot. The
 * button update is handed to ControlsHelper.SafeBeginInvoke rather than run directly on the thread
 * that raised the swap.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Agilent.SA.Application;
using Agilent.SA.Application.Controls;
using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.Types;
using Agilent.SA.InstInterfaces;
using Agilent.SA.AppCommon;
using Agilent.SA.Utils;
using Agilent.SA.Application.SpecialDisplays.MultiMeasViews;
using Agilent.SA.Measurements.MonitorSpectrum;
using Agilent.SA.Measurements.Waveform;
using Agilent.SA.Measurements.LogPlot;
using Agilent.SA.Measurements.SpotFrequency;

namespace Agilent.SA.PhaseNoise
{
	public class PhaseNoiseAppDisplay : ApplicationView
	{
		#region Private Data

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;


		#endregion
		#region public constructor

		/// <summary>
		/// Only creates the component container; no views, panels or swap subscription are set up
		/// on this path.
		/// </summary>
		public PhaseNoiseAppDisplay() : base()
		{
			InitializeComponent();
		}

		public PhaseNoiseAppDisplay(InstrumentStyle theStyle, IApplication theApp) : base(theStyle, theApp)
		{
			InitializeComponent();
            this.AddSaveRecallStuff(theApp);
            this.InitializeRecallSoftPanel();

            // Views are added only after the save/recall panels are registered, and the swap
            // handler is attached last.
            this.CreateMeasurementDisplay();
            theApp.MeasurementSwappedEvent
                 += new EventHandler(PhaseNoiseApplication_MeasurementSwappedEvent);
		}
		#endregion
		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The component container is released only on an explicit Dispose; base.Dispose runs
			// in both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		protected override void ProcessModeSetup()
		{
			// Show the Mode Setup panel
			this.PanelBase.SetContext(
				new SoftPanelActivationInfo(
				typeof(ModeSetupPanelInfo),
				new object[] { new EventHandler(OnModeSetupPanel) }));
		}

		private void OnModeSetupPanel(object sender, System.EventArgs ea)
		{
            ModeSetupPanelBaseInfo mspi = sender as ModeSetupPanelBaseInfo;
            // The cast gives null for any sender that is not a mode-setup panel info, and then
            // nothing is changed.
            if (mspi != null)
            {
                mspi.HelpContext = 18507;
                mspi.RestoreModeDefaultsKey.HelpContext = 18509;
            }
		}

        /// <summary>
        /// Create the measurement 
        /// </summary>
        private void CreateMeasurementDisplay()
        {
            // With no application, no views are added and the active view is left as it was.
            if (this.Application != null)
            {
                // Each code is looked up on its own, so a missing measurement only skips its own
                // view.
                IMeasurement meas = this.Application.GetMeasurement("MON");
                if (meas != null)
                {
                    this.AddView(meas, typeof(PhaseNoiseMonitorSpecViewContainer), 
                        (object[])null);
                }

                meas = this.Application.GetMeasurement("WAV");
                if (meas != null)
                {
                    this.AddView(meas, typeof(PhaseNoiseWaveformViewContainer),
                        (object[])null);
                }

                meas = this.Application.GetMeasurement("LPL");
                if (meas != null)
                {
                    this.AddView(meas, typeof(LogPlotViewContainer), (object[])null);
                }

                // meas still holds the log-plot lookup here, so this assignment happens only when
                // that measurement exists and uses whatever _currentMeasView holds after its view
                // was added.
                if (meas != null)
                {
                    base.ActiveMeasurementView = (IMeasurementViewContainer)_currentMeasView;
                }

                meas = this.Application.GetMeasurement("SFR");
                if (meas != null)
                {
                    this.AddView(meas, typeof(SpotFrequencyViewContainer),
                        (object[])null);
                }
                // After the spot-frequency view, the active view is set again from
                // _currentMeasView whenever that is non-null, whichever measurements were found.
                if (_currentMeasView != null)
                {
                    base.ActiveMeasurementView = (IMeasurementViewContainer)_currentMeasView;
                }
            }
        }

        private void AddSaveRecallStuff(IApplication app)
        {
            // This is a direct cast, unlike the swap handler's 'as', so a service that is not an
            // ISaveRecallUI throws here instead of being skipped.
            ISaveRecallUI saveRecallUi = (ISaveRecallUI)InstrumentServiceProvider.GetService<ISaveRecallService>();

            //add data export pane.
            ExportDataPanel exportDataPanel = new ExportDataPanel(DataDictionary,
                                                                  _application, (bool)_application.DataDictionary["AmpcorLLAllowed"]);
             // Trace export starts disabled, which matches the state the swap handler sets for any
             // measurement other than a log plot.
             exportDataPanel.TraceButton.Enabled = false;
             saveRecallUi.Register(SaveRecallPanelType.Export, _application.Name, exportDataPanel);

            //Import: add the data import panel.
            ImportDataPanel importDataPanel = new ImportDataPanel(DataDictionary);
            // Input correction import stays enabled for every measurement, because the swap
            // handler never changes it. Trace import and open start off and are switched on only
            // by a swap to a log plot.
            importDataPanel.InputCorrectionButton.Enabled = true;
            importDataPanel.TraceButton.Enabled = false;
            importDataPanel.OpenButton.Enabled = false;
            saveRecallUi.Register(SaveRecallPanelType.Import, _application.Name, importDataPanel);

        }

        private void InitializeRecallSoftPanel()
        {
            // The panel is found by type. If it is absent or of another type, the recall panel is
            // left unchanged.
            RecallPanel recallPanel = this.PanelBase.AppPanelProvider[typeof(RecallPanel)] as RecallPanel;
            if (recallPanel != null)
            {
                recallPanel.TraceUpdateButton.Visible = false;
                recallPanel.StateButton.SupplementalText = "";
            }
        }

        /// <summary>
        /// Measurement swap handling
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PhaseNoiseApplication_MeasurementSwappedEvent(object sender, EventArgs e)
        {
            // Here 'as' is used, so if no save/recall UI is available the swap changes no buttons.
            ISaveRecallUI saveRecallUi = InstrumentServiceProvider.GetService<ISaveRecallService>() as ISaveRecallUI;
            if (saveRecallUi != null)
            {
                ExportDataPanel exportPanel = saveRecallUi.GetPanel(SaveRecallPanelType.Export) as ExportDataPanel;
                ImportDataPanel importPanel = saveRecallUi.GetPanel(SaveRecallPanelType.Import) as ImportDataPanel;
                
                // The measurement type is read once, on the thread raising the swap, and the
                // delegate uses this captured result.
                bool isLogPlot = this.Application.CurrentMeasurement is LogPlotMeasurement;
                MethodInvoker enablePanel = delegate
                {
                    // For example, a swap to the log plot enables all three buttons, and a later
                    // swap to the monitor, waveform or spot-frequency measurement disables them
                    // again. A panel that was not found is simply skipped.
                    if (isLogPlot)
                    {
                        if (exportPanel != null) exportPanel.TraceButton.Enabled = true;
                        if (importPanel != null)
                        {
                            importPanel.TraceButton.Enabled = true;
                            importPanel.OpenButton.Enabled = true;
                        }
                    }
                    else
                    {
                        if (exportPanel != null) exportPanel.TraceButton.Enabled = false;
                        if (importPanel != null)
                        {
                            importPanel.TraceButton.Enabled = false;
                            importPanel.OpenButton.Enabled = false;
                        }
                    }
                };
                
                // The button changes are passed to ControlsHelper.SafeBeginInvoke with this view,
                // not applied directly in the event handler.
                ControlsHelper.SafeBeginInvoke(this, enablePanel);
            }
        }
    }
}
