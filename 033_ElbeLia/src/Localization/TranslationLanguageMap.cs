using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Zaldaren;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Diagnostics;
using Zaldaren.Net.Http;
using Zaldaren.Threading;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Translation;
using Zaldaren.Web;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using FrameDefaultData = Zaldaren.Design.Publish.Player.FrameDefaultData;

namespace ElbeLia.Localization
{
    /// <summary>
    /// A map of source and target languages.
    /// </summary>
    internal sealed class TranslationLanguageMap : ITranslationLanguageMap
    {
        private readonly IHttpClientFactory httpClientFactory;
        private readonly IProxyProvider proxyProvider;
        private readonly IRefreshTokenDataProvider refreshTokenDataProvider;

        private readonly string stageUrlFormat = "https://cdn.staging.example/course-translations-cdn/languagePairProperties-v1.json";
        private readonly string stageUrlEuFormat = "https://cdn.eu.staging.example/course-translations-cdn/languagePairProperties-v1.json";
        private readonly string prodUrlFormat = "https://cdn.production.example/course-translations-cdn/languagePairProperties-v1.json";
        private readonly string prodUrlEuFormat = "https://cdn.eu.production.example/course-translations-cdn/languagePairProperties-v1.json";

        private const string EnglishCultureName = "en";
        private const string EnglishUsCultureName = "en-us";

        /// <summary>
        /// The source languages.
        /// </summary>
        public List<Zaldaren.Translation.ITranslatableLanguageItem> SourceLanguages { get; private set; } = new List<Zaldaren.Translation.ITranslatableLanguageItem>();

        /// <summary>
        /// The map of target languages indexed by the source language code.
        /// </summary>
        public Dictionary<string, List<Zaldaren.Translation.ITranslatableLanguageItem>> TargetLanguagesMap { get; } = new Dictionary<string, List<Zaldaren.Translation.ITranslatableLanguageItem>>();

        public TranslationLanguageMap(
            IHttpClientFactory httpClientFactory,
            IProxyProvider proxyProvider,
            IRefreshTokenDataProvider refreshTokenDataProvider)
        {
            this.httpClientFactory = httpClientFactory;
            this.proxyProvider = proxyProvider;
            this.refreshTokenDataProvider = refreshTokenDataProvider;
        }

        // The source and target languages combined, without duplicates
        private List<Zaldaren.Translation.ITranslatableLanguageItem> translatableLanguages;

        /// <summary>
        /// Built on first use and rebuilt after each successful populate, so the right-to-left
        /// lookups follow the current map.
        /// </summary>
        private List<Zaldaren.Translation.ITranslatableLanguageItem> TranslatableLanguages =>
            translatableLanguages ?? (translatableLanguages = 
                SourceLanguages.Concat(TargetLanguagesMap.Values.SelectMany(targetLang => targetLang)).Distinct().ToList());

        public bool IsLanguageRightToLeft(string languageCode)
        {
            // Codes that are not in the map count as left-to-right.
            return TranslatableLanguages.FirstOrDefault(lang => lang.Code.EqualsIgnoreCase(languageCode))?.IsRightToLeft ?? false;
        }

        /// <summary>
        /// Gets the default source language based on current installed version of storyline. If the current
        /// culture is not supported for translation the English (United States) language is returned as the default.
        /// </summary>
        public Zaldaren.Translation.ITranslatableLanguageItem DefaultSourceLanguage
        {
            get
            {
                var cultureInfo = System.Globalization.CultureInfo.CurrentUICulture;
                var sourceLang = SourceLanguages.FirstOrDefault(lang => lang.Code.Equals(cultureInfo.Name, StringComparison.InvariantCultureIgnoreCase));
                if (sourceLang == null)
                {
                    // Try going neutral
                    cultureInfo = cultureInfo.NeutralCulture();
                    // For example "fr-CA" falls back to "fr" here.
                    sourceLang = SourceLanguages
                        .FirstOrDefault(lang => lang.Code.Equals(cultureInfo.Name, StringComparison.InvariantCultureIgnoreCase));

                    // Still not found, go for first partial match
                    if (sourceLang == null && !cultureInfo.Name.Equals(EnglishCultureName, StringComparison.CurrentCultureIgnoreCase))
                        sourceLang = SourceLanguages
                            .FirstOrDefault(lang => lang.Code.StartsWith(cultureInfo.Name + "-", StringComparison.InvariantCultureIgnoreCase));
                }

                // Returns null when "en-us" is not among the source languages either.
                return sourceLang ?? SourceLanguages.FirstOrDefault(lang => lang.Code.Equals(EnglishUsCultureName, StringComparison.InvariantCultureIgnoreCase));
            }
        }
        
        public async Task<bool> PopulateAsync(SubscriptionRegion subscriptionRegion)
        {
            object isStageObject;
            // A missing flag or any value other than a boxed true selects the production list.
            refreshTokenDataProvider.RefreshTokenData.TryGetValue("is_stage", out isStageObject);

            // Only the US region uses the non-EU hosts; every other region uses the EU hosts.
            var url = subscriptionRegion == SubscriptionRegion.US ? 
                (isStageObject is true ? stageUrlFormat : prodUrlFormat) :
                (isStageObject is true ? stageUrlEuFormat : prodUrlEuFormat);

            return await PopulateFromUrlAsync(url).ConfigureAwait(false);
        }

        private async Task<string> GetLanguagePairPropertiesJsonAsync(string url)
        {
            using (var httpClient = httpClientFactory.Create(proxyProvider))
            {
                // Used to record any exceptions thrown
                var downloadDataCompletedHandler = new EventHandler<DownloadDataCompletedEventArgs>(
                    (sender, e) =>
                    {
                        // Records transport errors that surface through the event rather than
                        // through the awaited task.
                        if (e.Error != null)
                            Loggers.Translation.LogError(e.Error, "Failed to download translation language pairs from {Url}", url);
                    });

                httpClient.DownloadDataCompleted += downloadDataCompletedHandler;

                try
                {
                    var jsonString = (string) null;
                    var data = await httpClient
                        .DownloadDataAsync(new Uri(url)).ConfigureAwait(false);

                    if (data != null && data.Length > 0)
                        jsonString = Encoding.UTF8.GetString(data);

                    // Save the content to CDN cache
                    var cache = new ContentDeliveryNetworkCache(url);
                    // An empty or failed download falls back to the cached copy; only a non-empty
                    // download refreshes the cache.
                    if (string.IsNullOrWhiteSpace(jsonString))
                        jsonString = cache.ReadAsString();
                    else
                        cache.WriteAsString(jsonString);

                    return jsonString;
                }
                catch (Exception e)
                {
                    Loggers.Translation.LogError(e, "Failed to load translation language pairs from {Url}", url);
                    // A null result makes the caller report failure.
                    return null;
                }
                finally
                {
                    // The handler is detached before the client is disposed so it cannot fire for
                    // a later download.
                    httpClient.DownloadDataCompleted -= downloadDataCompletedHandler;
                }
            }
        }

        private async Task<bool> PopulateFromUrlAsync(string url)
        {
            try
            {
                // Resumes on the captured context, so the properties below are set on the calling
                // thread.
                var jsonString = await GetLanguagePairPropertiesJsonAsync(url).ConfigureAwait(true);
                if (string.IsNullOrWhiteSpace(jsonString))
                    return false;

                var json = JObject.Parse(jsonString);

                // Target langs by source lang.
                var targetLangsBySourceLang = (json["targetLangsIndexedBySourceLang"] as JObject)?.
                    Properties().
                    ToDictionary(
                        p => p.Name,
                        p => p.Value.ToObject<List<TranslatableLanguage>>() ?? new List<TranslatableLanguage>());
                // A missing index leaves an empty map, so every source language later ends up
                // removed.
                targetLangsBySourceLang ??= new Dictionary<string, List<TranslatableLanguage>>();

                // Source langs.
                var sourceLangs = (json["targetLangsIndexedBySourceLang"] as JObject)?.
                    Properties().
                    Select(p => p.Name).
                    ToList();

                if (sourceLangs != null)
                {
                    // These removals come before the experimental filter, so test switches win
                    // regardless of targets.
                    if (Features.LocalizationTestSourceLanguageRemoved.IsAvailable(false))
                        sourceLangs.Remove(EnglishCultureName);

                    if (Features.LocalizationTestSourceLanguageFullyRemoved.IsAvailable(false))
                    {
                        sourceLangs.Remove(EnglishCultureName);
                        sourceLangs.Remove(EnglishUsCultureName);
                        sourceLangs.Remove("en-gb");
                    }

                    // A source language is kept only if at least one of its targets is not
                    // experimental.
                    if (!Features.LocalizationTestExperimentalLanguages.IsAvailable())
                    {
                        // Exclude experimental languages (e.g. Hebrew and Danish)
                        sourceLangs = sourceLangs.Where(lang =>
                            HasNonExperimentalTarget(targetLangsBySourceLang, lang)).ToList();
                    }
                }

                // Determine RTL languages.
                var rawSourceRtlLanguages = json["rtlSourceLangs"]?.ToObject<List<string>>();

                // Strict culture lookup; an unknown code throws, and the whole populate then
                // returns false.
                SourceLanguages = sourceLangs?.Select(lang =>
                    (Zaldaren.Translation.ITranslatableLanguageItem) new TranslatableLanguageItem(
                        CultureInfoFactory.GetCultureInfo(lang, strict: true),
                        rawSourceRtlLanguages?.Contains(lang) ?? false,
                        null
                    )
                ).ToList();

                // SourceLanguages is null when the JSON has no index.
                if (SourceLanguages == null || TargetLanguagesMap == null)
                    return false;

                // Filter unsupported subscription language options (e.g. right-to-left)
                if (SubscriptionFeatures.Localization.Plan == SubscriptionFeaturePlan.Free)
                {
                    // Free plans drop right-to-left source languages before their targets are
                    // mapped.
                    SourceLanguages = SourceLanguages.Where(lang => 
                        !lang.IsRightToLeft).ToList();
                }

                // Filter target language options
                //
                // Allows testing new languages. In theory, the Language_Pairs.json file allows adding languages to the lists of
                // supported source and target languages without requiring an update to Storyline. The actual UI language and timeline
                // strings can be localized by editing [CefSharp package]\CefSharp\win-x86\fr\cef_strings.json. However, it is still safer
                // to internally test using the localization pipeline first before a Storyline update is available as some new languages may
                // not work with right-to-left text support and default font family replacements.
                var playerStringTables = new FrameDefaultData().StringTables;
                // Removals are collected and applied after the loop because the list cannot change
                // while it is enumerated.
                var removeSourceLanguages = new List<Zaldaren.Translation.ITranslatableLanguageItem>();
                foreach (var sourceLang in SourceLanguages)
                {
                    // A copy is taken so the filters below never alter the parsed lists.
                    var targetLangs = targetLangsBySourceLang.TryGetValue(sourceLang.Code, out var targetLanguages) ? 
                        targetLanguages.ToList() : null;

                    if (!Features.LocalizationTestExperimentalLanguages.IsAvailable())
                        targetLangs = targetLangs?.Where(lang => 
                            !lang.IsExperimental).ToList(); // Exclude experimental languages (e.g. Hebrew and Danish)

                    if (SubscriptionFeatures.Localization.Plan == SubscriptionFeaturePlan.Free)
                        targetLangs = targetLangs?.Where(lang => 
                            !lang.IsRightToLeft).ToList(); // Exclude right-to-left languages

                    // Targets without a built-in player string table are dropped, since the player
                    // could not show them.
                    targetLangs = targetLangs?.Where(lang => 
                        playerStringTables.BestBuiltInLanguageMatch(new Language(lang.Code)) != null).ToList();

                    // Entries are overwritten, not cleared, so keys from an earlier populate can
                    // remain.
                    if (targetLangs != null && targetLangs.Any())
                        TargetLanguagesMap[sourceLang.Code] = targetLangs.Select(lang => 
                            (Zaldaren.Translation.ITranslatableLanguageItem) new SelectableTranslatableLanguageItem(lang)).ToList();
                    else
                        removeSourceLanguages.Add(sourceLang);
                }

                // Remove any languages without target language options
                foreach (var language in removeSourceLanguages)
                {
                    // A source language left with no targets is removed, so every remaining source
                    // has an entry in the map.
                    SourceLanguages.Remove(language);
                }
            }
            catch (Exception e)
            {
                Loggers.Translation.LogError(e, "Failed to populate the translation language map from {Url}", url);
                return false;
            }

            translatableLanguages = null;
            return true;
        }

        /// <summary>
        /// Returns false for a source language that has no entry in the index.
        /// </summary>
        internal static bool HasNonExperimentalTarget(
            IReadOnlyDictionary<string, List<TranslatableLanguage>> targetLangsBySourceLang,
            string sourceLanguageCode)
        {
            return targetLangsBySourceLang.TryGetValue(sourceLanguageCode, out var languages) &&
                   languages.Any(target => !target.IsExperimental);
        }
    }
}
