/*
 * Preview image for the slide selection. It draws a border unless the last selected item is
 * built-in, and Execute either opens the package URL of a locked selection or hands off to the
 * injected executer.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    using System.Linq;

    using Zaldaren.ContentLibrary.ViewModel.Templates;
    using Zaldaren.ThreeSixty.Model;

    internal sealed class SlidePreviewImage : PreviewImage<ISlideMeta>
    {
        public override bool DrawBorder
        {
            get
            {
                // Uses the last selected item, so it needs a non-empty selection.
                return !(this.selection.Current.Last() is IBuiltInSlideMeta);
            }
        }

        public SlidePreviewImage(ISelection<ISlideMeta> selection, IBitmapPrimitiveProvider bitmapPrimitiveProvider, IExecuter executer, IEnableable enableable, IUrlHandler urlHandler)
            : base(selection, bitmapPrimitiveProvider, executer, enableable, urlHandler)
        {
        }

        public override void Execute()
        {
            // A disabled image ignores execution entirely.
            if (!this.Enabled)
            {
                return;
            }

            // A locked selection opens the first item's package URL instead of running the
            // executer, and the executer is not called.
            if (this.selection.IsLocked)
            {
                var contentLibraryPackageMeta = this.selection.Current.First().PackageReference as IContentLibraryPackageMeta;
                this.urlHandler.Open(contentLibraryPackageMeta.Url, true);
                return;
            }

            this.executer.Execute();
        }
    }
}
