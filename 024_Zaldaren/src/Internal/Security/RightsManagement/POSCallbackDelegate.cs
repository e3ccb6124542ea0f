/*
 * A callback that takes a StatusMessage, a result code and two native-sized values, and returns an
 * int.
 */
namespace Zaldaren.Internal.Security.RightsManagement;

internal delegate int CallbackDelegate(StatusMessage status, int hr, nint pvParam, nint pvContext);
