/*
 * Converts a slide into a free-form quiz slide. Execute targets the first argument when arguments
 * are given, otherwise the current slide, and returns if that target is not an ISlide. With
 * slide-layer rendering suspended, it records the slide in one undo group, asks the
 * CreateInteraction hook for the shape, and runs either the new-slide or the existing-slide setup
 * hook. It then sets the layout type and leaves only a submit button for navigation. Subclasses
 * supply the shape and the setup by overriding the virtual hooks.
 */
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.SlideLayers;
using Zaldaren.Enums;
using ElbeLia.Forms;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.Shapes;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Autofac;

namespace ElbeLia.Commands;

public class InsertFreeFormInteractionCommandBase : BaseCommand
{
	public override string Text => Resources.FreeSpaceForm;

	public override string ToolTipTitle => string.Empty;

	protected InsertFreeFormInteractionCommandBase()
	{
		base.Events = ProjectEvent.None;
	}

	protected virtual IInteractionBaseShape CreateInteraction(ISlideBase slide)
	{
		return null;
	}

	protected virtual void SetupInteractionForNewSlide(ISlideBase slide)
	{
	}

	protected virtual void SetupInteractionForExistingSlide(ISlideBase slide)
	{
	}

	protected virtual bool ShouldOpenDialog => true;

	protected override void OnExecute(params object[] values)
	{
		ISlide slide = ProjectProvider.CurrentSlideBase as ISlide;
		bool flag = false;
		// Passed arguments mark the slide as new, which selects SetupInteractionForNewSlide and
		// skips the sub-slide creation below.
		if (!CommandBase.IsNullOrEmpty(values))
		{
			slide = values[0] as ISlide;
			flag = true;
		}
		if (slide == null)
		{
			return;
		}
		ISlideLayersView slideLayersPanel = ((exMainForm)BaseCommand.MainForm).SlideLayersPanel;
		slideLayersPanel.SuspendRender();
		try
		{
			using IUndoGroup undoGroup = CommandBase.UndoManager.BeginUndoGrouping(Resources.InsertInteraction);
			// The slide is added before the interaction is created, so the group records it ahead
			// of every edit below.
			undoGroup.Add(slide);
			IInteractionBaseShape interactionBaseShape = CreateInteraction(slide);
			if (flag)
			{
				SetupInteractionForNewSlide(slide);
			}
			else
			{
				SetupInteractionForExistingSlide(slide);
				// Feedback by interaction needs sub-slides, and these are added to the undo group too.
				if (interactionBaseShape.FeedbackType == InteractionFeedbackType.ByInteraction)
				{
					interactionBaseShape.CreateInteractionSubSlides();
					undoGroup.Add(slide.SubSlides);
				}
			}
			slide.LayoutSlideType = "Quiz Questions";
			if (slide.HasSlideNavigationData)
			{
				slide.SlideNavigationData.PreviousButton = false;
				slide.SlideNavigationData.PreviousGesture = false;
				slide.SlideNavigationData.NextButton = false;
				slide.SlideNavigationData.NextGesture = false;
				slide.SlideNavigationData.SubmitButton = true;
			}
		}
		finally
		{
			// Runs in finally, so rendering resumes with the currently selected layer even if a
			// step above throws.
			slideLayersPanel.ResumeRender(ContainerFactoryBase.Container.Resolve<ISlideLayerController>().Selected);
		}
	}

	protected override void OnUpdate()
	{
		base.Visible = true;
		base.Enabled = true;
	}
}
