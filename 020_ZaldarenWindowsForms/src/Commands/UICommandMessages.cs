/*
 * Holds message classes for command notifications; EventChanged carries one unsigned event code,
 * set once in its constructor.
 */
namespace Zaldaren.Windows.Forms.Commands
{
    public static class UICommandMessages
    { 
        public sealed class EventChanged
        {
            public uint EventCode { get; }
            public EventChanged(uint eventCode)
            {
                EventCode = eventCode;
            }
        }
    }
}
