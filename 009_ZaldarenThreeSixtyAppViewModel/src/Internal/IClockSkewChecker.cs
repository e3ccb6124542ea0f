using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal enum ClockSkewResult
{
    /// <summary>
    /// Unknown means the check could not decide.
    /// </summary>
    Unknown,
    NotSkewed,
    Skewed,
    // The checker's names for the results above.
    ClockAccurate = NotSkewed,
    ClockSkewed = Skewed
}

internal interface IClockSkewChecker
{
    Task<ClockSkewResult> CheckAsync();
}
