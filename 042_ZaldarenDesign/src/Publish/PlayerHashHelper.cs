/*
 * Builds the token-to-value tables that fill placeholders such as __TITLE__ in the published
 * player HTML, plus a JSON fallback list and the cannot-play strings. The preview overload returns
 * a fixed table made from player data alone. The full GetHtmlHash overload starts from the
 * four-token base overload, then adds file names, sizing, scale, tracking flags, script tags,
 * analytics and localization entries. Small helper methods each compute one value, and GetScale's
 * result feeds both __SCALE__ and __RESIZE_TYPE__. Keys are mostly added with Hashtable.Add, so
 * adding a token that is already in a table throws ArgumentException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using static Zaldaren.Instances;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Resources.Properties;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Xml;
using Autofac;
using Newtonsoft.Json;

using Formatting = Newtonsoft.Json.Formatting;

namespace Zaldaren.Design.Publish
{
    internal static class PlayerHashHelper
    {

        /// <summary>
        /// Type names written into each fallback entry's JSON; the html5 value also serves as the
        /// first folder segment of the three.js and hls.js script paths.
        /// </summary>
        private const string AmpJsonType = "amp";
        private const string FlashJsonType = "flash";
        private const string Html5JsonType = "html5";
        
        /// <summary>
        /// Placeholder keys shared by the preview table and the full overload; keys that only the
        /// full overload sets are written inline as literals.
        /// </summary>
        private const string TokenAoSupport = "__AO_SUPPORT__";
        private const string TokenAutomationEventsScriptReference = "__AUTOMATION_EVENTS_SCRIPT_REFERENCE__";
        private const string TokenBackgroundColor = "__BG_COLOR__";
        private const string TokenBrowserSize = "__BROWSER_SIZE__";
        private const string TokenCaptureRightClick = "__CAPTURE_RIGHT_CLICK__";
        private const string TokenConnectionMessages = "__CONNECTION_SETTINGS__";
        private const string TokenCreatedBy = "__CREATED_BY__";
        private const string TokenFeatures = "__FEATURES__";
        private const string TokenHasFrame = "__HAS_FRAME__";
        private const string TokenHasSlide = "__HAS_SLIDE__";
        private const string TokenLanguage = "__LANGUAGE__";
        private const string TokenLmsPresent = "__LMS_PRESENT__";
        private const string TokenPreloaderColor = "__PRELOADER_COLOR__";
        private const string TokenProductFullVersion = "__PRODUCT_FULL_VERSION__";
        private const string TokenScale = "__SCALE__";
        private const string TokenScrolling = "__SCROLLING__";
        private const string TokenSuppressAnalytics = "__SUPPRESS_ANALYTICS__";
        private const string TokenTinCan = "__TINCAN__";
        private const string TokenCmi5 = "__CMI5__";
        private const string TokenTitle = "__TITLE__";
        private const string TokenUserScriptReference = "__USER_SCRIPT_REFERENCE__";
        private const string TokenThreeJsScriptReference = "__THREE_JS_SCRIPT_REFERENCE__";
        private const string TokenHlsJsScriptReference = "__HLS_JS_SCRIPT_REFERENCE__";
        private const string TokenLrsScriptReference = "__LRS_SCRIPT_REFERENCE__";
        

        /// <summary>
        /// Localized button captions; only the full overload sets these two tokens.
        /// </summary>
        private const string TokenStartCourse = "__START_COURSE__";
        private const string TokenNewWindow = "__NEW_WINDOW__";
        

        /// <summary>
        /// Returns a fixed table for previewing player properties: only scale, browser size and
        /// language come from the player data. Everything else is hard-coded: tracking and
        /// right-click capture are off, analytics is suppressed, the player has a frame but no
        /// slide, and three.js is replaced by a stub. The created-by text and version come from the
        /// running product, as in the full overload.
        /// </summary>
        public static Hashtable GetHtmlHashForPlayerPropertiesPreview(IPlayerData playerData)
        {
            var htmlTokenHashTable = new Hashtable
            {
                { TokenTitle, string.Empty },
                { TokenScrolling, "false" },
                {TokenCreatedBy, string.Format(Resources.Properties.Resources.PublishCreatedByX, Zaldaren.Instances.ProductInformation.MonikeredProductName + " x64") },
                {TokenProductFullVersion, AssemblyEx.GetEntryAssemblyVersion() },
                {TokenScale, GetPreviewScale(playerData) },
                {TokenBrowserSize, playerData.NavigationSettings.BrowserSettings.BrowserSize == BrowserSize.Fill ? "fullscreen" : playerData.NavigationSettings.BrowserSettings.BrowserSize == BrowserSize.Optimal ? "optimal":"default" },
                { TokenBackgroundColor, string.Empty },
                { TokenLmsPresent, "false" },
                { TokenAoSupport, "false" },
                { TokenTinCan, "false" },
                { TokenCmi5, "false" },
                { TokenCaptureRightClick, "false" },
                { TokenFeatures, GetAvailableFeaturesString() },
                { TokenPreloaderColor, string.Empty },
                { TokenSuppressAnalytics, "true" },
                { TokenAutomationEventsScriptReference, string.Empty },
                { TokenUserScriptReference, string.Empty },
                { TokenLanguage, playerData.ISO639LanguageCode },
                { TokenHasFrame, "true" },
                { TokenHasSlide, "false" },
                { TokenThreeJsScriptReference, "<script>window.THREE = { };</script>" },
                { TokenHlsJsScriptReference, string.Empty },
                { TokenLrsScriptReference, string.Empty },
                { TokenConnectionMessages, "{ }" }
            };

            return htmlTokenHashTable;
        }

        /// <summary>
        /// Base table for the full overload; the title is HTML-encoded here, so callers pass it
        /// raw.
        /// </summary>
        public static Hashtable GetHtmlHash(IPlayerService service, string title, string languageCode)
        {
            var htmlTokenHashTable = new Hashtable
            {
                { TokenTitle, Html.HtmlEncode(title) },
                { TokenCreatedBy, string.Format(Resources.Properties.Resources.PublishCreatedByX, Zaldaren.Instances.ProductInformation.MonikeredProductName + " x64") },
                {TokenProductFullVersion, AssemblyEx.GetEntryAssemblyVersion() },
                {TokenLanguage, languageCode }
            };

            return htmlTokenHashTable;
        }

        /// <summary>
        /// Builds the complete token table for a publish. Standalone publishing forces the LMS and
        /// Tin Can flags false. Those two flags decide the start page and whether the saved-from
        /// comment is emitted.
        /// </summary>
        public static Hashtable GetHtmlHash(IPlayerService service,
            INavigationSettings navigationSettings,
            LocalizedLanguages languages,
            string title,
            string description,
            Color backgroundColor,
            Color preloaderColor,
            bool publishStandalone)
        {

            var names = new ContentFileNameBuilder(service);
            var contentName = names.ContentName;
            var html5FileName = names.Html5FileName;
            var contentFolderName = names.ContentFolderName;
            var htmlFileName = names.HtmlFileName;
            var jsFileName = names.JsFileName;

            // is there an lms or api object present?
            var lmsPresent = !publishStandalone && ((service.Parts & PlayerParts.Lms) > 0);
            // Like lmsPresent, this is a flag test on Parts that standalone output forces false;
            // either flag switches __START_PAGE__ to the LMS file name.
            var tinCanPresent = !publishStandalone && ((service.Parts & PlayerParts.Tincan) > 0);

            // Starts from the frame's ISO 639 code. Separate-folder output overrides it with the
            // language being published, and combined output overrides it with the primary
            // language, so a combined multi-language package carries a single lang value.
            string publishLanguageCode = service.PlayerFrameData.ISO639LanguageCode;
            if (service.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders)
            {
                publishLanguageCode = service.PublishSettings.Language.Name;
            }
            else if (service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
            {
                publishLanguageCode = service.PublishSettings.PrimaryLanguage.Name;
            }

            var htmlTokenHashTable = GetHtmlHash(service, title, publishLanguageCode);

            // The base table already holds its own encoded title; this encoded copy is used later
            // for __LINK_TEXT__.
            title = Html.HtmlEncode(title);

            htmlTokenHashTable.Add("__DOCUMENT_MODE_META_TAG__", string.Empty);

            // value sets
            htmlTokenHashTable.Add("__PLAYER_HTM__", htmlFileName);
            htmlTokenHashTable.Add(TokenScrolling, "false");
            htmlTokenHashTable.Add("__CONTENTFOLDER__", contentFolderName);
            htmlTokenHashTable.Add("__PROJECTOR__", "false");
            // The SWF name is the content name plus .swf; for example, content name story gives
            // story.swf.
            htmlTokenHashTable.Add("__SWF_FILENAME__", contentName + ".swf");

            htmlTokenHashTable.Add(TokenStartCourse, service.PlayerFrameData.GetKnownString(KnownPlayerString.Buttons_StartCourse) );
            htmlTokenHashTable.Add(TokenNewWindow, service.PlayerFrameData.GetKnownString(KnownPlayerString.Buttons_NewWindow));


            // Width and height include the player frame and are written with the invariant
            // culture, so no locale-specific number formatting reaches the HTML.
            var renderSizeWithFrame = service.ContentProvider.PlayerContent.SizeWithFrame;

            htmlTokenHashTable.Add("__JSCRIPT__", contentFolderName + "/" + jsFileName);
            htmlTokenHashTable.Add("__WIDTH__", renderSizeWithFrame.Width.ToString(CultureInfo.InvariantCulture));
            htmlTokenHashTable.Add("__HEIGHT__", renderSizeWithFrame.Height.ToString(CultureInfo.InvariantCulture));

            // The scale string is reused below to choose __RESIZE_TYPE__.
            var scale = GetScale(service, navigationSettings);
            htmlTokenHashTable.Add(TokenScale, scale);
            
            htmlTokenHashTable.Add(TokenBrowserSize, 
                navigationSettings.BrowserSettings.BrowserSize == BrowserSize.Optimal ? "optimal" :
                    navigationSettings.BrowserSettings.BrowserSize == BrowserSize.Fill ? "fullscreen" : "default");

            // The result is fit for the unified theme or a show all scale, otherwise static. For
            // example, a classic theme with a locked size, no forced scaling and no preview gets
            // noscale and therefore static.
            htmlTokenHashTable.Add("__RESIZE_TYPE__", (service.PlayerFrameData.PlayerType == "unified" || scale == "show all") ? "fit" : "static");
            htmlTokenHashTable.Add(TokenBackgroundColor, GetBackgroundColor(service, backgroundColor));
            htmlTokenHashTable.Add(TokenLmsPresent, lmsPresent ? "true" : "false");
            htmlTokenHashTable.Add(TokenAoSupport, "false"); // ao no longer supported
            htmlTokenHashTable.Add(TokenTinCan, tinCanPresent ? "true" : "false");
            htmlTokenHashTable.Add(TokenCmi5, service.Cmi5 ? "true" : "false");
            // http://stackoverflow.com/questions/11180882/how-does-flash-really-know-it-is-off-line
            htmlTokenHashTable.Add("__SAVED_FROM__", lmsPresent ? "" : "<!-- saved from url=(0014)about:internet -->");
            htmlTokenHashTable.Add(TokenCaptureRightClick, service.SupportRightClick ? "true" : "false");
            htmlTokenHashTable.Add(TokenFeatures, GetAvailableFeaturesString(service));
            htmlTokenHashTable.Add("__THEME_NAME__", service.PlayerFrameData.PlayerType);
            // Rebuilding the colour from its ARGB value drops any known-colour name, so
            // ColorTranslator.ToHtml returns a #RRGGBB string such as #FFFFFF rather than White;
            // alpha is not carried into the result.
            htmlTokenHashTable.Add(TokenPreloaderColor, ColorTranslator.ToHtml(Color.FromArgb( preloaderColor.ToArgb())));
            // Both calls write into this same table with Add, so none of the analytics keys or the
            // three cannot-play keys may already be present.
            AddAnalyticsTokens(service, htmlTokenHashTable);
            LoadCannotPlayStrings(htmlTokenHashTable, service.PublishSettings.Format);

            if (service.UseXmlForFlash)
            {
                htmlTokenHashTable.Add("__FLASHVARS__", "vUseEmbedded=false");
            }
            else
            {
                htmlTokenHashTable.Add("__FLASHVARS__", string.Empty);
            }

            htmlTokenHashTable.Add("__WINDOW_MODE__", service.Transparent ? "transparent" : "window"); // wmode="window"

            // The automation events script is referenced only for MP4 output, and it sits at the
            // output root with no folder prefix.
            htmlTokenHashTable.Add(TokenAutomationEventsScriptReference, service.MP4 ? BuildScriptTagRef("automationEvents.js") : string.Empty);

            // triggers.js and user.js live in the content folder and are emitted on two lines, but
            // only when JavaScript support is on.
            var userScriptReference = BuildScriptTagRef(contentFolderName, "triggers.js") 
                                      + "\n" + BuildScriptTagRef(contentFolderName, "user.js");

            htmlTokenHashTable.Add(TokenUserScriptReference, service.SupportJavaScript ? userScriptReference : string.Empty);

            // Uses either the real three.js under html5/lib/scripts or an inline stub defining an
            // empty window.THREE; the doubled braces in the interpolated string produce literal
            // braces.
            var threeJsReference = service.HasThreeSixtyDegreeMedia
                ? BuildScriptTagRef(Html5JsonType, "lib", "scripts", "three.min.js")
                : $"<script>window.THREE = {{ }};</script>";
            htmlTokenHashTable.Add(TokenThreeJsScriptReference, threeJsReference);

            var hlsReference = service.HasHlsVideo
                ? BuildScriptTagRef(Html5JsonType, "lib", "hls", "hls.min.js")
                : string.Empty;
            htmlTokenHashTable.Add(TokenHlsJsScriptReference, hlsReference);

            // scormdriver.js under lms is referenced when either the Lrs or the ThreeSixty flag is
            // set.
            var trackingReference = (service.Lrs || service.ThreeSixty)
                ? BuildScriptTagRef("lms", "scormdriver.js")
                : string.Empty;
            htmlTokenHashTable.Add(TokenLrsScriptReference, trackingReference);

            htmlTokenHashTable.Add("__IOS_FILENAME__", html5FileName);
            htmlTokenHashTable.Add("__USE_HTML5__", service.Html5 ? "true" : "false");
            htmlTokenHashTable.Add("__MOBILE_FILENAME__", "amplaunch.html");
            htmlTokenHashTable.Add("__USE_MOBILE_PLAYER__", service.iOS ? "true" : "false");
            htmlTokenHashTable.Add("__CHROMELESS__", navigationSettings.BrowserSettings.ShowControls ? "false" : "true");
            htmlTokenHashTable.Add("__RESIZEABLE__", navigationSettings.BrowserSettings.AllowResize ? "true" : "false");
            // LMS or Tin Can output starts at the LMS launch file. A standalone publish therefore
            // starts at the player HTML, because both flags are false.
            htmlTokenHashTable.Add("__START_PAGE__", (lmsPresent || tinCanPresent) ? ContentFileNameBuilder.LmsFileName : htmlFileName);
            htmlTokenHashTable.Add("__LINK_TEXT__", title);
            htmlTokenHashTable.Add("__LAUNCH_IMAGE__",
                string.Join("/", new List<string> { service.ContentFolderName, "external_window.png" }));
            // When Content is null the null-conditional stores a null value under __PROJECT_ID__.
            htmlTokenHashTable.Add("__PROJECT_ID__", service.Content?.ProjectId);
            htmlTokenHashTable.Add("__INCLUDE_HTML5__", service.Html5 ? "true" : "false");
            htmlTokenHashTable.Add("__OFFLINE_VIEWING__", service.Offline ? "true" : "false");
            htmlTokenHashTable.Add("__THUMBNAIL__", service.ContentFolderName + "/thumbnail.jpg");
            htmlTokenHashTable.Add("__MOBILE_INSTALL__", service.Html5FolderName + "/mobileinstall.html");
            htmlTokenHashTable.Add("__MOBILE_FOLDER__", service.Html5FolderName);
            htmlTokenHashTable.Add("__DESCRIPTION__", Html.HtmlEncode(description));

            // Stage and interaction previews render without the player frame.
            htmlTokenHashTable.Add(TokenHasFrame, (service.StagePreview || service.InteractionPreview) ? "false" : "true");
            htmlTokenHashTable.Add(TokenHasSlide, "true");

            htmlTokenHashTable.Add(TokenConnectionMessages, GetConnectivityCheckingObject(service));


            // Only combined output embeds every language. The languages object is serialized as
            // indented JSON into a window.globals.localization assignment, and localization.js is
            // read from the snippet directory and inlined, so that file must exist or ReadAllText
            // throws. Other output types set both tokens empty.
            if (service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
            {
                htmlTokenHashTable.Add("__LOCALIZATION_DATA__", "window.globals.localization = " + JsonConvert.SerializeObject(languages, Formatting.Indented) + ";");
                htmlTokenHashTable.Add("__LOCALIZATION_SCRIPT__", File.ReadAllText(Path.Combine(PlayerDirectoryNames.GetSnippetDirectoryPath(service), "localization.js")));
            }
            else
            {
                htmlTokenHashTable.Add("__LOCALIZATION_DATA__", string.Empty);
                htmlTokenHashTable.Add("__LOCALIZATION_SCRIPT__", string.Empty);
            }


            return htmlTokenHashTable;
        }

        /// <summary>
        /// Returns a JavaScript object literal, not JSON, for __CONNECTION_SETTINGS__. Themes other
        /// than unified get only the mode, while unified also gets the message and a theme flag.
        /// useDarkTheme is the inverse of a dark background, so a light background selects the dark
        /// theme. The message is URI-escaped so quotes and spaces cannot break the single-quoted
        /// literal; for example, No connection becomes No%20connection. The mode is the enum name
        /// in lower case.
        /// </summary>
        private static string GetConnectivityCheckingObject(IPlayerService playerService)
        {
            var useDarkTheme = !playerService.PlayerFrameData.ColorScheme.IsBackgroundColorDark();
            var useDarkThemeJsValue = useDarkTheme.ToString().ToLowerInvariant();
            var messageEscaped =  Uri.EscapeDataString(playerService.PlayerFrameData.GetKnownString(KnownPlayerString.NetConnectivityMessage));
            var mode = playerService.PlayerFrameData.InternetConnectivityCheckingMode.ToString().ToLowerInvariant();
            if (playerService.PlayerFrameData.PlayerType != "unified")
            {
                return $"{{ mode: '{mode}' }}";
            }

            return $"{{ message: '{messageEscaped}', useDarkTheme: {useDarkThemeJsValue}, mode: '{mode}' }}";
        }

        /// <summary>
        /// Serializes an ordered JSON array of type and url pairs. When iOS is enabled an amp entry
        /// for amplaunch.html comes first, followed by the html5 entry, for example
        /// [{"type":"amp","url":"amplaunch.html"},{"type":"html5","url":...}]. Any publish format
        /// other than HTML5 throws ArgumentOutOfRangeException.
        /// </summary>
        public static string GenerateFallbackString(IPlayerService playerService, string html5Filename, string flashFilename)
        {
            var html5Entry = new FallbackEntry(Html5JsonType, html5Filename);
            var fallbackEntries = new List<FallbackEntry>();
            if (playerService.iOS)
            {
                fallbackEntries.Add(new FallbackEntry(AmpJsonType, "amplaunch.html"));
            }

            if (playerService.PublishSettings.Format == PublishFormat.HTML5)
            {
                fallbackEntries.Add(html5Entry);
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
            return JsonConvert.SerializeObject(fallbackEntries);
        }

        /// <summary>
        /// HTML5 output gets the not-supported text with no learn-more link, while other formats
        /// get the generic text and an in-product URL. __LEARN_MORE__ is blank whenever the URL is
        /// empty, so link text appears only together with a link. Uses Add, so the three keys must
        /// not already be in the table.
        /// </summary>
        public static void LoadCannotPlayStrings(Hashtable htmlHash, PublishFormat publishFormat)
        {

            string cannotPlayText;
            string learnMoreUrl;
            if (publishFormat == PublishFormat.HTML5)
            {
                cannotPlayText = Resources.Properties.Resources.CannotPlayHtml5NotSupported;
                learnMoreUrl = string.Empty;
            }
            else
            {
                cannotPlayText = Resources.Properties.Resources.CannotPlay;
                learnMoreUrl = InProductContent.GetUrl(InProductContentId.CannotPlayLearnMore, false);
            }

            htmlHash.Add("__CANNOT_PLAY__", cannotPlayText);
            htmlHash.Add("__LEARN_MORE_URL__", learnMoreUrl);
            htmlHash.Add("__LEARN_MORE__", string.IsNullOrEmpty(learnMoreUrl) ? string.Empty : Resources.Properties.Resources.LearnMore);
        }

        /// <summary>
        /// Joins the segments with forward slashes inside a script element; for example, (lms,
        /// scormdriver.js) gives &lt;script src='lms/scormdriver.js'
        /// type=text/javascript&gt;&lt;/script&gt;. The segments are not escaped.
        /// </summary>
        private static string BuildScriptTagRef(params string[] pathSegments)
        {
            return @"<script src='" +
                  string.Join("/", pathSegments)
                  + @"' type=text/javascript></script>";
        }


        /// <summary>
        /// Serialized fallback item; the JsonProperty attributes fix the property names and put
        /// type before url in the output.
        /// </summary>
        private sealed class FallbackEntry
        {
            private const string TypePropertyName = "type";
            private const string UrlPropertyName = "url";

            [JsonProperty(Order = 0, PropertyName = TypePropertyName)]
            public string Type { get; }

            [JsonProperty(Order = 1, PropertyName = UrlPropertyName)]
            public string Url { get; }

            internal FallbackEntry(string type, string url)
            {
                Type = type;
                Url = url;
            }
        }

        /// <summary>
        /// Adds seven analytics tokens taken from services resolved from the container, and
        /// suppresses analytics while previewing or when the user has opted out. If resolving or
        /// reading any service throws, the error is sent in the background without being awaited.
        /// All seven keys are then set through the indexer, which overwrites any keys added before
        /// the failure instead of throwing as Add would. This leaves them blank with analytics
        /// suppressed.
        /// </summary>
        private static void AddAnalyticsTokens(IPlayerServiceState playerServiceState, IDictionary dictionary)
        {
            try
            {
                var productInformation = ContainerFactoryBase.Container.Resolve<IProductInformation>();
                var productInformationBase = (IProductInformationBase)productInformation;
                var subscriptionChannelInformation = ContainerFactoryBase.Container.Resolve<ISubscriptionChannelInformation>();
                var identification = ContainerFactoryBase.Container.Resolve<IIdentification>();
                var privacySetting = ContainerFactoryBase.Container.Resolve<IPrivacySetting>();

                dictionary.Add("__AUTHOR_ID__", XmlHelper.Encode(identification.UserId));
                dictionary.Add("__COURSE_ID_HASH__", XmlHelper.Encode(ProjectFile.Current?.Project?.Guid.ToString() ??  Guid.Empty.ToString()));
                dictionary.Add("__PUBLISH_SOURCE__", productInformationBase.ProductEnumAsString.ToLowerInvariant());
                dictionary.Add("__PLAYER_VERSION__", productInformationBase.AssemblyVersion.ToString());
                dictionary.Add("__PRODUCT_CHANNEL__", subscriptionChannelInformation.RawChannelId.ToLowerInvariant());
                dictionary.Add(TokenSuppressAnalytics, (playerServiceState.Previewing || privacySetting.OptedOut).ToString().ToLowerInvariant());
                // The round-trip o format gives an ISO 8601 UTC timestamp with seven fractional
                // digits and a Z suffix.
                dictionary.Add("__PUBLISH_TIMESTAMP__", DateTime.UtcNow.ToString("o"));
            }
            catch (Exception ex)
            {
                ErrorReporter.SendSilentlyAsync(ex).Forget();
                dictionary["__AUTHOR_ID__"] = string.Empty;
                dictionary["__COURSE_ID_HASH__"] = string.Empty;
                dictionary["__PUBLISH_SOURCE__"] = string.Empty;
                dictionary["__PLAYER_VERSION__"] = string.Empty;
                dictionary["__PRODUCT_CHANNEL__"] = string.Empty;
                dictionary[TokenSuppressAnalytics] = bool.TrueString.ToLowerInvariant();
                dictionary["__PUBLISH_TIMESTAMP__"] = string.Empty;
            }
        }

        /// <summary>
        /// True when the ForceScaling part flag is set or the publish type includes the MSIX SCORM
        /// writer flag; either one makes GetScale choose show all even for a locked player size.
        /// </summary>
        private static bool ForceScaling(IPlayerService playerService)
        {
            return (playerService.Parts & PlayerParts.ForceScaling) > 0 || (playerService.PublishType & PlayerWriterType.MSIXScorm) > 0;
        }


        /// <summary>
        /// Interaction previews get a transparent background, and the classic theme with the
        /// ForceScaling part flag gets a fixed light grey. Every other case writes the chosen
        /// colour as hex. This branch tests only the part flag, not the publish type that
        /// ForceScaling() also checks.
        /// </summary>
        private static string GetBackgroundColor(IPlayerService playerService, Color backgroundColor)
        {
            if (playerService.InteractionPreview)
            {
                return "transparent";
            }
            else if ((playerService.Parts & PlayerParts.ForceScaling) > 0 && playerService.PlayerFrameData.PlayerType == "classic")
            {
                return "#F5F5F5";
            }
            else
            {
                return ColorTranslator.ToHtml(Color.FromArgb(backgroundColor.ToArgb()));
            }
        }

        /// <summary>
        /// Returns a comma-joined list, in AllFeatures order, of the names of features that are
        /// both serialized to the player and available; if no feature qualifies, the result is an
        /// empty string.
        /// </summary>
        private static string GetAvailableFeaturesString(IPlayerService service = null)
        {
            var available = Features.AllFeatures
                .Where(feature => feature.IsSerializedToPlayer && feature.IsAvailable())
                .Select(feature => feature.FeatureName);
            return string.Join(",", available);
        }

        /// <summary>
        /// The checks run in priority order and the first match wins: stage preview gives show all,
        /// MP4 gives Scaled, and the unified theme gives its modern size name. After that,
        /// interaction preview, any size other than Locked, or forced scaling gives show all, and
        /// anything left gives noscale. An MP4 interaction preview, for example, returns Scaled
        /// because MP4 is tested before interaction preview.
        /// </summary>
        private static string GetScale(IPlayerService service, INavigationSettings navigationSettings)
        {
            if (service.StagePreview)
            {
                return "show all";
            }
            if (service.MP4)
            {
                return PlayerSize.Scaled.ToString();
            }

            if (service.PlayerFrameData.PlayerType == "unified")
            {
                return navigationSettings.BrowserSettings.ModernPlayerSize.ToString();
            }
            if (service.InteractionPreview)
            {
                return "show all";
            }

            if (navigationSettings.BrowserSettings.PlayerSize != PlayerSize.Locked || ForceScaling(service))
            {
                return "show all";
            }
            return "noscale";
        }

        /// <summary>
        /// Preview counterpart of GetScale: the unified theme uses its modern size name and every
        /// other theme uses show all.
        /// </summary>
        private static string GetPreviewScale(IPlayerData playerData)
        {
            if (playerData.PlayerType == "unified")
            {
                return playerData.Browsersettings.ModernPlayerSize.ToString();
            }
            return "show all";
        }



    }

}
