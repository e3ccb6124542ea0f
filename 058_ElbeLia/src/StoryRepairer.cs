using System.IO;
using System.Collections.Concurrent;
using System.Text;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.ThreeSixty.Facade;
using Zaldaren.Translation;
using GlobalResources = ElbeLia.Properties.CaptureResources.Resources;
using Zaldaren.ThreeSixty.Model;
using Autofac;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using IAsset = Zaldaren.Design.IAsset;

namespace ElbeLia;

public sealed class StoryRepairer : IAssetUsageCalculator
{
    private readonly Story story;
    private readonly IPackageErrors errors;

    /// <inheritdoc />
    public ILanguage Language => null;

    private ICharacterLibrary characterLibrary;

    private ICharacterLibrary CharacterLibrary => characterLibrary ?? (characterLibrary = Factory.CharacterFactory.Library);

    /// <summary>
    /// Contains the recovered messages.
    /// </summary>
    public string Message { get; private set; }

    private readonly ConcurrentDictionary<Guid, ConcurrentBag<IAssetConsumer>> assetConsumers = new();

    /// <summary>
    /// Creates a new instance of <see cref="StoryRepairer"/> class
    /// </summary>
    /// <param name="story"></param>
    /// <param name="errors"></param>
    public StoryRepairer(Story story, IPackageErrors errors)
    {
        this.story = story;
        this.errors = errors;
    }

    private IList<IAssetConsumer> ConsumersForAsset(IMutableAsset asset)
    {
        // Normalize consumers to avoid duplicated recovery messages
        var consumers = new HashSet<IAssetConsumer>(); 
        if (assetConsumers.TryGetValue(asset.Guid, out var bag))
        {
            foreach (var consumer in bag)
            {
                consumers.Add(consumer);
            }
        }
        return consumers.ToList();
    }

    private bool IsClosedCaptionAsset(IAssetConsumer consumer, IAsset asset)
    {
        if (consumer is IClosedCaptionedAudio audio && audio.ClosedCaptionsAsset == asset)
        {
            return true;
        }

        if (consumer is IClosedCaptionedVideo video && video.ClosedCaptionsAsset == asset)
        {
            return true;
        }

        if (consumer is IClosedCaptionedConsumer closedCaptionedConsumer && closedCaptionedConsumer.HasClosedCaptionedAsset(asset))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Fixes the story
    /// </summary>
    public void Repair()
    {
        // Collect the consumers of every asset
        story.AddAssetReference(this);

        var defects = new List<string>();
        try
        {
            var package = story.StoryFile.Package;
            var dataParts = errors.DataParts;

            var dataPartsByStoryAsset = story.Assets
                .ToDictionary(asset => asset, asset => asset.DataPart(package));

            // Find translations for assets so that they can be tagged with a language
            var assetLanguageMap = BuildVariantLanguageMap();
            foreach (var kvp in dataPartsByStoryAsset)
            {
                // Handle assets whose data part is missing or damaged
                try
                {
                    var dataPart = kvp.Value;
                    if (dataPart is null || dataParts.Contains(dataPart))
                    {
                        if (kvp.Key is IMutableAsset mutableAsset)
                        {
                            try
                            {
                                // Recover the asset from the file system
                                if (mutableAsset is ICharacterAsset character)
                                {
                                    // Characters are a special case as they are sourced from the character library and likely are already in the user's CL cache
                                    if (character.Configuration is not null &&
                                        CharacterLibrary.IsDownloaded(character.Configuration.CharacterId))
                                    {
                                        using (var stream = character.Configuration.Render())
                                        {
                                            mutableAsset.SetBuffer(stream);
                                        }
                                        // Recovered
                                        continue;
                                    }
                                }
                                else if (RecoverAssetFromFile(mutableAsset.OriginalFilename, mutableAsset) ||
                                         RecoverAssetFromFile(mutableAsset.Source, mutableAsset))
                                {
                                    // Recovered
                                    continue;
                                }
                            }
                            catch (Exception)
                            {
                                // Recovery failed, report the asset as damaged below
                            }
                            var consumers = ConsumersForAsset(mutableAsset);
                            if (consumers.Count > 0)
                            {
                                assetLanguageMap.TryGetValue(mutableAsset.Guid, out var assetLanguage);
                                foreach (var consumer in consumers)
                                {
                                    var slideName = consumer.ConsumerSlide?.ConsumerSlideName;
                                    var consumerName = consumer.ConsumerName;
                                    if (IsClosedCaptionAsset(consumer, kvp.Key))
                                    {
                                        consumerName +=
                                            $" > {GlobalResources.ClosedCaptions}";
                                    }

                                    var defect = !string.IsNullOrWhiteSpace(slideName)
                                        ? $"{slideName} > {consumerName}"
                                        : consumerName;
                                    if (assetLanguage is not null)
                                    {
                                        defect = string.Format(GlobalResources.RecoveredAssetLanguage, defect,
                                            assetLanguage.DisplayName);
                                    }
                                    defects.Add(defect);
                                }
                            }
                            else
                            {
                                // Not consumed anymore, flag it for deletion
                                mutableAsset.IsDeleted = true;
                            }

                            // Clean up the damaged part from the package
                            if (dataPart is not null)
                            {
                                // In this case, we have to manually delete the associated data part relationships first
                                var relationships = dataPart.GetDataPartReferenceRelationships().ToList();
                                foreach (var dataPartReferenceRelationship in relationships)
                                {
                                    dataPartReferenceRelationship.Container.DeleteReferenceRelationship(
                                        dataPartReferenceRelationship);
                                }

                                dataPart.Package.DeletePart(dataPart);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        catch (Exception)
        {
            // It would be wrong to not continue recovery at this point
        }
        finally
        {
            // Finally, no matter what happened above
            // record the full defects list for later attention
            defects.Sort();
            var stringBuilder = new StringBuilder();
            foreach (var entry in defects)
            {
                stringBuilder.AppendLine(entry);
            }
            Message = stringBuilder.ToString();
        }
    }

    /// <summary>
    /// Builds a mapping of every variant asset GUID (and any closed caption GUIDs of those variants) to the
    /// language of the translation that produced it.
    /// This allows us to tag recovered variant assets with their language later.
    /// </summary>
    private Dictionary<Guid, ILanguage> BuildVariantLanguageMap()
    {
        var map = new Dictionary<Guid, ILanguage>();
        // Walk every asset in the story and find the language of each of its variants
        var storyLanguages = story.Languages;
        foreach (var asset in story.Assets)
        {
            foreach (var variant in asset.Variants.AssetGuids)
            {
                var language = storyLanguages.GetLanguage(variant.Key);
                if (language is null || variant.Value == Guid.Empty)
                {
                    continue;
                }
                map[variant.Value] = language;
                // Media assets can carry their own closed caption asset, which shares the same language
                if (story.Assets.FindAsset(variant.Value) is IMediaAsset media &&
                    media.ClosedCaptionsAssetGuid != Guid.Empty)
                {
                    map[media.ClosedCaptionsAssetGuid] = language;
                }
            }
        }
        return map;
    }

    private static bool RecoverAssetFromFile(string filePath, IMutableAsset mutableAsset)
    {
        if (filePath is not null &&
            filePath.StartsWith("http", StringComparison.OrdinalIgnoreCase))
        {
            // We need to recover from the Content Library
            return RecoverAssetFromContentLibrary(filePath, mutableAsset);
        }

        // Recover the asset by reading the mutable asset from the file system
        if (File.Exists(filePath))
        {
            using (var fileStream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                mutableAsset?.SetBuffer(fileStream);
            }

            return true;
        }

        return false;
    }

    private static bool RecoverAssetFromContentLibrary(string downloadUrl, IMutableAsset mutableAsset)
    {
        // Recover the asset by downloading it
        var joinableTaskFactory = ContainerFactoryBase.Container.Resolve<Microsoft.VisualStudio.Threading.JoinableTaskFactory>();
        using var httpClient = new HttpClient();

        using var httpResponseMessage = joinableTaskFactory.Run(() => httpClient.GetAsync(downloadUrl));
        if (!httpResponseMessage.IsSuccessStatusCode)
        {
            return false;
        }
        using var stream = httpResponseMessage.Content.ReadAsStream();

        mutableAsset?.SetBuffer(stream);

        return true;
    }

    void IAssetUsageCalculator.AddReference(IAssetConsumer consumer, params Guid[] referencedAssetGuids)
    {
        foreach (var referencedAssetGuid in referencedAssetGuids)
        {   
            AddReference(consumer, referencedAssetGuid);
        }
    }

    // Thread-safe AddReference
    public void AddReference(IAssetConsumer consumer, Guid assetGuid)
    {
        if (assetGuid == Guid.Empty || consumer is null)
        {
            return;
        }

        // Use GetOrAdd to atomically get or create a new bag
        var consumers = assetConsumers.GetOrAdd(assetGuid, _ => []);
        
        // Add the consumer to the bag (already thread-safe)
        consumers.Add(consumer);
    }

    void IAssetUsageCalculator.AddWeakReference(IAssetConsumer consumer, params Guid[] referencedAssetGuids)
    {
        foreach (var referencedAssetGuid in referencedAssetGuids)
        {
            AddReference(consumer, referencedAssetGuid);   
        }
    }
}
