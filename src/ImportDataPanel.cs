/*
 * Builds the PhaseNoise import soft-key panel on top of the shared import panel it derives from,
 * offering AmpCor and a Trace key. Pressing Trace pre-selects the sub-panel button matching the
 * current trace number and opens SelectTracePanel with SetContext. A pick there stores the number
 * in the key's SupplementalText and steps back. OnClickOpen then imports IQ waveform data into
 * that trace, or hands measurement-results files to the base panel.
 */
namespace Agilent.SA.PhaseNoise
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Windows.Forms;
	using System.Drawing;

	using Agilent.SA.Application;
	using Agilent.SA.InstInterfaces;
	using Agilent.SA.Serialize;
	using Agilent.SA.InstConfInterfaces;
	using Agilent.SA.Instrument.Shared;
	using Agilent.SA.AppCommon;
	using Agilent.SA.Measurements;
	using Agilent.SA.Utils;
    using Agilent.SA.Types;
    using Keysight.SA.Data;



	public class ImportDataPanel : ImportDataBasePanel
	{
        public SelectTracePanel m_selectTracePanel;
		/// <summary>
		/// InitializeComponent must run first, because the selection text below is built from the
		/// Trace key's designer default "1", giving "Trace1".
		/// </summary>
		public ImportDataPanel(IDataDictionary data) : base(data)
		{
          
			this.InitializeComponent();

			m_ampcorSelectBranchBtn.Visible = true;
			m_selectedButtonText = "Trace" + m_traceBtn.SupplementalText;

			// Replaces the base list with exactly AmpCor and Trace, and AmpCor is always shown
			// here.
			m_oneOfNList.Clear();
			m_oneOfNList.Add(m_ampcorSelectBranchBtn);
			m_oneOfNList.Add(m_traceBtn);
			this.OneOfNButtonList = m_oneOfNList;

            // The Trace key gets no BranchContext here; m_traceBtn_Click opens this sub-panel
            // itself with SetContext.
            m_selectTracePanel = new SelectTracePanel(null);
            m_selectTracePanel.Trace1Button.Click += new System.EventHandler(this.SelectTracePanelButton_Click);
            m_selectTracePanel.Trace2Button.Click += new System.EventHandler(this.SelectTracePanelButton_Click);
            m_selectTracePanel.Trace3Button.Click += new System.EventHandler(this.SelectTracePanelButton_Click);
		}
		/// <summary>
		/// With Trace selected but no save-recall service, the MeasResults test also fails and the
		/// exception branch is reached.
		/// </summary>
		protected override void OnClickOpen(object sender, EventArgs e)
		{
			// only act when application help is not active
			if (!AppHelpProvider.State)
			{
				if ((m_saveRecallService != null) && (m_dataFileType == DataFileType.Trace))
				{
					// int.Parse expects the trace number written by the sub-panel, "1" to "3".
					m_saveRecallService.ImportDataFromFile(DataContainerType.IQWaveform, int.Parse(m_traceBtn.SupplementalText));
	
					// After loading, remove this panel
					SoftPanelContainer theParent = this.ParentControl as SoftPanelContainer;
					if (theParent != null)
					{
						theParent.Previous();
					}
				}
				else if (m_dataFileType == DataFileType.MeasResults)
				{
					base.OnClickOpen(sender, e);
				}
				else
				{
					throw new Exception("PhaseNoise.ImportDataPanel: Unsupported File Type" + m_dataFileType);
				}
			}
		}
        /// <summary>
        /// Example: choosing trace 3 sets the key text to "3" and the selection text to "Trace3".
        /// m_selectedButton is updated only when the panel sits in a container.
        /// </summary>
        private void SelectTracePanelButton_Click(object sender, EventArgs e)
        {
            OneOfNSelectionButton theSender = (OneOfNSelectionButton)sender;
            m_traceBtn.SupplementalText = theSender.ButtonData.ToString();

            m_selectedButtonText = "Trace" + m_traceBtn.SupplementalText;
            SoftPanelContainer parentContainer = this.ParentControl as SoftPanelContainer;

            if (parentContainer != null)
            {
                parentContainer.Previous();
                m_selectedButton = m_traceBtn;
                m_selectedButtonText = "Trace" + m_traceBtn.SupplementalText;
            }
        }
        /// <summary>
        /// Every step, including setting the Trace file type, is skipped when the panel has no
        /// parent container. Text outside "1" to "3" throws before the sub-panel opens.
        /// </summary>
        private void m_traceBtn_Click(object sender, System.EventArgs e)
        {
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
                    throw new Exception("PhaseNoise.ImportDataPanel: Unsupported trace number = " + m_traceBtn.SupplementalText.ToString());
                }
                 m_dataFileType = DataFileType.Trace;  // 4/23/2010:  fix problem with r.t.p. errors in signal I/Q.

                 parentContainer.SetContext(m_selectTracePanel);

            }
        }
        public OneOfNSelectionBranchButton TraceButton
        {
            get { return m_traceBtn; }
        }
        #region Private Methods
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
        private System.ComponentModel.IContainer components;
		#endregion
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent()
		{
			this.m_traceBtn = new Agilent.SA.AppCommon.OneOfNSelectionBranchButton();
			this.SuspendLayout();
			// 
			// m_selectedButton
			// 
			this.m_selectedButton.KeyState = Agilent.SA.AppCommon.SoftKeyStates.latched;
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
			this.m_traceBtn.TabIndex = 8;
            this.m_traceBtn.TextAlignment = System.Drawing.ContentAlignment.MiddleRight; 
			this.m_traceBtn.UserEnabled = false;
			this.m_traceBtn.Click += new System.EventHandler(this.m_traceBtn_Click);
			// 
			// ImportDataPanel
			// 
			this.Controls.Add(this.m_traceBtn);
			this.Name = "ImportDataPanel";
			this.Size = new System.Drawing.Size(156, 590);
			this.Controls.SetChildIndex(this.m_selectedButton, 0);
			this.Controls.SetChildIndex(this.m_open, 0);
			this.Controls.SetChildIndex(this.m_traceBtn, 0);
			this.ResumeLayout(false);

		}

		#endregion
		#region Variables
        /// <summary>
        /// Created by InitializeComponent at LSK2 with default text "1", which also latches the
        /// inherited selected-button key; the last SetChildIndex call brings this key to the front.
        /// </summary>
        private Agilent.SA.AppCommon.OneOfNSelectionBranchButton m_traceBtn;
		#endregion
	}
}
