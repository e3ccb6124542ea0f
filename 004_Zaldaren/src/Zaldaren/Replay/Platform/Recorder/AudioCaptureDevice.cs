/*
 * Exposes audio capture capabilities and the output pin, building the graph on demand. Each getter
 * calls MultiplexGraph first while _graphEdited is false, then returns the stored value.
 */
using Zaldaren.Replay.Model.Media.Capture;

namespace Zaldaren.Replay.Platform.Recorder
{
	partial class AudioCaptureDevice : CaptureDevice, IAudioCaptureDevice
	{
		bool _graphEdited;
		bool _supportsAutomaticGain;

		/// <summary>
		/// Bass and treble bounds are symmetric around zero: a stored range of 12 gives a minimum
		/// of -12 and a maximum of 12.
		/// </summary>
		double _bassRange;
		double _trebleRange;

		readonly PinHolder _outputPin;

		public virtual bool SupportsAutomaticGain
		{
			get
			{
				if (!_graphEdited)
					MultiplexGraph();

				return _supportsAutomaticGain;
			}
		}

		public virtual double BassMinimum
		{
			get
			{
				if (!_graphEdited)
					MultiplexGraph();

				return -_bassRange;
			}
		}

		public virtual double BassMaximum
		{
			get
			{
				if (!_graphEdited)
					MultiplexGraph();

				return _bassRange;
			}
		}

		public virtual double TrebleMinimum
		{
			get
			{
				if (!_graphEdited)
					MultiplexGraph();

				return -_trebleRange;
			}
		}

		public virtual double TrebleMaximum
		{
			get
			{
				if (!_graphEdited)
					MultiplexGraph();

				return _trebleRange;
			}
		}

		public unsafe IPin* OutputPin
		{
			get
			{
				if (!_graphEdited)
					MultiplexGraph();

				return _outputPin.Get();
			}
		}

		public void LoadSettings()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The base class is disposed before the output pin, and the finally block releases
				// the pin even if that step throws.
				try
				{
					base.Dispose(true);
				}
				finally
				{
					_outputPin.Dispose();
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
}
