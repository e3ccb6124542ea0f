/*
 * Code strings for layout issues; each value equals its constant name, so TL0001 is "TL0001", and
 * IssueCode attributes use the first six.
 */
namespace Zaldaren.Design.ErrorList.Issues
{
    public static class IssueCodes
    {
        public const string TL0001 = "TL0001";
        public const string TL0002 = "TL0002";
        public const string TS0003 = "TS0003";
        public const string TS0004 = "TS0004";
        public const string TB0005 = "TB0005";
        public const string TB0006 = "TB0006";
        public const string TS0007 = "TS0007";
        public const string TS0008 = "TS0008";
    }
}
