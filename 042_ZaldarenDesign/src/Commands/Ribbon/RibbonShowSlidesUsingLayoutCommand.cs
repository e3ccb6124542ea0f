/*
 * Finds every slide in the current project that uses a given layout, or a given master, and lists
 * those slides in a dialog. OnExecute takes the layout from its first argument or from the current
 * slide. It then tests each slide of every scene with IsSlideUsingLayout. When nothing matches it
 * shows an information message; otherwise it opens a modal dialog centered on the main form. The
 * master and layout cases differ only in the match rule and in which strings are shown.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
	public sealed class RibbonShowSlidesUsingLayoutCommand : BaseCommand
	{
		public override string Text => Resources.ShowSlidesUsingLayout;

		public override string ToolTipTitle => Text;

		internal RibbonShowSlidesUsingLayoutCommand()
		{
			Enabled = true;
			Visible = true;
			Image = StockResources.GetSharedImage(StockImages.SlideLayout);

			Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
		}

		protected override void OnExecute(params object[] values)
		{
			// A caller may pass a layout as the first argument; otherwise the current slide is
			// used, and it only counts when it is itself a layout.
			IBaseLayout layout = values is { Length: > 0 } && values[0] is IBaseLayout specifiedLayout
				? specifiedLayout
				: ProjectProvider.CurrentSlide as IBaseLayout;

			IProject project = ProjectProvider.Current;

			if (project == null || layout == null)
			{
				return;
			}

			List<ISlide> slides = project.GetAllScenes()
				.SelectMany(scene => scene.Slides)
				.Where(slide => IsSlideUsingLayout(slide, layout))
				.ToList();

			if (slides.Count == 0)
			{
				MessageBoxEx.ShowInformation(
					layout is IMasterSlide
						? Resources.NoSlidesUsingMaster
						: Resources.NoSlidesUsingLayout);

				return;
			}

			string title = layout is IMasterSlide
				? Resources.SlidesUsingMasterDialogTitle
				: Resources.SlidesUsingLayoutDialogTitle;

			string header = string.Format(Resources.SlidesUsingLayoutHeader, layout.Name);

			SlidesUsingLayoutDialog dialog = new SlidesUsingLayoutDialog(title, header, slides);
			dialog.ShowCenteredDialog(MainFormBase.Current.Handle);
		}

		protected override void OnUpdate()
		{
			Enabled = HasProject;
			Visible = true;
		}

		private static bool IsSlideUsingLayout(ISlide slide, IBaseLayout layout)
		{
			if (slide == null || layout == null)
			{
				return false;
			}

			// A master matches a slide through the slide's own master or through the master of any
			// of its sub-slides, so one matching sub-slide is enough.
			if (layout is IMasterSlide master)
			{
				return slide.MasterSlide == master ||
				       slide.SubSlides?.Any(subSlide => subSlide.MasterSlide == master) == true;
			}

			// A plain layout is compared by reference the same way, against the slide's Layout or
			// any sub-slide's Layout; null SubSlides count as no match.
			return slide.Layout == layout ||
			       slide.SubSlides?.Any(subSlide => subSlide.Layout == layout) == true;
		}
	}
}
