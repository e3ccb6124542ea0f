/*
 * Defines two slide-editing commands. The slide master command uses the Ctrl+M shortcut and is
 * enabled only in slide view when there is a project and a current slide. The abstract stock media
 * command builds a stock media provider through a factory and inserts its configured media type
 * into the current slide when run. Its label, tooltip and icon come from the media type and image
 * it is constructed with, and its enabled state follows EditingSlide.
 */
using Zaldaren.ContentLibrary.ViewModel.StockMedia;
using Zaldaren.Design.StockMedia;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using System.Threading.Tasks;

namespace Zaldaren.Design.Commands;

public sealed class InsertSlideMasterCommand : BaseCommand
{
    internal InsertSlideMasterCommand()
	{
		Shortcut = System.Windows.Forms.Shortcut.CtrlM;
		Image = StockResources.GetSharedImage(StockImages.SlideMaster);
		Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged;
	}

	public override string Text => Design.Properties.Resources.InsertSlideMasterCommandText;

	public override string ToolTipTitle => Design.Properties.Resources.InsertSlideMasterCommandToolTipTitle;

	protected override void OnExecute(params object[] values)
	{
	}

	protected override void OnUpdate()
	{
		// All three conditions must hold, so the command is disabled in any other view, with no
		// project, or when no slide is current.
		Enabled = View == Views.Slide && HasProject && ProjectProvider.CurrentSlide != null;
		Visible = true;
	}
}

internal abstract class InsertStockMediaCommand : AsyncBaseCommand, IInitializable
{
    private readonly IStockMediaProvider stockMediaProvider;
    private readonly StockMediaType stockMediaType;

    public override string Text => stockMediaType.GetPluralDisplayName();

    public override string ToolTipTitle => stockMediaType.GetToolTip();

    /// <summary>
    /// Subclasses go through this constructor, which always supplies a new StockMediaFactory to the
    /// private one.
    /// </summary>
    protected InsertStockMediaCommand(StockMediaType stockMediaType, StockImages stockImage)
        : this(new StockMediaFactory(), stockMediaType, stockImage)
    {
    }

    private InsertStockMediaCommand(IStockMediaFactory stockMediaFactory, StockMediaType stockMediaType, StockImages stockImage)
    {
        this.stockMediaType = stockMediaType;
        // Lambdas are passed instead of values, so the provider reads the undo manager and slide
        // view each time it calls them, not once at construction.
        stockMediaProvider = stockMediaFactory.CreateProvider(() => CommandBase.UndoManager, () => SlideView);
        // The |= adds these flags and keeps any that were already set.
        Events |= ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
        this.Image = StockResources.GetSharedImage(stockImage);
    }

	/// <summary>
	/// This sets visibility and enabled state once, before any OnUpdate call.
	/// </summary>
	public void Initialize()
	{
	    SetVisibleAndEnabledState();
	}

	protected override void OnUpdate()
    {
        SetVisibleAndEnabledState();
    }

	protected override Task OnExecuteAsync(params object[] values)
	{
        // The provider's task is returned directly, without awaiting, so the caller observes its
        // completion and any failure.
        return stockMediaProvider.InsertIntoCurrentSlideAsync(stockMediaType);
	}
	private void SetVisibleAndEnabledState()
	{
		Visible = true;
		Enabled = EditingSlide;
	}
}
