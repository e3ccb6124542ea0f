/*
 * Classifies an open outcome as opening when its integer value falls from 0 through 4.
 */
namespace Zaldaren.ThreeSixty.Model.CloudManager
{
    public static class CloudProjectOpenOutcomeExtensions
    {
        public static bool IsOpening(this CloudProjectOpenOutcome outcome)
        {
            return (int)outcome is >= 0 and <= 4;
        }
    }
}
