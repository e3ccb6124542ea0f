/*
 * Wraps an error report that carries a ready Raygun4Net error message.
 */
namespace Zaldaren.ErrorReporting.Raygun
{
    using Mindscape.Raygun4Net;

    internal interface IRaygunErrorReport
    {
        RaygunErrorMessage ErrorMessage { get; }
    }
}
