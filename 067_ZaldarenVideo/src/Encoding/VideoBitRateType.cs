/*
 * Lists bitrate modes: constant, and variable in one or two passes.
 */
namespace Zaldaren.Video.Encoding
{
    public enum VideoBitRateType
    {
        None,
        Constant,
        VariableOnePass,
        VariableTwoPasses
    }
}
