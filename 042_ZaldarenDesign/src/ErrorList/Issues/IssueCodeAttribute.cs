/*
 * Tags enum fields with an issue code and, when the attribute is built, looks up that code's
 * localized description text from resources. GetIssueCode reads the attribute back from an
 * IssueCode value by reflection. GetDescription treats the stored description as a format string
 * and fills it with the shape's type name.
 */
using Zaldaren.Design.Properties;
using System;
using System.ComponentModel;
using System.Linq;

namespace Zaldaren.Design.ErrorList.Issues
{
    using Resources = Zaldaren.Design.Properties.Resources;

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class IssueCodeAttribute : DescriptionAttribute
    {
        public IssueCodeAttribute(InProductContentId inProductContentId, string code)
            : base(GetIssueCodeDescription(code))
        {
            InProductContentId = inProductContentId;
            Code = code;
        }

        public string Code { get; }

        public InProductContentId InProductContentId { get; }

        /// <summary>
        /// The description is used as a format string whose {0} receives issue.Shape.TypeName, so
        /// the issue must have a non-null Shape.
        /// </summary>
        public string GetDescription(IPotentialIssue issue)
        {
            return string.Format(Description, issue.Shape.TypeName);
        }

        /// <summary>
        /// Returns the first IssueCodeAttribute on the enum field whose name matches the value's
        /// name, or null when that field carries none.
        /// </summary>
        public static IssueCodeAttribute GetIssueCode(IssueCode issueCode)
        {
            var attributes =
                (IssueCodeAttribute[])issueCode.GetType().GetField(issueCode.ToString())
                    .GetCustomAttributes(typeof(IssueCodeAttribute), false);

            if (attributes == null)
            {
                return null;
            }

            return attributes.FirstOrDefault();
        }

        /// <summary>
        /// Maps each known code to its resource string. Any other code, including null, throws
        /// ArgumentOutOfRangeException, and it does so at the moment the field's attributes are
        /// read, because the base constructor calls this method.
        /// </summary>
        public static string GetIssueCodeDescription(string issueCode)
        {
            switch (issueCode) {
                case "TL0001":
                    return Resources.ShapeIssueCodeTL0001;
                case "TL0002":
                    return Resources.ShapeIssueCodeTL0002;
                case "TS0003":
                    return Resources.ShapeIssueCodeTS0003;
                case "TS0004":
                    return Resources.ShapeIssueCodeTS0004;
                case "TB0005":
                    return Resources.ShapeIssueCodeTB0005;
                case "TB0006":
                    return Resources.ShapeIssueCodeTB0006;
                case "TS0007":
                    return Resources.ShapeIssueCodeTS0007;
                case "TS0008":
                    return Resources.ShapeIssueCodeTS0008;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
