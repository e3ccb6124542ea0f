/*
 * Shows a colored marquee that counts the API URI configurations with an override in effect, and
 * hides it when there are none. The constructor refreshes it once at once, and again each time the
 * diagnostics page raises Hidden, so changes made there appear when that page closes. Each refresh
 * checks the internal diagnostics feature first. Without that feature the marquee is collapsed and
 * no configuration is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Zaldaren.Configuration;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel;
using Zaldaren.ThreeSixty.Design.ViewModel;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.App.ViewModel.Properties;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    using Resources = global::Zaldaren.ThreeSixty.App.ViewModel.Properties.Resources;
    internal sealed class ApiUriOverrideMarquee : Marquee, IApiUriOverrideMarquee
    {
        private readonly IFeatureService featureService;
        private readonly IApiUriConfigurations apiUriConfigurations;
        private readonly ISerializer serializer;

        public override Brush Background => Zaldaren.Wpf.Colors.Tacao;

        public ApiUriOverrideMarquee(
            IFeatureService featureService,
            IViewApiUriOverridesButton viewApiUriOverridesButton,
            IApiUriConfigurations apiUriConfigurations,
            ISerializer serializer,
            IDiagnosticsPage diagnosticsPage)
        {
            this.featureService = featureService;
            this.apiUriConfigurations = apiUriConfigurations;
            this.serializer = serializer;
            Button = viewApiUriOverridesButton;

            // A constructor cannot await, so the first refresh starts without waiting and its task
            // is passed to ForceExceptionsToForeground rather than dropped.
            UpdateMarquee().ForceExceptionsToForeground();

            diagnosticsPage.Hidden += (object _, EventArgs __) =>
            {
                UpdateMarquee().ForceExceptionsToForeground();
            };
        }

        private async Task UpdateMarquee()
        {
            if (!featureService.IsAvailable(Features.DiagnosticInternalTools))
            {
                Visibility = Visibility.Collapsed;
                return;
            }

            // ConfigureAwait(true) resumes on the captured context, so the Visibility and Text
            // assignments below run back on the thread that started the refresh.
            var json = await apiUriConfigurations.GetApiUriConfigurationsAsync().ConfigureAwait(true);
            // Example: three stored configurations, two with IsOverrideInEffect set, give Count 2.
            // The marquee becomes visible with ApiOverridesInEffect formatted with 2. With zero
            // matches it collapses, though Text is still set.
            var stored = serializer.Deserialize<List<ApiUriConfiguration>>(json).Where(config => config.IsOverrideInEffect).ToList();
            Visibility = stored.Any() ? Visibility.Visible : Visibility.Collapsed;
            Text = string.Format(Resources.ApiOverridesInEffect, stored.Count);
        }
    }
}
