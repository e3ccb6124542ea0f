using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Collections;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Triggers;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;

namespace Zaldaren.Design;

/// <summary>
/// A scene of the project: its slides, its child scenes and the slide it starts with.
/// </summary>
[Serializable]
public class Scene : HistoryCollectionItem, IScene, ITriggerBranching, Zaldaren.Globalization.ITranslationItemsProvider, Zaldaren.Globalization.ITranslationNode
{
    #region Member Variables

    private string name = string.Empty;

    private string description = string.Empty;

    private ISlides slides;

    private IScenes scenes;

    private ISlide primary;

    private bool hidden;

    private int slidePasteCount;

    #endregion

    #region Constructors

    public Scene()
    {
        slides = CreateSlidesInstance();
    }

    public Scene(Scene other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        name = other.name;
        description = other.description;
        hidden = other.hidden;
        slides = new Slides((Slides)other.slides, copyOptions) { Scene = this };
        scenes = other.scenes;
        primary = other.primary == null ? null : slides.ElementAtOrDefault(other.slides.IndexOf(other.primary));
    }

    public Scene(XElement xelement, IXContext context) : base(xelement, context)
    {
        slides ??= CreateSlidesInstance();
    }

    protected Scene(SerializationInfo info, StreamingContext context) : base(info, context)
    {
        slides = CreateSlidesInstance();
    }

    /// <summary>
    /// The slide collection the scene holds; a kind of scene with other slides makes its own.
    /// </summary>
    protected virtual ISlides CreateSlidesInstance() => new Slides(this);

    protected virtual ISlides CreateSlidesInstance(XElement xelement, IXContext context) =>
        new Slides(xelement, context) { Scene = this };

    #endregion

    #region XML

    /// <summary>
    /// The scene in the stored scene's names (name, desc, primaryId) with its slides: a file holds
    /// each slide as a part of its own, listed by part id ("sldIdLst"); any other writer (the
    /// clipboard) gets them within the scene ("slides").
    /// </summary>
    public override XElement CreateXElement(IXWriter writer)
    {
        var xelement = base.CreateXElement(writer);
        xelement.Add(new XAttribute("name", name),
            new XAttribute("desc", description),
            new XAttribute("primaryId", primary?.Guid ?? Guid.Empty));
        if (Zaldaren.DataModel.ModelWriterExtensions.IsWritingToFile(writer))
        {
            xelement.Add(new XElement("sldIdLst", slides.Select(slide => new XElement("sldId", slide.PartId))));
            (slides as Slides)?.WriteXDocument(writer);
        }
        else
        {
            xelement.Add((slides as Slides)?.CreateXElement(writer, "slides"));
        }

        return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        name = (string)xelement.Attribute("name") ?? string.Empty;
        description = (string)xelement.Attribute("desc") ?? string.Empty;
        var slideIds = xelement.Element("sldIdLst");
        var slideList = slideIds != null && context is Document.IXStreamingContext streamingContext
            ? new XElement("slides", slideIds.Elements("sldId")
                .Select(slideId => streamingContext.GetPartById(slideId.Value))
                .Where(part => part != null)
                .Select(part =>
                {
                    using var stream = part.Read();
                    return XElement.Load(stream);
                }))
            : xelement.Element("slides");
        if (slideList != null)
        {
            slides = CreateSlidesInstance(slideList, context);
            slides.Scene = this;
            var primaryId = (Guid?)xelement.Attribute("primaryId");
            primary = slides.FirstOrDefault(slide => slide.Guid == primaryId);
        }
    }

    #endregion

    public event PropertyChangedEventHandler PropertyChanged;

    #region Properties

    public virtual string Name
    {
        get => name;
        set
        {
            if (name == value)
            {
                return;
            }

            name = value ?? string.Empty;
            MakeDirty(false);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name)));
            Zaldaren.ApplicationDispatcher.Messages.Dispatch(new Messages.NameChanged(this));
        }
    }

    public string Id => UniqueKey;

    public IScenes Scenes
    {
        get => scenes;
        set => scenes = value;
    }

    public ISlides Slides => slides;

    public bool NameIsEmpty => string.IsNullOrEmpty(name);

    public string Description
    {
        get => description;
        set
        {
            if (description != value)
            {
                description = value ?? string.Empty;
                MakeDirty(false);
            }
        }
    }

    /// <summary>
    /// The slide the scene starts with: the one set, else the first.
    /// </summary>
    public ISlide Primary
    {
        get => primary != null && slides.Contains(primary) ? primary : slides.FirstOrDefault();
        set
        {
            if (!ReferenceEquals(primary, value))
            {
                primary = value;
                MakeDirty(false);
            }
        }
    }

    public bool Hidden
    {
        get => hidden;
        set
        {
            if (hidden != value)
            {
                hidden = value;
                MakeDirty(true);
            }
        }
    }

    public bool SlidePasting => slidePasteCount > 0;

    /// <summary>
    /// The project file of the project whose scene list holds this scene.
    /// </summary>
    public IProjectFile ProjectFile => (Owner as IScenes)?.Project?.ProjectFile;

    /// <summary>
    /// A project keeps at least one scene.
    /// </summary>
    public virtual bool CanDelete => Owner is not IScenes owner || owner.Count > 1;

    public bool IsRandomized => false;

    public int RandomizeSlideCount => slides.Count;

    public IProject Project => (Owner as IScenes)?.Project;

    public string DisplayName => NameIsEmpty ? DefaultName : name;

    /// <summary>
    /// The name shown while the scene has none of its own.
    /// </summary>
    protected virtual string DefaultName => Properties.Resources.UntitledScene;

    /// <summary>
    /// Whether the scene's name is offered in a translation export.
    /// </summary>
    public virtual bool ExportNameForTranslation => true;

    /// <summary>
    /// The transcripts of the scene's slides.
    /// </summary>
    public virtual IList<IPlayerTranscript> Transcripts => slides.OfType<IPlayerTranscript>().ToList();

    /// <summary>
    /// A scene shows its start slide's thumbnail.
    /// </summary>
    public Image Thumbnail => Primary?.GetSlideImage(Math.Max(Primary.ThumbnailSize.Width, Primary.ThumbnailSize.Height));

    public IList List => (IList)slides;

    public string ConsumerName => name;

    public IAssetConsumerSlide ConsumerSlide => null;

    public virtual IndexPath IndexPath => new(Index);

    /// <summary>
    /// In the player's outline a scene is a group of its slides, linked through its start slide.
    /// </summary>
    public PlayerLinkType PlayerLinkType => PlayerLinkType.Slide;

    public bool Expand => true;

    public string Text => name;

    public string TextForLanguage(ILanguage language) => GetNameForLanguage(language);

    public bool IsGroup => true;

    public IPlayerOutline SubItems => this;

    /// <summary>
    /// The scene's player layout is its start slide's.
    /// </summary>
    public string PlayerLayoutName => (Primary as IPlayerLayoutProvider)?.PlayerLayoutName;

    #endregion

    #region Assets and clipboard data

    private IEnumerable<IClipboardProjectDataProvider> SlideData => slides.OfType<IClipboardProjectDataProvider>();

    public bool IsContainedWithinScene(object scene) => ReferenceEquals(scene, this);

    public bool IsContainedWithinSlide(object slide) => false;

    public void Navigate() => Primary?.Navigate();

    public void AddAssetReference(IAssetUsageCalculator calculator)
    {
        foreach (var slide in slides.OfType<IAssetUser>())
        {
            slide.AddAssetReference(calculator);
        }
    }

    public void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
    {
        foreach (var slide in slides.OfType<IAssetUser>())
        {
            slide.ReplaceAsset(replacementAssetInfo);
        }
    }

    public List<Guid> GetAssetGuids() => SlideData.SelectMany(data => data.GetAssetGuids()).Distinct().ToList();

    public void UpdateAsset(Guid oldAssetGuid, IAsset newAsset)
    {
        foreach (var data in SlideData)
        {
            data.UpdateAsset(oldAssetGuid, newAsset);
        }
    }

    public List<Guid> GetLayoutGuids(IProject project) =>
        SlideData.SelectMany(data => data.GetLayoutGuids(project)).Distinct().ToList();

    public void UpdateGuids(GuidChangedEventArgs e)
    {
        foreach (var data in SlideData)
        {
            data.UpdateGuids(e);
        }
    }

    public List<Guid> GetVariableGuids() => SlideData.SelectMany(data => data.GetVariableGuids()).Distinct().ToList();

    public void UpdateVariable(IVariable oldVariable, IVariable newVariable)
    {
        foreach (var data in SlideData)
        {
            data.UpdateVariable(oldVariable, newVariable);
        }
    }

    public void RenameVariable(IVariable variable, string oldName, string newName)
    {
        foreach (var data in SlideData)
        {
            data.RenameVariable(variable, oldName, newName);
        }
    }

    public IEnumerable<Guid> GetExtraDataGuids(IProject project) =>
        SlideData.SelectMany(data => data.GetExtraDataGuids(project)).Distinct();

    public object GetExtraDataObject(Guid guid) =>
        SlideData.Select(data => data.GetExtraDataObject(guid)).FirstOrDefault(extraData => extraData != null);

    public void UpdateExtraData(object extraDataObject, Guid guid)
    {
        foreach (var data in SlideData)
        {
            data.UpdateExtraData(extraDataObject, guid);
        }
    }

    /// <summary>
    /// True when any slide's text boxes took the upgrade.
    /// </summary>
    public bool UpgradeAutofit() => SlideData.Select(data => data.UpgradeAutofit()).ToList().Contains(true);

    public void DowngradeAutofit()
    {
        foreach (var data in SlideData)
        {
            data.DowngradeAutofit();
        }
    }

    public void ScaleText(float scale)
    {
        foreach (var data in SlideData)
        {
            data.ScaleText(scale);
        }
    }

    public bool AssetIsDirty(Guid assetGuid) =>
        slides.OfType<ISlideBase>().Any(slide => slide.AssetIsDirty(assetGuid)) || (scenes?.Any(scene => scene.AssetIsDirty(assetGuid)) ?? false);

    public void UpdateForAsset(Guid assetGuid)
    {
        foreach (var slide in slides.OfType<ISlideBase>())
        {
            slide.UpdateForAsset(assetGuid);
        }

        foreach (var scene in scenes ?? Enumerable.Empty<IScene>())
        {
            scene.UpdateForAsset(assetGuid);
        }
    }

    public IList<VariableReferenceItem> GetVariablesUsed() =>
        slides.OfType<ISlideBase>().SelectMany(slide => slide.GetVariablesUsed()).ToList();

    public IEnumerable<IIssueProvider> GetIssueProviders(CancellationToken cancellationToken) =>
        slides.OfType<IIssueProviders>().SelectMany(slide => slide.GetIssueProviders(cancellationToken));

    public bool HasPlayerBottomButtons() => slides.Any(slide => slide.HasPlayerBottomButtons());

    public bool HasPlayerSideBar() => slides.Any(slide => slide.HasPlayerSideBar());

    public bool HasPlayerTitleLinks() => slides.Any(slide => slide.HasPlayerTitleLinks());

    #endregion

    #region Methods

    public ISlide[] GetSlides() => slides.ToArray();

    public ISlide GetSlide(Guid guid) => slides.FirstOrDefault(slide => slide.Guid == guid);

    public ISlide GetSlide(string key) =>
        slides.FirstOrDefault(slide => string.Equals(slide.UniqueKey, key, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Marks the project dirty; a visual change also dirties the scene itself, as on a slide.
    /// </summary>
    public void MakeDirty(bool visualChange)
    {
        if (visualChange)
        {
            base.MakeDirty();
        }

        Project?.MakeDirty();
    }

    public void BeginSlidePaste() => slidePasteCount++;

    public void EndSlidePaste()
    {
        if (slidePasteCount > 0)
        {
            slidePasteCount--;
        }
    }

    public void ReplaceSlide(ISlide slideToReplace, List<ISlide> replacementSlides)
    {
        int index = slides.IndexOf(slideToReplace);
        if (index < 0)
        {
            return;
        }

        slides.RemoveAt(index);
        for (int i = 0; i < replacementSlides.Count; i++)
        {
            slides.Insert(index + i, replacementSlides[i]);
        }

        if (ReferenceEquals(primary, slideToReplace))
        {
            primary = replacementSlides.FirstOrDefault();
        }
    }

    public string GetNameForLanguage(ILanguage language) => name;

    public string DisplayNameForLanguage(ILanguage language) => GetNameForLanguage(language);

    public override string ToString() => name;

    #endregion
    #region Player

    public virtual bwScene GetSceneObject(IPlayerService service) =>
        new bwScene(Id, GetStartSlide(service)?.Id ?? string.Empty, false) { FriendlyName = name };

    /// <summary>
    /// The scenes the scene publishes: itself.
    /// </summary>
    public virtual IList<IPlayerScene> GetScenes(IPlayerService service) => new List<IPlayerScene> { this };

    /// <summary>
    /// The scene's slides the player shows as slides: a slide draw publishes as the scene's slide draw instead.
    /// </summary>
    public virtual IList<IPlayerSlide> GetSlides(IPlayerService service) => slides.Where(slide => slide is not IPlayerSlideDraw).OfType<IPlayerSlide>().ToList();

    public IList<IPlayerSlideDraw> GetSlideDraws(IPlayerService service) => slides.OfType<IPlayerSlideDraw>().ToList();

    /// <summary>
    /// The scene starts on its primary slide, or on its first when none is set.
    /// </summary>
    public IPlayerSlide GetStartSlide(IPlayerService service) => (Primary ?? slides.FirstOrDefault()) as IPlayerSlide;

    /// <summary>
    /// The outline items of the scene's slides that are shown in the table of contents; with
    /// constrainTo only those slides are taken.
    /// </summary>
    public IList<IPlayerOutlineItem> GetItems(IPlayerService service, bool topLevel, List<Guid> constrainTo = null) =>
        slides.Where(slide => !slide.HiddenInToc && (constrainTo == null || constrainTo.Contains(slide.Guid)))
            .SelectMany(slide => slide.GetItems(service, false, constrainTo))
            .ToList();

    public virtual bool IsSlideBank(IPlayerService service) => false;

    #endregion

    public void AddBlocksToSpellCheck(Windows.Forms.Spelling.BlockCollection blocks)
    {
        foreach (ISlideBase slide in slides.OfType<ISlideBase>())
        {
            slide.AddBlocksToSpellCheck(blocks);
        }
    }

    public List<ISlide> FindSlideDrawSlides() => slides.Where(slide => slide is IPlayerSlideDraw).ToList();

    public List<ISlide> FindNonSlideDrawSlides() => slides.Where(slide => slide is not IPlayerSlideDraw).ToList();

    #region Messages

    /// <summary>
    /// The application messages a scene dispatches (through ApplicationDispatcher.Messages) when its
    /// name or its owner (the scene list it is in) changes.
    /// </summary>
    public static class Messages
    {
        public abstract class SceneMessage
        {
            protected SceneMessage(IScene scene)
            {
                Scene = scene;
            }

            public IScene Scene { get; }
        }

        public sealed class NameChanged : SceneMessage
        {
            public NameChanged(IScene scene) : base(scene) { }
        }

        public sealed class OwnerChanged : SceneMessage
        {
            public OwnerChanged(IScene scene) : base(scene) { }
        }
    }

    /// <summary>
    /// A scene added to or taken from a scene list tells so, as a slide does.
    /// </summary>
    protected override void OnOwnerChanged(OwnerChangeEventArgs e)
    {
        base.OnOwnerChanged(e);
        if (e.Reason != OwnerChangeReason.Detached && !IsDisposing)
        {
            Zaldaren.ApplicationDispatcher.Messages.Dispatch(new Messages.OwnerChanged(this));
        }
    }

    #endregion

    #region Branching, translation and project nodes

    /// <summary>
    /// A scene branches where one of its slides does.
    /// </summary>
    bool ITriggerBranching.HasBranching(TriggerBranchingType triggerBranchingType) =>
        slides is ITriggerBranching branching && branching.HasBranching(triggerBranchingType);

    /// <summary>
    /// The text of the scene's slides.
    /// </summary>
    IEnumerable<Zaldaren.Globalization.ITranslationTextUnit> Zaldaren.Globalization.ITranslationItemsProvider.GetTranslationTextItemsForTarget(Zaldaren.Globalization.TranslationTarget target, ILanguage language) =>
        slides is Zaldaren.Globalization.ITranslationItemsProvider provider
            ? provider.GetTranslationTextItemsForTarget(target, language)
            : Enumerable.Empty<Zaldaren.Globalization.ITranslationTextUnit>();

    /// <summary>
    /// The scene's slides are its nodes.
    /// </summary>
    public IEnumerable<Zaldaren.ProjectVisitor.IProjectNode> GetNodes() => slides.OfType<Zaldaren.ProjectVisitor.IProjectNode>();

    public Guid TranslationNodeGuid => Guid;

    #endregion
}
