/*
 * Softkey panel for choosing one of three traces. InitializeComponent builds Trace 1 to Trace 3.
 * Trace 2 and Trace 3 are set to the second and third soft-key positions, and Trace 1 has no
 * explicit position. The constructor puts all three into a OneOfNButtonCollection, tags them with
 * the integers 1, 2 and 3 in ButtonData, and routes each Click to
 * SoftPanelUtilities.UpdateSelection. Read-only accessors expose each button and the collection to
 * other code.
 */
using Agilent.SA.AppCommon;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Measurements;
using Agilent.SA.Application;
using Agilent.SA.LogicalLicenseInterfaces;
using Agilent.SA.Path;
using System.Diagnostics;

namespace Agilent.SA.PhaseNoise
{
    public class SelectTracePanel : SoftPanel
    {
        private OneOfNSelectionButton m_trace1Button;
        private OneOfNSelectionButton m_trace2Button;
        private OneOfNSelectionButton m_trace3Button;
        private OneOfNButtonCollection m_buttonCollection;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public SelectTracePanel(IDataDictionary data)
            : base(data)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Add our SoftKeys to a OneOfNButtonCollection
            m_buttonCollection = new OneOfNButtonCollection();
            // The buttons exist only after InitializeComponent, so the collection must be built
            // after that call.
            m_buttonCollection.Add(m_trace1Button);
            m_buttonCollection.Add(m_trace2Button);
            m_buttonCollection.Add(m_trace3Button);
            
            // ButtonData holds integer trace numbers, unlike the string tags used by the
            // measurement results panel.
            m_trace1Button.ButtonData = 1;
            m_trace2Button.ButtonData = 2;
            m_trace3Button.ButtonData = 3;

            this.OneOfNButtonList = m_buttonCollection;

            // Every button shares the one selection handler, which receives the clicked button and
            // its ButtonData.
            m_trace1Button.Click += SoftPanelUtilities.UpdateSelection;
            m_trace2Button.Click += SoftPanelUtilities.UpdateSelection;
            m_trace3Button.Click += SoftPanelUtilities.UpdateSelection;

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
            m_trace1Button = new OneOfNSelectionButton();
            m_trace2Button = new OneOfNSelectionButton();
            m_trace3Button = new OneOfNSelectionButton();

            SuspendLayout();

            //
            // m_trace1Button 
            //
            m_trace1Button.BoolEnabled = false;
            m_trace1Button.BoolValue = false;
            m_trace1Button.DataEnabled = false;
            m_trace1Button.DataText = "DataText";
            m_trace1Button.EnumEnabled = false;
            m_trace1Button.EnumValue = null;
            m_trace1Button.HelpContext = -1;
            m_trace1Button.Hint = "";
            m_trace1Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            m_trace1Button.KeyState = SoftKeyStates.Normal;
            m_trace1Button.LabelText1 = "Trace 1";
            m_trace1Button.Location = new System.Drawing.Point(1, 40);
            m_trace1Button.Name = "m_trace1Button";
            m_trace1Button.SelectedBooleanParameter = null;
            m_trace1Button.SelectedDataParameter = null;
            m_trace1Button.SelectedEnumParameter = null;
            m_trace1Button.SelectedKeyState = false;
            m_trace1Button.SupplementalText = "(Supplemental)";
            m_trace1Button.SupplementalText2 = "(Supplemental2)";
            m_trace1Button.TabIndex = 2;
            m_trace1Button.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            m_trace1Button.UserEnabled = false;
    
            //
            // m_trace2Button 
            //
            m_trace2Button.BoolEnabled = false;
            m_trace2Button.BoolValue = false;
            m_trace2Button.DataEnabled = false;
            m_trace2Button.DataText = "DataText";
            m_trace2Button.EnumEnabled = false;
            m_trace2Button.EnumValue = null;
            m_trace2Button.HelpContext = -1;
            m_trace2Button.Hint = "";
            m_trace2Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            m_trace2Button.KeyState = SoftKeyStates.Normal;
            m_trace2Button.LabelText1 = "Trace 2";
            m_trace2Button.Location = new System.Drawing.Point(1, 135);
            m_trace2Button.Name = "m_trace2Button";
            m_trace2Button.Position = SoftKeyPosition.Second;
            m_trace2Button.SelectedBooleanParameter = null;
            m_trace2Button.SelectedDataParameter = null;
            m_trace2Button.SelectedEnumParameter = null;
            m_trace2Button.SelectedKeyState = false;
            m_trace2Button.SupplementalText = "(Supplemental)";
            m_trace2Button.SupplementalText2 = "(Supplemental2)";
            m_trace2Button.TabIndex = 3;
            m_trace2Button.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            m_trace2Button.UserEnabled = false;
            
            //
            // m_trace3Button 
            //
            m_trace3Button.BoolEnabled = false;
            m_trace3Button.BoolValue = false;
            m_trace3Button.DataEnabled = false;
            m_trace3Button.DataText = "DataText";
            m_trace3Button.EnumEnabled = false;
            m_trace3Button.EnumValue = null;
            m_trace3Button.HelpContext = -1;
            m_trace3Button.Hint = "";
            m_trace3Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            m_trace3Button.KeyState = SoftKeyStates.Normal;
            m_trace3Button.LabelText1 = "Trace 3";
            m_trace3Button.Location = new System.Drawing.Point(1, 230);
            m_trace3Button.Name = "m_trace3Button";
            m_trace3Button.Position = SoftKeyPosition.Third;
            m_trace3Button.SelectedBooleanParameter = null;
            m_trace3Button.SelectedDataParameter = null;
            m_trace3Button.SelectedEnumParameter = null;
            m_trace3Button.SelectedKeyState = false;
            m_trace3Button.SupplementalText = "(Supplemental)";
            m_trace3Button.SupplementalText2 = "(Supplemental2)";
            m_trace3Button.TabIndex = 4;
            m_trace3Button.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            m_trace3Button.UserEnabled = false;
            
            // Add our SoftKeyBase objects to this panel
            Controls.Add(m_trace3Button);
            Controls.Add(m_trace2Button);
            Controls.Add(m_trace1Button);

            Name = "SelectTracePanel";
            Size = new System.Drawing.Size(156, 695);
            Title = "Select Trace";
           
            ResumeLayout(false);
        }

        public OneOfNSelectionButton Trace1Button
        {
            get { return this.m_trace1Button; }
        }
        
        public OneOfNSelectionButton Trace2Button
        {
            get { return this.m_trace2Button; }
        }

         public OneOfNSelectionButton Trace3Button
        {
            get { return this.m_trace3Button; }
        }

         /// <summary>
         /// Set in the constructor, so it is non-null once construction finishes.
         /// </summary>
         public OneOfNButtonCollection ButtonCollection
         {
             get { return this.m_buttonCollection; }
         }

        #endregion
   }
}
