/*
 * Public entry points of the content library UI. Each method takes an owner window and the current
 * connection status. The character methods return a configuration; the other methods return
 * slides, stock media or team slide results, and the team slide methods are asynchronous.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.ContentLibrary.ViewModel.Characters;
using Zaldaren.ContentLibrary.ViewModel.StockMedia;
using Zaldaren.ContentLibrary.ViewModel.Templates;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;

namespace Zaldaren.ContentLibrary.View
{
    public interface IView
    {
        /// <summary>
        /// Adds a new character, so unlike the edit and replace methods it takes no existing
        /// configuration.
        /// </summary>
        ICharacterConfiguration AddCharacter(IWin32Window owner, CropType cropType, ConnectionStatus connectionStatus);
        ICharacterConfiguration EditCharacter(IWin32Window owner, CropType cropType, ICharacterConfiguration existingCharacterConfiguration, ConnectionStatus connectionStatus );
        /// <summary>
        /// The pose and expression variants take the photographic or illustrated configuration type
        /// specifically.
        /// </summary>
        ICharacterConfiguration EditPhotographicPose(IWin32Window owner, CropType cropType, IPhotographicCharacterConfiguration existingCharacterConfiguration, ConnectionStatus connectionStatus);
        ICharacterConfiguration EditIllustratedExpression(IWin32Window owner, CropType cropType, IIllustratedCharacterConfiguration existingCharacterConfiguration, ConnectionStatus connectionStatus);

        /// <summary>
        /// The replace methods mirror the edit methods parameter for parameter.
        /// </summary>
        ICharacterConfiguration ReplaceCharacter(IWin32Window owner, CropType cropType, ICharacterConfiguration existingCharacterConfiguration, ConnectionStatus connectionStatus);
        ICharacterConfiguration ReplacePhotographicPose(IWin32Window owner, CropType cropType, IPhotographicCharacterConfiguration existingCharacterConfiguration, ConnectionStatus connectionStatus);
        ICharacterConfiguration ReplaceIllustratedExpression(IWin32Window owner,CropType cropType, IIllustratedCharacterConfiguration existingCharacterConfiguration, ConnectionStatus connectionStatus);

        /// <summary>
        /// The internal TemplateView.AddSlides takes these parameters in this order.
        /// </summary>
        IEnumerable<ISlideMeta> AddSlides(IWin32Window owner, ConnectionStatus connectionStatus, IEnumerable<SlideType> includedSlideTypes, IEnumerable<SlideType> includedSlideTypeFilters, IEnumerable<SlideType> appliedSlideTypeFilters, bool includeQuizzingFilter, IEnumerable<string> inUseTemplateIds, IEnumerable<IBuiltInSlide> builtInSlides, IBrowserContext browserContext, IContentLibraryViewOptions viewOptions);

        /// <summary>
        /// The media type is nullable, and a separate list constrains which types are allowed.
        /// </summary>
        IEnumerable<StockMediaResult> AddStockMedia(IWin32Window owner, ConnectionStatus connectionStatus, StockMediaType? stockMediaType, bool multiSelect, IEnumerable<StockMediaType> allowedStockMediaTypes);

        /// <summary>
        /// Returns a single team template; the method below returns a sequence of team slides.
        /// </summary>
        Task<ITeamTemplate> CreateProjectFromTeamTemplateAsync(IWin32Window owner, ITeamSlides teamSlides, ConnectionStatus connectionStatus, ITeamSlidesManifest teamSlidesManifest);
        Task<IEnumerable<ITeamSlide>> InsertTeamSlidesAsync(IWin32Window owner, ITeamSlides teamSlides, ConnectionStatus connectionStatus, ITeamSlidesManifest teamSlidesManifest);
    }
}
