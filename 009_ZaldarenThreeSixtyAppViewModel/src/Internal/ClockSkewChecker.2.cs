using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal enum ClockSkewResult
{
    /// <summary>
    /// Unknown means the check could not decide.
    /// </summary>
    Unknown,
    NotSkewed,
    Skewed
}

internal interface IClockSkewChecker
{
    Task<ClockSkewResult> CheckAsync();
}
