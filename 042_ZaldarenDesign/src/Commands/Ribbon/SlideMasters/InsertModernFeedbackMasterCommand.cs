/*
 * Inserts the first Feedback master of the "Clean" theme, labelled with the Modern resource
 * string. The tooltip fills its format with that string and its lowercase form.
 */
using Zaldaren.Resources.Properties;

namespace Zaldaren.Design.Commands.Ribbon.SlideMasters
{
    public sealed class InsertModernFeedbackMasterCommand : InsertFeedbackMasterCommand
    {
        public override string Text
        { get => Resources.Properties.Resources.Modern; }

        public override string ToolTipTitle
        {
            get
            {
                return string.Format(
                    Resources.Properties.Resources.FeedbackMasterToolTip,
                    Resources.Properties.Resources.Modern,
                    Resources.Properties.Resources.Modern.ToLowerInvariant());
            }
        }

        public override string ThemeName => "Clean";
    }
}
