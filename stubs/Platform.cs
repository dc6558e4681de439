// Stands in for the analyzer platform: its start-up and the main form that hosts a mode.
using System;
using System.Drawing;
using System.Windows.Forms;
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Keysight.Ccl.Api.UI.Scpi;

namespace Agilent.Sa.SystemBase
{
    public class ApplicationMainBase
    {
        /// <summary>
        /// Runs the form; the first argument, if any, names the measurement to start in. Standard
        /// input is the SCPI remote port once the form is shown.
        /// </summary>
        protected static void DoMain<TMain, TForm>(string[] args) where TForm : ApplicationFormBase, new()
        {
            ApplicationFormBase.MeasurementName = args.Length > 0 ? args[0] : null;
            System.Windows.Forms.Application.ThreadException += (sender, e) => Console.WriteLine(e.Exception.Message);
            var form = new TForm();
            form.Shown += (sender, e) => form.Scpi.Listen(form);
            System.Windows.Forms.Application.Run(form);
        }
    }

    /// <summary>
    /// The front panel: the mode's view on the left; on the right the soft-key column over the
    /// hardkeys Mode Setup, Save, Recall and Return.
    /// </summary>
    public class ApplicationFormBase : Form
    {
        protected ApplicationBase _theApp;
        protected ApplicationView _theAppView;

        public ApplicationFormBase()
        {
            ClientSize = new Size(900, 790);
        }

        /// <summary>The measurement to start in, handed to Initialize.</summary>
        public static string MeasurementName { get; set; }
        public ScpiTree Scpi { get; } = new ScpiTree();
        public ApplicationBase App { get { return _theApp; } }
        public ApplicationView View { get { return _theAppView; } }

        protected virtual void CreateView() { }

        protected void Start<T>(string name) where T : ApplicationBase, new()
        {
            _theApp = new T();
            _theApp.Initialize(new ApplicationInfo { Name = name }, MeasurementName);
            _theApp.AddScpi(Scpi);
            CreateView();

            SoftPanelContainer panels = _theAppView.PanelBase;
            panels.Dock = DockStyle.Fill;
            var hardkeys = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 72 };
            AddHardkey(hardkeys, "Mode Setup", _theAppView.ProcessModeSetup);
            AddHardkey(hardkeys, "Save", () => panels.SetContext(InstrumentServiceProvider.GetService<ISaveRecallUI>().GetPanel(SaveRecallPanelType.Export)));
            AddHardkey(hardkeys, "Recall", () => panels.SetContext(panels.AppPanelProvider[typeof(RecallPanel)]));
            AddHardkey(hardkeys, "Return", panels.Previous);
            var column = new Panel { Dock = DockStyle.Right, Width = 172 };
            column.Controls.Add(panels);
            column.Controls.Add(hardkeys);

            _theAppView.Dock = DockStyle.Fill;
            Controls.Add(_theAppView);
            Controls.Add(column);
            _theApp.Start();
        }

        static void AddHardkey(Control bar, string label, MethodInvoker press)
        {
            var key = new Button { Text = label, Size = new Size(80, 28) };
            key.Click += (sender, e) => press();
            bar.Controls.Add(key);
        }

        /// <summary>Closing the window stops the mode and disposes it.</summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (_theApp != null)
            {
                _theApp.DoStop();
                _theApp.Dispose();
            }
            base.OnFormClosed(e);
        }
    }
}
