/*
 * Maps each of the five LmsType values to its display string from the design resources, with
 * TinCan shown using the xAPI string.
 */
using System;
using Zaldaren.Doubles;

namespace Zaldaren.Design.Publish
{
    static class LmsTypeInfo
    {
        public static string GetDescription(this LmsType lmsType)
        {
            switch (lmsType)
            {
                case LmsType.Scorm1_2:
                    return Design.Properties.Resources.Scorm1_2;

                case LmsType.Scorm2004:
                    return Design.Properties.Resources.Scorm2004;

                case LmsType.AICC:
                    return Design.Properties.Resources.AICC;

                case LmsType.TinCan:
                    return Design.Properties.Resources.xAPI;

                case LmsType.Cmi5:
                    return Design.Properties.Resources.Cmi5;

                default:
                    // Values outside the five cases throw instead of producing a blank name.
                    throw new ArgumentOutOfRangeException("lmsType");
            }
        }
    }
}
