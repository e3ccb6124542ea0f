using System;
using System.Linq;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Ribbon.Items;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms.Commands;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// The base of the ribbon's encoding combo boxes of audio and video: the choice (Automatic or
/// None) sets whether the selected media are compressed on publish, in one undo step.
/// </summary>
public abstract class RibbonMediaEncodingBase : BaseCommand, IRibbonWidgetCommand
{
    private MediaCompressionComboBox comboBox;

    protected RibbonMediaEncodingBase()
    {
        Events = ProjectEvent.ShapeSelectionChanged | ProjectEvent.HistoryChanged;
    }

    public override string Text => Resources.RibbonMediaEncodingText;

    public MediaCompressionComboBox ComboBox
    {
        get
        {
            if (comboBox == null)
            {
                comboBox = new MediaCompressionComboBox { Command = this };
                comboBox.MediaCompressionSelected += OnMediaCompressionSelected;
            }

            return comboBox;
        }
    }

    public WidgetBase Widget => ComboBox;

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = HasProject && FormatterContext.SupportsCompressOnPublish;
    }

    private void OnMediaCompressionSelected(object sender, TypedEventArgs<bool> e)
    {
        // The combo reselects its item when the state is loaded; an unchanged value adds no step.
        if (FormatterContext.CompressOnPublish == e.Value)
        {
            return;
        }

        using (Zaldaren.Undo.IUndoGroup group = UndoManager.BeginUndoGrouping(Resources.CompressOnPublishTransactionName, null))
        {
            foreach (var shape in FormatterContext.Shapes.Where(shape => shape is IVideoShape || shape is ISound))
            {
                group.Add(shape);
            }

            FormatterContext.CompressOnPublish = e.Value;
        }
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing && comboBox != null)
        {
            comboBox.MediaCompressionSelected -= OnMediaCompressionSelected;
            comboBox.Dispose();
            comboBox = null;
        }
    }
}
