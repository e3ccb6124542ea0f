/*
 * Creates a new custom text style seeded from the current formatting and lets the user edit it in
 * the style dialog. If the user confirms, the style is added to the editing style collection and
 * applied, all in one undo group. Cancelling the dialog leaves the collection untouched.
 */
using System.Collections.Generic;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Design.TextStyles.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;
using static Zaldaren.Instances;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Properties;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon.TextStyles
{
    public sealed class AddTextStyleCommand : BaseCommand
    {
        public override string Text
        {
            get
            {
                return Design.Properties.Resources.AddStyleDotDotDot;
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                return Design.Properties.Resources.AddStyleToolTip;
            }
        }

        protected override void OnExecute(params object[] values)
        {
            ITextStyles textStyles = FormatterContext.EditingTextStyles;

            // GetUniqueName keeps the new name from clashing with an existing style. The level
            // comes from the style at the cursor, or is None when there is none.
            var textStyle = new TextStyle(textStyles.GetUniqueName(Design.Properties.Resources.NewTextStyleName), FormatterContext.TextStyle?.Level ?? TextStyleLevel.None)
            {
                Type = TextStyleType.Custom
            };
            UpdateTextStyleCommand.ApplyFormatterContextToTextStyle(textStyle);

            using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(Design.Properties.Resources.AddTextStyleCommandTransactionName))
            {
                if (!TextStyleDialog.ShowTextStyleDialog(textStyle, textStyles, Design.Properties.Resources.AddStyle, MainForm))
                {
                    return;
                }

                // The collection is registered with the undo group before it changes, so the
                // addition can be undone together with the apply below.
                undoGroup.Add(textStyles);
                textStyles.Add(textStyle);

                UpdateTextStyleCommand.ApplyTextStyle(textStyle, undoGroup, false);

                Zaldaren.Instances.Analytics.Track("text-style-added", new Dictionary<string, object> {
                    {"text-styles-style-level", textStyle.Level.ToString() },
                    {"text-styles-master-guid", ProjectProvider.CurrentSlide.MasterSlide.Guid.ToString() },
                });
            }
        }

        protected override void OnUpdate()
        {

        }
    }
}
