/*
 * Builds the PhaseNoise export soft-key panel on top of the shared export panel it derives from,
 * adding a Trace key and a Meas Results key used only for LPL. Each of these keys opens a
 * sub-panel. A pick there writes the choice into the key's SupplementalText and steps back with
 * Previous. The key's own click handler later reads that text to re-select the matching sub-panel
 * button. OnActiveContext asks IsLPL whether the current measurement's SCPI name is "LPLot" and
 * swaps which results key and one-of-N set are live. OnClickSaveAs exports the chosen trace as IQ
 * waveform data, handles the LPL marker table itself and otherwise defers to the base panel.
 */
namespace Agilent.SA.PhaseNoise
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Windows.Forms;
	using System.Drawing;
    using System.Xml.Serialization;

	using Agilent.SA.Application;
	using Agilent.SA.InstInterfaces;
	using Agilent.SA.Serialize;
	using Agilent.SA.InstConfInterfaces;
	using Agilent.SA.Instrument.Shared;
	using Agilent.SA.AppCommon;
	using Agilent.SA.Measurements;
	using Agilent.SA.Utils;
    using Agilent.SA.Types;
    using Agilent.SA.Measurements.LogPlot;

    using Keysight.SA.Data;

    using Keysight.Ccl.Api;

    using NameStrings = Agilent.SA.Measurements.LogPlot.NameStrings;


    public class ExportDataPanel : SoappExportPanel
    {
        /// <summary>
        /// Sub-panel behind the Trace key; its three trace buttons all route to
        /// SelectTracePanelButton_Click.
        /// </summary>
        public SelectTracePanel m_selectTracePanel;
        /// <summary>
        /// Sub-panel behind the LPL Meas Results key, offering the Data and Marker Table choices.
        /// </summary>
        public SelectMeasResultsPanel m_selectMeasResultsPanel;

        /// <summary>
        /// Kept so IsLPL can query the current measurement each time the panel activates or saves.
        /// </summary>
        IApplication m_application;

        /// <summary>
        /// Both sets share the AmpCor and Trace keys and differ only in the results key, so
        /// ChangeVisibleKeys can switch modes with one assignment.
        /// </summary>
        OneOfNButtonCollection m_lplCollection;
        OneOfNButtonCollection m_soAppsCollection;

        public ExportDataPanel(IDataDictionary data, IApplication application, bool ampcorSupport)
            : base(data, application, ampcorSupport)
        {
            this.InitializeComponent();
            this.m_application = application;

            // Neither set is used until ChangeVisibleKeys assigns one on activation; until then
            // the list built below applies.
            this.m_lplCollection = new OneOfNButtonCollection { m_ampcorSelectBranchBtn, m_traceBtn, m_lplMeasResultsBtn };
            this.m_soAppsCollection = new OneOfNButtonCollection { m_ampcorSelectBranchBtn, m_traceBtn, m_measResultBtn};

            // Replaces the list the base constructor built; AmpCor is listed and shown only when
            // ampcorSupport is true.
            m_oneOfNList.Clear();
            if (ampcorSupport)
            {
                this.m_ampcorSelectBranchBtn.Visible = true;
                m_oneOfNList.Add(m_ampcorSelectBranchBtn);
            }       
            m_oneOfNList.Add(m_traceBtn);
            m_oneOfNList.Add(m_measResultBtn);
            OneOfNButtonList = m_oneOfNList;

            // Initialize the SelectTracePanel for the branch button.
            m_selectTracePanel = new SelectTracePanel(null);
            // One handler serves all three buttons and reads the trace number from the clicked
            // button's ButtonData.
            m_selectTracePanel.Trace1Button.Click += new System.EventHandler(this.SelectTracePanelButton_Click);
            m_selectTracePanel.Trace2Button.Click += new System.EventHandler(this.SelectTracePanelButton_Click);
            m_selectTracePanel.Trace3Button.Click += new System.EventHandler(this.SelectTracePanelButton_Click);

            // Setting BranchContext makes a Trace key press open this sub-panel.
            m_traceBtn.BranchContext = m_selectTracePanel;

            // Initialize the SelectMeasResultsPanel for the branch button.
            m_selectMeasResultsPanel = new SelectMeasResultsPanel(null);
            m_selectMeasResultsPanel.DataButton.Click += new System.EventHandler(this.SelectMeasResultsPanelButton_Click);
            m_selectMeasResultsPanel.MarkerTableButton.Click += new System.EventHandler(this.SelectMeasResultsPanelButton_Click);

            m_lplMeasResultsBtn.BranchContext = m_selectMeasResultsPanel;

        }

        /// <summary>
        /// Example: picking the button whose ButtonData is 2 sets the Trace key text to "2" and
        /// m_selectedButtonText to "Trace2", then Previous returns from the sub-panel to this
        /// panel.
        /// </summary>
        private void SelectTracePanelButton_Click(object sender, EventArgs e)
        {
            OneOfNSelectionButton theSender = (OneOfNSelectionButton)sender;
            m_traceBtn.SupplementalText = theSender.ButtonData.ToString();
                        
            m_selectedButton = m_traceBtn;
            m_selectedButtonText = "Trace" + m_traceBtn.SupplementalText;
            SoftPanelContainer parentContainer = this.ParentControl as SoftPanelContainer;

            if (parentContainer != null)
            {
                parentContainer.Previous();
            }
        }
        private void SelectMeasResultsPanelButton_Click(object sender, EventArgs e)
        {
            OneOfNSelectionButton theSender = (OneOfNSelectionButton)sender;
            // The supplemental text becomes "Data" or "Marker Table". OnClickSaveAs and
            // m_lplMeasResultsBtn_Click compare against these exact strings.
            m_lplMeasResultsBtn.SupplementalText = theSender.ButtonData.ToString();

            m_selectedButton = m_lplMeasResultsBtn;
            m_selectedButtonText = m_lplMeasResultsBtn.SupplementalText;
            SoftPanelContainer parentContainer = this.ParentControl as SoftPanelContainer;

            if (parentContainer != null)
            {
                parentContainer.Previous();
            }
        }

        /// <summary>
        /// Marks trace export and pre-selects the sub-panel button matching the current trace
        /// number, so the sub-panel opens on it. It then latches this key through UpdateSelection.
        /// Any SupplementalText other than "1", "2" or "3" throws, so trace numbers must stay
        /// within the sub-panel's three buttons.
        /// </summary>
        private void m_traceBtn_Click(object sender, System.EventArgs e)
        {
            m_dataFileType = DataFileType.Trace; // 4/23/2010: fix problem with r.t.p. errors in signal IQ

            SoftPanelContainer parentContainer = this.ParentControl as SoftPanelContainer;

            if (parentContainer != null)
            {
                if (m_traceBtn.SupplementalText == "1")
                {
                    SoftPanelUtilities.UpdateSelection(m_selectTracePanel.Trace1Button, EventArgs.Empty);
                }
                else if (m_traceBtn.SupplementalText == "2")
                {
                    SoftPanelUtilities.UpdateSelection(m_selectTracePanel.Trace2Button , EventArgs.Empty);
                }
                else if (m_traceBtn.SupplementalText == "3")
                {
                    SoftPanelUtilities.UpdateSelection(m_selectTracePanel.Trace3Button, EventArgs.Empty);
                }
                else
                {
                    throw new Exception("PhaseNoise.ExportDataPanel: Unsupported trace number = " + m_traceBtn.SupplementalText.ToString());
                }                
            }
            this.UpdateSelection(m_traceBtn);  //4/17/2010
        }

        /// <summary>
        /// Same pattern for LPL results: the file type becomes MeasResultsTable and the Data or
        /// Marker Table button is re-selected; any other text throws.
        /// </summary>
        private void m_lplMeasResultsBtn_Click(object sender, EventArgs e)
        {
            m_dataFileType = DataFileType.MeasResultsTable;

            SoftPanelContainer parentContainer = this.ParentControl as SoftPanelContainer;

            if (parentContainer != null)
            {
                if (m_lplMeasResultsBtn.SupplementalText == "Data")
                {
                    SoftPanelUtilities.UpdateSelection(m_selectMeasResultsPanel.DataButton, EventArgs.Empty);
                }
                else if (m_lplMeasResultsBtn.SupplementalText == "Marker Table")
                {
                    SoftPanelUtilities.UpdateSelection(m_selectMeasResultsPanel.MarkerTableButton, EventArgs.Empty);
                }
                else
                {
                    throw new Exception("PhaseNoise.ExportDataPanel: Unsupported data type" + m_lplMeasResultsBtn.SupplementalText.ToString());
                } 
            }
           this.UpdateSelection(m_lplMeasResultsBtn);  //4/17/2010
        }

        /// <summary>
        /// After the base key update, also latches the Trace key, but only when trace export is the
        /// current type and the key is enabled.
        /// </summary>
        protected override void UpdateDataFileTypeSelectKey() 
        {
            base.UpdateDataFileTypeSelectKey();

            if ((m_dataFileType == DataFileType.Trace) && (m_traceBtn.Enabled))
            {
                m_traceBtn.KeyState = SoftKeyStates.latched;
            }
        }
        public OneOfNSelectionBranchButton TraceButton
        {
            get { return m_traceBtn; }
        }


        /// <summary>
        ///  Logic to test if the the active measurement is LPL:
        /// </summary>
        private bool IsLPL()
        {
            // Exact string comparison; any other SCPI name takes the non-LPL path everywhere this
            // is used.
            return this.m_application.CurrentMeasurement.ScpiName == "LPLot";
        }


        /// <summary>
        /// Shows exactly one of the two measurement-results keys and swaps in the matching one-of-N
        /// set.
        /// </summary>
        private void ChangeVisibleKeys()
        {
            // Each branch disables and hides one results key and enables and shows the other, so
            // exactly one is reachable at a time.
            if (IsLPL())
            {
                m_measResultBtn.Enabled = false;
                m_measResultBtn.Visible = false;
                this.m_lplMeasResultsBtn.Enabled = true;
                this.m_lplMeasResultsBtn.Visible = true;
                m_oneOfNList = m_lplCollection;
            }
            else
            {
                this.m_lplMeasResultsBtn.Enabled = false;
                this.m_lplMeasResultsBtn.Visible = false;
                m_measResultBtn.Enabled = true;
                m_measResultBtn.Visible = true;
                m_oneOfNList = m_soAppsCollection;
            }

            // Reassigning the property, not just the field, is what publishes the swapped set.
            this.OneOfNButtonList = m_oneOfNList;

        }

        protected override void OnClickSaveAs(object sender, EventArgs e)
        {
            // int.Parse relies on SupplementalText holding a trace number written by the Trace
            // sub-panel. This branch does not return, so the checks below still run afterwards.
            if ((m_saveRecallService != null) && (m_dataFileType == DataFileType.Trace))
            {
                m_saveRecallService.ExportAsDataToFile(DataContainerType.IQWaveform, int.Parse(m_traceBtn.SupplementalText));
            }

            // m_selectedButton is the last key picked in a sub-panel, and only the LPL results key
            // can carry "Marker Table".
            if (this.IsLPL() && (m_selectedButton.SupplementalText == "Marker Table"))
            {
                // Marker-table state lives in the "LPL" sub-dictionary of the panel's data.
                IDataDictionary lplDataDict = m_data["LPL"] as IDataDictionary;

                IBooleanParameter tableOn = lplDataDict.SafeGet<IBooleanParameter>(NameStrings.MarkerTable);

                // Per DTS43462: When Marker Table is OFF and "Save As Mkr Table" key is pushed,
                //      the OS should display Overload screen.
                if (!tableOn.Value)
                {
                    IMessageService messageService = InstrumentServiceProvider.GetService<IMessageService>();
                    messageService.PostErrorMsg(ScpiStatusNumber.MASS_STORAGE_ERROR, "Mkr Table must be on to save Mkr Table as Meas Results");
                    return;
                }

                // Whether the export succeeded decides how far the navigation below unwinds.
                bool isSaveSuccessful = m_saveRecallService.ExportAsDataToFile(DataContainerType.MarkerTable, 2);

                // After saving, remove the FileDirectoryNameEntryPanel and close the parent panel.
                SoftPanelContainer theParent = this.ParentControl as SoftPanelContainer;

                if (theParent != null)
                {
                    // Pops the file name entry panel first if it is on top, then this panel. A
                    // successful save pops two more levels, so the menu closes past the export
                    // selection.
                    if (theParent.CurrentContext is FileDirectoryNameEntryPanel)
                    {
                        theParent.Previous();
                    }
                    theParent.Previous();

                    if (isSaveSuccessful)
                    {
                        theParent.Previous();  // close selection panel that includes this panel.
                        theParent.Previous();  // close panel that has p.b. menu this panel.
                    }
                }
                // Returning here keeps the base save-as from also running for the marker table.
                return;
            }
            // Rest is default to soapp panel:
            base.OnClickSaveAs(sender, e);
        }

        /// <summary>
        /// Runs on every activation, so the visible results key follows the current measurement.
        /// For LPL the base activation is skipped. Instead this panel refreshes key states, latches
        /// the LPL results key, copies its text as the selection and subscribes to events itself.
        /// </summary>
        protected override void OnActiveContext(object sender, EventArgs e)
        {
            ChangeVisibleKeys();

            if (IsLPL())
            {
                UpdateDataFileTypeSelectKey();  // Call virtual function from the base.  
                this.m_lplMeasResultsBtn.KeyState = SoftKeyStates.latched;
                this.m_selectedButtonText = this.m_lplMeasResultsBtn.SupplementalText;

                this.SubscribeEvents();

            }
            else
            {
                // Rest is default to soapp panel:
                base.OnActiveContext(sender, e);
            }
        }

        protected override void Dispose(bool disposing)
		{
			if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
        /// <summary>
        /// Creates the Trace key at LSK2 with default text "1" and the LPL results key at LSK3 with
        /// default text "Data"; these are the values the click handlers first match. Each
        /// SetChildIndex call moves a control to index 0, so the last one, the Trace key, ends up
        /// frontmost.
        /// </summary>
        private void InitializeComponent()
		{
            this.m_traceBtn = new Agilent.SA.AppCommon.OneOfNSelectionBranchButton();
			this.m_lplMeasResultsBtn = new Agilent.SA.AppCommon.OneOfNSelectionBranchButton();
			this.SuspendLayout();
			// 
			// m_traceBtn
			// 
            this.m_traceBtn.BoolEnabled = false;
            this.m_traceBtn.BoolValue = false;
            this.m_traceBtn.BranchContextInfo = null;
            this.m_traceBtn.ButtonStyle = Agilent.SA.AppCommon.BranchStyle.bothPointers;
			this.m_traceBtn.DataEnabled = false;
			this.m_traceBtn.DataText = "DataText";
			this.m_traceBtn.EnumEnabled = false;
			this.m_traceBtn.EnumValue = null;
			this.m_traceBtn.HelpContext = -1;
			this.m_traceBtn.Hint = "";
			this.m_traceBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_traceBtn.IndirectText = "[Indirect PB]";
            this.m_traceBtn.KeyState = Agilent.SA.AppCommon.SoftKeyStates.normal;
			this.m_traceBtn.LabelText1 = "Trace";
			this.m_traceBtn.Location = new System.Drawing.Point(1, 230);
			this.m_traceBtn.Name = "m_traceBtn";
            this.m_traceBtn.Position = Agilent.SA.AppCommon.SoftKeyPosition.LSK2;
			this.m_traceBtn.SelectedBooleanParameter = null;
			this.m_traceBtn.SelectedDataParameter = null;
			this.m_traceBtn.SelectedEnumParameter = null;
			this.m_traceBtn.SelectedKeyState = false;
			this.m_traceBtn.Size = new System.Drawing.Size(153, 81);
			this.m_traceBtn.SupplementalText = "1";
			this.m_traceBtn.SupplementalText2 = "(Supplemental2)";
			this.m_traceBtn.TabIndex = 7;
            this.m_traceBtn.TextAlignment = System.Drawing.ContentAlignment.MiddleRight; 
			this.m_traceBtn.UserEnabled = false;
			this.m_traceBtn.Click += new System.EventHandler(this.m_traceBtn_Click);
			// 
			// m_lplMeasResultsBtn
			// 
            this.m_lplMeasResultsBtn.BoolEnabled = false;
            this.m_lplMeasResultsBtn.BoolValue = false;
            this.m_lplMeasResultsBtn.BranchContextInfo = null;
            this.m_lplMeasResultsBtn.ButtonStyle = Agilent.SA.AppCommon.BranchStyle.bothPointers;
			this.m_lplMeasResultsBtn.DataEnabled = false;
			this.m_lplMeasResultsBtn.DataText = "DataText";
			this.m_lplMeasResultsBtn.EnumEnabled = false;
			this.m_lplMeasResultsBtn.EnumValue = null;
			this.m_lplMeasResultsBtn.HelpContext = 19087;
			this.m_lplMeasResultsBtn.Hint = "";
            this.m_lplMeasResultsBtn.KeyState = Agilent.SA.AppCommon.SoftKeyStates.normal;
			this.m_lplMeasResultsBtn.LabelText1 = "Meas Results";
			this.m_lplMeasResultsBtn.Name = "m_lplMeasResultsBtn";
            this.m_lplMeasResultsBtn.Position = Agilent.SA.AppCommon.SoftKeyPosition.LSK3;
			this.m_lplMeasResultsBtn.SelectedBooleanParameter = null;
			this.m_lplMeasResultsBtn.SelectedDataParameter = null;
			this.m_lplMeasResultsBtn.SelectedEnumParameter = null;
			this.m_lplMeasResultsBtn.SelectedKeyState = false;
			this.m_lplMeasResultsBtn.SupplementalText = "Data";
			this.m_lplMeasResultsBtn.SupplementalText2 = "(Supplemental2)";
			this.m_lplMeasResultsBtn.TabIndex = 8;
            this.m_lplMeasResultsBtn.TextAlignment = System.Drawing.ContentAlignment.MiddleRight; 
			this.m_lplMeasResultsBtn.UserEnabled = false;
			this.m_lplMeasResultsBtn.Click += new System.EventHandler(this.m_lplMeasResultsBtn_Click);

			// 
			// ExportDataPanel
			// 
			this.Controls.Add(this.m_traceBtn);
			this.Controls.Add(this.m_lplMeasResultsBtn);
            this.Name = "ExportDataPanel";
			this.Size = new System.Drawing.Size(156, 705);
			this.Controls.SetChildIndex(this.m_selectedButton, 0);
			this.Controls.SetChildIndex(this.m_lplMeasResultsBtn, 0);
			this.Controls.SetChildIndex(this.m_saveAs, 0);
			this.Controls.SetChildIndex(this.m_traceBtn, 0);
			this.ResumeLayout(false);

        }
        #region Variables

        private System.ComponentModel.IContainer components;
        private Agilent.SA.AppCommon.OneOfNSelectionBranchButton m_traceBtn;
		private Agilent.SA.AppCommon.OneOfNSelectionBranchButton m_lplMeasResultsBtn;

        #endregion
	}
}
