/*
 * Entry point and main window for the phase noise application. Main passes both types to the
 * shared DoMain routine. Once loaded, the form starts a PhaseNoiseApplication under the name
 * "PhaseNoise". When the base class asks for a view, it builds a live PhaseNoiseAppDisplay over
 * the application object.
 */
using Agilent.Sa.SystemBase;
using System;

namespace Agilent.SA.PhaseNoise
{
    class PhaseNoiseApplicationMain : ApplicationMainBase
    {
        [STAThread]
        static void Main(string[] args)
        {
            DoMain<PhaseNoiseApplicationMain, PhaseNoiseMainForm>(args);
        }
    }

    class PhaseNoiseMainForm : ApplicationFormBase
    {
        private System.ComponentModel.IContainer components;

        public PhaseNoiseMainForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Called after base.OnLoad, so the base class's load handling runs before the
            // application is started.
            base.Start<PhaseNoiseApplication>("PhaseNoise");
        }

        protected override void CreateView()
        {
            // _theApp and _theAppView are base-class fields, and the view is created in live
            // instrument style over the current application object.
            _theAppView = new PhaseNoiseAppDisplay(Agilent.SA.InstInterfaces.InstrumentStyle.Live, _theApp);
        }

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on explicit disposal, not from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "PhaseNoiseMainForm";
        }
        #endregion
    }
}
