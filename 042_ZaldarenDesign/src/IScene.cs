using System.Collections.Generic;
using System.ComponentModel;
using Zaldaren.Collections;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Triggers;
using Zaldaren.Model;
using Zaldaren.Windows.Forms.Spelling;
using Zaldaren.Player;
using Zaldaren.ProjectVisitor;
using Zaldaren.Translation;
using Zaldaren.Globalization;

namespace Zaldaren.Design
{
    /// <summary>
    /// Represents a scene.
    /// </summary>
    /// <remarks>
    /// Consists of a collection of slides and child scenes.
    /// </remarks>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1010:CollectionsShouldImplementGenericInterface")]
    public interface IScene : Zaldaren.Collections.ICollectionItem, IAssetUser, INotifyPropertyChanged, IBranchItem, IBranchList, IPlayerScene, IPlayerOutline, IPlayerOutlineItem, IPlayerLayoutProvider, IClipboardProjectDataProvider, IIssueProviders, ITriggerBranching
    {
        /// <summary>
        /// The scene's key in the published player, seen from the context (null: from the top).
        /// </summary>
        string GetAbsoluteKey(object context = null);

        /// <summary>
        /// Gets/sets the scene title.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the scene guid.
        /// </summary>
        System.Guid Guid { get; set; }

        /// <summary>
        /// Gets an identifier for the scene that is unique within the project.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Gets the child scenes.
        /// </summary>
        IScenes Scenes { get; set; }

        /// <summary>
        /// Gets the slides that belong to the scene.
        /// </summary>
        ISlides Slides { get; }

        /// <summary>
        /// Gets whether or not the name is empty.
        /// </summary>
        bool NameIsEmpty { get; }
                
        /// <summary>
        /// Gets/sets the scene description.
        /// </summary>
        string Description { get; set;}

        /// <summary>
        /// Gets or sets the primary slide.
        /// </summary>
        ISlide Primary { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not the scene is hidden in the output.
        /// </summary>
        bool Hidden { get; set; }

        /// <summary>
        /// Gets whether or not the scene is randomized.
        /// </summary>
        bool IsRandomized { get; }

        /// <summary>
        /// Gets the count of slides to randomize.
        /// </summary>
        int RandomizeSlideCount { get; }

        /// <summary>
        /// Gets whether or not the scene is in a state where slides are being pasted.
        /// </summary>
        bool SlidePasting { get; }
        
        /// <summary>
        /// The project file instance.
        /// </summary>
        IProjectFile ProjectFile { get; }

        /// <summary>
        /// Gets whether or not the scene can be deleted.
        /// </summary>
        bool CanDelete { get; }

        /// <summary>
        /// Adds the specified blocks to the spell checker.
        /// </summary>
        void AddBlocksToSpellCheck(BlockCollection blocks);
        
        /// <summary>
        /// Gets all slides, not scenes.
        /// </summary>
        ISlide[] GetSlides();

        /// <summary>
        /// Determines whether or not the slides have any assets that are older than the specified asset in this or child scenes.
        /// </summary>
        bool AssetIsDirty(System.Guid assetGuid);
        
        /// <summary>
        /// Updates the slides and child scenes for the specified asset.
        /// </summary>
        void UpdateForAsset(System.Guid assetGuid);

        /// <summary>
        /// Determines whether or not the scene is considered a slide bank for the specified player.
        /// </summary>
        bool IsSlideBank(IPlayerService service);

        /// <summary>
        /// Gets the slide with the specified guid.
        /// </summary>
        /// <param name="guid">guid of the slide to find.</param>
        /// <returns>The slide with the given guid.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.String.ToUpper")]
        ISlide GetSlide(System.Guid guid);

        /// <summary>
        /// Gets the slide with the specified key.
        /// </summary>
        /// <param name="key">key of the slide to find.</param>
        /// <returns>The slide with the given key.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.String.ToUpper")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        ISlide GetSlide(string key);

        /// <summary>
        /// Makes the scene dirty.
        /// </summary>
        /// <param name="visualChange">Indicates whether or not the change affects the visual appearance of the scene.</param>
        void MakeDirty(bool visualChange);

        /// <summary>
        /// A project-wide list is built with IProject.GetVariablesUsed.
        /// </summary>
        IList<VariableReferenceItem> GetVariablesUsed();
        
        /// <summary>
        /// Pair with EndSlidePaste. SlidePasting reports whether a paste is in progress.
        /// </summary>
        void BeginSlidePaste();

        void EndSlidePaste();

        /// <summary>
        /// FindSlideDrawSlides and FindNonSlideDrawSlides split the slides on whether they are
        /// slide-draw slides.
        /// </summary>
        List<ISlide> FindSlideDrawSlides();

        List<ISlide> FindNonSlideDrawSlides();

        bool HasPlayerBottomButtons();

        bool HasPlayerSideBar();

        bool HasPlayerTitleLinks();

        /// <summary>
        /// The slide is replaced by a list that can hold more than one slide.
        /// </summary>
        void ReplaceSlide(ISlide slideToReplace, List<ISlide> replacementSlides);

        /// <summary>
        /// Name for the given language.
        /// </summary>
        string GetNameForLanguage(ILanguage language);

        string DisplayNameForLanguage(ILanguage language);
    }
}
