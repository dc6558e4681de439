// Stands in for the analyzer platform: parameters, the data dictionary and the value types they hold.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Keysight.SA.Data
{
    using Agilent.SA.Serialize;

    public interface IParameter
    {
        string Key { get; set; }
        bool Enabled { get; set; }
        string DisabledErrorMessage { get; set; }
        /// <summary>The value as SCPI reads and writes it.</summary>
        string ScpiValue { get; set; }
        event EventHandler ValueChanged;
        void Preset();
    }

    public interface IParameter<T> : IParameter
    {
        T Value { get; set; }
        T DefaultValue { get; set; }
    }

    public interface IBooleanParameter : IParameter<bool> { }
    public interface IOnOffParameter : IBooleanParameter { }
    public interface IEnumParameter : IParameter<object> { }
    public interface IDoubleParameter : IParameter<double>
    {
        double MinValue { get; set; }
        double MaxValue { get; set; }
    }
    public interface IRelativeAmplitudeParameter : IDoubleParameter { }
    public interface IAmplitudeParameter : IDoubleParameter
    {
        string FormatString { get; set; }
        string DisplayName { get; set; }
        SaveRecallType SaveRecallType { get; set; }
    }

    public class Parameter<T> : IParameter<T>
    {
        T m_value;

        public string Key { get; set; }
        public string DisplayName { get; set; }
        public string FormatString { get; set; }
        public IFormatProvider FormatProvider { get; set; }
        public bool WrapAround { get; set; }
        public SaveRecallType SaveRecallType { get; set; }
        public bool Enabled { get; set; } = true;
        public string DisabledErrorMessage { get; set; }
        public T DefaultValue { get; set; }
        public event EventHandler ValueChanged;

        public T Value
        {
            get { return m_value; }
            set
            {
                value = Limit(value);
                if (Equals(m_value, value)) return;
                m_value = value;
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public virtual string ScpiValue
        {
            get { return Convert.ToString(Value, CultureInfo.InvariantCulture); }
            set { Value = (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture); }
        }

        public void Preset() { Value = DefaultValue; }

        protected virtual T Limit(T value) { return value; }
    }

    public class OnOffParameter : Parameter<bool>, IOnOffParameter
    {
        public override string ScpiValue
        {
            get { return Value ? "1" : "0"; }
            // Any value other than "1" or "ON" (in any case) sets the parameter to false in this
            // stub, including "2" and "0.7". Under the SCPI Boolean rules, a number is rounded to
            // an integer and any nonzero result means ON, while a word other than ON or OFF is an
            // error.
            set { Value = value == "1" || value.Equals("ON", StringComparison.OrdinalIgnoreCase); }
        }
    }

    public class EnumParameter<TEnum> : Parameter<object>, IEnumParameter
    {
        public EnumParameter(bool wrapAround, IFormatProvider formatProvider)
        {
            WrapAround = wrapAround;
            FormatProvider = formatProvider;
        }

        public override string ScpiValue
        {
            get { return Convert.ToString(Value); }
            set { Value = Enum.Parse(typeof(TEnum), value, true); }
        }
    }

    /// <summary>A number kept between MinValue and MaxValue.</summary>
    public class DoubleParameter : Parameter<double>, IDoubleParameter
    {
        public double MinValue { get; set; } = double.MinValue;
        public double MaxValue { get; set; } = double.MaxValue;

        protected override double Limit(double value) { return Math.Max(MinValue, Math.Min(MaxValue, value)); }
    }

    public class AmplitudeParameter : DoubleParameter, IAmplitudeParameter { }
    public class RelativeAmplitudeParameter : DoubleParameter, IRelativeAmplitudeParameter { }

    public enum DataContainerType { IQWaveform, MarkerTable, MeasResults }
}

namespace Agilent.SA.InstInterfaces
{
    using Keysight.SA.Data;

    public enum InstrumentStyle { Live }

    public interface IDataDictionary
    {
        object this[string key] { get; set; }
        void Add(string key, object value);
        T SafeGet<T>(string key);
        /// <summary>Raised by a mode preset after the parameters went back to their defaults.</summary>
        event EventHandler Presetted;
    }

    /// <summary>
    /// String keys to values. A key that is not here is looked up in the global dictionary it was
    /// made over (the platform's input/output settings), which a mode preset leaves alone.
    /// </summary>
    public class DataDictionary : IDataDictionary
    {
        readonly Dictionary<string, object> m_items = new Dictionary<string, object>();
        readonly IDataDictionary m_global;

        public DataDictionary(IDataDictionary global = null) { m_global = global; }

        public event EventHandler Presetted;

        public object this[string key]
        {
            get { object value; return m_items.TryGetValue(key, out value) ? value : m_global?[key]; }
            set { m_items[key] = value; }
        }

        public void Add(string key, object value) { m_items.Add(key, value); }

        public T SafeGet<T>(string key) { return this[key] is T value ? value : default(T); }

        /// <summary>A mode preset: this dictionary's parameters back to their defaults, then Presetted.</summary>
        public void Preset()
        {
            foreach (object value in m_items.Values)
            {
                (value as IParameter)?.Preset();
            }
            Presetted?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Agilent.SA.Serialize
{
    [Flags]
    public enum SaveRecallType { None = 0, Create = 1, SetupFile = 2 }
}

namespace Agilent.SA.Types
{
    public enum ExtGain { Preamp, MS, BTS }
    public enum PowRfRangeOptCommandType { MinClip }
    public enum InputPort { RF, ExternalMixer }
    public enum RFInputPort { RFIn, RFIn2 }
    public enum PreampBand { Low, Full }
}
