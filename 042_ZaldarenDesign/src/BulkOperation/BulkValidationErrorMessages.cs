/*
 * Exposes the audioless-video validation message, read from the resources when the class is first
 * used.
 */
namespace Zaldaren.Design.BulkOperation
{
    public static class BulkValidationErrorMessages
    {
        public static readonly string AudiolessVideo = Properties.Resources.AudiolessVideoMessage;
    }
}
