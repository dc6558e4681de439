using Agilent.SA.Measurements;
using Agilent.SA.Measurements.MonitorSpectrum;
using Agilent.SA.Measurements.Waveform;

namespace Agilent.SA.PhaseNoise
{
	/// <summary>
	/// The mode's Monitor Spectrum measurement, named "MON" as the display looks it up.
	/// </summary>
	public class PhaseNoiseMonitorSpectrum : MonitorSpectrumMeasurement
	{
		public PhaseNoiseMonitorSpectrum(PhaseNoiseApplication app, MeasConfig cfg) : base("MON", app, cfg)
		{
		}
	}

	/// <summary>
	/// The mode's I/Q Waveform measurement, named "WAV" as the display looks it up.
	/// </summary>
	public class PhaseNoiseWaveformMeas : WaveformMeasurement
	{
		public PhaseNoiseWaveformMeas(PhaseNoiseApplication app, WaveformMeasConfig cfg) : base("WAV", app, cfg)
		{
		}
	}

	public class PhaseNoiseMonitorSpecViewContainer : MonitorSpectrumViewContainer
	{
	}

	public class PhaseNoiseWaveformViewContainer : WaveformViewContainer
	{
	}
}
