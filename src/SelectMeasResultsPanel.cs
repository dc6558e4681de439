/*
 * Softkey panel offering a one-of-N choice of measurement results: a Data key always, and a Marker
 * Table key only when the unlimited-offsets enhanced license is present. InitializeComponent
 * creates and configures both buttons. The constructor then groups the available ones into a
 * OneOfNButtonCollection, tags each with a string in ButtonData, and routes each Click to the
 * shared SoftPanelUtilities.UpdateSelection handler. The same license check guards both the
 * panel's controls and the collection, so the keys shown match the keys that take part in the
 * selection.
 */
using Agilent.SA.AppCommon;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Measurements;
using Agilent.SA.Application;
using Agilent.SA.LogicalLicenseInterfaces;
using Agilent.SA.Measurements.PhaseNoiseUtils;
using Agilent.SA.Path;
using Keysight.SA.Data;

namespace Agilent.SA.PhaseNoise
{
    public class SelectMeasResultsPanel : SoftPanel
    {
        private OneOfNSelectionButton m_dataButton;
        private OneOfNSelectionButton m_markerTableButton;
        private OneOfNButtonCollection m_buttonCollection;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public SelectMeasResultsPanel(IDataDictionary data)
            : base(data)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Add our SoftKeys to a OneOfNButtonCollection
            m_buttonCollection = new OneOfNButtonCollection();
            // m_dataButton is non-null here only because InitializeComponent ran first, so moving
            // that call after these lines would add null to the collection.
            m_buttonCollection.Add(m_dataButton);
            m_dataButton.ButtonData = "Data";
            m_dataButton.Click += SoftPanelUtilities.UpdateSelection;

            if (PhaseNoiseLicenseUtils.CheckEnhancedLicense(PhaseNoiseType.UnlimitedOffsets))
            {
               m_buttonCollection.Add(m_markerTableButton);
               m_markerTableButton.ButtonData = "Marker Table";
               m_markerTableButton.Click += SoftPanelUtilities.UpdateSelection;
            }
            // Assigned last, once the collection holds every key that was added.
            this.OneOfNButtonList = m_buttonCollection;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            m_dataButton = new OneOfNSelectionButton();
            m_markerTableButton = new OneOfNSelectionButton();

            SuspendLayout();

            //
            // m_dataButton 
            //
            m_dataButton.BoolEnabled = false;
            m_dataButton.BoolValue = false;
            m_dataButton.DataEnabled = false;
            m_dataButton.DataText = "DataText";
            m_dataButton.EnumEnabled = false;
            m_dataButton.EnumValue = null;
            m_dataButton.HelpContext = -1;
            m_dataButton.Hint = "";
            m_dataButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            m_dataButton.KeyState = SoftKeyStates.Normal;
            m_dataButton.LabelText1 = "Data";
            m_dataButton.Location = new System.Drawing.Point(1, 40);
            m_dataButton.Name = "m_dataButton";
            m_dataButton.SelectedBooleanParameter = null;
            m_dataButton.SelectedDataParameter = null;
            m_dataButton.SelectedEnumParameter = null;
            m_dataButton.SelectedKeyState = false;
            m_dataButton.SupplementalText = "(Supplemental)";
            m_dataButton.SupplementalText2 = "(Supplemental2)";
            m_dataButton.TabIndex = 2;
            m_dataButton.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            m_dataButton.UserEnabled = false;
    
            //
            // m_markerTableButton 
            //
            m_markerTableButton.BoolEnabled = false;
            m_markerTableButton.BoolValue = false;
            m_markerTableButton.DataEnabled = false;
            m_markerTableButton.DataText = "DataText";
            m_markerTableButton.EnumEnabled = false;
            m_markerTableButton.EnumValue = null;
            m_markerTableButton.HelpContext = -1;
            m_markerTableButton.Hint = "";
            m_markerTableButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            m_markerTableButton.KeyState = SoftKeyStates.Normal;
            m_markerTableButton.LabelText1 = "Marker Table";
            m_markerTableButton.Location = new System.Drawing.Point(1, 135);
            m_markerTableButton.Position = SoftKeyPosition.Second;
            m_markerTableButton.Name = "m_markerTableButton";
            m_markerTableButton.SelectedBooleanParameter = null;
            m_markerTableButton.SelectedDataParameter = null;
            m_markerTableButton.SelectedEnumParameter = null;
            m_markerTableButton.SelectedKeyState = false;
            m_markerTableButton.SupplementalText = "(Supplemental)";
            m_markerTableButton.SupplementalText2 = "(Supplemental2)";
            m_markerTableButton.TabIndex = 3;
            m_markerTableButton.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            m_markerTableButton.UserEnabled = false;
            
            // Add our SoftKeyBase objects to this panel
            Controls.Add(m_dataButton);

            if (PhaseNoiseLicenseUtils.CheckEnhancedLicense(PhaseNoiseType.UnlimitedOffsets))
            {
               Controls.Add(m_markerTableButton);
            }

            Name = "SelectTracePanel";
            Size = new System.Drawing.Size(156, 695);
            Title = "Meas Results";
           
            ResumeLayout(false);
        }

        public OneOfNSelectionButton DataButton
        {
            get { return this.m_dataButton; }
        }

        /// <summary>
        /// Returns the button even when the license check kept it out of the panel and the
        /// collection.
        /// </summary>
        public OneOfNSelectionButton MarkerTableButton
        {
            get { return this.m_markerTableButton; }
        }

        #endregion
    }
}
