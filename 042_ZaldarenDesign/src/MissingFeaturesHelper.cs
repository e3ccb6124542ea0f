/*
 * Compares a package's feature manifest with what this build supports and decides whether opening
 * proceeds. It can also show a warning about the unsupported features. MissingFeatures reports
 * every available and missing feature to analytics. It then tolerates only gaps made up entirely
 * of localization features, returning LocalizationPlg when that feature is unavailable.
 * ShowMissingFeaturesWarning recomputes the missing list and shows its message on the main form's
 * thread.
 */
using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Document;
using static Zaldaren.Instances;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Resources.Properties;
using Zaldaren.Windows.Forms;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Design;

public static class MissingFeaturesHelper
{
    /// <summary>
    /// Any missing name outside this list makes MissingFeatures return Cancel.
    /// </summary>
    private static readonly ICollection<string> LocalizationManifestFeatureNames = new List<string>
    {
        "MultiGlossarySupport",
        "MultiLanguageSupport",
        "LocalizationImage",
        "LocalizationAnimateByParagraph",
        "MultiLanguageMediaSupport",
        "LocalizationTextToSpeechScripts",
        "LocalizationTimeline",
        "SidebarPositionByLanguage",
        "TextDirectionByLanguage",
        "LocalizationVideo",
        "LocalizationVideoDubbing",
        "LocalizationResources",
        "LocalizationPlayerStrings",
    };


    public static OpenResult MissingFeatures(IPackage package, IFileVersionEnforcer fileVersionEnforcer)
    {

        var manifestFeatures = XStreamingContext.GetFeatureManifest(package).ToList();
        var missingFeatures = fileVersionEnforcer.GetMissingFeatures(manifestFeatures).ToList();

        if (missingFeatures.Any())
        {
            var metrics = new Dictionary<string, object>();
            // Dictionary.Add throws on a repeated key, so a missing name must not also be an
            // available name or appear twice.
            foreach (var availableFeature in ManifestFeatures.AvailableFeatureNames)
            {
                metrics.Add(availableFeature, true);
            }

            foreach (var missingFeature in missingFeatures)
            {
                metrics.Add(missingFeature.Name, false);
            }

            Zaldaren.Instances.Analytics.Track("project-open-missing-features", metrics);
            
            var containsLocalizationDemoFeature = manifestFeatures.Any(f => f.Name == "LocalizationDemo");

            // When MultiLanguageSupport is not itself missing, a demo manifest or available
            // localization cancels the open. For example, with only LocalizationVideo missing, no
            // demo and localization unavailable, both checks pass and the result depends on
            // LocalizationPlg.
            if (missingFeatures.All(f => f.Name != "MultiLanguageSupport"))
                if (containsLocalizationDemoFeature || Features.Localization.IsAvailable(false))
                    return OpenResult.Cancel;

            if (!missingFeatures.All(f => LocalizationManifestFeatureNames.Contains(f.Name)))
                return OpenResult.Cancel;

            if (containsLocalizationDemoFeature)
                return OpenResult.Continue;

            if (Features.LocalizationPlg.IsAvailable())
                return OpenResult.Continue;

            return OpenResult.LocalizationPlg;
        }

        return OpenResult.Continue;
    }

    public static IEnumerable<string> GetFeatureManifest(IPackage xPackage)
    {
        // Yields the first element of each manifest entry.
        return XStreamingContext.GetFeatureManifest(xPackage).Select(nameDescription=>nameDescription.Item1);
    }
    
    internal static void ShowMissingFeaturesWarning(IPackage package, IFileVersionEnforcer fileVersionEnforcer)
    {
        var manifestFeatures = XStreamingContext.GetFeatureManifest(package).ToList();
        var missingFeatures = fileVersionEnforcer.GetMissingFeatures(manifestFeatures).ToList();
        
        var form = Commands.Command.MainForm;
        
        // With no main form, nothing is shown.
        if(form != null)
        {
            // Invoke moves the message box onto the form's UI thread when this is called from
            // another thread.
            if (form.InvokeRequired)
                form.Invoke(() =>
                {
                    ShowWarningMessage();
                });
            else
                ShowWarningMessage();
        }

        void ShowWarningMessage()
        {
            var featureNames = string.Join("\n", missingFeatures.Select(feature => feature.Description).ToList());
            // Any unfixable feature selects the message that carries only the application name;
            // otherwise the newline-joined descriptions are included.
            if (missingFeatures.Any(feature => feature.IsFixable == false))
                MessageBoxEx.ShowWarning(string.Format(Zaldaren.Resources.Properties.Resources.MissingFeaturesMessageUnfixable, AssemblyEx.GetEntryAssembly().GetName().Name));
            else
                MessageBoxEx.ShowWarning(string.Format(Zaldaren.Resources.Properties.Resources.MissingFeaturesMessageSubscription, AssemblyEx.GetEntryAssembly().GetName().Name, featureNames));
        }
    }

}
