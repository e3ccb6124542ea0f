/*
 * Resets a built-in text style to its defaults from the text styles menu, as one undo step, then
 * refreshes the stage, the ribbon and the slide thumbnails. Update runs before the menu item is
 * shown. It hides the command for custom styles and caches a tooltip that names the style.
 * OnExecute passes ResetStyle to a progress-dialog operation, which calls it back with the style
 * and the open undo group.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design.Commands.Ribbon.TextStyles;
using Zaldaren.Design.Properties;
using Zaldaren.Design.TextStyles;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Design.TextStyles.UI;
using Zaldaren.Design.UI.Ribbon;
using static Zaldaren.Instances;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon.TextStyles
{
    using Resources = Zaldaren.Design.Properties.Resources;

    public sealed class ResetTextStyleCommand : BaseCommand, ITextStylesMenuCommand
    {
        /// <summary>
        /// Set only by Update, so ToolTipTitle stays null until the item has been updated for a
        /// style.
        /// </summary>
        private string toolTip;

        public override string Text => Resources.ResetStyle;

        public override string ToolTipTitle => toolTip;

        public void Update(ITextStyle textStyle, bool consistentSelection)
        {
            Visible = !textStyle.Type.IsCustom();
            toolTip = string.Format(Resources.ResetTextStyleTooltip, textStyle.DisplayName);
        }

        protected override void OnExecute(params object[] values)
        {
            // Index 1 holds the style because menu items call Execute(this, textStyle), which puts
            // the sender first.
            var textStyleItem = (ITextStyle)values[1];

            using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(Resources.ResetTextStyleTransactionName, null))
                using (var dialog = new TextStylesProgressDialog(new TextStylesStyleChangedOperation(textStyleItem, undoGroup, ResetStyle)))
                    dialog.ShowDialog();

            // These refreshes run only after the dialog has closed and the undo group has been
            // disposed, so listeners see the finished reset.
            Stage.Invalidate();
            RibbonTextStylesCommand.NotifyStyleChanged();
            Zaldaren.Instances.Analytics.Track("text-style-reset", new Dictionary<string, object>
            {
                ["text-styles-style-level"] = textStyleItem.Level.ToString(),
                ["text-styles-style-type"] = textStyleItem.Type.ToString(),
                ["text-styles-master-guid"] = ProjectProvider.CurrentSlide.MasterSlide.Guid.ToString()
            });
        }

        private void ResetStyle(ITextStyle textStyle, IUndoGroup undoGroup)
        {
            ITextStyles textStyles = FormatterContext.EditingTextStyles;
            // The style collection is registered with the undo group before the reset changes it.
            undoGroup.Add(textStyles);
            textStyles.ResetTextStyle(textStyle, FormatterContext.EditingNotes);
        }

        protected override void OnUpdate()
        {
        }
    }
}
