namespace ElbeLia.Commands.FormViewCommands;

using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using ElbeLia.Commands.TabCommands;
using ElbeLia.Properties;
using ResourcesRes = Zaldaren.Resources.Properties.Resources;

/// <summary>
/// The question form's sound button: opens the sound drop-down. HasSound tells whether the
/// current question has its sound; DoUpdate refreshes the sound commands after it changed.
/// </summary>
internal sealed class RibbonFormViewSoundCommand : BaseCommand, IRibbonPopupCommand
{
    private FormViewSoundRibbonPopup? popup;

    public override string Text => Resources.SoundNewLine;

    public override string ToolTipTitle => ResourcesRes.InsertSoundToolTip;

    public RibbonFormViewSoundCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.Sound);
        Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.ShapeSelectionChanged;
    }

    public IRibbonPopup Popup => popup ??= new FormViewSoundRibbonPopup();

    /// <summary>
    /// True when the current question's sound (the shape its SoundGuid names) is among its shapes.
    /// </summary>
    public static bool HasSound
    {
        get
        {
            var interaction = RibbonTabQuestionCommand.GetInteraction();
            return interaction?.Shapes.GetShape(interaction.SoundGuid) is not null;
        }
    }

    /// <summary>
    /// The sound commands show or hide with HasSound, so each is updated once the sound changed.
    /// </summary>
    public static void DoUpdate()
    {
        Command.GetCommand<FormViewImportSoundCommand>()?.Update();
        Command.GetCommand<FormViewRecordMicCommand>()?.Update();
        Command.GetCommand<FormViewPlaySoundCommand>()?.Update();
        Command.GetCommand<FormViewEditSoundCommand>()?.Update();
        Command.GetCommand<FormViewRemoveSoundCommand>()?.Update();
        (Command.GetCommand<RibbonFormViewSoundCommand>()?.popup)?.PopulateMenu();
    }

    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = true;
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing && popup != null)
        {
            popup.Dispose();
            popup = null;
        }
    }
}
