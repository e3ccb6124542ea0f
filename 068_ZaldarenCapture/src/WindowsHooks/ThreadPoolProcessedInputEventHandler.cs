/*
 * Callback signature receiving a single IRawInputEvent.
 */
using Zaldaren.Capture.InputEvents.Interfaces;

namespace Zaldaren.Capture.WindowsHooks;

public delegate void ThreadPoolProcessedInputEventHandler(IRawInputEvent input);
