// Stands in for the analyzer platform: its services, hardware facts, licences and resources.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using Keysight.SA.Data;
using Agilent.SA.Path;
using Agilent.SA.Types;
using Agilent.SA.LogicalLicenseInterfaces;

namespace Agilent.SA.InstInterfaces
{
    using Agilent.SA.Instrument.Shared;

    public enum SaveRecallPanelType { Export, Import }

    public interface ISaveRecallService
    {
        bool ExportAsDataToFile(DataContainerType type, int index);
        bool ImportDataFromFile(DataContainerType type, int index);
    }

    /// <summary>The soft panels that modes register for the Save and Recall menus.</summary>
    public interface ISaveRecallUI
    {
        void Register(SaveRecallPanelType type, string applicationName, SoftPanel panel);
        SoftPanel GetPanel(SaveRecallPanelType type);
    }

    public interface IMessageService
    {
        void PostErrorMsg(ScpiStatusNumber number, string text);
    }

    /// <summary>The platform's services: save/recall (with its UI) and messages.</summary>
    public static class InstrumentServiceProvider
    {
        static readonly SaveRecallService s_saveRecall = new SaveRecallService();
        static readonly MessageService s_messages = new MessageService();

        public static T GetService<T>() where T : class { return s_saveRecall as T ?? s_messages as T; }

        class SaveRecallService : ISaveRecallService, ISaveRecallUI
        {
            readonly Dictionary<SaveRecallPanelType, SoftPanel> m_panels = new Dictionary<SaveRecallPanelType, SoftPanel>();

            public bool ExportAsDataToFile(DataContainerType type, int index)
            {
                Console.WriteLine("Exported " + type + " " + index);
                return true;
            }

            public bool ImportDataFromFile(DataContainerType type, int index)
            {
                Console.WriteLine("Imported " + type + " " + index);
                return true;
            }

            public void Register(SaveRecallPanelType type, string applicationName, SoftPanel panel) { m_panels[type] = panel; }

            public SoftPanel GetPanel(SaveRecallPanelType type) { SoftPanel panel; m_panels.TryGetValue(type, out panel); return panel; }
        }

        class MessageService : IMessageService
        {
            public void PostErrorMsg(ScpiStatusNumber number, string text) { Console.WriteLine((int)number + ",\"" + text + "\""); }
        }
    }
}

namespace Agilent.SA.Instrument.Shared
{
    public enum ScpiStatusNumber { MASS_STORAGE_ERROR = -250 }

    /// <summary>Help mode: while State is on, keys show help instead of acting.</summary>
    public static class AppHelpProvider
    {
        public static bool State { get; set; }
    }
}

namespace Agilent.SA.Utils
{
    /// <summary>
    /// Hardware facts of a full instrument; settable so that the other branch can be taken.
    /// The external mixer is a licence and always refused.
    /// </summary>
    public static class IoUtils
    {
        public static bool IsFrequencyCountAvailable { get; set; } = true;
        public static bool AttenIsAvailable { get; set; } = true;
        public static bool RFInput2mmWaveAvailable { get; set; } = true;
        public static bool RFInputPowerRangingAvailable { get; set; } = true;
        public static double PreampMaxFreq { get; set; } = 3.6e9;
        public static bool ExtMixerIsLicensed { get { return false; } }
        /// <summary>The "RF Input Port" parameter of the running mode.</summary>
        public static IEnumParameter RFInputPort { get; set; }

        public static bool RFInput2mmWaveAvailableAndRF2Selected
        {
            get { return RFInput2mmWaveAvailable && RFInputPort != null && Equals(RFInputPort.Value, Types.RFInputPort.RFIn2); }
        }
    }

    /// <summary>The appSettings of the calling assembly's own .config file.</summary>
    public class AssemblySettings
    {
        readonly KeyValueConfigurationCollection m_settings;

        public AssemblySettings()
        {
            m_settings = ConfigurationManager.OpenExeConfiguration(Assembly.GetCallingAssembly().Location).AppSettings.Settings;
        }

        public string this[string key] { get { return m_settings[key]?.Value; } }
    }
}

namespace Agilent.SA.LogicalLicenseInterfaces
{
    public enum ProductFamilyEnum { Standard, Trek }

    public interface ILogicalLicenseInfo
    {
        bool IsLicensed { get; }
    }

    public static class LicenseUtil
    {
        public static ProductFamilyEnum InstrumentProductFamily { get; set; } = ProductFamilyEnum.Standard;
    }
}

namespace Agilent.SA.LicenseHandlerInterfaces
{
    public interface ILogicalLicenseHandler
    {
        ILogicalLicenseInfo GetLicenseInfo(string feature);
    }

    /// <summary>The licence server: it refuses every feature.</summary>
    public static class LicenseHandlerHelper
    {
        public static ILogicalLicenseHandler GetLicenseHandler() { return new RefusingHandler(); }

        class RefusingHandler : ILogicalLicenseHandler, ILogicalLicenseInfo
        {
            public bool IsLicensed { get { return false; } }
            public ILogicalLicenseInfo GetLicenseInfo(string feature) { return this; }
        }
    }
}

namespace Agilent.SA.Measurements.PhaseNoiseUtils
{
    using Agilent.SA.LicenseHandlerInterfaces;

    public enum PhaseNoiseType { UnlimitedOffsets }

    /// <summary>The mode's licensed options; the licence server refuses them all.</summary>
    public class PhaseNoiseLicenseUtils
    {
        public static bool IsOptionBFPLicensed { get { return CheckLicense("BFP"); } }

        public static bool CheckEnhancedLicense(PhaseNoiseType type) { return CheckLicense(type.ToString()); }

        static bool CheckLicense(string feature) { return LicenseHandlerHelper.GetLicenseHandler().GetLicenseInfo(feature).IsLicensed; }
    }
}

namespace Agilent.SA.Application.ResourceCatalog
{
    public static class SoftpanelResources
    {
        public const string MinCarrierLvl = "Min Carrier Level";
    }
}

namespace Agilent.SA.Application.ResourceCatalog.files.Common
{
    public static class CommonResources
    {
        public const string DisableMessageInternalPreampNotAvailable = "Internal preamp not available on this instrument";
        public const string DisabledMessageInternalPreamp = "Internal preamp is not available in this state";
    }
}

namespace Agilent.SA.Application.ResourceCatalog.files.PhaseNoise
{
    /// <summary>Messages are the resource texts themselves; only English is installed.</summary>
    public static class ApplicationResourceHelper
    {
        public static string GetMessage(string resource) { return resource; }
        public static string GetEnglishMessage(string resource) { return resource; }
    }
}
