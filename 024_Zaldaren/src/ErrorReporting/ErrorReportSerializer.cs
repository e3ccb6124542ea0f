using System.Linq;
using System.Text;
using Zaldaren.Model;

namespace Zaldaren.ErrorReporting
{
    /// <summary>
    /// The report as text: its id, tags and details, the exception with its stack, then one line
    /// for each event data entry and the user it is about.
    /// </summary>
    internal sealed class ErrorReportSerializer : IErrorReportSerializer
    {
        public string Serialize(IErrorReport errorReport)
        {
            var text = new StringBuilder();
            text.AppendLine("Error ID: " + errorReport.ErrorId);
            text.AppendLine("Tags: " + string.Join(", ", errorReport.Tags));
            if (!string.IsNullOrEmpty(errorReport.Details))
            {
                text.AppendLine("Details: " + errorReport.Details);
            }

            text.AppendLine();
            text.AppendLine(errorReport.Exception.ToString());
            text.AppendLine();
            text.AppendLine("Data:");
            foreach (var pair in errorReport.GetEventData().OrderBy(pair => pair.Key))
            {
                text.AppendLine(pair.Key + ": " + pair.Value);
            }

            var identification = errorReport.Identification;
            if (identification != null)
            {
                text.AppendLine();
                text.AppendLine("Installation ID: " + identification.InstallationId);
                text.AppendLine("Session ID: " + identification.SessionId);
                text.AppendLine("User ID: " + identification.UserId);
            }

            return text.ToString();
        }
    }
}
