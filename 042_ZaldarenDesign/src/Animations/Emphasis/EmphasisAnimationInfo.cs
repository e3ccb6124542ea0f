/*
 * A static catalogue of twelve emphasis animation entries, each holding UI option flags, amount
 * labels, a direction key, required features and manifests, an analytics property name and a
 * publish provider factory. The entries are static fields gathered into one array, and two lookups
 * are built from that array: one by ShapeEmphasisAnimation value and one by XML element name.
 * Build picks the concrete animation class for an entry, its XML overload restores one from an
 * element, and BuildProvider creates the matching publish provider. GetAvailableInfos filters the
 * array by required configuration features. The flags on each entry decide both what the editor
 * offers and which class Build returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Design.Triggers.EmphasisAnimation;
using Zaldaren.Design.Triggers.EmphasisAnimation.PublishProviders;

namespace Zaldaren.Design.Animations.Emphasis;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Provides metadata and factory methods for all supported emphasis animation types.
/// </summary>
public class EmphasisAnimationInfo
{
    /// <summary>
    /// Holds amount text and tooltip text for a given <see cref="EmphasisAmount"/>.
    /// </summary>
    public class EmphasisAmountStrings
    {
        /// <summary>
        /// Both values can be set only through Build, because the init accessors are private.
        /// </summary>
        public string? Text { get; private init; }
        /// <summary>
        /// May be empty; only the grow and shrink maps supply real tooltips.
        /// </summary>
        public string? ToolTipText { get; private init; }

        /// <summary>
        /// Text is non-nullable here while the tooltip may be null; the Standard map passes
        /// string.Empty for every tooltip.
        /// </summary>
        public static EmphasisAmountStrings Build(string text, string? toolTipText)
        {
            return new()
            {
                Text = text,
                ToolTipText = toolTipText
            };
        }
    }

    /// <summary>
    /// Manifest features required by the newer animation types.
    /// </summary>
    private static IEnumerable<IManifestFeature> NewAnimationManifests => new[] { ManifestFeatures.NewEmphasisAnimations };

    /// <summary>
    /// The setters are private init, so an instance made outside this class keeps every default:
    /// amount options on, no features or manifests, no direction key and no factories. Build then
    /// returns a GenericEmphasisAnimation and BuildProvider returns null.
    /// </summary>
    public EmphasisAnimationInfo() { }

    /// <summary>
    /// The built-in animation type this info corresponds to.
    /// </summary>
    public ShapeEmphasisAnimation EmphasisType { get; private init; }
    
    /// <summary>
    /// The XML element name this info corresponds to.
    /// </summary>
    public string? XmlElementName { get; private init; }
    
    /// <summary>
    /// Defaults to true; only Flash and Rotate turn it off, and both also use an empty AmountText
    /// while still carrying the Standard map.
    /// </summary>
    public bool HasAmountOptions { get; private init; } = true;
    
    /// <summary>
    /// A description of the animation type.
    /// </summary>
    public string? Description { get; private init; }

    /// <summary>
    /// Prefix string shown before the amount combo box.
    /// </summary>
    public string? AmountText { get; private init; }

    /// <summary>
    /// Indicates whether to show the additional options combo box.
    /// </summary>
    public bool HasAdditionalOptions { get; private init; }

    /// <summary>
    /// Indicates whether to show the easing options combo box.
    /// </summary>
    public bool HasEasingOptions { get; private init; }

    /// <summary>
    /// Indicates whether to show the teeter options combo box.
    /// </summary>
    public bool HasTeeterOptions { get; private init; }

    /// <summary>
    /// The <see cref="AdditionalProperties"/> key name for this animation's direction value,
    /// or <c>null</c> if this animation has no direction property.
    /// </summary>
    public string? DirectionPropertyName { get; private init; }

    /// <summary>
    /// The required configuration features for this animation type.
    /// </summary>
    public IEnumerable<IFeature> RequiredFeatures { get; private init; } = Enumerable.Empty<IFeature>();

    /// <summary>
    /// The required manifest features for this animation type.
    /// </summary>
    public IEnumerable<IManifestFeature> RequiredManifests { get; private init; } = Enumerable.Empty<IManifestFeature>();

    /// <summary>
    /// True for Grow, Shrink, Tilt, TiltAndGrow and Float; false for the other seven entries.
    /// </summary>
    public bool IsReversible { get; private init; }

    /// <summary>
    /// Only Grow and Shrink set this, and they are also the only entries whose amount map contains
    /// a Restore entry.
    /// </summary>
    public bool CanRestore { get; private init; }

    /// <summary>
    /// The web analytics count property name for this animation type.
    /// </summary>
    public string? AnalyticsCountProperty { get; private init; }

    /// <summary>
    /// Maps emphasis amounts to their text and tooltip strings.
    /// </summary>
    public IReadOnlyDictionary<EmphasisAmount, EmphasisAmountStrings>? AmountTextMap { get; private init; }

    /// <summary>
    /// Factory for constructing new animation instances directly.
    /// </summary>
    private Func<IShapeEmphasisAnimation>? NewFactory { get; init; }

    /// <summary>
    /// Factory for reconstructing animation instances from serialized XML.
    /// </summary>
    private Func<XElement, IXContext, IShapeEmphasisAnimation>? XmlFactory { get; init; }

    /// <summary>
    /// Factory for constructing the publish provider used when publishing triggers.
    /// </summary>
    private Func<IShapeEmphasisAnimation, IShape, IEmphasisAnimationPublishProvider>? PublishProviderFactory { get; init; }

    /// <summary>
    /// Creates a new instance of the animation type defined by this info.
    /// </summary>
    public IShapeEmphasisAnimation Build()
    {
        // A custom factory takes precedence over the flag-based choice below.
        if (NewFactory is not null)
        {
            return NewFactory();
        }

        // Both conditions are needed: an entry flagged for teeter options but lacking a direction
        // key falls through to the generic class. Among the shown entries, Teeter, Tilt,
        // TiltAndGrow and Rotate meet both conditions.
        if (HasTeeterOptions && DirectionPropertyName is not null)
        {
            // The animation receives this info object, from which DirectionalEmphasisAnimation
            // reads DirectionPropertyName as its property key.
            return new DirectionalEmphasisAnimation(this);
        }
        
        // Pulse, Grow, Shrink, Shake, Float, Elastic, Bounce and Flash end up here.
        return new GenericEmphasisAnimation(this);
    }

    /// <summary>
    /// Reconstructs an animation instance from an XML element.
    /// </summary>
    public IShapeEmphasisAnimation Build(XElement element, IXContext context)
    {
        // Uses the same choice as Build() so that a new instance and an XML element of one entry
        // yield the same class; keep the two sets of conditions in step when adding a flag.
        if (XmlFactory is not null)
        {
            return XmlFactory(element, context);
        }

        if (HasTeeterOptions && DirectionPropertyName is not null)
        {
            // Unlike the constructors used in Build(), the XML constructors receive no info
            // argument.
            return new DirectionalEmphasisAnimation(element, context);
        }
        
        return new GenericEmphasisAnimation(element, context);
    }

    /// <summary>
    /// Builds the publish provider for this animation type given the animation and shape instances.
    /// </summary>
    public IEmphasisAnimationPublishProvider? BuildProvider(IShapeEmphasisAnimation animation, IShape shape)
    {
        // Null when no provider factory was set; every shown entry sets one.
        return PublishProviderFactory?.Invoke(animation, shape);
    }

    /// <summary>
    /// Returns the <see cref="EmphasisAnimationInfo"/> for the given animation type, or <c>null</c> if <paramref name="animation"/> is <c>null</c>.
    /// </summary>
    public static EmphasisAnimationInfo? GetInfo(ShapeEmphasisAnimation? animation)
    {
        // An unset value yields null instead of a lookup failure.
        if (!animation.HasValue)
        {
            return null;
        }
        // Delegates to the non-nullable overload, so a value with no entry still throws instead of
        // returning null.
        return GetInfo(animation.Value);
    }

    /// <summary>
    /// Returns the <see cref="EmphasisAnimationInfo"/> for the given animation type.
    /// </summary>
    public static EmphasisAnimationInfo GetInfo(ShapeEmphasisAnimation animation)
    {
        // The indexer throws KeyNotFoundException for a value with no entry in the array, such as
        // an enum member not listed there or an out-of-range cast.
        return InfoMap[animation];
    }

    /// <summary>
    /// Returns the <see cref="EmphasisAnimationInfo"/> matching the given XML element name, or <c>null</c> if not found.
    /// </summary>
    public static EmphasisAnimationInfo? GetInfoFromXmlElementName(string elementName)
    {
        // Matching uses the default ordinal string comparer, so case must agree exactly. An
        // unknown name returns null, which EmphasisAnimationFactory passes on as a null animation.
        return XmlElementMap.TryGetValue(elementName, out var info) ? info : null;
    }

    /// <summary>
    /// Returns all animation infos whose required features are available in the current configuration.
    /// </summary>
    public static IEnumerable<EmphasisAnimationInfo> GetAvailableInfos()
    {
        // An empty RequiredFeatures passes All trivially, and no shown entry sets it, so every
        // entry is returned in array order. RequiredManifests plays no part in this filter.
        return EmphasisAnimationInfos.Where(i => i.RequiredFeatures.All(f => f.IsAvailable(false)));
    }
    
    /// <summary>
    /// A nested static class, so its maps are created before the entry fields below first read
    /// them.
    /// </summary>
    private static class EmphasisAmountMaps
    {
        /// <summary>
        /// Used by nine entries; every tooltip is empty and there is no Restore entry, matching
        /// CanRestore being false on all of them.
        /// </summary>
        public static readonly Dictionary<EmphasisAmount, EmphasisAmountStrings> Standard = new()
        {
            [EmphasisAmount.Low] = EmphasisAmountStrings.Build(Resources.EmphasisAmountLow, string.Empty),
            [EmphasisAmount.Medium] = EmphasisAmountStrings.Build(Resources.EmphasisAmountMedium, string.Empty),
            [EmphasisAmount.High] = EmphasisAmountStrings.Build(Resources.EmphasisAmountHigh, string.Empty)
        };

        /// <summary>
        /// Labels describe the resulting size rather than the strength: Low shows the Medium text,
        /// Medium shows Small and High shows Smaller, each with a shrink tooltip, plus Restore.
        /// </summary>
        public static readonly Dictionary<EmphasisAmount, EmphasisAmountStrings> ShrinkAmountMap = new()
        {
            [EmphasisAmount.Low] = EmphasisAmountStrings.Build(Resources.EmphasisAmountMedium, Resources.EmphasisShrinkAmountMediumToolTip),
            [EmphasisAmount.Medium] = EmphasisAmountStrings.Build(Resources.EmphasisAmountSmall, Resources.EmphasisShrinkAmountSmallToolTip),
            [EmphasisAmount.High] = EmphasisAmountStrings.Build(Resources.EmphasisAmountSmaller, Resources.EmphasisShrinkAmountSmallerToolTip),
            [EmphasisAmount.Restore] = EmphasisAmountStrings.Build(Resources.EmphasisGrowShrinkAmountRestore, Resources.EmphasisShrinkAmountRestoreToolTip)
        };

        /// <summary>
        /// Same shape as the shrink map, in the growing direction: Low shows Medium, Medium shows
        /// Large, High shows Larger, plus a Restore entry.
        /// </summary>
        public static readonly Dictionary<EmphasisAmount, EmphasisAmountStrings> GrowAmountMap = new()
        {
            [EmphasisAmount.Low] = EmphasisAmountStrings.Build(Resources.EmphasisAmountMedium, Resources.EmphasisGrowAmountMediumToolTip),
            [EmphasisAmount.Medium] = EmphasisAmountStrings.Build(Resources.EmphasisAmountLarge, Resources.EmphasisGrowAmountLargeToolTip),
            [EmphasisAmount.High] = EmphasisAmountStrings.Build(Resources.EmphasisAmountLarger, Resources.EmphasisGrowAmountLargerToolTip),
            [EmphasisAmount.Restore] = EmphasisAmountStrings.Build(Resources.EmphasisGrowShrinkAmountRestore, Resources.EmphasisGrowAmountRestoreToolTip)
        };

        /// <summary>
        /// Same entries as the grow map, without Restore.
        /// </summary>
        public static readonly Dictionary<EmphasisAmount, EmphasisAmountStrings> TiltAndGrowAmountMap = new()
        {
            [EmphasisAmount.Low] = EmphasisAmountStrings.Build(Resources.EmphasisAmountMedium, Resources.EmphasisGrowAmountMediumToolTip),
            [EmphasisAmount.Medium] = EmphasisAmountStrings.Build(Resources.EmphasisAmountLarge, Resources.EmphasisGrowAmountLargeToolTip),
            [EmphasisAmount.High] = EmphasisAmountStrings.Build(Resources.EmphasisAmountLarger, Resources.EmphasisGrowAmountLargerToolTip)
        };
    }

    /// <summary>
    /// Keys into AdditionalProperties, read and written by DirectionalEmphasisAnimation.Direction.
    /// </summary>
    private static class DirectionProperties
    {
        public const string TeeterDirection = "teeterDirection";
        public const string TiltDirection = "tiltDirection";
        /// <summary>
        /// Tilt and TiltAndGrow use the same key string, so both store their direction under one
        /// property name.
        /// </summary>
        public const string TiltAndGrowDirection = TiltDirection;
        public const string RotateDirection = "rotateDirection";
    }

    /// <summary>
    /// These strings become the keys of XmlElementMap, so each must be unique and must match the
    /// element's local name exactly.
    /// </summary>
    private static class XmlElementNames
    {
        public const string PulseName = "pulseEmphasisAnimation";
        public const string GrowName = "growEmphasisAnimation";
        public const string ShrinkName = "shrinkEmphasisAnimation";
        public const string ShakeName = "shakeEmphasisAnimation";
        public const string TeeterName = "teeterEmphasisAnimation";
        public const string TiltName = "tiltEmphasisAnimation";
        public const string TiltAndGrowName = "tiltAndGrowEmphasisAnimation";
        public const string FloatName = "floatEmphasisAnimation";
        public const string ElasticName = "elasticEmphasisAnimation";
        public const string BounceName = "bounceEmphasisAnimation";
        public const string FlashName = "flashEmphasisAnimation";
        public const string RotateName = "rotateEmphasisAnimation";
    }
    
    /// <summary>
    /// Static field initializers run in textual order, so every entry must stay declared above the
    /// EmphasisAnimationInfos array. Moved below it, the array would capture null and building the
    /// maps would fail. Likewise, each EmphasisType and XmlElementName must be unique and non-null,
    /// or ToDictionary throws during type initialization.
    /// </summary>
    private static readonly EmphasisAnimationInfo Pulse = new()
    {
        EmphasisType = ShapeEmphasisAnimation.Pulse,
        XmlElementName = XmlElementNames.PulseName,
        Description = Resources.PulseAnimationName,
        AmountText = Resources.PulseAmount,
        HasAdditionalOptions = false,
        HasEasingOptions = false,
        HasTeeterOptions = false,
        AmountTextMap = EmphasisAmountMaps.Standard,
        CanRestore = false,
        IsReversible = false,
        AnalyticsCountProperty = "emphasize-pulse-trigger-count",
        PublishProviderFactory = (animation, shape) => new PulsePublishProvider(animation, shape)
    };

    /// <summary>
    /// One of two entries with CanRestore; it has no direction key, so Build gives the generic
    /// class.
    /// </summary>
    private static readonly EmphasisAnimationInfo Grow = new()
    {
        EmphasisType = ShapeEmphasisAnimation.Grow,
        XmlElementName = XmlElementNames.GrowName,
        Description = Resources.GrowAnimationName,
        AmountText = Resources.GrowAmount,
        HasAdditionalOptions = true,
        HasEasingOptions = true,
        HasTeeterOptions = false,
        AmountTextMap = EmphasisAmountMaps.GrowAmountMap,
        CanRestore = true,
        IsReversible = true,
        AnalyticsCountProperty = "emphasize-grow-trigger-count",
        PublishProviderFactory = (animation, shape) => new GrowPublishProvider(animation, shape)
    };

    /// <summary>
    /// Uses the shrink map, so Low, Medium, High and Restore are shown as Medium, Small, Smaller
    /// and Restore.
    /// </summary>
    private static readonly EmphasisAnimationInfo Shrink = new()
    {
        EmphasisType = ShapeEmphasisAnimation.Shrink,
        XmlElementName = XmlElementNames.ShrinkName,
        Description = Resources.ShrinkAnimationName,
        AmountText = Resources.ShrinkAmount,
        HasAdditionalOptions = true,
        HasEasingOptions = true,
        HasTeeterOptions = false,
        AmountTextMap = EmphasisAmountMaps.ShrinkAmountMap,
        CanRestore = true,
        IsReversible = true,
        AnalyticsCountProperty = "emphasize-shrink-trigger-count",
        PublishProviderFactory = (animation, shape) => new ShrinkPublishProvider(animation, shape)
    };
    
    /// <summary>
    /// Same flag set as Pulse, apart from its strings and provider.
    /// </summary>
    private static readonly EmphasisAnimationInfo Shake = new()
    {
        EmphasisType = ShapeEmphasisAnimation.Shake,
        XmlElementName = XmlElementNames.ShakeName,
        Description = Resources.ShakeAnimationName,
        AmountText = Resources.ShakeAmount,
        HasAdditionalOptions = false,
        HasEasingOptions = false,
        HasTeeterOptions = false,
        AmountTextMap = EmphasisAmountMaps.Standard,
        CanRestore = false,
        IsReversible = false,
        AnalyticsCountProperty = "emphasize-shake-trigger-count",
        PublishProviderFactory = (animation, shape) => new ShakePublishProvider(animation, shape)
    };

    /// <summary>
    /// The first directional entry: the teeter flag plus a direction key route Build to
    /// DirectionalEmphasisAnimation. Unlike the entries that follow, it requires no manifest.
    /// </summary>
    private static readonly EmphasisAnimationInfo Teeter = new()
    {
        EmphasisType = ShapeEmphasisAnimation.Teeter,
        XmlElementName = XmlElementNames.TeeterName,
        Description = Resources.TeeterAnimationName,
        AmountText = Resources.TeeterAmount,
        HasAdditionalOptions = true,
        HasEasingOptions = false,
        HasTeeterOptions = true,
        DirectionPropertyName = DirectionProperties.TeeterDirection,
        AmountTextMap = EmphasisAmountMaps.Standard,
        CanRestore = false,
        IsReversible = false,
        AnalyticsCountProperty = "emphasize-teeter-trigger-count",
        PublishProviderFactory = (animation, shape) => new TeeterPublishProvider(animation, shape)
    };

    /// <summary>
    /// From here on, each entry requires the NewEmphasisAnimations manifest through
    /// RequiredManifests, which GetAvailableInfos does not check.
    /// </summary>
    private static readonly EmphasisAnimationInfo Tilt = new()
    {
        EmphasisType = ShapeEmphasisAnimation.Tilt,
        XmlElementName = XmlElementNames.TiltName,
        Description = Resources.TiltAnimationName,
        AmountText = Resources.TiltAmount,
        HasAdditionalOptions = true,
        HasEasingOptions = false,
        HasTeeterOptions = true,
        DirectionPropertyName = DirectionProperties.TiltDirection,
        RequiredManifests = NewAnimationManifests,
        AmountTextMap = EmphasisAmountMaps.Standard,
        CanRestore = false,
        IsReversible = true,
        AnalyticsCountProperty = "emphasize-tilt-trigger-count",
        PublishProviderFactory = (animation, shape) => new TiltPublishProvider(animation, shape)
    };

    /// <summary>
    /// Combines easing options with the teeter flag and uses the grow labels without Restore,
    /// matching CanRestore being false.
    /// </summary>
    private static readonly EmphasisAnimationInfo TiltAndGrow = new()
    {
        EmphasisType = ShapeEmphasisAnimation.TiltAndGrow,
        XmlElementName = XmlElementNames.TiltAndGrowName,
        Description = Resources.TiltAndGrowAnimationName,
        AmountText = Resources.TiltAndGrowAmount,
        HasAdditionalOptions = true,
        HasEasingOptions = true,
        HasTeeterOptions = true,
        DirectionPropertyName = DirectionProperties.TiltAndGrowDirection,
        RequiredManifests = NewAnimationManifests,
        AmountTextMap = EmphasisAmountMaps.TiltAndGrowAmountMap,
        CanRestore = false,
        IsReversible = true,
        AnalyticsCountProperty = "emphasize-tilt-and-grow-trigger-count",
        PublishProviderFactory = (animation, shape) => new TiltAndGrowPublishProvider(animation, shape)
    };

    /// <summary>
    /// Reversible but not directional, so Build returns the generic class.
    /// </summary>
    private static readonly EmphasisAnimationInfo Float = new()
    {
        EmphasisType = ShapeEmphasisAnimation.Float,
        XmlElementName = XmlElementNames.FloatName,
        Description = Resources.FloatAnimationName,
        AmountText = Resources.FloatAmount,
        HasAdditionalOptions = false,
        HasEasingOptions = false,
        HasTeeterOptions = false,
        RequiredManifests = NewAnimationManifests,
        AmountTextMap = EmphasisAmountMaps.Standard,
        CanRestore = false,
        IsReversible = true,
        AnalyticsCountProperty = "emphasize-float-trigger-count",
        PublishProviderFactory = (animation, shape) => new FloatPublishProvider(animation, shape)
    };

    /// <summary>
    /// Elastic and Bounce match Float except that they are not reversible.
    /// </summary>
    private static readonly EmphasisAnimationInfo Elastic = new()
    {
        EmphasisType = ShapeEmphasisAnimation.Elastic,
        XmlElementName = XmlElementNames.ElasticName,
        Description = Resources.ElasticAnimationName,
        AmountText = Resources.ElasticAmount,
        HasAdditionalOptions = false,
        HasEasingOptions = false,
        HasTeeterOptions = false,
        RequiredManifests = NewAnimationManifests,
        AmountTextMap = EmphasisAmountMaps.Standard,
        CanRestore = false,
        IsReversible = false,
        AnalyticsCountProperty = "emphasize-elastic-trigger-count",
        PublishProviderFactory = (animation, shape) => new ElasticPublishProvider(animation, shape)
    };

    private static readonly EmphasisAnimationInfo Bounce = new()
    {
        EmphasisType = ShapeEmphasisAnimation.Bounce,
        XmlElementName = XmlElementNames.BounceName,
        Description = Resources.BounceAnimationName,
        AmountText = Resources.BounceAmount,
        HasAdditionalOptions = false,
        HasEasingOptions = false,
        HasTeeterOptions = false,
        RequiredManifests = NewAnimationManifests,
        AmountTextMap = EmphasisAmountMaps.Standard,
        CanRestore = false,
        IsReversible = false,
        AnalyticsCountProperty = "emphasize-bounce-trigger-count",
        PublishProviderFactory = (animation, shape) => new BouncePublishProvider(animation, shape)
    };

    /// <summary>
    /// No amount options and an empty amount prefix, yet AmountTextMap still points at the Standard
    /// map.
    /// </summary>
    private static readonly EmphasisAnimationInfo Flash = new()
    {
        EmphasisType = ShapeEmphasisAnimation.Flash,
        XmlElementName = XmlElementNames.FlashName,
        Description = Resources.FlashAnimationName,
        AmountText = string.Empty,
        HasAmountOptions = false,
        HasAdditionalOptions = false,
        HasEasingOptions = false,
        HasTeeterOptions = false,
        RequiredManifests = NewAnimationManifests,
        AmountTextMap = EmphasisAmountMaps.Standard,
        CanRestore = false,
        IsReversible = false,
        AnalyticsCountProperty = "emphasize-flash-trigger-count",
        PublishProviderFactory = (animation, shape) => new FlashPublishProvider(animation, shape)
    };

    /// <summary>
    /// Has both a direction key and the teeter flag, so it is directional even though amount
    /// options are off.
    /// </summary>
    private static readonly EmphasisAnimationInfo Rotate = new()
    {
        EmphasisType = ShapeEmphasisAnimation.Rotate,
        XmlElementName = XmlElementNames.RotateName,
        Description = Resources.RotateAnimationName,
        AmountText = string.Empty,
        HasAmountOptions = false,
        HasAdditionalOptions = true,
        HasEasingOptions = true,
        HasTeeterOptions = true,
        DirectionPropertyName = DirectionProperties.RotateDirection,
        RequiredManifests = NewAnimationManifests,
        AmountTextMap = EmphasisAmountMaps.Standard,
        CanRestore = false,
        IsReversible = false,
        AnalyticsCountProperty = "emphasize-rotate-trigger-count",
        PublishProviderFactory = (animation, shape) => new RotatePublishProvider(animation, shape)
    };

    /// <summary>
    /// All defined animation info entries.
    /// </summary>
    private static readonly EmphasisAnimationInfo[] EmphasisAnimationInfos =
    {
        Pulse, Grow, Shrink, Shake, Teeter, Tilt, TiltAndGrow, Float,
        Elastic, Bounce, Flash, Rotate
    };

    /// <summary>
    /// Maps <see cref="ShapeEmphasisAnimation"/> values to their corresponding <see cref="EmphasisAnimationInfo"/>.
    /// </summary>
    private static readonly IDictionary<ShapeEmphasisAnimation, EmphasisAnimationInfo> InfoMap =
        EmphasisAnimationInfos.ToDictionary(i => i.EmphasisType);

    /// <summary>
    /// Maps XML element names to their corresponding <see cref="EmphasisAnimationInfo"/>.
    /// </summary>
    private static readonly IDictionary<string, EmphasisAnimationInfo> XmlElementMap =
        EmphasisAnimationInfos.ToDictionary(i => i.XmlElementName!);
}
