using System;

namespace Dalretro.Audio
{
    /// <summary>
    /// Specifies the current state of a device.
    /// </summary>
	public enum DeviceState
	{
	    //
	    // Summary:
	    //     The device is closed.
	    Closed = 0,
	    //
	    // Summary:
	    //     The device is opened, but not yet started. There are never any sound (wave)
	    //     samples in the opened buffers.
	    Opened = 1,
	    //
	    // Summary:
	    //     The device is started, but InProgress Progress or Paused buffers does not
	    //     exist.
	    Stopped = 2,
	    //
	    // Summary:
	    //     The device is started and has at least one buffer in progress or paused.
	    Paused = 3,
	    //
	    // Summary:
	    //     The device is started and has at least one buffer in progress.
	    InProgress = 4
	}
	//
	// Summary:
	//     Specifies the time format.
	[CLSCompliant(true)]
	public enum TimeFormat
	{
	    //
	    // Summary:
	    //     Time format is in milliseconds.
	    Milliseconds = 1,
	    //
	    // Summary:
	    //     Time format is in samples.
	    Samples = 2,
	    //
	    // Summary:
	    //     Time format is in bytes.
	    Bytes = 4
	}
}
