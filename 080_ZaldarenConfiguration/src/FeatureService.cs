/*
 * Answers whether a feature is available and whether the storyline labs view may edit it.
 * Prerequisite checks go to the injected criteria and LaunchDarkly reads go to the flag service.
 * Construction logs the name of every feature in Features.AllFeatures that is available at that
 * moment.
 */
using System.Linq;
using Zaldaren.Configuration.Internal;
using JetBrains.Annotations;
using Serilog;

namespace Zaldaren.Configuration;

[UsedImplicitly]
internal sealed class FeatureService : IFeatureService
{
    private readonly IFeaturePrerequisiteCriteria criteria;
    private readonly IFeatureFlagService featureFlagService;
    private readonly ISharedLabsRegistry sharedLabsRegistry;

    public FeatureService(IFeaturePrerequisiteCriteria criteria, IFeatureFlagService featureFlagService, ISharedLabsRegistry sharedLabsRegistry, ILogger logger)
    {
        this.criteria = criteria;
        this.featureFlagService = featureFlagService;
        this.sharedLabsRegistry = sharedLabsRegistry;

        logger.Information("Available Features: {@Features}", Features.AllFeatures.Where(IsAvailable).Select(feature => feature.FeatureName));
    }

    public bool IsAvailable(IFeature feature) => feature.IsAvailable(criteria);

    /// <summary>
    /// A flag with a labs key is editable when the current labs state lists that key and parent
    /// prerequisites hold. Any other flag must be an early-access flag, pass parent prerequisites
    /// and get true from LaunchDarkly. All three checks run because &amp; does not short-circuit.
    /// </summary>
    public bool IsEditableInStorylineLabs(IFeature feature) =>
        feature.AssociatedFlag is ISharedLabsFeatureFlag sharedLabsFlag
            ? sharedLabsRegistry.CurrentState.IsListed(sharedLabsFlag.LabsKey) && feature.AreParentPrerequisitesAvailable(criteria)
            : Features.IsEarlyAccessFeatureFlag(feature.AssociatedFlag) & feature.AreParentPrerequisitesAvailable(criteria) &
              featureFlagService.IsLaunchDarklyEnabled((IFeatureFlag<IMutability>)feature.AssociatedFlag);
}
