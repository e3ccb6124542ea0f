/*
 * Declares the program's catalog of features as public static readonly fields of one static class,
 * each a Feature or DynamicFeature built from a flag, prerequisites, or both; many prerequisites
 * point back at features declared earlier. Reflection over the public static fields gathers them
 * into AllFeatures, sorted by FeatureName. EarlyAccessFeatures, EarlyAccessFeatureNames and Flags
 * are derived from that list and cached in private static fields on first read. Flags walks each
 * feature's prerequisites recursively and keeps one flag per FlagName. Static field initializers
 * run in textual order, so a feature must be declared below any field it takes as an argument, or
 * it would receive null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Zaldaren.Configuration.Internal;
using Zaldaren.Configuration.Subscriptions;

namespace Zaldaren.Configuration
{
    /// <summary>
    /// A feature is a public facing property to tell who can see an "early access" feature or if something is locked
    /// behind a subscription or modality.
    /// </summary>
    /// <remarks>
    /// This is used by the Settings 2.0 file for evaluating availability.
    /// </remarks>
    public static class Features
    {
        /// <summary>
        /// Every public static field of Features whose value is an IFeature&lt;IMutability,
        /// IMutability&gt;, ordered by FeatureName rather than by declaration order.
        /// BindingFlags.Public skips the private prerequisite fields (Subscription,
        /// InternalChannel, Staff), which are not IFeature values anyway. The derived members here
        /// are properties, not fields, so GetFields never sees them. Fields typed
        /// IFeature&lt;Static, Static&gt; and IFeature&lt;Dynamic, IMutability&gt; reach this list
        /// only by passing the OfType&lt;IFeature&lt;IMutability, IMutability&gt;&gt;() test.
        /// </summary>
        public static IEnumerable<IFeature<IMutability, IMutability>> AllFeatures
        {
            // The ??= stores the LINQ query, not its results. Because the query stays deferred,
            // every enumeration of AllFeatures, and of anything built on it, repeats the
            // reflection, the GetValue calls and the sort. GetValue(null) works because the fields
            // are static and need no instance. A read made while Features is still initializing
            // its own fields would see later fields as null, and OfType drops nulls, so those
            // features would be missing without any error.
            get => s_cachedFeatures ??= typeof(Features)
                .GetFields(BindingFlags.Public | BindingFlags.Static)
                .Select(info => info.GetValue(null))
                .OfType<IFeature<IMutability, IMutability>>()
                .OrderBy(feature => feature.FeatureName);
        }
        /// <summary>
        /// Null until AllFeatures is first read. After that it holds the deferred query and is
        /// never reset.
        /// </summary>
        private static IEnumerable<IFeature<IMutability, IMutability>>? s_cachedFeatures;

        /// <summary>
        /// Features that HasPrerequisite reports as depending on StorylineLabs, plus features whose
        /// AssociatedFlag is an ISharedLabsFeatureFlag. Either test alone admits a feature, and
        /// Where keeps AllFeatures' FeatureName order. The type test looks at the runtime type of
        /// the AssociatedFlag object, not at prerequisites, so a feature can qualify without any
        /// StorylineLabs link. CloudManager is the field here built with a SharedLabsFeatureFlag;
        /// its only prerequisite is DesktopServiceBundledWithStoryline.
        /// </summary>
        public static IEnumerable<IFeature<IMutability, IMutability>> EarlyAccessFeatures
        {
            get
            {
                // Only the query object is cached. The Where is deferred, so HasPrerequisite and
                // the type test run again on every enumeration of the returned sequence, including
                // the one EarlyAccessFeatureNames makes.
                if (s_earlyAccessFeatures != null) return s_earlyAccessFeatures;

                // StorylineLabs is read inside the lambda at enumeration time, after the type's
                // static fields are built. Its declaration far below this property therefore does
                // not matter here, unlike the field initializers that take features as constructor
                // arguments.
                s_earlyAccessFeatures = AllFeatures
                    .Where(feature => feature.HasPrerequisite(StorylineLabs) || feature.AssociatedFlag is ISharedLabsFeatureFlag);

                return s_earlyAccessFeatures;
            }
        }
        /// <summary>
        /// Backing cache for EarlyAccessFeatures. It is null until first read and holds a deferred
        /// query afterwards.
        /// </summary>
        private static IEnumerable<IFeature<IMutability, IMutability>>? s_earlyAccessFeatures;

        /// <summary>
        /// Flag names of the early-access features; IsEarlyAccessFeatureFlag tests membership
        /// against this set. Unlike the properties above, it is materialized with ToHashSet.
        /// EarlyAccessFeatures is enumerated once, on the first read, and later reads return the
        /// same set without walking the features again.
        /// </summary>
        public static ISet<string> EarlyAccessFeatureNames
        {
            get
            {
                // Every call after the first returns the same HashSet instance typed as
                // ISet<string>. An Add or Remove made through that reference changes what
                // IsEarlyAccessFeatureFlag reports for the rest of the process.
                if (s_earlyAccessFeatureNames != null) return s_earlyAccessFeatureNames;

                // Features with no associated flag have no name to contribute and are filtered out
                // first; the ! only silences the nullable warning after that check. ToHashSet uses
                // the default string comparer, which is ordinal and case-sensitive, and it
                // collapses duplicates. Example: flags named "A" on two early-access features give
                // a one-element set, while flags named "A" and "a" stay two entries.
                s_earlyAccessFeatureNames = EarlyAccessFeatures
                    .Where(f => f.AssociatedFlag is not null)
                    .Select(f => f.AssociatedFlag!.FlagName)
                    .ToHashSet();

                return s_earlyAccessFeatureNames;
            }
        }
        /// <summary>
        /// Backing cache for EarlyAccessFeatureNames. Unlike the other caches, it holds
        /// materialized data, so its contents are fixed once built.
        /// </summary>
        private static ISet<string>? s_earlyAccessFeatureNames;

        /// <summary>
        /// True when the given flag's FlagName is one of the early-access flag names. The match is
        /// by name only, so a separate flag object carrying the same FlagName also counts. The
        /// first call, from any caller, triggers the reflection over all fields and the building of
        /// the name set.
        /// </summary>
        public static bool IsEarlyAccessFeatureFlag(IFeatureFlag? featureFlag)
        {
            // For a null featureFlag, the ?. passes null to Contains. On a HashSet<string> that
            // does not throw, and it returns false unless some early-access flag has a null
            // FlagName.
            return EarlyAccessFeatureNames.Contains(featureFlag?.FlagName);
        }

        /// <summary>
        /// Every feature flag found among the prerequisites of the features in AllFeatures, one per
        /// FlagName, sorted by FlagName. The walk starts from each feature's Prerequisites only. A
        /// flag that a feature exposes solely as its AssociatedFlag is collected here only if it
        /// also appears somewhere in that prerequisite tree.
        /// </summary>
        public static IEnumerable<IFeatureFlag<IMutability>> Flags 
        {
            // The cache holds a deferred query, as AllFeatures does, so each enumeration reruns
            // the reflection, the recursive walk, the grouping and the sort. GroupBy keeps groups
            // in order of first appearance, and First takes the earliest flag met. That flag comes
            // from the feature whose FeatureName sorts first. Example: features named "B" and "C"
            // that both contain a flag named "X" yield only the X flag object reached under "B";
            // any other default value carried by the dropped object is lost.
            get => s_cachedFeatureFlags ??= AllFeatures
                .SelectMany(feature =>
                {
                    // Flattens one feature's prerequisite tree. Flags nested in compound
                    // prerequisites come out depth-first, in the order each collection returns
                    // them.
                    return GetNestedFeatureFlagPrerequisites(feature.Prerequisites);
                })
                .GroupBy(flag => flag.FlagName)
                .Select(flagGroup => flagGroup.First())
                .OrderBy(flag => flag.FlagName);
        }
        /// <summary>
        /// Backing cache for Flags. Once set, it holds the deferred query and is never cleared.
        /// </summary>
        private static IEnumerable<IFeatureFlag<IMutability>>? s_cachedFeatureFlags;

        /// <summary>
        /// Recursive iterator that turns a prerequisite tree into a flat run of flags. Only
        /// ICompoundFeaturePrerequisite is descended into. Any other prerequisite that is not a
        /// flag yields nothing, and an empty collection yields nothing. Nothing tracks visited
        /// nodes, so the tree must not loop back on itself; a cycle would keep recursing until the
        /// stack overflows.
        /// </summary>
        private static IEnumerable<IFeatureFlag<IMutability>> GetNestedFeatureFlagPrerequisites(IEnumerable<IFeaturePrerequisite<IMutability>> prerequisites)
        {
            // Lazy: nothing is walked until the caller enumerates, and a caller that stops early
            // never visits the remaining prerequisites.
            foreach (var prerequisite in prerequisites)
            {
                // The two checks are separate ifs, not else-if. A prerequisite that is both a flag
                // and a compound therefore yields itself first and then every flag nested beneath
                // it.
                if (prerequisite is IFeatureFlag<IMutability> flag)
                {
                    yield return flag;
                }
                // Recursing into the compound's own Prerequisites reaches flags at any depth. Each
                // nesting level adds one more iterator that every yielded flag passes through on
                // its way out.
                if (prerequisite is ICompoundFeaturePrerequisite<IMutability> compound)
                {
                    foreach (var f in GetNestedFeatureFlagPrerequisites(compound.Prerequisites))
                        yield return f;
                }
            }
        }


        // Static features/prerequisites

        private static readonly IFeaturePrerequisite<Static> Subscription           = new SubscriptionPrerequisite();

        /// <summary>
        /// Shared prerequisite instance reused by many features below, either alone or paired with
        /// Staff in an Or&lt;Static&gt;. Like Subscription and Staff, it is private and not an
        /// IFeature, so AllFeatures never lists it. It is declared above every feature that uses
        /// it, so it is already constructed when their initializers run.
        /// </summary>
        private static readonly IFeaturePrerequisite<Static> InternalChannel        = new InternalChannelPrerequisite();

        /// <summary>
        /// Shared instance used alone by AuthoringAgentAutomation and AiImageEditorDev, and inside
        /// an Or&lt;Static&gt; with InternalChannel elsewhere. LocalizationTestShowProvider
        /// constructs its own StaffPrerequisite instead of reusing this one.
        /// </summary>
        private static  readonly IFeaturePrerequisite<Static> Staff                 = new StaffPrerequisite();

        /// <summary>
        /// First of several features built as Feature(name, prerequisite) with InternalChannel as
        /// the only argument after the name. No FeatureFlag is passed, so Flags can only find flags
        /// here inside InternalChannel itself.
        /// </summary>
        public static   readonly IFeature<Static, Static> DiagnosticCommands        = new Feature("DiagnosticCommands", InternalChannel);

        /// <summary>The command that checks the old model types against the data model's (internal builds).</summary>
        public static   readonly IFeature<Static, Static> ModelChangeDebug          = new Feature("ModelChangeDebug", InternalChannel);

        /// <summary>The ribbon's diagnostics command inside the authoring program (internal builds).</summary>
        public static   readonly IFeature<Static, Static> InStorylineDiagnostics    = new Feature("InStorylineDiagnostics", InternalChannel);

        /// <summary>
        /// Built from the same arguments as PublishDebugJson below, apart from the name string: a
        /// name and the shared InternalChannel.
        /// </summary>
        public static   readonly IFeature<Static, Static> PublishDebugXml           = new Feature("PublishDebugXml", InternalChannel);

        /// <summary>
        /// Same construction as PublishDebugXml, differing only in the name string passed to
        /// Feature.
        /// </summary>
        public static   readonly IFeature<Static, Static> PublishDebugJson          = new Feature("PublishDebugJson", InternalChannel);

        /// <summary>
        /// Another feature with no FeatureFlag and InternalChannel as its sole prerequisite. Flags
        /// gains nothing from it beyond whatever GetNestedFeatureFlagPrerequisites finds under
        /// InternalChannel.
        /// </summary>
        public static   readonly IFeature<Static, Static> ReportActivityStopErrors  = new Feature("ReportActivityStopErrors", InternalChannel);

        /// <summary>
        /// Passes InternalChannel and Staff together in one Or&lt;Static&gt;.
        /// ContentLibraryPackaging, AiTutorDev and RpcTraceLogging use the same pairing, while
        /// DiagnosticCommands and its neighbours take InternalChannel alone.
        /// </summary>
        public static   readonly IFeature<Static, Static> DiagnosticInternalTools   = new Feature("DiagnosticInternalTools",
                                                                                            new Or<Static>(InternalChannel, Staff)
                                                                                            );

        /// <summary>
        /// Its single prerequisite is an And&lt;Static&gt; holding a FeatureFlag with defaultValue
        /// true and the Or&lt;Static&gt; of InternalChannel and Staff. AutofitImprovements refers
        /// to this field through a Not&lt;Static&gt;, so it has to stay declared above that field.
        /// </summary>
        public static   readonly IFeature<Static, Static> ContentLibraryPackaging   = new Feature("ContentLibraryPackaging",
                                                                                            new And<Static>(
                                                                                                // STUD-238
                                                                                                new FeatureFlag("ContentLibraryPackaging", defaultValue: true),
                                                                                                new Or<Static>(InternalChannel, Staff)
                                                                                            )
                                                                                        );

        /// <summary>
        /// This is a fallback feature flag to turn on AI Tutor locally
        /// without Storyline Labs for developers.
        /// </summary>
        public static   readonly IFeature<Static, Static> AiTutorDev                = new Feature("AiTutorDev",
                                                                                            new And<Static>(
                                                                                                // STUD-238
                                                                                                new FeatureFlag("AiTutorDev", defaultValue: true, description: "Developer fallback that turns on AI Tutor without Storyline Labs"),
                                                                                                new Or<Static>(InternalChannel, Staff)
                                                                                            )
                                                                                        );

        /// <summary>
        /// The And&lt;Static&gt; holds Subscription and a Not&lt;Static&gt; around
        /// FeaturePrerequisite&lt;Static&gt;(ContentLibraryPackaging). If ContentLibraryPackaging
        /// were moved below this field, the FeaturePrerequisite would be constructed with null
        /// during static initialization.
        /// </summary>
        public static   readonly IFeature<Static, Static> AutofitImprovements       = new Feature("AutofitImprovements",
                                                                                            new And<Static>(
                                                                                                Subscription,

                                                                                                // Only made mutually exclusive for the initial release of Course Library.
                                                                                                // We can be exempt some libraries if we wish, (e.g. vendor), or remove it, without needing
                                                                                                // immediate compatibility between it and Autofit Improvements.
                                                                                                new Not<Static>(new FeaturePrerequisite<Static>(ContentLibraryPackaging))
                                                                                            )
                                                                                        );

        /// <summary>
        /// Passes a bare true between the name and Subscription. This is the Feature(name, bool,
        /// prerequisite) shape that Localization also uses; which parameter the bool fills is fixed
        /// by Feature's constructor.
        /// </summary>
        public static   readonly IFeature<Static, Static> DropInBase                = new Feature("DropInBase", true,
                                                                                            Subscription
                                                                                        );

        /// <summary>
        /// Publishing to an LRS (xAPI): needs a subscription.
        /// </summary>
        public static   readonly IFeature<Static, Static> LrsSupport                = new Feature("LrsSupport", Subscription);

        /// <summary>
        /// Built from a SubscriptionFeaturePrerequisite for SubscriptionFeatures.AiAssistant with
        /// status Prohibited, wrapped in CoerceToStatic. Each subscription prerequisite inside a
        /// Feature field here is wrapped this way. LocalizationPlg later takes this feature inside
        /// a Not&lt;Static&gt;.
        /// </summary>
        public static   readonly IFeature<Static, Static> AiProhibited              = new Feature("AiProhibited",
                                                                                            new CoerceToStatic(
                                                                                                new SubscriptionFeaturePrerequisite(
                                                                                                    SubscriptionFeatures.AiAssistant,
                                                                                                    SubscriptionFeatureStatus.Prohibited
                                                                                                    )
                                                                                                )
                                                                                            );


        /// <summary>
        /// nameof keeps the flag name equal to the field name across refactoring renames. The named
        /// description and defaultValue are followed by positional false, false, true. C# allows
        /// that only when the named arguments sit in their own positions, so description and
        /// defaultValue are FeatureFlag's second and third parameters, and the three bools fill the
        /// fourth to sixth. Reordering the named arguments would stop this compiling.
        /// </summary>
        public static   readonly IFeature<Static, Static> EnableCustomFormatterSerialization    = new Feature(
                                                                                                        new FeatureFlag(nameof(EnableCustomFormatterSerialization), description: null, defaultValue: true, false, false, true)
                                                                                                    );



        /// <summary>
        /// Flag-only feature with an explicit defaultValue false and no description or
        /// prerequisite; nothing besides the flag is passed to Feature.
        /// </summary>
        public static   readonly IFeature<Static, Static> Staging                   = new Feature(new FeatureFlag(name: "Staging", defaultValue: false));

        /// <summary>
        /// Off by default. When on, videos get a WebM alternate made in the background for the
        /// Chromium (CefSharp) preview and player.
        /// </summary>
        public static   readonly IFeature<Static, Static> PublicCefSharpSupport     = new Feature(new FeatureFlag(name: "PublicCefSharpSupport", defaultValue: false));

        /// <summary>
        /// Built with defaultValue true, unlike Staging and PublicCefSharpSupport just above it,
        /// which pass false.
        /// </summary>
        public static   readonly IFeature<Static, Static> DebugPreview              = new Feature(new FeatureFlag(name: "DebugPreview", defaultValue: true));

        /// <remarks>
        /// Disabling this will only have an effect on Windows platform.
        /// </remarks>
        public static   readonly IFeature<Static, Static> VerboseChromiumLogging    = new Feature(new FeatureFlag(name: "VerboseChromiumLogging", description: null, defaultValue: true, true));

        /// <summary>
        /// Here description follows defaultValue. Named arguments may come in any order when no
        /// positional argument follows them, so this call binds the same parameters as the calls
        /// that put description first.
        /// </summary>
        public static   readonly IFeature<Static, Static> AllowLocalNetworkAccess   = new Feature(new FeatureFlag(name: "AllowLocalNetworkAccess", defaultValue: true,
                                                                                            description: "Let the embedded browsers load from a dev server running on this machine (developer builds only)"));

        /// <summary>
        /// Flag-only with defaultValue true and no description. AllowOutdatedSignedOutUpdates,
        /// DpiAware and StaggerInternal360AutoUpgrade below are built the same way.
        /// </summary>
        public static   readonly IFeature<Static, Static> Allow360UpdatesInLocal    = new Feature(new FeatureFlag(name: "Allow360UpdatesInLocal", defaultValue: true));

        /// <summary>
        /// Same construction as Allow360UpdatesInLocal: a named flag with defaultValue true and
        /// nothing else.
        /// </summary>
        public static   readonly IFeature<Static, Static> AllowOutdatedSignedOutUpdates = new Feature(new FeatureFlag(name: "AllowOutdatedSignedOutUpdates", defaultValue: true));

        /// <summary>
        /// The Obsolete attribute makes the compiler warn where code references this field, but it
        /// does not hide the field from GetFields. AllFeatures still returns this feature, and
        /// Flags still walks its prerequisites.
        /// </summary>
        [Obsolete]
        public static   readonly IFeature<Static, Static> DpiAware                  = new Feature(new FeatureFlag(name: "DpiAware", defaultValue: true));

        /// <summary>
        /// Flag-only with defaultValue true; the field name and flag name are the same string.
        /// </summary>
        public static   readonly IFeature<Static, Static> StaggerInternal360AutoUpgrade = new Feature(new FeatureFlag(name: "StaggerInternal360AutoUpgrade", defaultValue: true));

        /// <remarks>
        /// To support testing where we do not have a valid target language to translate into, nor indication the source language
        /// is supported, we override the Orca localization data with JSON. The goal is to allow methodical testing of how the
        /// Translation Dialog is configured/reset in response to target language events.
        /// </remarks>
        public static   readonly IFeature<Static, Static> LocalizationTestOrcaOverride = new Feature(new FeatureFlag(name: "LocalizationTestOrcaOverride",
                                                                                            description: "Override Orca localization data with JSON test values (edit via Localization Test Editor)"),
                                                                                            InternalChannel
                                                                                        );

        /// <summary>
        /// Omits defaultValue, so the flag takes whatever default FeatureFlag's signature declares.
        /// All the LocalizationTest flags below do the same except LocalizationTestShowProvider.
        /// Unlike LocalizationTestOrcaOverride above, this one passes no InternalChannel
        /// prerequisite.
        /// </summary>
        public static   readonly IFeature<Static, Static> LocalizationTestExperimentalLanguages = new Feature(new FeatureFlag(name: "LocalizationTestExperimentalLanguages",
                                                                                            description: "Enable experimental languages"));

        /// <summary>
        /// Differs from LocalizationTestSourceLanguageFullyRemoved only in name and description.
        /// The two are independent flags, and nothing here keeps both from being on at once.
        /// </summary>
        public static   readonly IFeature<Static, Static> LocalizationTestSourceLanguageRemoved = new Feature(new FeatureFlag(name: "LocalizationTestSourceLanguageRemoved",
                                                                                            description: "Remove 'en' from available source languages to mimic a missing source language"));

        /// <summary>
        /// Flag-only companion to the previous field, with no prerequisite and FeatureFlag's
        /// default for defaultValue.
        /// </summary>
        public static   readonly IFeature<Static, Static> LocalizationTestSourceLanguageFullyRemoved = new Feature(new FeatureFlag(name: "LocalizationTestSourceLanguageFullyRemoved",
                                                                                            description: "Remove 'en' and all regions from available source languages to mimic a missing source language"));

        /// <summary>
        /// Uses a new StaffPrerequisite rather than the shared Staff field, so any comparison of
        /// prerequisites by reference would see a different object from Staff. It is also the only
        /// LocalizationTest flag here that sets defaultValue explicitly.
        /// </summary>
        public static   readonly IFeature<Static, Static> LocalizationTestShowProvider = new Feature(
                                                                                            new FeatureFlag(name: "LocalizationTestShowProvider", defaultValue: false, description: "Shows the translation provider name in the target language dialog"),
                                                                                            new StaffPrerequisite()
                                                                                        );
        /// <summary>
        /// Paired with LocalizationTestFakeGlossaryData below, whose description targets the same
        /// call. Both are separate flag-only features with no prerequisite, so nothing here stops
        /// both being on together.
        /// </summary>
        public static   readonly IFeature<Static, Static> LocalizationTestForceNoGlossaries = new Feature(
                                                                                            new FeatureFlag(name: "LocalizationTestForceNoGlossaries", description: "Force the GetGlossariesAsync API call to return an empty list")
                                                                                        );

        /// <summary>
        /// Flag-only, with no prerequisite and FeatureFlag's default for defaultValue, like the
        /// other glossary test switch above.
        /// </summary>
        public static   readonly IFeature<Static, Static> LocalizationTestFakeGlossaryData = new Feature(
                                                                                            new FeatureFlag(name: "LocalizationTestFakeGlossaryData", description: "Force the GetGlossariesAsync API call to return a set of test glossaries")
                                                                                        );

        /// <summary>
        /// Flag-only test switch with no prerequisite; its description alone says what it forces.
        /// </summary>
        public static   readonly IFeature<Static, Static> LocalizationTestFailTTSAudioRegen = new Feature(
                                                                                            new FeatureFlag(name: "LocalizationTestFailTTSAudioRegen", description: "Force the re-geneation of TTS to fail")
                                                                                        );

        /// <remarks>
        /// This forces the translation file generation step to fail so the review flow's
        /// blocking error path and publish cancellation can be exercised locally.
        /// </remarks>
        public static   readonly IFeature<Static, Static> LocalizationTestSinglePackageReviewTranslationFailure = new Feature(
                                                                                            new FeatureFlag(name: "LocalizationTestSinglePackageReviewTranslationFailure", description: "Force translation file generation failure")
                                                                                        );

        /// <remarks>
        /// This forces the translation request endpoint to return a 403 with a translation limit
        /// error. Since that endpoint is signed and creates the project's translation cache on the
        /// service, the only way to exercise the desktop's 403 handling is to send a caller that
        /// decides not to send it.
        /// </remarks>
        public static   readonly IFeature<Static, Static> LocalizationTestTranslationLimit403 = new Feature(
                                                                                            new FeatureFlag(name: "LocalizationTestTranslationLimit403", description: "Simulate a 403 translation limit exceeded response from the translation request endpoint")
                                                                                        );

        /// <remarks>
        /// This asks the server for the backfill source content (the set of text already published
        /// on the project site) on the course update translation request, so the recovery path can
        /// be exercised locally before the service emits that payload.
        /// </remarks>
        public static   readonly IFeature<Static, Static> LocalizationTestForceCourseUpdateBackfillSourceRequired = new Feature(
                                                                                            new FeatureFlag(name: "LocalizationTestForceCourseUpdateBackfillSourceRequired", description: "Force a course update's translation request to demand backfill source content so the recovery path can be exercised before the service emits it")
                                                                                        );

        /// <remarks>
        /// This forces the credit handshake's allocation call to fail as though the service
        /// could not reach the project's translation cache, so the out-of-credits UI can be
        /// built before the API is ready.
        /// </remarks>
        public static   readonly IFeature<Static, Static> LocalizationTestForceCreditAllocationError = new Feature(
                                                                                            new FeatureFlag(name: "LocalizationTestForceCreditAllocationError", description: "Force a credit allocation error so the out-of-credits UI can be built before the API is ready")
                                                                                        );

        /// <remarks>
        /// This sends the credit handshake as a caller with no spendable credits, so the service
        /// freezes every target of the translation request as insufficient credits and the
        /// desktop's insufficient credits handling can be exercised before the service can emit
        /// that result for real.
        /// </remarks>
        public static   readonly IFeature<Static, Static> LocalizationTestForceInsufficientCredits = new Feature(
                                                                                            new FeatureFlag(name: "LocalizationTestForceInsufficientCredits", description: "Force target languages to come back as insufficient credits so the out-of-credits translation result can be built before the service ships it")
                                                                                        );

        /// <remarks>
        /// This pairs with <see cref="LocalizationTestForceInsufficientCredits"/>: it leaves the
        /// allocation call alone, so the service freezes the second target language but still
        /// hands the first one back as translating. That is the partial DISABLED result the
        /// out-of-credits UI prioritizes, which the service never produces for a caller that has
        /// no spendable credits at all.
        /// </remarks>
        public static   readonly IFeature<Static, Static> LocalizationTestForceInsufficientCreditsPartial = new Feature(
                                                                                            new FeatureFlag(name: "LocalizationTestForceInsufficientCreditsPartial", description: "With LocalizationTestForceInsufficientCredits on, leave the first target language translating so the partial out-of-credits result can be tested")
                                                                                        );

        /// <remarks>
        /// This has an effect on "AiAssistantSubscription" test only and requires a restart of the app and Storyline.
        /// </remarks>
        public static   readonly IFeature<Static, Static> AiAssistantTestSubscriptionOff = new Feature(new FeatureFlag(name: "AiAssistantTestSubscriptionOff", description: "Turn off the AiAssistantSubscription, if it's on for your account"));

        /// <remarks>
        /// This has an effect on "AiAssistantSubscription" test only and requires a restart of the app and Storyline.
        /// </remarks>
        public static   readonly IFeature<Static, Static> AiAssistantTestNoAccess   = new Feature(new FeatureFlag(name: "AiAssistantTestNoAccess",
                                                                                            description: "Force AiAssistant subscription status to no_access for local testing"));

        /// <summary>
        /// One And&lt;IMutability&gt;, wrapped in CoerceToStatic, holds two items: a
        /// SubscriptionFeaturePrerequisite for AiAssistant, and a Not&lt;Static&gt; around
        /// AiAssistantTestSubscriptionOff, which therefore must be declared above this field.
        /// AiActive, AiChatExperimentalFeatures, MagicImportQuiz, AiImageEditor, AiImageEditorDev
        /// and AiAvatarsGa all take this feature as a prerequisite, so it must stay above each of
        /// them.
        /// </summary>
        public static   readonly IFeature<Static, Static> AiAssistantSubscription  = new Feature("AiAssistantSubscription",
                                                                                                       new CoerceToStatic(
                                                                                                       new And<IMutability>(
                                                                                                           new SubscriptionFeaturePrerequisite(
                                                                                                               SubscriptionFeatures.AiAssistant,
                                                                                                               SubscriptionFeatureStatus.AiAssistant
                                                                                                           ),
                                                                                                           new Not<Static>(
                                                                                                               new FeaturePrerequisite<Static>(AiAssistantTestSubscriptionOff)
                                                                                                           )
                                                                                                       )));

        /// <summary>
        /// Nests AiAssistantSubscription inside an And&lt;Static&gt; beside a second AiAssistant
        /// subscription check, this time with status Active. Because that check is a
        /// SubscriptionFeaturePrerequisite, it is wrapped in CoerceToStatic before joining the
        /// Static combination.
        /// </summary>
        public static   readonly IFeature<Static, Static> AiActive                  = new Feature("AiActive",
                                                                                                            new And<Static>(
                                                                                                                new FeaturePrerequisite<Static>(AiAssistantSubscription),
                                                                                                                new CoerceToStatic(
                                                                                                                new SubscriptionFeaturePrerequisite(
                                                                                                                    SubscriptionFeatures.AiAssistant,
                                                                                                                    SubscriptionFeatureStatus.Active
                                                                                                                    ))
                                                                                                                )
                                                                                                        );

        /// <summary>
        /// Same construction as AiProhibited, but for SubscriptionFeatures.Localization.
        /// NewVisionLighthouse and LocalizationPlg each take it inside a Not&lt;Static&gt;, so it
        /// is declared above both.
        /// </summary>
        public static   readonly IFeature<Static, Static> LocalizationProhibited    = new Feature("LocalizationProhibited",
                                                                                            new CoerceToStatic(
                                                                                            new SubscriptionFeaturePrerequisite(
                                                                                                SubscriptionFeatures.Localization,
                                                                                                SubscriptionFeatureStatus.Prohibited
                                                                                            ))
                                                                                        );

        /// <remarks>
        /// This is not the same as <see cref="Localization"/>. This means the user has access to Localization independent
        /// of Pro/PLG.
        /// </remarks>
        public static   readonly IFeature<Static, Static> LocalizationPaid          = new Feature("LocalizationPaid",
                                                                                            new CoerceToStatic(
                                                                                            new SubscriptionPermissionPrerequisite(
                                                                                                SubscriptionPermissions.Localization
                                                                                            ))
                                                                                        );

        /// <summary>
        /// A DynamicFeature given a DynamicFeatureFlag and two separate prerequisites. The first is
        /// a Not&lt;Static&gt; around LocalizationProhibited. The second is a coerced AiAssistant
        /// check whose status is the bitwise combination of Active and Trial. In this positional
        /// flag call, the first false fills defaultValue, which the named calls further down show
        /// sits fourth, after the description. LocalizationConsumesNovaCredits and
        /// LocalizationCanPublishTranslations reference this field.
        /// </summary>
        public static   readonly IFeature<Dynamic, IMutability>
                                                           NewVisionLighthouse      = new DynamicFeature(
                                                                                            new DynamicFeatureFlag(
                                                                                                "NewVisionLighthouse", SnapshotScope.None,
                                                                                                "New vision lighthouse Desktop experience",
                                                                                                false, false, "new-vision-lighthouse")
                                                                                        ,
                                                                                            new Not<Static>(
                                                                                                new FeaturePrerequisite<Static>(LocalizationProhibited)
                                                                                            ),

                                                                                            new CoerceToStatic(
                                                                                            new SubscriptionFeaturePrerequisite(
                                                                                                SubscriptionFeatures.AiAssistant,
                                                                                                        SubscriptionFeatureStatus.Active       |
                                                                                                        SubscriptionFeatureStatus.Trial ))
                                                                                        );

        /// <summary>
        /// The prerequisite is one And&lt;Static&gt; of three Not&lt;Static&gt; wrappers, around
        /// LocalizationPaid, AiProhibited and LocalizationProhibited, all declared above. The null
        /// third argument leaves the flag without a description. Localization and
        /// LocalizationCanTranslate both take this field through CoerceToStatic(new
        /// FeaturePrerequisite&lt;Dynamic&gt;(...)).
        /// </summary>
        public static   readonly IFeature<Dynamic, IMutability>
                                                                LocalizationPlg          = new DynamicFeature(
                                                                                                new DynamicFeatureFlag("LocalizationPlg", SnapshotScope.None, null, 
                                                                                                    false, false, "360-desktop-localization-plg"),

                                                                                                new And<Static>(
                                                                                                    new Not<Static>(new FeaturePrerequisite<Static>(LocalizationPaid)),
                                                                                                    new Not<Static>(new FeaturePrerequisite<Static>(AiProhibited)),
                                                                                                    new Not<Static>(new FeaturePrerequisite<Static>(LocalizationProhibited))
                                                                                                )
                                                                                            );

        /// <remarks>
        /// Show a dialog showing options for connecting their Nova plan and also asking them if they would
        /// like to create one if they don't have one.
        /// </remarks>
        public static   readonly IFeature<Dynamic, IMutability>
                                                        LocalizationConsumesNovaCredits         = new DynamicFeature("LocalizationConsumesNovaCredits",
                                                                                                    new And<IMutability>(
                                                                                                        new FeaturePrerequisite<Dynamic>(NewVisionLighthouse),
                                                                                                        new Not<Static>(new FeaturePrerequisite<Static>(LocalizationPaid)),
                                                                              new Not<Dynamic>(
                                                                                  new SubscriptionFeaturePrerequisite(
                                                                                      SubscriptionFeatures.Localization,
                                                                                      SubscriptionFeatureStatus.Active |
                                                                                      SubscriptionFeatureStatus.Trial))
                                                                              ));

        /// <summary>
        /// Indicates a user may generate translations for localization.
        /// </summary>
        public static   readonly IFeature<Static, Static>
                                                        Localization            = new Feature("Localization",
                                                                                    true,
                                                                                    new CoerceToStatic(
                                                                                    new Or<IMutability>( // can't combine them because we currently can't downgrade won't to can't
                                                                                        new CoerceToStatic(new FeaturePrerequisite<Dynamic>(LocalizationPlg)),
                                                                                        new FeaturePrerequisite<Static>(LocalizationPaid),
                                                                                        new FeaturePrerequisite<IMutability>(LocalizationConsumesNovaCredits)
                                                                                    ))
                                                                                );

        /// <summary>
        /// If user is on a trial and clicks the button to publish their translations,
        /// we should prompt them to switch to Pro. We don't want to risk showing
        /// a preview of the localized output to a trial user. So if they have
        /// LocalizationPaid, we know they won't see a PLG experience in this scenario
        /// </summary>
        public static   readonly IFeature<Static, Static>
                                                        LocalizationCanPublishTranslations
                                                                        = new Feature("LocalizationCanPublishTranslations",
                                                                            new Or<Static>( // can't combine them because we currently can't downgrade won't to can't
                                                                                new FeaturePrerequisite<Static>(LocalizationPaid),
                                                                                new CoerceToStatic(new FeaturePrerequisite<Dynamic>(NewVisionLighthouse))
                                                                            )
                                                                        );

        /// <summary>
        /// Indicates a user may call <see cref="Storyline.Activities.API.GetAvailableLanguagesActivity"/> to get the
        /// most up-to-date list of languages - this has nothing to do with <see cref="Localization"/>, which handles
        /// when to translate. You might ask for a translation without entitlement(s) and get handed back an
        /// error from the API. This is to front-run that and also to handle the label for the Translate Course
        /// button.
        /// </summary>
        public static   readonly IFeature<Static, Static>
                                                        LocalizationCanTranslate = new Feature("LocalizationCanTranslate",
                                                                                            new Or<Static>(
                                                                                                new CoerceToStatic(new SubscriptionPermissionPrerequisite(SubscriptionPermissions.TranslateContent)),
                                                                                                new CoerceToStatic(new FeaturePrerequisite<Dynamic>(LocalizationPlg)),
                                                                                                new CoerceToStatic(new FeaturePrerequisite<Dynamic>(LocalizationConsumesNovaCredits))
                                                                                            )
                                                                        );

        /// <summary>
        /// Indicates a user may enable configure player strings during translation.
        /// </summary>
        public static   readonly IFeature<Dynamic, IMutability>
                                                      LocalizationPlayerStrings = new DynamicFeature(
                                                                                            new DynamicFeatureFlag("LocalizationPlayerStrings", 
                                                                                                SnapshotScope.Project,
                                                                                                "Customize player text labels in target languages", 
                                                                                                false, false, "360-desktop-localization-player-strings"),
                                                                                              new FeaturePrerequisite<Static>(Localization)
                                                                                          );

        /// <summary>
        /// Flag-only DynamicFeature: null description, defaultValue false, no prerequisite.
        /// LocalizationCalloutDownloadPrimary and LocalizationCsatSurveyToast below are built the
        /// same way.
        /// </summary>
        public static   readonly IFeature<Dynamic, IMutability>
                                                      LocalizationDemoExperience = new DynamicFeature(
                                                                                        new DynamicFeatureFlag("LocalizationDemoExperience", SnapshotScope.None, null, 
                                                                                            false, false, "360-desktop-localization-demo-experience")
                                                                                  );
        /// <summary>
        /// Same flag-only construction as LocalizationDemoExperience, with its own name and last
        /// string argument.
        /// </summary>
        public static   readonly IFeature<Dynamic, IMutability>
                                                      LocalizationCalloutDownloadPrimary
                                                                              = new DynamicFeature(
                                                                                    new DynamicFeatureFlag("LocalizationCalloutDownloadPrimary", 
                                                                                         SnapshotScope.None, null, 
                                                                                         false, false, "360-desktop-localization-callout-download-primary")
                                                                                  );
        /// <summary>
        /// Again a flag-only DynamicFeature with null description and defaultValue false; it has no
        /// link to Localization.
        /// </summary>
        public static   readonly IFeature<Dynamic, IMutability>
                                                      LocalizationCsatSurveyToast
                                                                              = new DynamicFeature(
                                                                                    new DynamicFeatureFlag("LocalizationCsatSurveyToast", 
                                                                                        SnapshotScope.None, null, 
                                                                                        false, false, "360-desktop-localization-csat-toast")
                                                                                  );

        /// <summary>
        /// Requires Localization through FeaturePrerequisite&lt;Static&gt; and is itself required
        /// by LocalizationMediaConsumesNovaCredits. This forms a chain, Localization then this
        /// feature then the media-credits feature, and each link is declared above the next.
        /// </summary>
        public static   readonly IFeature<Dynamic, IMutability>
                                                      LocalizationVideoTranslation
                                                                             = new DynamicFeature(
                                                                                    new DynamicFeatureFlag("LocalizationVideoTranslation", 
                                                                                        SnapshotScope.None, 
                                                                                        null, false, false, "360-desktop-localization-video-translations"),
                                                                                    new FeaturePrerequisite<Static>(Localization)
                                                                                );

        /// <remarks>
        /// Used by PLG to allow users to cancel and reopen projects while work is in progress.
        /// </remarks>
        public static   readonly IFeature<Static, Static>
                                                      LocalizationBackgroundTranslation
                                                                        = new Feature(
                                                                                new FeatureFlag("LocalizationBackgroundTranslation",
                                                                                    description: "Translate and update translations without blocking the editor",
                                                                                    defaultValue: false),
                                                                                new FeaturePrerequisite<Static>(Localization)
                                                                              );

        /// <remarks>
        /// Adds the Translate all videos/audio switches to the Video and Audio ribbon tools.
        /// Mirrors the translate all pages pref switch. Depends on Background Translation.
        /// </remarks>
        public static   readonly IFeature<Static, Static>
                                                      LocalizationTranslateAllMediaSwitches
                                                                        = new Feature(
                                                                                new FeatureFlag("LocalizationTranslateAllMediaSwitches",
                                                                                    description: "Show the Translate all media switches on the Video and Audio Tools ribbons"),
                                                                                new FeaturePrerequisite<Static>(LocalizationBackgroundTranslation)
                                                                              );


        /// <summary>
        /// Like LocalizationTranslateAllMediaSwitches, this depends on
        /// LocalizationBackgroundTranslation, which depends on Localization. This switch therefore
        /// sits three features deep, and LocalizationBackgroundTranslation must stay above it.
        /// </summary>
        public static   readonly IFeature<Static, Static>
                                                      LocalizationTranslateMediaCounts
                                                                        = new Feature(
                                                                                new FeatureFlag("LocalizationTranslateMediaCounts", 
                                                                                    description: "Show the media counts in the Translate Course dialog"),
                                                                                new FeaturePrerequisite<Static>(LocalizationBackgroundTranslation)
                                                                              );

        /// <summary>
        /// Per-language images (and their callouts); needs the Localization feature.
        /// </summary>
        public static   readonly IFeature<Static, Static>
                                                      LocalizationImage
                                                                        = new Feature(
                                                                                new FeatureFlag("LocalizationImage",
                                                                                    description: "Replace images per target language"),
                                                                                new FeaturePrerequisite<Static>(Localization)
                                                                              );

        /// <summary>
        /// Shows the command that re-translates the captions that came back empty from review.
        /// </summary>
        public static   readonly IFeature<Static, Static> LocalizationFixReviewCorruptedCaptions = new Feature(new FeatureFlag(name: "LocalizationFixReviewCorruptedCaptions",
                                                                                            description: "Show the Fix Empty Captions command for projects whose review captions came back empty"),
                                                                                            InternalChannel
                                                                                        );

        /// <summary>
        /// Flag-only DynamicFeature with a description and no prerequisite. It does not reference
        /// Localization, unlike LocalizationImage, LocalizationVideoTranslation and
        /// LocalizationTranslateCreditEstimate.
        /// </summary>
        public static   readonly IFeature<Dynamic, IMutability> LocalizationLayoutIssuesBulkApply = new DynamicFeature(
                                                                                                        new DynamicFeatureFlag("LocalizationLayoutIssuesBulkApply",
                                                                                                            SnapshotScope.None,
                                                                                                            "Check Layout Issue Finder rows and apply one layout action to all of them.",
                                                                                                            false, false, 
                                                                                                            "360-desktop-layout-issues-bulk-apply")
                                                                                                    );
        /// <summary>
        /// One of only two DynamicFeatureFlags here built with SnapshotScope.Project; the other is
        /// LocalizationPlayerStrings, and every other DynamicFeatureFlag passes SnapshotScope.None.
        /// Its prerequisite is LocalizationVideoTranslation, passed as
        /// FeaturePrerequisite&lt;Dynamic&gt; because that field is a DynamicFeature.
        /// </summary>
        public static   readonly IFeature<Dynamic, IMutability>
                                                      LocalizationMediaConsumesNovaCredits
                                                                       = new DynamicFeature(
                                                                                new DynamicFeatureFlag("LocalizationMediaConsumesNovaCredits",
                                                                                    SnapshotScope.Project, 
                                                                                    null, 
                                                                                    false, false, "360-desktop-localization-media-nova-credits"),
                                                                                new FeaturePrerequisite<Dynamic>(LocalizationVideoTranslation)
                                                                            );

        /// <summary>
        /// Requires Localization directly. It does not go through LocalizationConsumesNovaCredits
        /// or LocalizationMediaConsumesNovaCredits, even though its description concerns credits.
        /// </summary>
        public static   readonly IFeature<Dynamic, IMutability>
                                                      LocalizationTranslateCreditEstimate
                                                                             = new DynamicFeature(
                                                                                    new DynamicFeatureFlag("LocalizationTranslateCreditEstimate",
                                                                                        SnapshotScope.None, 
                                                                                        "Show the credits a translation will use in the Translate Course dialog and the Update translations menu",
                                                                                        false, false, "360-desktop-localization-translate-credit-estimate"),
                                                                                    new FeaturePrerequisite<Static>(Localization)
                                                                              );

        /// <summary>
        /// The positional true after the named description and defaultValue fills FeatureFlag's
        /// fourth parameter. VerboseChromiumLogging and EnableCustomFormatterSerialization use the
        /// same rule.
        /// </summary>
        public static   readonly IFeature<Static, Static> StoryFileExtraLogging     = new Feature(new FeatureFlag("StoryFileExtraLogging", description: null, defaultValue: false, true));

        /// <summary>
        /// Flag-only with defaultValue true and a description; no prerequisite limits who gets it.
        /// </summary>
        public static   readonly IFeature<Static, Static> ReachEndpointStatus       = new Feature(new FeatureFlag("ReachEndpointStatus", defaultValue: true,
                                                                                            description: "Show Zaldaren Reach 360 status in the Desktop App."));

        /// <summary>
        /// Built like ReachEndpointStatus: defaultValue true, a description, no prerequisite.
        /// </summary>
        public static   readonly IFeature<Static, Static> CommentsSidePanelDebugUrl  = new Feature(new FeatureFlag("CommentsSidePanelDebugUrl", defaultValue: true,
                                                                                                        description: "Show Error Page in Comments Side Panel"));

        /// <summary>
        /// Off by default: the AI side panel loads the address set in the settings (or its test page) instead of its own.
        /// </summary>
        public static   readonly IFeature<Static, Static> AiSidePanelDebugUrl        = new Feature(new FeatureFlag("AiSidePanelDebugUrl", defaultValue: false,
                                                                                                        description: "Load the AI side panel from a debug address"));

        /// <summary>
        /// Off by default: the project export for the AI side panel also shows what it exported.
        /// </summary>
        public static   readonly IFeature<Static, Static> AiSidePanelDebugData       = new Feature(new FeatureFlag("AiSidePanelDebugData", defaultValue: false,
                                                                                                        description: "Show the data exported to the AI side panel"));

        /// <summary>
        /// The true after the FeatureFlag goes to Feature's constructor, not to the flag.
        /// IncreaseMax360ImageAssetSize, SlideLevelScale, PlayerMemoryEnhancements, Scientist, the
        /// five promise upgrades, VarToAccText, JsInteractions and JsApiAdditions pass a bool the
        /// same way.
        /// </summary>
        public static   readonly IFeature<Static, Static> CssColorVariables         = new Feature(new FeatureFlag("CssColorVariables", defaultValue: false,
                                                                                            description: "Publish unified player colors as CSS custom properties"), true);

        // SVG-38
        public static   readonly IFeature<Static, Static> IncreaseMax360ImageAssetSize = new Feature(new FeatureFlag("IncreaseMax360ImageAssetSize", defaultValue: false, 
                                                                                            description: "Increase the max size of 360° image assets"), true);

        /// <summary>
        /// CloudManager takes this feature as its prerequisite through
        /// FeaturePrerequisite&lt;Static&gt;, so it must stay declared above that field.
        /// </summary>
        public static   readonly IFeature<Static, Static> DesktopServiceBundledWithStoryline
                                                                                    = new Feature(new FeatureFlag("DesktopServiceBundledWithStoryline",
                                                                                            defaultValue: false,
                                                                                            description: "Use Desktop Service installed with Storyline instead of Zaldaren 360"
                                                                                        ));

        /// <summary>
        /// Flag-only with defaultValue false and a description, passed to Feature with nothing
        /// else.
        /// </summary>
        public static   readonly IFeature<Static, Static> ConnectedPackages         = new Feature(new FeatureFlag(
                                                                                                "ConnectedPackages",
                                                                                                defaultValue: false,
                                                                                                description: "Publish connected packages: an LMS package uploaded once, with the course hosted by Zaldaren"));

        /// <summary>
        /// InAppUpdatesInStoryline below requires this feature, so the two must keep this order.
        /// </summary>
        public static   readonly IFeature<Static, Static> InstallerServiceBundledWithStoryline
                                                                                      = new Feature(new FeatureFlag("InstallerServiceBundledWithStoryline",
                                                                                              defaultValue: false,
                                                                                              description: "Use Installer Service installed with Storyline instead of Zaldaren 360"
                                                                                          ));

        /// <summary>
        /// ScreenRecorder2 passes this feature as its second prerequisite, next to StorylineLabs.
        /// </summary>
        public static   readonly IFeature<Static, Static>  ScreenRecorderBundledWithStoryline
                                                                                    = new Feature(new FeatureFlag("ScreenRecorderBundledWithStoryline",
                                                                                            defaultValue: false,
                                                                                            description: "Install the new Screen Recorder with Storyline"
                                                                                        ));
        
        /// <summary>
        /// Passes its flag and then
        /// FeaturePrerequisite&lt;Static&gt;(InstallerServiceBundledWithStoryline). Both its own
        /// flag and the flag of the feature it requires are built with defaultValue false.
        /// </summary>
        public static   readonly IFeature<Static, Static> InAppUpdatesInStoryline   = new Feature(new FeatureFlag("InAppUpdatesInStoryline",
                                                                                            defaultValue: false,
                                                                                            description: "Update UI in Storyline"
                                                                                        ),
                                                                                            new FeaturePrerequisite<Static>(InstallerServiceBundledWithStoryline)
                                                                                        );

        /// <summary>
        /// Flag-only with defaultValue true; no prerequisite is attached.
        /// </summary>
        public static   readonly IFeature<Static, Static> StorylineSignIn           = new Feature(new FeatureFlag("StorylineSignIn", defaultValue: true,
                                                                                            description: "Sign in to Zaldaren 360 directly from Storyline, bypassing the desktop App."));

        /// <summary>
        /// Carries its own flag plus the Or&lt;Static&gt; of InternalChannel and Staff, the same
        /// gate as DiagnosticInternalTools.
        /// </summary>
        public static   readonly IFeature<Static, Static> RpcTraceLogging           = new Feature(
                                                                                            new FeatureFlag("RpcTraceLogging", defaultValue: true,
                                                                                                description: "Enables detailed trace logging from JsonRPC"),
                                                                                            new Or<Static>(InternalChannel, Staff)
                                                                                        );

        /// <summary>
        /// Passes the shared Staff instance as its only prerequisite beside the flag.
        /// </summary>
        public static   readonly IFeature<Static, Static> AuthoringAgentAutomation  = new Feature(
                                                                                            new FeatureFlag("AuthoringAgentAutomation", defaultValue: true,
                                                                                                description: "Staff-only semantic authoring automation API for tooling and repro."),
                                                                                            // not internal channel, since we can't support it, staff only
                                                                                            Staff
                                                                                        );

        /// <summary>
        /// Flag-only with defaultValue false and no prerequisite.
        /// </summary>
        public static   readonly IFeature<Static, Static> StorylineUrlMoniker       = new Feature(
                                                                                            new FeatureFlag("StorylineUrlMoniker", defaultValue: false,
                                                                                                description: "Register and handle storyline:// links in Storyline.")
                                                                                        );

        /// <summary>
        /// Built without the trailing true that SlideLevelScale and PlayerMemoryEnhancements, just
        /// below, pass to Feature.
        /// </summary>
        public static   readonly IFeature<Static, Static> LayerTabOrderFix          = new Feature(
                                                                                            new FeatureFlag("LayerTabOrderFix", defaultValue: false,
                                                                                                description: "Place the layer objects at the end of the tab order")
                                                                                        );
        // TGTL-12023
        public static   readonly IFeature<Static, Static> SlideLevelScale           = new Feature(
                                                                                            new FeatureFlag("SlideLevelScale", defaultValue: false,
                                                                                                description: "Scale at the slide level instead of the objects"), true
                                                                                        );
        // STUD-549
        public static   readonly IFeature<Static, Static> PlayerMemoryEnhancements  = new Feature(
                                                                                            new FeatureFlag("PlayerMemoryEnhancements", defaultValue: false,
                                                                                                description: "Fix memory leaks in the player"), true
                                                                                        );


        /// <summary>
        /// A video's kept span is encoded from the source in one pass, instead of in chunks that are joined.
        /// </summary>
        public static readonly IFeature<Static, Static> ModelChangeVideos = new Feature(
            new FeatureFlag("ModelChangeVideos", defaultValue: false,
                description: "Encode a video's kept span from its source in one pass"));

        /// <summary>
        /// A slide's theme colors and fonts are read through the data model's themes.
        /// </summary>
        public static readonly IFeature<Static, Static> ModelChangeThemes = new Feature(
            new FeatureFlag("ModelChangeThemes", defaultValue: false,
                description: "Read a slide's theme colors and fonts through the data model's themes"));

        /// <summary>
        /// A trigger's condition items and timeline seeks are handled as the data model's triggers do.
        /// </summary>
        public static readonly IFeature<Static, Static> ModelChangeTriggers = new Feature(
            new FeatureFlag("ModelChangeTriggers", defaultValue: false,
                description: "Handle trigger conditions and timeline seeks as the data model's triggers"));

        /// <summary>
        /// Slides and their layers are built through the data model's slides.
        /// </summary>
        public static readonly IFeature<Static, Static> ModelChangeSlides = new Feature(
            new FeatureFlag("ModelChangeSlides", defaultValue: false,
                description: "Build slides and their layers through the data model's slides"));

        /// <summary>
        /// The start page's content is fetched from the staging site instead of the live one.
        /// </summary>
        public static readonly IFeature<Static, Static> StagingStartPage = new Feature(
            new FeatureFlag("StagingStartPage", defaultValue: false,
                description: "Fetch the start page's content from the staging site"));

        /// <summary>
        /// Runs the experiments that check a new code path against the old one.
        /// </summary>
        public static readonly IFeature<Static, Static> Scientist = new Feature(
            new FeatureFlag("Scientist", defaultValue: false,
                description: "Run the experiments that check new code paths against the old ones"), true);

        /// <summary>
        /// First of four promise-upgrade features that FinalPromiseUpgrade requires. Each of the
        /// four must stay declared above FinalPromiseUpgrade, or its
        /// FeaturePrerequisite&lt;Static&gt; would be built with null.
        /// </summary>
        public static readonly IFeature<Static, Static> StartupPromiseUpgrade = new Feature(
                                                                                  new FeatureFlag("StartupPromiseUpgrade", defaultValue: false,
                                                                                      description: "Use native promises for player startup and model initialization"), true);

        /// <summary>
        /// Second of the four required upgrades. It uses the same shape as StartupPromiseUpgrade: a
        /// flag with defaultValue false, then true.
        /// </summary>
        public static readonly IFeature<Static, Static> SlidePromiseUpgrade = new Feature(
            new FeatureFlag("SlidePromiseUpgrade", defaultValue: false,
                description: "Use native promises for player slide loading"), true);

        /// <summary>
        /// Third of the four upgrades FinalPromiseUpgrade lists in its And&lt;Static&gt;.
        /// </summary>
        public static readonly IFeature<Static, Static> EngagePromiseUpgrade = new Feature(
            new FeatureFlag("EngagePromiseUpgrade", defaultValue: false,
                description: "Use native promises for Engage web object messaging"), true);

        /// <summary>
        /// Fourth and last of the required upgrades; FinalPromiseUpgrade follows directly after it.
        /// </summary>
        public static readonly IFeature<Static, Static> ViewPromiseUpgrade = new Feature(
            new FeatureFlag("ViewPromiseUpgrade", defaultValue: false,
                description: "Use native promises for player views"), true);

        /// <summary>
        /// Requires the previous promise upgrades.
        /// </summary>
        public static readonly IFeature<Static, Static> FinalPromiseUpgrade = new Feature(
            new FeatureFlag("FinalPromiseUpgrade", defaultValue: false,
                description: "Use native promises for remaining player code"), true,
            new And<Static>(
                new FeaturePrerequisite<Static>(StartupPromiseUpgrade),
                new FeaturePrerequisite<Static>(SlidePromiseUpgrade),
                new FeaturePrerequisite<Static>(EngagePromiseUpgrade),
                new FeaturePrerequisite<Static>(ViewPromiseUpgrade)));

        // STUD-1191
        public static   readonly IFeature<Static, Static> VarToAccText = new Feature(
                                                                                            new FeatureFlag("VarToAccText", defaultValue: true,
                                                                                                description: "Render variable text as accessible text"), true
                                                                                        );

        /// <summary>
        /// Flag-only with defaultValue true. FakeClosedCaptionsAction, further down, also takes
        /// InternalChannel.
        /// </summary>
        public static   readonly IFeature<Static, Static> FakeProjectCorruption     = new Feature(
                                                                                            new FeatureFlag("FakeProjectCorruption", defaultValue: true,
                                                                                                description: "Prevent assets from loading to mimic a corrupted file.")
                                                                                        );

        /// <summary>
        /// Flag-only with defaultValue true and a description, no prerequisite.
        /// </summary>
        public static   readonly IFeature<Static, Static> AccessibilityCheckerLayoutIssues = new Feature(
                                                                                            new FeatureFlag("AccessibilityCheckerLayoutIssues", defaultValue: true,
                                                                                            description: "Show layout issues in the Accessibility Checker")
                                                                                          );

        /// <summary>
        /// Flag-only with defaultValue true; no subscription prerequisite is attached here.
        /// </summary>
        public static   readonly IFeature<Static, Static> TextToSpeechGenerativeVoices = new Feature(
                                                                                            new FeatureFlag("TextToSpeechGenerativeVoices", defaultValue: true,
                                                                                                description: "Enable generative voices for text to speech")
                                                                                        );

        /// <summary>
        /// Flag-only with defaultValue false and no prerequisite.
        /// </summary>
        public static   readonly IFeature<Static, Static> Settings2                 = new Feature(
                                                                                            new FeatureFlag("Settings2", defaultValue: false,
                                                                                                description: "Settings 2.0 dialog backed by JSON/registry configuration stack")
                                                                                        );

        /// <summary>
        /// Flag-only with defaultValue true and a description.
        /// </summary>
        public static   readonly IFeature<Static, Static> SlideTabImprovements      = new Feature(
                                                                                            new FeatureFlag("SlideTabImprovements", defaultValue: true,
                                                                                                description: "Add ability to pin slide tabs, favorites, and history.")
                                                                                        );

        /// <summary>
        /// Flag-only with defaultValue true and no prerequisite.
        /// </summary>
        public static   readonly IFeature<Static, Static> EngagementWindowForce     = new Feature(
                                                                                            new FeatureFlag("EngagementWindowForce", defaultValue: true,
                                                                                                description: "Force the Engagement Window to show")
                                                                                        );

        /// <summary>
        /// Flag-only with defaultValue true and a description; no prerequisite is passed.
        /// </summary>
        public static   readonly IFeature<Static, Static> EngagementWindowDebugUrl  = new Feature(
                                                                                            new FeatureFlag("EngagementWindowDebugUrl", defaultValue: true,
                                                                                                description: "Use 'engagementUrl' string value in 'HKEY_CURRENT_USER\\Software\\Zaldaren\\Common\\Settings\\' in the Engagement Window")
                                                                                        );

        /// <summary>
        /// Flag-only with defaultValue false and a description.
        /// </summary>
        public static   readonly IFeature<Static, Static> VerboseSignInLogging      = new Feature(
                                                                                            new FeatureFlag("VerboseSignInLogging", defaultValue: false,
                                                                                                description: "Verbose logging from the Oidc Client")
                                                                                        );

        /// <summary>
        /// Passes InternalChannel directly as a second argument, not inside an Or&lt;Static&gt;
        /// with Staff.
        /// </summary>
        public static   readonly IFeature<Static, Static> FakeClosedCaptionsAction  = new Feature(
                                                                                            new FeatureFlag("FakeClosedCaptionsAction", defaultValue: true,
                                                                                                description: "Randomly fail or pass closed caption generation for testing purposes."),
                                                                                            InternalChannel
                                                                                        );

        /// <summary>
        /// Flag-only with defaultValue true and a description.
        /// </summary>
        public static   readonly IFeature<Static, Static> DisableAccessibilityCheckerStatusBarCount = new Feature(
                                                                                            new FeatureFlag("DisableAccessibilityCheckerStatusBarCount", defaultValue: true,
                                                                                                description: "Stops the accessibility checker from running a scan on project open to display the count in the status bar.")
                                                                                        );

        /// <summary>
        /// Gated by InternalChannel alone; AiChatAlternateEndpoint below uses the same
        /// prerequisite.
        /// </summary>
        public static   readonly IFeature<Static, Static> AiChatDev                 = new Feature(
                                                                                            new FeatureFlag("AiChatDev", defaultValue: true,
                                                                                                description: "Manage agencies and view debug information for AI Chat"),
                                                                                            InternalChannel
                                                                                        );

        /// <summary>
        /// Same shape as AiChatDev: a flag with defaultValue true and the shared InternalChannel.
        /// </summary>
        public static   readonly IFeature<Static, Static> AiChatAlternateEndpoint   = new Feature(
                                                                                            new FeatureFlag("AiChatAlternateEndpoint", defaultValue: true,
                                                                                                description: "Enable to send chat requests through an alternate endpoint (not ai-connect)."),
                                                                                            InternalChannel
                                                                                        );

        /// <summary>
        /// Flag-then-true shape with defaultValue false; JsApiAdditions below matches it.
        /// </summary>
        public static   readonly IFeature<Static, Static> JsInteractions            = new Feature(
                                                                                            new FeatureFlag("JsInteractions", defaultValue: false,
                                                                                                description: "Enable JS Interactions for JS API"), true
                                                                                        );

        /// <summary>
        /// Same construction as JsInteractions apart from name and description.
        /// </summary>
        public static   readonly IFeature<Static, Static> JsApiAdditions            = new Feature(
                                                                                            new FeatureFlag("JsApiAdditions", defaultValue: false,
                                                                                                description: "Enable select additions for JS API"), true
                                                                                        );

        /// <summary>
        /// Flag-only with defaultValue true and a description.
        /// </summary>
        public static   readonly IFeature<Static, Static> DefaultModernPlayerToCombinedIntoOneFolder = new Feature(
                                                                                            new FeatureFlag("DefaultModernPlayerToCombinedIntoOneFolder", defaultValue: true,
                                                                                                description: "Modern Player will use CombinedIntoOneFolder language output type even with 1 language")
                                                                                        );

        /// <summary>
        /// Flag-only with defaultValue true; no prerequisite.
        /// </summary>
        public static   readonly IFeature<Static, Static> AiUnlocalizedFallback     = new Feature(
                                                                                            new FeatureFlag("AiUnlocalizedFallback", defaultValue: true,
                                                                                                description: "Fallback flag intended for AI-related strings in Resources.unlocalized files.")
                                                                                        );

        /// <summary>
        /// Flag-only with defaultValue false and a description.
        /// </summary>
        public static   readonly IFeature<Static, Static> AiContentStagingProjectEventIsolation = new Feature(
                                                                                            new FeatureFlag("AiContentStagingProjectEventIsolation", defaultValue: false,
                                                                                                description: "Isolate AI content staging project file work from global ProjectProvider selection, align slide/scene messages with SuspendEvents, and safe project-file dispose messaging.")
                                                                                        );

        /// <summary>
        /// Flag-only with defaultValue true and a description.
        /// </summary>
        public static   readonly IFeature<Static, Static> ClipboardCoordinator      = new Feature(
                                                                                            new FeatureFlag("ClipboardCoordinator", defaultValue: true,
                                                                                                description: "Route clipboard commands through the clipboard coordinator.")
                                                                                        );

        /// <summary>
        /// Flag-only DynamicFeature with a null description, defaultValue false and no
        /// prerequisite.
        /// </summary>
        public static   readonly IFeature<Dynamic, IMutability> LaunchDarklyDemo = new DynamicFeature(
                                                                                            new DynamicFeatureFlag("LaunchDarklyDemo", SnapshotScope.None, null, 
                                                                                                false, false, "360-desktop-ld-demo")
                                                                                        );

        /// <summary>
        /// Flag-only. Unlike InProcFontPublishing and ValidateSubFonts below, it passes no
        /// InternalChannel prerequisite.
        /// </summary>
        public static   readonly IFeature<Dynamic, IMutability> FontSubsettingWithDWrite 
                                                                               = new DynamicFeature(
                                                                                       new DynamicFeatureFlag("FontSubsettingWithDWrite", 
                                                                                            SnapshotScope.None, null, 
                                                                                            false, false, "360-desktop-font-subsetting-with-dwrite")
                                                                                  );

        /// <summary>
        /// A DynamicFeature that takes the shared Static InternalChannel instance directly as a
        /// prerequisite, with no FeaturePrerequisite wrapper.
        /// </summary>
        public static   readonly IFeature<Dynamic, IMutability> InProcFontPublishing = new DynamicFeature(
                                                                                            new DynamicFeatureFlag("InProcFontPublishing", 
                                                                                                SnapshotScope.None, null,
                                                                                                false, false, "360-desktop-inproc-font-publishing"),
                                                                                                InternalChannel
                                                                                        );

        /// <summary>
        /// Same construction as InProcFontPublishing apart from the name and the last flag
        /// argument.
        /// </summary>
        public static   readonly IFeature<Dynamic, IMutability> ValidateSubFonts = new DynamicFeature(
                                                                                            new DynamicFeatureFlag("ValidateSubFonts", 
                                                                                                SnapshotScope.None, null,
                                                                                                false, false, "360-desktop-validate-sub-fonts"),
                                                                                                InternalChannel
                                                                                        );

        /// <summary>
        /// Flag-only DynamicFeature with null description and defaultValue false.
        /// </summary>
        public static   readonly IFeature<Dynamic, IMutability> StorylineAutomaticUpdates = new DynamicFeature(
                                                                                            new DynamicFeatureFlag("StorylineAutomaticUpdates", SnapshotScope.None, null,
                                                                                                false, false, "360-desktop-storyline-automatic-updates")
                                                                                          );

        // AUTO-UPDATE - Prototype
        public static   readonly IFeature<Dynamic, IMutability> ForceStorylineUseThreeSixtyDesktopService = new DynamicFeature(
                                                                                            new DynamicFeatureFlag("ForceStorylineUseThreeSixtyDesktopService",
                                                                                                SnapshotScope.None,
                                                                                                description: "Force Storyline to use the Zaldaren 360 desktop service instead of the Storyline desktop service.",
                                                                                                defaultValue: false, false, 
                                                                                                "360-desktop-force-storyline-use-three-sixty-desktop-service",
                                                                                                checkOnlyWhenInternal: true)
                                                                                            );

        /// <summary>
        /// Flag-only DynamicFeature; no prerequisite and no description.
        /// </summary>
        public static   readonly IFeature<Dynamic, IMutability> ProjectScrubber     = new DynamicFeature(
                                                                                            new DynamicFeatureFlag("ProjectScrubber",
                                                                                                SnapshotScope.None,
                                                                                                null,
                                                                                                false, false, "360-desktop-enable-project-scrubber")
                                                                                        );


        /// <summary>
        /// Requires AiAssistantSubscription through FeaturePrerequisite&lt;Static&gt;. It is passed
        /// without CoerceToStatic, as the DynamicFeature fields here do with their Static
        /// prerequisites.
        /// </summary>
        public static   readonly IFeature<Dynamic, IMutability> AiChatExperimentalFeatures
                                                                                = new DynamicFeature(
                                                                                    new DynamicFeatureFlag("AiChatExperimentalFeatures", 
                                                                                        SnapshotScope.None, null, 
                                                                                        false, false, "360-desktop-ai-chat-experimental-features"),

                                                                                    new FeaturePrerequisite<Static>(AiAssistantSubscription)
                                                                                );

        /// <summary>
        /// The named description and defaultValue sit in their own positions, third and fourth,
        /// which is what lets the positional false and string after them compile.
        /// </summary>
        public static   readonly IFeature<Dynamic, IMutability> AiAudioVoicesV2    = new DynamicFeature(
                                                                                            new DynamicFeatureFlag("AiAudioVoicesV2", 
                                                                                                SnapshotScope.None,
                                                                                                description: "AI Audio Voices tab redesign (Favorites, Zaldaren, Community, Legacy)",
                                                                                                defaultValue: false, false, "360-desktop-ai-audio-voices-v-2")

                                                                                        );
        /// <summary>
        /// Built like AiAudioVoicesV2: named description and defaultValue false, then a positional
        /// false and the last string.
        /// </summary>
        public static   readonly IFeature<Dynamic, IMutability> AiAudioElevenV4   = new DynamicFeature(
                                                                                            new DynamicFeatureFlag("AiAudioElevenV4", 
                                                                                                SnapshotScope.None,
                                                                                                description: "Offer the ElevenLabs Eleven v4 model for AI Audio text-to-speech",
                                                                                                defaultValue: false, false, "360-desktop-ai-audio-eleven-v-4")
                                                                                        );

        /// <summary>
        /// Quizzes tracked one by one: results slides name the questions they track, and the project
        /// file carries the multiple quiz tracking feature reference.
        /// </summary>
        public static   readonly IFeature<Static, Static> MultipleQuizTracking      = new Feature(new FeatureFlag(name: "MultipleQuizTracking", defaultValue: true));

        /// <summary>
        /// The refreshed results slides, which replace the results slide insert chunk and its score
        /// variables.
        /// </summary>
        public static   readonly IFeature<Static, Static> ResultsSlideRefresh       = new Feature(new FeatureFlag(name: "ResultsSlideRefresh", defaultValue: false));

        /// <summary>
        /// 3D objects (glTF models) on slides.
        /// </summary>
        public static   readonly IFeature<Static, Static> Object3d                  = new Feature(new FeatureFlag(name: "Object3d", defaultValue: true));

        /// <summary>
        /// Passes the description positionally, then names defaultValue. It is flag-only with no
        /// prerequisite.
        /// </summary>
        public static   readonly IFeature<Dynamic, IMutability> ReencodeLargeMp4Imports
                                                                               = new DynamicFeature(
                                                                                    new DynamicFeatureFlag("ReencodeLargeMp4Imports",
                                                                                        SnapshotScope.None,
                                                                                        "Temporary mitigation: re-encode passthrough H.264 MP4s at least 2,000,000,000 bytes.",
                                                                                        defaultValue: false, false, "360-desktop-reencode-large-mp4-imports")
                                                                                  );

        /// <summary>
        /// Requires AiAssistantSubscription. The named defaultValue: false sits fourth and is
        /// followed by a positional false and the last string.
        /// </summary>
        public static   readonly IFeature<Dynamic, IMutability> MagicImportQuiz    = new DynamicFeature(
                                                                                            new DynamicFeatureFlag("MagicImportQuiz", 
                                                                                                SnapshotScope.None, null,
                                                                                                defaultValue: false,
                                                                                                false, "360-desktop-magic-import-quiz"),
                                                                                                new FeaturePrerequisite<Static>(AiAssistantSubscription)
                                                                                        );

        /// <summary>
        /// Flag-only DynamicFeature with a description and defaultValue false.
        /// </summary>
        public static   readonly IFeature<Dynamic, IMutability> AiImageStylesV2    = new DynamicFeature(
                                                                                            new DynamicFeatureFlag("AiImageStylesV2",
                                                                                                SnapshotScope.None,
                                                                                                description: "Request the v2 AI Connect image-styles",
                                                                                                defaultValue: false, false, "360-desktop-ai-image-styles-v-2")
                                                                                        );
        /// <summary>
        /// AccessibilityCheckerColorContrast, ScreenRecorder2, AiAvatars, AiImageEditor and
        /// AiTutorLabs reference this field through FeaturePrerequisite&lt;Dynamic&gt;. Each comes
        /// after it because their initializers need it already built. EarlyAccessFeatures reads it
        /// lazily, so for that property its position does not matter.
        /// </summary>
        public static   readonly IFeature<Dynamic, IMutability> StorylineLabs       = new DynamicFeature(
                                                                                            new DynamicFeatureFlag("StorylineLabs", SnapshotScope.None, null,
                                                                                                defaultValue: false, 
                                                                                                false, "360-desktop-storyline-labs")
                                                                                        );

        // Shared Storyline Labs entries use SharedLabsFeatureFlag so Core and the Storyline labs store
        // honor the same open/closed cohort logic via the checked launch darkly config.

        // simplest way to show the entry in the labs window
        public static   readonly IFeature<Dynamic, IMutability> AccessibilityCheckerColorContrast
                                                                                = new DynamicFeature(
                                                                                        new DynamicFeatureFlag("AccessibilityCheckerColorContrast", 
                                                                                            SnapshotScope.None, null,
                                                                                            false, 
                                                                                            false, 
                                                                                            "360-desktop-accessibility-checker-color-contrast",
                                                                                            checkOnlyWhenInternal: true),
                                                                                        new FeaturePrerequisite<Dynamic>(StorylineLabs)
                                                                                    );

        // uses the same flag for both apps. Will appear in the Storyline labs window
        public static   readonly IFeature<Dynamic, IMutability> CloudManager
                                                                               = new DynamicFeature(
                                                                                     new SharedLabsFeatureFlag("CloudManager", 
                                                                                        "storyline-cloud-library", 
                                                                                        "Save/open Storyline projects to/from the Zaldaren 360 Library.",
                                                                                        defaultValue: true,
                                                                                        "storyline-cloud-library"),
                                                                                     new FeaturePrerequisite<Static>(DesktopServiceBundledWithStoryline)
                                                                                );

        /// <summary>
        /// Launch the standalone Screen Recorder 2 app from Storyline.
        /// </summary>
        public static   readonly IFeature<Dynamic, IMutability> ScreenRecorder2
                                                                              = new DynamicFeature(
                                                                                    new DynamicFeatureFlag("ScreenRecorder2", 
                                                                                        SnapshotScope.None,
                                                                                        description: "Launch the standalone Screen Recorder 2 app from Storyline.", 
                                                                                        defaultValue: false, false, "360-desktop-screen-recorder-2"),
                                                                                    new FeaturePrerequisite<Dynamic>(StorylineLabs),
                                                                                    new FeaturePrerequisite<Static>(ScreenRecorderBundledWithStoryline)
                                                                                );

        // TGTL-12776 - AI Character Avatars Pre-release
        public static   readonly IFeature<Dynamic, IMutability> AiAvatars          = new DynamicFeature(
                                                                                            new DynamicFeatureFlag("AiAvatars", 
                                                                                                SnapshotScope.None, null, 
                                                                                                false,
                                                                                                false, 
                                                                                                "360-desktop-ai-avatars",
                                                                                                checkOnlyWhenInternal: true),
                                                                                                new FeaturePrerequisite<Dynamic>(StorylineLabs)
                                                                                        );

        /// <summary>
        /// Takes StorylineLabs and AiAssistantSubscription as two separate arguments.
        /// AiImageEditorDev below takes Staff and AiAssistantSubscription instead, with no
        /// StorylineLabs.
        /// </summary>
        public static   readonly IFeature<Dynamic, IMutability> AiImageEditor      = new DynamicFeature(
                                                                                            new DynamicFeatureFlag("AiImageEditor", 
                                                                                                SnapshotScope.None, null, 
                                                                                                false, false, "360-desktop-ai-image-editor"),
                                                                                                new FeaturePrerequisite<Dynamic>(StorylineLabs),
                                                                                                new FeaturePrerequisite<Static>(AiAssistantSubscription)
                                                                                        );

        /// <summary>
        /// Developer fallback that turns on the AI image editor without Storyline
        /// Labs, and shows the editor's developer tools, for local builds (which
        /// cannot fetch the <see cref="AiImageEditor"/> flag). Internal only.
        /// </summary>
        public static   readonly IFeature<Static, Static> AiImageEditorDev   = new Feature(
                                                                                            new FeatureFlag(
                                                                                                "AiImageEditorDev",
                                                                                                defaultValue: true,
                                                                                                description: "Developer fallback that turns on the AI image editor without Storyline Labs, and shows the editor's developer tools."),
                                                                                            Staff,
                                                                                            new FeaturePrerequisite<Static>(AiAssistantSubscription)
                                                                                        );

        /// <summary>
        /// Requires StorylineLabs and passes checkOnlyWhenInternal: true. AiTutor below puts this
        /// feature beside AiTutorDev in an Or&lt;IMutability&gt;; AiTutorDev is declared near the
        /// top, so both exist when AiTutor is built.
        /// </summary>
        public static   readonly IFeature<Dynamic, IMutability> AiTutorLabs        = new DynamicFeature(
                                                                                            new DynamicFeatureFlag("AiTutorLabs", SnapshotScope.None,
                                                                                                description: "Offers AI Tutor in Storyline Labs",
                                                                                                defaultValue: false, 
                                                                                                false, "360-desktop-ai-tutor",
                                                                                                checkOnlyWhenInternal: true),
                                                                                                new FeaturePrerequisite<Dynamic>(StorylineLabs)
                                                                                        );

        // Use this to show / unlock in general
        public static   readonly IFeature<Dynamic, IMutability> AiTutor            = new DynamicFeature("AiTutor",
                                                                                        new Or<IMutability>(
                                                                                            new FeaturePrerequisite<Dynamic>(AiTutorLabs),
                                                                                            new FeaturePrerequisite<Static>(AiTutorDev)
                                                                                        )
                                                                                    );

        // TGTL-12777 - AI Character Avatars General Availability
        public static   readonly IFeature<Dynamic, IMutability> AiAvatarsGa         = new DynamicFeature(
                                                                                            new DynamicFeatureFlag("AiAvatarsGa",
                                                                                                SnapshotScope.None, null,
                                                                                                defaultValue: false,
                                                                                                false, 
                                                                                                "360-desktop-ai-avatars-ga", // GA sticks out, so making it lowercase too.
                                                                                                checkOnlyWhenInternal: true
                                                                                            ),
                                                                                            new FeaturePrerequisite<Static>(AiAssistantSubscription)
                                                                                        );

        // TGTL-12777 - AI Character Avatars General Availability
        public static   readonly IFeature<Dynamic, IMutability> AiAvatarsAvailable = new DynamicFeature("AiAvatarsAvailable",
                                                                                        new Or<Dynamic>(
                                                                                            new FeaturePrerequisite<Dynamic>(AiAvatars), // Pre-release Preview
                                                                                            new FeaturePrerequisite<Dynamic>(AiAvatarsGa) // General Availability
                                                                                        )
                                                                                    );

        // TGTL-12804 - Dev Flag Prereq for AI Character Avatars Pre-release
        public static   readonly IFeature<Dynamic, IMutability> AiAvatarsDev       = new DynamicFeature(
                                                                                            new DynamicFeatureFlag(
                                                                                                    "AiAvatarsDev", SnapshotScope.None, null,
                                                                                                    defaultValue: false, false, "360-desktop-ai-avatars-dev"
                                                                                                ),
                                                                                            new FeaturePrerequisite<Dynamic>(AiAvatarsAvailable)
                                                                                        );

        /// <summary>
        /// Flag-only DynamicFeature with checkOnlyWhenInternal: true and no prerequisite.
        /// </summary>
        public static   readonly IFeature<Dynamic, IMutability> AutoGenerateCaptionsNewPrompts = new DynamicFeature(
                                                                                                    new DynamicFeatureFlag("AutoGenerateCaptionsNewPrompts",
                                                                                                        SnapshotScope.None, null, 
                                                                                                        false, 
                                                                                                        false, 
                                                                                                        "360-desktop-auto-generate-captions-on-project-open",
                                                                                                        checkOnlyWhenInternal: true
                                                                                                )   );

        /// <summary>
        /// Flag-only with defaultValue false given by name.
        /// </summary>
        public static   readonly IFeature<Dynamic, IMutability> CrashDumpUpload     = new DynamicFeature(
                                                                                            new DynamicFeatureFlag(
                                                                                                "CrashDumpUpload", SnapshotScope.None,
                                                                                                description: "Allow the watchdog to upload crash minidumps.",
                                                                                                // Off by default: minidumps can contain in-memory data. Ship the
                                                                                                // build first, then enable it in LaunchDarkly per environment.
                                                                                                defaultValue: false,
                                                                                                false, "360-desktop-crash-dump-upload"
                                                                                        ));

        /// <summary>
        /// The description is two literals joined with +, which the compiler folds into one
        /// constant string.
        /// </summary>
        public static   readonly IFeature<Dynamic, IMutability> TelemetryForwarding
                                                                               = new DynamicFeature(
                                                                                       new DynamicFeatureFlag(
                                                                                           "TelemetryForwarding", SnapshotScope.None,
                                                                                           description: "Forward events marked ForDatadog() to the telemetry relay. "
                                                                                                      + "Checked live, so turning it off stops a running session.",
                                                                                           defaultValue: false,
                                                                                           false, "360-desktop-telemetry-forwarding")
                                                                                 );

        /// <summary>
        /// Flag-only DynamicFeature. As a public static field it is still returned by AllFeatures,
        /// sorted among the others by FeatureName.
        /// </summary>
        public static   readonly IFeature<Dynamic, IMutability> ZzWorkflowAutomationProbe
                                                                                 = new DynamicFeature(
                                                                                        new DynamicFeatureFlag("ZzWorkflowAutomationProbe", SnapshotScope.None,
                                                                                            description: "Throwaway flag used to verify the Create Launchdarkly Flags workflow. Safe to archive.",
                                                                                            defaultValue: false, 
                                                                                            false, "360-desktop-zz-automation-test")
                                                                                   );

        /// <summary>
        /// The team media library (shared folders of media on 360). Off unless its flag is on.
        /// </summary>
        public static   readonly IFeature<Static, Static> TeamMedia                 = new Feature(new FeatureFlag(name: "TeamMedia", defaultValue: false));

        /// <summary>
        /// The team media library asks the service for its connection state; without it the library counts as offline.
        /// </summary>
        public static   readonly IFeature<Static, Static> TeamMediaOfflineMode      = new Feature(new FeatureFlag(name: "TeamMediaOfflineMode", defaultValue: false));
    }
}
