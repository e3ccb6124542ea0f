/*
 * Offers a command that stores the appearance of the one selected shape as the project-wide
 * default for that kind of shape. Text reads the shape's first default-appearance key to pick a
 * caption naming the shape kind. OnUpdate enables and shows the command only when a slide is
 * current and exactly one shape with at least one key is selected. OnExecute writes the appearance
 * for every key into the project inside a single undo group.
 */
using System.Collections.Generic;

using Zaldaren.Undo;
using Zaldaren.Windows.Forms;

using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Commands
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public sealed class SetAsDefaultShapeCommand : BaseCommand
	{
		internal SetAsDefaultShapeCommand()
		{
			Events = ProjectEvent.None;
		}

        public override string Text
        {
            get
            {
                IReadOnlyList<IShape> shapes = FormatterContext.Shapes;
                if (shapes.Count == 1)
                {
                    IList<object> keys = shapes[0].GetDefaultShapeAppearanceKeys();
                    if (keys is not null && keys.Count > 0)
                    {
                        object key = keys[0];
                        Enabled = true;
                        string skey = key.ToString();
                        // Only the first key picks the caption. For example, "PillButton" misses
                        // this switch, fails both prefix tests below and lands on the button
                        // caption.
                        switch (skey)
                        {
                            case "TextBox":
                                return Resources.SetAsDefaultTextBox;
                            case "Line":
                                return Resources.SetAsDefaultLine;
                            case "Title":
                                return Zaldaren.Resources.StockResources.GetString("SetAsDefaultTitle");
                            case "Subtitle":
                                return Zaldaren.Resources.Properties.Resources.SetAsDefaultSubTitle;
                        }
                        // Prefix matching covers any key text that begins with this word, so all
                        // such keys share one caption.
                        if (skey.StartsWith("RadioBackground", System.StringComparison.Ordinal))
                        {
                            return Resources.SetAsDefaultRadioButton;
                        }
                        else if (skey.StartsWith("CheckBackground", System.StringComparison.Ordinal))
                        {
                            return Resources.SetAsDefaultCheckBox;
                        }
                        else if (skey == "Button" || skey == "PillButton" || skey == "RectButton")
                        {
                            return Resources.SetAsDefaultButton;
                        }
                        else if (skey == "Callout")
                        {
                            return Resources.SetAsDefaultCaption;
                        }
                        else if (skey == "MarkerIcon")
                        {
                            return Resources.SetAsDefaultMarker;
                        }
                        // Any key not matched above gets the generic shape caption.
                        return Resources.SetAsDefaultShape;
                    }
                }
                // This is reached when nothing is selected, when several shapes are selected, or
                // when the single shape's key list is null or empty.
                return Resources.SetAsDefaultShapeCommandText;
            }
        }
        public override string ToolTipTitle
        {
            get
            {
                return string.Empty;
            }
        }

		protected override void OnExecute(params object[] values)
		{
			if (ProjectProvider.CurrentSlide is not null)
			{
                IReadOnlyList<IShape> shapes = FormatterContext.Shapes;
                if (shapes.Count == 1)
				{
                    IShape shape = shapes[0];
                    IList<object> keys = shape.GetDefaultShapeAppearanceKeys();
                    if (keys is not null && keys.Count > 0)
                    {
                        // Grouping the writes lets all keys of one shape be undone in a single
                        // step.
                        using (UndoManager.BeginUndoGrouping(Resources.SetAsDefaultShapeCommandTransactionName, null))
                        {
                            // Every key is applied here, not only the first key that chose the
                            // caption.
                            foreach (object key in keys)
                            {
                                IAppearance appearance = shape.GetDefaultShapeAppearance(key);
                                Project.SetDefaultShapeAppearance(key, appearance);
                            }
                        }
                    }
                }
            }
		}

		protected override void OnUpdate()
		{
			// Starts disabled, so any failed check below leaves the command off.
			Enabled = false;

			if (ProjectProvider.CurrentSlide is not null)
			{
                IReadOnlyList<IShape> shapes = FormatterContext.Shapes;
                if (shapes.Count == 1)
                {
                    IList<object> keys = shapes[0].GetDefaultShapeAppearanceKeys();
                    if (keys is not null && keys.Count > 0)
                    {
                        Enabled = true;
                    }
                }
				// Visibility follows Enabled only while a slide is current; with no current slide,
				// Visible keeps whatever value it had before.
				Visible = Enabled;
			}

			Refresh();
		}
	}
}
