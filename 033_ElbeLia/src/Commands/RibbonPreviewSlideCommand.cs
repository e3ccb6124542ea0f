/*
 * Previews slides from the ribbon and picks its source by view. In the slide master view it starts
 * from and plays the current slide; in other views it uses the single selected slide through the
 * selected-slides content provider. OnUpdate sets the useCurrentSlide flag that StartingID and
 * ContentProvider read, so an update must come before those are used.
 */
using Zaldaren.Configuration;
using Zaldaren.Design;
using Autofac;
using System.Linq;
using Dalretro.Audio;

namespace ElbeLia.Commands
{
    public sealed class RibbonPreviewSlideCommand :
        Zaldaren.Design.Commands.Ribbon.RibbonPreviewSlideCommand
    {
        private bool useCurrentSlide;

        public override string Text => Shared.Properties.Resources.PreviewSlide;

        protected override string StartingID =>
            !useCurrentSlide ? SelectedSlidesProvider.SelectedSlides.FirstOrDefault().GetAbsoluteKey(null) : ProjectProvider.CurrentSlide.GetAbsoluteKey(null);

        protected override Zaldaren.Player.IPlayerContentProvider ContentProvider =>
            !useCurrentSlide ? SelectedSlidesPlayerContentProvider : ProjectProvider.CurrentSlide as Zaldaren.Player.IPlayerContentProvider;

        private static ISelectedSlidesProvider SelectedSlidesProvider =>
            ContainerFactoryBase.Container.Resolve<ISelectedSlidesProvider>();

        private static ElbeLia.SelectedItems.SelectedSlidesPlayerContentProvider SelectedSlidesPlayerContentProvider =>
            ContainerFactoryBase.Container.Resolve<ElbeLia.SelectedItems.SelectedSlidesPlayerContentProvider>();

        protected override void OnUpdate()
        {
            base.OnUpdate();
            useCurrentSlide = View == Zaldaren.Design.UI.ViewType.SlideMaster;

            // In the slide master view this needs a current slide that is not a question bank
            // slide. In other views exactly one slide must be selected and the view must not be
            // question banks.
            Enabled = HasProject && (View ==
                                     Zaldaren.Design.UI.ViewType.SlideMaster ? ProjectProvider.CurrentSlide != null && ProjectProvider.CurrentSlide is not Quiz.IQuestionBankSlide : SelectedSlidesProvider.SelectedSlides.Count() == 1 && View != Zaldaren.Design.UI.ViewType.QuestionBanks);
            Refresh();
        }
    }
}
