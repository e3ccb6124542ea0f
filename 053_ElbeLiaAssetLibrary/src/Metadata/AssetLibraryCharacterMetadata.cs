/*
 * Provides asset-library metadata for a character: it resolves a character configuration, renders
 * images from it, derives display text (expression, pose, style), and inserts or replaces the
 * character in the project. Configuration is the hub that almost every member reads. Images and
 * derived text are cached in fields on first successful use and are not reset here. Editing runs
 * EditConfigurationAsync to get a new configuration from a picker, then
 * ReplaceWithConfigurationAsync to swap the selected assets inside an undo group, and finally
 * selects the resulting asset.
 */
using Zaldaren.Design;
using Zaldaren.Design.Characters;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using static Zaldaren.Text.StringExtensions;
using ElbeLia.AssetLibrary.Internal;
using ElbeLia.AssetLibrary.Properties;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Factory = Zaldaren.ThreeSixty.Facade.Factory;
using FContentLibraryFactory = Zaldaren.ContentLibrary.View.Factory;
using IAsset = Zaldaren.Design.IAsset;
using Resources = ElbeLia.AssetLibrary.Properties.Resources;
using Command = Zaldaren.Design.Commands.Command;

namespace ElbeLia.AssetLibrary.Metadata;

internal sealed class AssetLibraryCharacterMetadata : AssetLibraryImageMetadata
{
    /// <summary>
    /// Square size used for thumbnails; ThumbnailImageSource passes it to
    /// ImageSourceForConfiguration.
    /// </summary>
    public const int HeroImageDimensionPixels = 256;
    /// <summary>
    /// Default maximum dimension for hero images and for previews of single items.
    /// </summary>
    private const int ImageDimensionPixels = 512;
    /// <summary>
    /// Key matched against Item1 of photographic filters to find the expression text.
    /// </summary>
    private const string FilterKeyEmotion = "emotion";
    /// <summary>
    /// Key matched against Item1 of photographic filters; all matches are joined to form Pose.
    /// </summary>
    private const string FilterKeyStyle = "style";
    /// <summary>
    /// Last resolved configuration, kept so the Configuration getter can fall back to it when
    /// neither an asset nor a consumer supplies one.
    /// </summary>
    private ICharacterShapeConfiguration configuration;
    private ImageSource thumbnailImageSource;
    private ImageSource fullImageSource;
    private ImageSource previewImageSource;
    private ICharacterShapeFactory characterShapeFactory;
    /// <summary>
    /// Pairs of (filter key, title-cased value). The field stays null for non-photographic
    /// configurations, so the lookup is retried on each access.
    /// </summary>
    private IList<Tuple<string, string>> photographicCharacterFilters;
    private string expression;
    private string keyword;
    private string pose;
    private string style;

    private AssetLibraryItem AssetLibraryItem { get; }

    public ICharacterShapeConfiguration Configuration
    {
        get
        {
            // The first character asset in Assets wins, and its configuration is returned as is,
            // without cloning.
            foreach (IAsset asset in Assets)
            {
                if (asset is ICharacterAsset characterAsset)
                {
                    return configuration = characterAsset.Configuration;
                }
            }

            // Only the first consumer available for the Character item type is checked, and it is
            // used only if it is an ICharacterShape.
            if (AssetLibraryItem.Consumers.Where(consumer => AssetLibraryItem.IsConsumerAvailableForItemType(consumer, AssetLibraryItemType.Character)).FirstOrDefault() is ICharacterShape shape)
            {
                // Clone the configuration property, so we don't overwrite the original configuration property
                return configuration = ((ICloneable)shape.Configuration).Clone() as ICharacterShapeConfiguration;
            }

            // When nothing matches, the last cached configuration is returned, or a fresh empty
            // configuration if none was ever found.
            return configuration ?? new EmptyCharacterShapeConfiguration();
        }
    }

    public override bool CanEdit => false;

    public override string GroupId => Configuration.CharacterId;

    /// <summary>
    /// Ignores the expression and pose stored in the configuration. Illustrated characters render
    /// as happy, neutral and front-facing, and photographic ones use the character's default pose.
    /// maxDimensions only affects the illustrated branch. Any other CharacterType gives a null
    /// stream and therefore a null image.
    /// </summary>
    public static ImageSource HeroImageSourceForConfiguration(ICharacterShapeConfiguration configuration, int maxDimensions = ImageDimensionPixels, CropType cropType = CropType.Square)
    {
        using Stream stream = configuration.CharacterType switch
        {
            CharacterType.Illustrated => Factory.CharacterFactory.IllustratedCharacterRenderer.RenderBitmap(configuration.CharacterId, IllustratedCharacterExpression.Happy, IllustratedCharacterPose.Neutral, IllustratedCharacterPerspective.Front, cropType, maxDimensions),
            CharacterType.Photographic => Factory.CharacterFactory.PhotographicCharacterRenderer.Render(configuration.CharacterId, Factory.CharacterFactory.PhotographicCharacterFactory.GetDefaultPose(configuration.CharacterId), cropType),
            _ => null
        };

        return stream?.ToBitmapImage();
    }

    /// <summary>
    /// Unlike the hero variant, this dispatches on the configuration's interface type and renders
    /// its own expression, pose and perspective, or its pose id. Configurations matching neither
    /// interface yield null.
    /// </summary>
    private static ImageSource ImageSourceForConfiguration(ICharacterShapeConfiguration configuration, int maxDimensions, CropType cropType = CropType.Square)
    {
        using Stream stream = configuration switch
        {
            IIllustratedCharacterConfiguration illustratedCharacterConfiguration => Factory.CharacterFactory.IllustratedCharacterRenderer.RenderBitmap(illustratedCharacterConfiguration.CharacterId, illustratedCharacterConfiguration.Expression, illustratedCharacterConfiguration.Pose, illustratedCharacterConfiguration.Perspective, cropType, maxDimensions),
            IPhotographicCharacterConfiguration photographicCharacterConfiguration => Factory.CharacterFactory.PhotographicCharacterRenderer.Render(photographicCharacterConfiguration.CharacterId, photographicCharacterConfiguration.PoseId, cropType),
            _ => null
        };

        return stream?.ToBitmapImage();
    }

    /// <summary>
    /// Groups get a center-cropped hero image that is cached in fullImageSource. Single items use
    /// the base class FullImageSource.
    /// </summary>
    public ImageSource FullImageSourceForItem(AssetLibraryItem item)
    {
        return item is AssetLibraryItemGroup
            ? fullImageSource ?? (fullImageSource = HeroImageSourceForConfiguration(Configuration, cropType: CropType.Center))
            : FullImageSource;
    }

    /// <summary>
    /// Both branches read and fill the same previewImageSource field, so whichever item kind is
    /// asked for first decides the image that later calls return.
    /// </summary>
    public ImageSource PreviewImageSourceForItem(AssetLibraryItem item)
    {
        return item is AssetLibraryItemGroup
            ? previewImageSource ?? (previewImageSource = HeroImageSourceForConfiguration(Configuration))
            : previewImageSource ?? (previewImageSource = ImageSourceForConfiguration(Configuration, ImageDimensionPixels, CropType.Center));
    }

    /// <summary>
    /// Rendered once at 256 pixels with a square crop, then served from the field.
    /// </summary>
    public override ImageSource ThumbnailImageSource => thumbnailImageSource ??= ImageSourceForConfiguration(Configuration, HeroImageDimensionPixels);

    /// <summary>
    /// Configuration is read once, so every slide gets the same configuration object. A usage is
    /// recorded per slide, so three slides record three usages.
    /// </summary>
    public override void InsertOnSelectedSlides(IReadOnlyList<ISlideBase> slides)
    {
        ICharacterShapeConfiguration characterShapeConfiguration = Configuration;

        foreach (ISlideBase slide in slides)
        {
            Zaldaren.Design.Characters.CharacterShapeFactory.Create(slide, characterShapeConfiguration);
            FContentLibraryFactory.CharacterUsages.Use(characterShapeConfiguration);
        }
    }

    /// <summary>
    /// Created on first use and reused afterwards.
    /// </summary>
    private ICharacterShapeFactory CharacterShapeFactory => characterShapeFactory ??= new CharacterShapeFactory();

    /// <summary>
    /// Completes synchronously and returns an already finished task. A project asset that matches
    /// the new configuration is reused unless none exists or it is one of the assets being
    /// replaced; in those cases a new asset is created. If creation yields null, nothing is
    /// replaced and the task result is null.
    /// </summary>
    public Task<IAsset> ReplaceWithConfigurationAsync(ICharacterConfiguration configuration, Action<IMutableCharacterAsset> createAction)
    {
        // Assets is copied to a list before any replacement happens, so the loop below works on a
        // fixed set.
        var selectedAssets = Assets.ToList();
        IAssets projectAssets = ProjectProvider.Current.Assets;
        // The replacement configuration is built with a center crop so it can be compared with
        // existing project assets.
        ICharacterShapeConfiguration replacementCharacterShapeConfiguration = CharacterShapeFactory.CharacterShapeConfigurationFactory.Create(null, configuration, CropType.Center);
        IAsset newAsset = projectAssets?.FindCharacterAsset(replacementCharacterShapeConfiguration);

        if (newAsset is null || selectedAssets.Contains(newAsset))
        {
            newAsset = CreateCharacterAssetFromConfiguration(replacementCharacterShapeConfiguration, createAction);

            if (newAsset is null)
            {
                return Task.FromResult<IAsset>(null);
            }
        }

        // All replacements share one undo group named TransactionName. If projectAssets is null,
        // the using statement and the ReplaceAsset calls do nothing.
        using (projectAssets?.Project.UndoManager.BeginUndoGrouping(TransactionName))
        {
            foreach (IAsset asset in selectedAssets)
            {
                // Configuration is evaluated again on each iteration and passed as the old
                // configuration, together with the requested one.
                projectAssets?.Project.ReplaceAsset(new ReplacementAssetInfo(asset, newAsset, Configuration, configuration));

                // Old assets other than the replacement are hidden once they are no longer used.
                if (asset != newAsset && asset is IMutableAsset mutableAsset)
                {
                    mutableAsset.IsHiddenIfNotUsed = true;
                }
            }
        }

        // Runs after the undo group closes; the replacement is made visible and undeleted even if
        // it was previously hidden or deleted.
        if (newAsset is IMutableAsset newMutableCharacterAsset)
        {
            newMutableCharacterAsset.IsHiddenIfNotUsed = false;
            newMutableCharacterAsset.IsDeleted = false;
        }

        return Task.FromResult(newAsset);
    }

    /// <summary>
    /// Alt text is copied from this item's asset only when that asset has some. The caller's action
    /// runs afterwards, so it can override the copied values.
    /// </summary>
    private IAsset CreateCharacterAssetFromConfiguration(ICharacterShapeConfiguration configuration, Action<IMutableCharacterAsset> createAction) => ProjectProvider.Current.Assets.CreateCharacterAsset(configuration, mutableCharacterAsset =>
    {
        if (AssetLibraryItem.Asset.HasAltText)
        {
            mutableCharacterAsset.AltText = AssetLibraryItem.AltText;
        }

        createAction?.Invoke(mutableCharacterAsset);
    });

    /// <summary>
    /// Checks the character content connection under a wait cursor, then opens the full character
    /// picker. ConfigureAwait(true) keeps the dialog on the captured UI context.
    /// </summary>
    public async Task<ICharacterConfiguration> GetNewConfigurationAsync()
    {
        ConnectionStatus status;

        using (new WaitCursor())
        {
            status = await Factory.Connection.CheckContentLibraryCharactersStatusAsync().ConfigureAwait(true);
        }

        return FContentLibraryFactory.View.ReplaceCharacter(MainFormBase.Current, CropType.Center, Configuration, status);
    }

    /// <summary>
    /// Chooses the picker by configuration kind: photographic opens the pose picker, illustrated
    /// opens the expression picker, and anything else opens the full character picker.
    /// </summary>
    private async Task<ICharacterConfiguration> EditConfigurationAsync()
    {
        ConnectionStatus status;

        using (new WaitCursor())
        {
            status = await Factory.Connection.CheckContentLibraryCharactersStatusAsync().ConfigureAwait(true);
        }

        ICharacterShapeConfiguration configuration = Configuration;

        if (configuration is IPhotographicCharacterConfiguration photographicCharacterConfiguration)
        {
            return FContentLibraryFactory.View.ReplacePhotographicPose(MainFormBase.Current, CropType.Center, photographicCharacterConfiguration, status);
        }

        if (configuration is IIllustratedCharacterConfiguration illustratedCharacterConfiguration)
        {
            return FContentLibraryFactory.View.ReplaceIllustratedExpression(MainFormBase.Current, CropType.Center, illustratedCharacterConfiguration, status);
        }

        return FContentLibraryFactory.View.ReplaceCharacter(MainFormBase.Current, CropType.Center, configuration, status);
    }

    /// <summary>
    /// Both continuations run on the UI synchronization context. Because
    /// ReplaceWithConfigurationAsync finishes before it returns, the replacement happens inside the
    /// caller's undo group. Selecting the new asset is queued as a later continuation.
    /// </summary>
    public async void EditCharacter(IMultiSelector multiSelector, Func<string, IUndoGroup> undoGroupFunc)
    {
        await EditConfigurationAsync().ContinueWith(configurationTask =>
        {
            // The task has already completed here, so Result does not wait.
            ICharacterConfiguration configuration = configurationTask.Result;

            if (configuration is not null)
            {
                using (undoGroupFunc(TransactionName))
                {
                    // The new asset keeps the import date of the asset it replaces.
                    ReplaceWithConfigurationAsync(configuration, newAsset => newAsset.DateImported = Asset.DateImported).
                        ContinueWith(replaceTask =>
                        {
                            IAsset replacedAsset = replaceTask.Result;

                            if (replacedAsset is not null)
                            {
                                multiSelector.SelectAssets(replacedAsset);
                            }
                        }, TaskScheduler.FromCurrentSynchronizationContext());
                }
            }
        }, TaskScheduler.FromCurrentSynchronizationContext()).ConfigureAwait(true);
    }

    public override string TransactionName => Resources.ChangeCharacter;

    /// <summary>
    /// Fetched once for photographic configurations, with each value converted to title case. For
    /// other kinds it returns null.
    /// </summary>
    private IList<Tuple<string, string>> PhotographicCharacterFilters
    {
        get
        {
            if (photographicCharacterFilters is null)
            {
                if (Configuration is IPhotographicCharacterShapeConfiguration photographicCharacterShapeConfiguration)
                {
                    photographicCharacterFilters = Factory.CharacterFactory.PhotographicCharacterFactory.GetFilters(photographicCharacterShapeConfiguration.CharacterId, photographicCharacterShapeConfiguration.PoseId).
                        Select(filter => Tuple.Create(filter.Item1, filter.Item2.ChangeCase(TextCase.Title))).
                        ToList();
                }
            }

            return photographicCharacterFilters;
        }
    }

    /// <summary>
    /// Illustrated characters use the name of their expression. Photographic characters use the
    /// first "emotion" filter value. A null or empty result is not kept, so it is recomputed on the
    /// next access.
    /// </summary>
    public string Expression
    {
        get
        {
            if (string.IsNullOrEmpty(expression))
            {
                if (Configuration is IIllustratedCharacterShapeConfiguration illustratedCharacterShapeConfiguration)
                {
                    expression = Factory.CharacterFactory.IllustratedCharacterFactory.GetName(illustratedCharacterShapeConfiguration.Expression);
                }
                else if (Configuration is IPhotographicCharacterShapeConfiguration)
                {
                    expression = PhotographicCharacterFilters.FirstOrDefault(filter => string.Equals(filter.Item1, FilterKeyEmotion))?.Item2;
                }
            }

            return expression;
        }
    }

    public string Keyword
    {
        // Falls back to Pose until a keyword is explicitly set.
        get => keyword ?? Pose;
        set => keyword = value;
    }

    /// <summary>
    /// A user-given display name wins. The derived pose is used only when the display name is
    /// blank, equal to the file name, or equal to the configuration name. For photographic
    /// characters, style filters "Casual" and "Standing" give "Casual, Standing".
    /// </summary>
    public string Pose
    {
        get
        {
            string displayName = Asset.DisplayName;

            if (string.IsNullOrWhiteSpace(displayName) ||
                string.Equals(Asset.DisplayFileName, displayName) ||
                string.Equals(Configuration.Name, displayName))
            {
                if (string.IsNullOrEmpty(pose))
                {
                    if (Configuration is IIllustratedCharacterShapeConfiguration illustratedCharacterShapeConfiguration)
                    {
                        pose = Factory.CharacterFactory.IllustratedCharacterFactory.GetName(illustratedCharacterShapeConfiguration.Pose, CropType.Center);
                    }
                    else if (Configuration is IPhotographicCharacterShapeConfiguration photographicCharacterShapeConfiguration)
                    {
                        pose = string.Join(", ", PhotographicCharacterFilters.Where(filter => string.Equals(filter.Item1, FilterKeyStyle)).Select(filter => filter.Item2));
                    }
                }

                return pose;
            }

            return displayName;
        }
        set
        {
            // The setter writes to AssetLibraryItem.Name, not to the pose field, and notifies only
            // when the value differs from what the getter currently returns.
            if (!string.Equals(Pose, value))
            {
                AssetLibraryItem.Name = value;
                NotifyPropertyChanged();
            }
        }
    }

    public string Style
    {
        get
        {
            if (string.IsNullOrEmpty(style))
            {
                switch (Configuration.CharacterType)
                {
                    case CharacterType.Illustrated:
                        // An ordinal, case-sensitive prefix check: illustrated ids starting with
                        // "realistic" get the modern label. Types other than the two listed leave
                        // Style null.
                        style = Configuration.CharacterId.StartsWith("realistic", StringComparison.Ordinal) ? Resources.CharacterTypeModern : Resources.CharacterTypeIllustrated;
                        break;
                    case CharacterType.Photographic:
                        style = Resources.CharacterTypePhotographic;
                        break;
                }
            }

            return style;
        }
    }

    public AssetLibraryCharacterMetadata(AssetLibraryItem assetLibraryItem, ObservableCollection<IAsset> assets)
        : base(assets)
    {
        AssetLibraryItem = assetLibraryItem;
    }

    public override string Export()
    {
        // Exports the current Asset, passing the configuration's name and the export title
        // resource.
        return Command.GetCommand<ExportOriginalCommand>().ExportAsset(Asset, Configuration.Name, Resources.ExportSelectedItemTitle);
    }
}
