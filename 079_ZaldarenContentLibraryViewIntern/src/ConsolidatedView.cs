/*
 * Single entry point that combines four content views and forwards each call to the one that owns
 * it. Character, pose and expression calls go to CharacterView, slide insertion to TemplateView,
 * stock media to StockMediaView and team slides to TeamSlidesView. It keeps no state beyond those
 * four references and adds no checks, so results, nulls and exceptions come straight from the
 * target view.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.ContentLibrary.ViewModel.StockMedia;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.ContentLibrary.ViewModel.Templates;
using System.Threading.Tasks;

namespace Zaldaren.ContentLibrary.View.Internal
{
    internal sealed class ConsolidatedView : IView, ISingleCharacterView
    {
        /// <summary>
        /// The four target views are supplied together in the constructor and never replaced
        /// afterwards.
        /// </summary>
        private readonly CharacterView characterView;
        private readonly TemplateView templateView;
        private readonly StockMediaView stockMediaView;
        private readonly TeamSlidesView teamSlidesView;

        /// <summary>
        /// Arguments are stored as given; a null view shows up only as a NullReferenceException
        /// when a call reaches it.
        /// </summary>
        public ConsolidatedView(CharacterView characterView, TemplateView templateView, StockMediaView stockMediaView, TeamSlidesView teamSlidesView)
        {
            this.characterView = characterView;
            this.templateView = templateView;
            this.stockMediaView = stockMediaView;
            this.teamSlidesView = teamSlidesView;
        }

        /// <summary>
        /// Returns the chosen configuration, or null when CharacterView declines to open or the
        /// dialog is not confirmed.
        /// </summary>
        public ICharacterConfiguration AddCharacter(System.Windows.Forms.IWin32Window owner, CropType cropType, ConnectionStatus connectionStatus)
        {
            return characterView.AddCharacter(owner, cropType, connectionStatus);
        }

        public ICharacterConfiguration EditCharacter(System.Windows.Forms.IWin32Window owner, CropType cropType, ICharacterConfiguration existingCharacterConfiguration, ConnectionStatus connectionStatus)
        {
            return characterView.EditCharacter(owner, cropType, existingCharacterConfiguration, connectionStatus);
        }

        /// <summary>
        /// The factory argument becomes CharacterView's override, so only the browser model uses
        /// it.
        /// </summary>
        public ICharacterConfiguration EditSingleCharacter(System.Windows.Forms.IWin32Window owner, CropType cropType, ICharacterConfiguration existingCharacterConfiguration,
            ConnectionStatus connectionStatus, ICharacterFactory characterFactory)
        {
            return characterView.EditSingleCharacter(owner, cropType, existingCharacterConfiguration, connectionStatus, characterFactory);
        }

        /// <summary>
        /// This interface puts cropType before the configuration and connectionStatus last, while
        /// CharacterView takes connectionStatus second. The arguments are reordered here, so keep
        /// both sides in step when changing either signature.
        /// </summary>
        public ICharacterConfiguration EditPhotographicPose(System.Windows.Forms.IWin32Window owner, CropType cropType, IPhotographicCharacterConfiguration existingCharacterConfiguration,
            ConnectionStatus connectionStatus)
        {
            return characterView.EditPhotographicPose(owner, connectionStatus, cropType, existingCharacterConfiguration);
        }

        /// <summary>
        /// Reordered in the same way as EditPhotographicPose.
        /// </summary>
        public ICharacterConfiguration EditIllustratedExpression(System.Windows.Forms.IWin32Window owner, CropType cropType, IIllustratedCharacterConfiguration existingCharacterConfiguration,
            ConnectionStatus connectionStatus)
        {
            return characterView.EditIllustratedExpression(owner, connectionStatus, cropType, existingCharacterConfiguration);
        }

        /// <summary>
        /// Opens the browser in replace mode on the Character page.
        /// </summary>
        public ICharacterConfiguration ReplaceCharacter(System.Windows.Forms.IWin32Window owner, CropType cropType, ICharacterConfiguration existingCharacterConfiguration, ConnectionStatus connectionStatus)
        {
            return characterView.ReplaceCharacter(owner, cropType, existingCharacterConfiguration, connectionStatus);
        }

        /// <summary>
        /// Replace mode on the Avatar page, with the same argument reordering as
        /// EditPhotographicPose.
        /// </summary>
        public ICharacterConfiguration ReplacePhotographicPose(System.Windows.Forms.IWin32Window owner, CropType cropType, IPhotographicCharacterConfiguration existingCharacterConfiguration,
            ConnectionStatus connectionStatus)
        {
            return characterView.ReplacePhotographicPose(owner, connectionStatus, cropType, existingCharacterConfiguration);
        }

        /// <summary>
        /// Replace mode on the Expression page, reordered like the other expression call.
        /// </summary>
        public ICharacterConfiguration ReplaceIllustratedExpression(System.Windows.Forms.IWin32Window owner, CropType cropType, IIllustratedCharacterConfiguration existingCharacterConfiguration,
            ConnectionStatus connectionStatus)
        {
            return characterView.ReplaceIllustratedExpression(owner, connectionStatus, cropType, existingCharacterConfiguration);
        }

        /// <summary>
        /// Every filter, template id, built-in slide, context and option argument is forwarded to
        /// TemplateView unchanged and in the same order.
        /// </summary>
        public IEnumerable<ISlideMeta> AddSlides(System.Windows.Forms.IWin32Window owner, ConnectionStatus connectionStatus, IEnumerable<SlideType> includedSlideTypes,
            IEnumerable<SlideType> includedSlideTypeFilters, IEnumerable<SlideType> appliedSlideTypeFilters, bool includeQuizzingFilter, IEnumerable<string> inUseTemplateIds,
            IEnumerable<IBuiltInSlide> builtInSlides, IBrowserContext browserContext, IContentLibraryViewOptions viewOptions)
        {
            return templateView.AddSlides(owner, connectionStatus, includedSlideTypes, includedSlideTypeFilters, appliedSlideTypeFilters, includeQuizzingFilter, inUseTemplateIds, builtInSlides, browserContext, viewOptions);
        }

        /// <summary>
        /// A null stockMediaType is passed on as is; the result sequence comes straight from
        /// StockMediaView.
        /// </summary>
        public IEnumerable<StockMediaResult> AddStockMedia(System.Windows.Forms.IWin32Window owner, ConnectionStatus connectionStatus, StockMediaType? stockMediaType,
            bool multiSelect, IEnumerable<StockMediaType> allowedStockMediaTypes)
        {
            return stockMediaView.AddStockMedia(owner, connectionStatus, stockMediaType, multiSelect, allowedStockMediaTypes);
        }

        /// <summary>
        /// Returns TeamSlidesView's task without awaiting it, so completion and exceptions surface
        /// at the caller's await.
        /// </summary>
        public Task<ITeamTemplate> CreateProjectFromTeamTemplateAsync(System.Windows.Forms.IWin32Window owner, ITeamSlides teamSlides, ConnectionStatus connectionStatus,
            ITeamSlidesManifest teamSlidesManifest)
        {
            return teamSlidesView.CreateProjectFromTeamTemplateAsync(owner, teamSlides, connectionStatus, teamSlidesManifest);
        }

        /// <summary>
        /// Also returns the task directly, with no extra state machine.
        /// </summary>
        public Task<IEnumerable<ITeamSlide>> InsertTeamSlidesAsync(System.Windows.Forms.IWin32Window owner, ITeamSlides teamSlides, ConnectionStatus connectionStatus,
            ITeamSlidesManifest teamSlidesManifest)
        {
            return teamSlidesView.InsertTeamSlidesAsync(owner, teamSlides, connectionStatus, teamSlidesManifest);
        }
    }
}
