/*
 * Eight tags numbered 0 to 7, which IErrorReport.AddTag and HasTag take as arguments.
 */
namespace Zaldaren.Model;

public enum ErrorReportTag
{
    IsTerminating,
    Publishing,
    Silent,
    UserReport,
    CrashDetection,
    ThreeSixtyWeb,
    UserActionable,
    IgnoreEvent
}
