// Stands in for the analyzer platform: the front panel's soft keys, soft panels and their menus.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Agilent.SA.AppCommon;
using Agilent.SA.InstConfInterfaces;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Path;
using Keysight.SA.Data;

namespace Agilent.SA.AppCommon
{
    using Agilent.SA.Application;

    public enum SoftKeyStates { normal, latched, Normal = normal }
    /// <summary>The key's slot in the soft-key column, from the top.</summary>
    public enum SoftKeyPosition { LSK0, LSK1, LSK2, LSK3, LSK4, LSK5, LSK6, First = LSK0, Second, Third }
    public enum BranchStyle { bothPointers }
    public enum ActiveFunctionStyle { Normal }

    /// <summary>A soft key: its label over its supplemental text; a latched key is coloured.</summary>
    public class SoftKeyBase : Button
    {
        string m_labelText1;
        string m_supplementalText;
        SoftKeyStates m_keyState;
        SoftKeyPosition m_position;

        public SoftKeyBase()
        {
            Size = new Size(153, 81);
        }

        public string LabelText1 { get { return m_labelText1; } set { m_labelText1 = value; Text = value + "\n" + m_supplementalText; } }
        public string SupplementalText { get { return m_supplementalText; } set { m_supplementalText = value; Text = m_labelText1 + "\n" + value; } }
        public SoftKeyStates KeyState
        {
            get { return m_keyState; }
            set { m_keyState = value; BackColor = value == SoftKeyStates.latched ? Color.LightSkyBlue : SystemColors.Control; }
        }
        public SoftKeyPosition Position { get { return m_position; } set { m_position = value; Location = new Point(1, 40 + 95 * (int)value); } }
        public ContentAlignment TextAlignment { get { return TextAlign; } set { TextAlign = value; } }
        public object ButtonData { get; set; }
        public int HelpContext { get; set; }
        public string SupplementalText2 { get; set; }
        public string DataText { get; set; }
        public string Hint { get; set; }
        public string IndirectText { get; set; }
        public bool BoolEnabled { get; set; }
        public bool BoolValue { get; set; }
        public bool DataEnabled { get; set; }
        public bool EnumEnabled { get; set; }
        public object EnumValue { get; set; }
        public bool SelectedKeyState { get; set; }
        public bool UserEnabled { get; set; }
        public IBooleanParameter SelectedBooleanParameter { get; set; }
        public IDoubleParameter SelectedDataParameter { get; set; }
        public IEnumParameter SelectedEnumParameter { get; set; }

        /// <summary>The platform's own press: the key's Click, shown or not, unless it is disabled.</summary>
        public void Press()
        {
            if (Enabled) OnClick(EventArgs.Empty);
        }
    }

    public class OneOfNSelectionButton : SoftKeyBase { }

    /// <summary>A key that, after its Click handlers, opens its BranchContext.</summary>
    public class OneOfNSelectionBranchButton : OneOfNSelectionButton
    {
        public BranchStyle ButtonStyle { get; set; }
        public SoftPanelActivationInfo BranchContextInfo { get; set; }
        public SoftPanel BranchContext { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            var container = (Parent as SoftPanel)?.ParentControl as SoftPanelContainer;
            if (BranchContext != null) container?.SetContext(BranchContext);
        }
    }

    public class OneOfNButtonCollection : List<SoftKeyBase> { }

    public static class SoftPanelUtilities
    {
        /// <summary>Latches the sender in its panel's group.</summary>
        public static void UpdateSelection(object sender, EventArgs e)
        {
            var key = (SoftKeyBase)sender;
            (key.Parent as SoftPanel)?.UpdateSelection(key);
        }
    }
}

namespace Agilent.SA.Path
{
    /// <summary>A menu of soft keys, placed at their positions under its title.</summary>
    public class SoftPanel : UserControl
    {
        readonly Label m_title = new Label { Location = new Point(1, 0), Size = new Size(153, 38), TextAlign = ContentAlignment.MiddleCenter };

        public SoftPanel(IDataDictionary data = null)
        {
            DataDictionary = data;
            Size = new Size(156, 705);
            Controls.Add(m_title);
        }

        public IDataDictionary DataDictionary { get; }
        public string Title { get { return m_title.Text; } set { m_title.Text = value; } }
        public int HelpContext { get; set; }
        /// <summary>The container showing this panel.</summary>
        public Control ParentControl { get; set; }

        /// <summary>The panel's one-of-N group.</summary>
        public OneOfNButtonCollection OneOfNButtonList { get; set; } = new OneOfNButtonCollection();

        /// <summary>Latches the key and unlatches the rest of the group.</summary>
        public void UpdateSelection(SoftKeyBase key)
        {
            foreach (SoftKeyBase other in OneOfNButtonList) other.KeyState = SoftKeyStates.normal;
            key.KeyState = SoftKeyStates.latched;
        }

        protected internal T AddKey<T>(string label, SoftKeyPosition position) where T : SoftKeyBase, new()
        {
            var key = new T { LabelText1 = label, Position = position };
            Controls.Add(key);
            return key;
        }

        /// <summary>Runs each time the panel is shown.</summary>
        protected internal virtual void OnActiveContext(object sender, EventArgs e) { }
    }
}

namespace Agilent.SA.InstConfInterfaces
{
    public enum DataFileType { MeasResults, MeasResultsTable, Trace, InputCorrection }
}

namespace Agilent.SA.Vsa
{
    using Agilent.SA.Application;

    public static class SoftKeyInfoFactory
    {
        public static T CreateInstance<T>(T current) where T : class { return (T)(object)new SoftKeyInfo(); }
    }
}

namespace Agilent.SA.Application
{
    public interface IActiveFunctionSoftKeyInfo
    {
        ActiveFunctionStyle ButtonStyle { get; set; }
        string LabelText1 { get; set; }
        IDoubleParameter SelectedDataParameter { get; set; }
        int Position { get; set; }
        int HelpContext { get; set; }
    }

    public class SoftKeyInfo : IActiveFunctionSoftKeyInfo
    {
        public ActiveFunctionStyle ButtonStyle { get; set; }
        public string LabelText1 { get; set; }
        public IDoubleParameter SelectedDataParameter { get; set; }
        public int Position { get; set; }
        public int HelpContext { get; set; }
    }

    /// <summary>Names a panel-info type to create, with its arguments, when the panel is shown.</summary>
    public class SoftPanelActivationInfo
    {
        public SoftPanelActivationInfo(Type type, object[] args)
        {
            Type = type;
            Args = args;
        }

        public Type Type { get; }
        public object[] Args { get; }
    }

    /// <summary>
    /// The Mode Setup menu as key infos. After InitializeComponent the first argument, an
    /// EventHandler, is called with the info as sender.
    /// </summary>
    public class ModeSetupPanelBaseInfo
    {
        protected IDataDictionary _dataDictionary;

        public ModeSetupPanelBaseInfo(IDataDictionary dic, object[] args, bool globalKeys)
        {
            _dataDictionary = dic;
            InitializeComponent();
            (args?.FirstOrDefault() as EventHandler)?.Invoke(this, EventArgs.Empty);
        }

        public string Title { get { return "Mode Setup"; } }
        public int HelpContext { get; set; }
        public IActiveFunctionSoftKeyInfo RestoreModeDefaultsKey { get; private set; }
        public List<IActiveFunctionSoftKeyInfo> Keys { get; } = new List<IActiveFunctionSoftKeyInfo>();

        protected virtual void InitializeComponent()
        {
            RestoreModeDefaultsKey = new SoftKeyInfo { LabelText1 = "Restore Mode Defaults" };
            Add(RestoreModeDefaultsKey);
        }

        public void Add(IActiveFunctionSoftKeyInfo key) { Keys.Add(key); }
    }

    /// <summary>The stack of soft panels shown in the soft-key column; the top one is CurrentContext.</summary>
    public class SoftPanelContainer : Panel
    {
        readonly Stack<SoftPanel> m_stack = new Stack<SoftPanel>();

        public IDictionary<Type, SoftPanel> AppPanelProvider { get; } = new Dictionary<Type, SoftPanel> { { typeof(RecallPanel), new RecallPanel() } };
        public IDataDictionary DataDictionary { get; set; }
        public SoftPanel CurrentContext { get { return m_stack.Count > 0 ? m_stack.Peek() : null; } }

        /// <summary>Shows a panel, or a panel of the key infos of a SoftPanelActivationInfo's type.</summary>
        public void SetContext(object context)
        {
            var info = context as SoftPanelActivationInfo;
            m_stack.Push(info != null ? CreatePanel(info) : (SoftPanel)context);
            Activate();
        }

        /// <summary>Goes back to the panel below, which is activated again.</summary>
        public void Previous()
        {
            if (m_stack.Count > 0) m_stack.Pop();
            Activate();
        }

        void Activate()
        {
            Controls.Clear();
            SoftPanel panel = CurrentContext;
            if (panel == null) return;
            panel.ParentControl = this;
            Controls.Add(panel);
            panel.OnActiveContext(this, EventArgs.Empty);
        }

        SoftPanel CreatePanel(SoftPanelActivationInfo info)
        {
            var panelInfo = (ModeSetupPanelBaseInfo)Activator.CreateInstance(info.Type, DataDictionary, info.Args);
            var panel = new SoftPanel(DataDictionary) { Title = panelInfo.Title, HelpContext = panelInfo.HelpContext };
            foreach (IActiveFunctionSoftKeyInfo keyInfo in panelInfo.Keys)
            {
                panel.AddKey<SoftKeyBase>(keyInfo.LabelText1, (SoftKeyPosition)keyInfo.Position).HelpContext = keyInfo.HelpContext;
            }
            return panel;
        }
    }

    public class FileDirectoryNameEntryPanel : SoftPanel { }

    /// <summary>The platform's Recall menu: State, Trace Update and Data (Import).</summary>
    public class RecallPanel : SoftPanel
    {
        public RecallPanel()
        {
            Title = "Recall";
            StateButton = AddKey<SoftKeyBase>("State", SoftKeyPosition.LSK0);
            StateButton.SupplementalText = "From File";
            TraceUpdateButton = AddKey<SoftKeyBase>("Trace Update", SoftKeyPosition.LSK1);
            SoftKeyBase dataImport = AddKey<SoftKeyBase>("Data (Import)", SoftKeyPosition.LSK2);
            dataImport.Click += (sender, e) => ((SoftPanelContainer)ParentControl).SetContext(
                InstrumentServiceProvider.GetService<ISaveRecallUI>().GetPanel(SaveRecallPanelType.Import));
        }

        public SoftKeyBase StateButton { get; }
        public SoftKeyBase TraceUpdateButton { get; }
    }

    /// <summary>
    /// What the data export and import panels share: the input correction and measurement
    /// results keys, the selected key and the chosen file type.
    /// </summary>
    public class DataPanelBase : SoftPanel
    {
        protected OneOfNSelectionBranchButton m_ampcorSelectBranchBtn;
        protected OneOfNSelectionBranchButton m_measResultBtn;
        protected SoftKeyBase m_selectedButton;
        protected OneOfNButtonCollection m_oneOfNList = new OneOfNButtonCollection();
        protected string m_selectedButtonText;
        protected DataFileType m_dataFileType = DataFileType.MeasResults;
        protected ISaveRecallService m_saveRecallService = InstrumentServiceProvider.GetService<ISaveRecallService>();
        protected IDataDictionary m_data;

        protected DataPanelBase(IDataDictionary data, string title) : base(data)
        {
            m_data = data;
            Title = title;
            m_ampcorSelectBranchBtn = AddKey<OneOfNSelectionBranchButton>("Amplitude Correction", SoftKeyPosition.LSK1);
            m_ampcorSelectBranchBtn.Visible = false;
            m_measResultBtn = AddKey<OneOfNSelectionBranchButton>("Meas Results", SoftKeyPosition.LSK3);
            m_ampcorSelectBranchBtn.Click += OnSelectDataType;
            m_measResultBtn.Click += OnSelectDataType;
            m_selectedButton = m_measResultBtn;
            m_selectedButtonText = m_measResultBtn.LabelText1;
            m_oneOfNList.Add(m_ampcorSelectBranchBtn);
            m_oneOfNList.Add(m_measResultBtn);
            OneOfNButtonList = m_oneOfNList;
        }

        /// <summary>True for the measurement results types, which this base saves and opens.</summary>
        protected bool IsResultsFileType
        {
            get { return m_dataFileType == DataFileType.MeasResults || m_dataFileType == DataFileType.MeasResultsTable; }
        }

        void OnSelectDataType(object sender, EventArgs e)
        {
            m_selectedButton = (SoftKeyBase)sender;
            m_selectedButtonText = m_selectedButton.LabelText1;
            m_dataFileType = sender == m_measResultBtn ? DataFileType.MeasResults : DataFileType.InputCorrection;
            UpdateDataFileTypeSelectKey();
        }

        /// <summary>Latches the key of the chosen file type, where this base has one.</summary>
        protected virtual void UpdateDataFileTypeSelectKey()
        {
            foreach (SoftKeyBase key in OneOfNButtonList) key.KeyState = SoftKeyStates.normal;
            if (m_dataFileType == DataFileType.MeasResults) m_measResultBtn.KeyState = SoftKeyStates.latched;
            if (m_dataFileType == DataFileType.InputCorrection) m_ampcorSelectBranchBtn.KeyState = SoftKeyStates.latched;
        }

        /// <summary>The platform's panels follow no outside events here.</summary>
        protected void SubscribeEvents() { }

        protected internal override void OnActiveContext(object sender, EventArgs e)
        {
            UpdateDataFileTypeSelectKey();
            SubscribeEvents();
        }
    }

    public class SoappExportPanel : DataPanelBase
    {
        protected SoftKeyBase m_saveAs;

        public SoappExportPanel(IDataDictionary data, IApplication application, bool ampcorSupport) : base(data, "Data (Export)")
        {
            m_saveAs = AddKey<SoftKeyBase>("Save As...", SoftKeyPosition.LSK0);
            m_saveAs.Click += OnClickSaveAs;
        }

        protected virtual void OnClickSaveAs(object sender, EventArgs e)
        {
            if (m_saveRecallService != null && IsResultsFileType) m_saveRecallService.ExportAsDataToFile(DataContainerType.MeasResults, 1);
        }
    }

    public class ImportDataBasePanel : DataPanelBase
    {
        protected SoftKeyBase m_open;

        public ImportDataBasePanel(IDataDictionary data) : base(data, "Data (Import)")
        {
            m_open = AddKey<SoftKeyBase>("Open...", SoftKeyPosition.LSK0);
            m_open.Click += OnClickOpen;
        }

        public SoftKeyBase InputCorrectionButton { get { return m_ampcorSelectBranchBtn; } }
        public SoftKeyBase OpenButton { get { return m_open; } }

        protected virtual void OnClickOpen(object sender, EventArgs e)
        {
            if (m_saveRecallService != null && IsResultsFileType) m_saveRecallService.ImportDataFromFile(DataContainerType.MeasResults, 1);
        }
    }
}
