using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Translation;
using Zaldaren.Bridgewater.Player.Mobile;
using Zaldaren.Bridgewater.Player.Objects;

namespace Zaldaren.Bridgewater.Player
{
    /// <summary>
    /// The published presentation: its scenes of slides, variables and events, and the asset and
    /// mask libraries its objects register in while it is written. The content made last is the
    /// current one, whose libraries the objects reach through the static members.
    /// </summary>
    [XmlRoot(XML_NODE_NAME)]
    public sealed class bwContent : bwObject
    {
        public const string XML_NODE_NAME = "content";

        /// <summary>The version of the player data format this content is written in.</summary>
        public const string XML_VERSION = "3.0";

        private static bwContent current;

        private List<bwScene> m_lScenes;

        public bwContent()
        {
            current = this;
        }

        /// <summary>
        /// The content being published; null before any.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public static bwContent Content => current;

        /// <summary>
        /// The asset library of the current content; null when there is none (e.g. comparing files).
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public static bwAssetLib AssetLib => current?.Assets;

        [XmlIgnore]
        [JsonIgnore]
        public static bwMaskLib MaskLib => current?.Masks;

        /// <summary>
        /// When set, objects write repeated data (masks) once into the libraries and refer to it.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public static bool SerializeContentWithPathReferences { get; set; }

        [XmlElement(bwAssetLib.XML_NODE_NAME)]
        [JsonProperty(PropertyName = bwAssetLib.XML_NODE_NAME)]
        public bwAssetLib Assets { get; set; } = new bwAssetLib();

        [XmlElement("masklib")]
        [JsonProperty(PropertyName = "masklib")]
        public bwMaskLib Masks { get; set; } = new bwMaskLib();

        [XmlElement(bwScene.XML_NODE_NAME)]
        [JsonProperty(PropertyName = "scenes")]
        public List<bwScene> Scenes
        {
            get { return m_lScenes; }
            set { m_lScenes = value; }
        }

        /// <summary>
        /// The slides kept outside the scenes (question banks); null when there are none.
        /// </summary>
        [XmlElement(bwSlideBank.XML_NODE_NAME)]
        [JsonProperty(PropertyName = bwSlideBank.XML_NODE_NAME)]
        public bwSlideBank SlideBank { get; set; }

        /// <summary>
        /// The number of slides the project counts (its slide numbering total).
        /// </summary>
        [XmlAttribute("slidecount")]
        [JsonProperty]
        public int SlideCount { get; set; }

        [XmlAttribute("version")]
        [JsonProperty(PropertyName = "version")]
        public string Version { get; set; }

        [XmlAttribute("debug")]
        [JsonProperty(PropertyName = "debug")]
        public bool DebugMode { get; set; }

        [XmlAttribute("projectid")]
        [JsonProperty(PropertyName = "projectid")]
        public string ProjectId { get; set; }

        [XmlAttribute("courseid")]
        [JsonProperty(PropertyName = "courseid")]
        public string CourseId { get; set; }

        [XmlAttribute("tincanversion")]
        [JsonProperty(PropertyName = "tincanversion")]
        public eTinCanVersion TinCanVersion { get; set; }

        [XmlAttribute("tincanlang")]
        [JsonProperty(PropertyName = "tincanlang")]
        public string TinCanLanguage { get; set; }

        [XmlAttribute("font")]
        [JsonProperty(PropertyName = "font")]
        public string DefaultFont { get; set; }

        [XmlAttribute("fontscale")]
        [JsonProperty(PropertyName = "fontscale")]
        public int FontScale { get; set; }

        /// <summary>The player's slide colours; null for players that take none.</summary>
        [XmlIgnore]
        [JsonIgnore]
        public IEnumerable<bwSlideColorGroup> ColorGroups
        {
            get => ColorGroupList;
            set => ColorGroupList = value?.ToList();
        }

        [XmlArray("colorgroups")]
        [XmlArrayItem(typeof(bwSlideColorGroup), ElementName = bwSlideColorGroup.XML_NODE_NAME)]
        [JsonProperty(PropertyName = "colorgroups")]
        public List<bwSlideColorGroup> ColorGroupList { get; set; }

        [XmlElement(Objects.bwPlayerMeta.XML_NODE_NAME)]
        [JsonProperty(PropertyName = "meta")]
        public Objects.bwPlayerMeta Meta { get; set; } = new Objects.bwPlayerMeta();

        [XmlElement(bwDisplay.XML_NODE_NAME)]
        [JsonProperty(PropertyName = "display")]
        public bwDisplay Display { get; set; }

        [XmlElement(bwResumeInfo.XML_NODE_NAME)]
        [JsonProperty(PropertyName = "resume")]
        public bwResumeInfo ResumeInfo { get; set; }

        [XmlArray("stringgroups")]
        [XmlArrayItem(typeof(Objects.bwStringGroup), ElementName = Objects.bwStringGroup.XML_NODE_NAME)]
        [JsonProperty(PropertyName = "stringgroups")]
        public List<Objects.bwStringGroup> StringGroups { get; set; } = new List<Objects.bwStringGroup>();

        [XmlArray("errors")]
        [XmlArrayItem(typeof(Objects.bwError), ElementName = Objects.bwError.XML_NODE_NAME)]
        [JsonProperty(PropertyName = "errors")]
        public List<Objects.bwError> Errors { get; set; } = new List<Objects.bwError>();

        /// <summary>The strings and assets that differ per language, one entry a language.</summary>
        [XmlArray("languages")]
        [XmlArrayItem(typeof(bwLanguageContent), ElementName = bwLanguageContent.XML_NODE_NAME)]
        [JsonProperty(PropertyName = "languages")]
        public List<bwLanguageContent> Languages { get; set; } = new List<bwLanguageContent>();

        /// <summary>Adds the group unless a group of the same id is there already.</summary>
        public void AddStringGroup(Objects.bwStringGroup group)
        {
            if (group != null && !StringGroups.Any(existing => existing.Id == group.Id))
            {
                StringGroups.Add(group);
            }
        }

        /// <summary>Registers an error the player shows on the slide at slideId, in the target window.</summary>
        public void AddError(string id, string slideId, string targetWindow)
        {
            Errors.Add(new Objects.bwError(id, slideId, targetWindow));
        }

        public void SetResumeInfo(string id, string slideId, string targetWindow, bool cookieOnly, bool allowResume, bool allowRestart)
        {
            ResumeInfo = new bwResumeInfo
            {
                Id = id,
                SlideId = slideId,
                TargetWindow = targetWindow,
                CookieOnly = cookieOnly,
                AllowResume = allowResume,
                AllowRestart = allowRestart
            };
        }

        public void AddLanguageString(ILanguage language, bwLanguageString languageString)
        {
            GetLanguageContent(language).Strings.Add(languageString);
        }

        /// <summary>
        /// Adds the asset to the language's asset library; an equal asset there already is
        /// returned instead, and callers go on with the returned one.
        /// </summary>
        public bwAsset AddLanguageAsset(ILanguage language, bwAsset asset)
        {
            return GetLanguageContent(language).Assets.AddAsset(asset);
        }

        private bwLanguageContent GetLanguageContent(ILanguage language)
        {
            lock (Languages)
            {
                var name = language?.Name ?? string.Empty;
                var content = Languages.FirstOrDefault(item => string.Equals(item.Language, name, StringComparison.OrdinalIgnoreCase));
                if (content == null)
                {
                    content = new bwLanguageContent { Language = name };
                    Languages.Add(content);
                }

                return content;
            }
        }

        /// <summary>The absolute id of the scene the player starts with.</summary>
        [XmlAttribute("entrypoint")]
        [JsonProperty(PropertyName = "entrypoint")]
        public string EntryPoint { get; set; }

        [XmlElement("actionlink")]
        [JsonProperty(PropertyName = "actionlinks")]
        public List<bwActionLink> ActionLinks { get; set; } = new List<bwActionLink>();

        [XmlElement("timer")]
        [JsonProperty(PropertyName = "timers")]
        public List<bwTimer> Timers { get; set; } = new List<bwTimer>();

        [XmlElement("quiz")]
        [JsonProperty(PropertyName = "quizzes")]
        public List<Quizzing.bwQuiz> Quizzes { get; set; } = new List<Quizzing.bwQuiz>();

        [XmlElement("scoring")]
        [JsonProperty(PropertyName = "scoring")]
        public List<Quizzing.bwScoring> Scorings { get; set; } = new List<Quizzing.bwScoring>();

        [XmlElement("xapidata")]
        [JsonProperty(PropertyName = "xapidata")]
        public Quizzing.bwXApiData XApiData { get; set; }

        [XmlElement("backgroundplaylist")]
        [JsonProperty(PropertyName = "backgroundplaylists")]
        public List<bwBackgroundPlaylist> BackgroundPlaylists { get; set; } = new List<bwBackgroundPlaylist>();

        [XmlElement("playervariable")]
        [JsonProperty(PropertyName = "playervariables")]
        public List<bwPlayerVariable> PlayerVariables { get; set; } = new List<bwPlayerVariable>();

        [XmlElement("localization")]
        [JsonProperty(PropertyName = "localization")]
        public bwLocalization Localization { get; set; }

        [XmlElement("preview")]
        [JsonProperty(PropertyName = "preview")]
        public bwPreview Preview { get; set; }

        [XmlElement("slidemap")]
        [JsonProperty(PropertyName = "slidemap")]
        public SlideMap.bwSlideMap SlideMap { get; set; }

        public void AddActionLink(bwActionLink link)
        {
            ActionLinks.Add(link);
        }

        public void AddTimer(bwTimer timer)
        {
            Timers.Add(timer);
        }

        public void AddQuiz(Quizzing.bwQuiz quiz)
        {
            Quizzes.Add(quiz);
        }

        /// <summary>Adds the scoring; with replace, one of the same id already there is replaced.</summary>
        public void AddScoring(Quizzing.bwScoring scoring, bool replace)
        {
            var index = Scorings.FindIndex(existing => existing.Id == scoring.Id);
            if (index < 0)
            {
                Scorings.Add(scoring);
            }
            else if (replace)
            {
                Scorings[index] = scoring;
            }
        }

        public void AddBackgroundPlaylist(bwBackgroundPlaylist playlist)
        {
            BackgroundPlaylists.Add(playlist);
        }

        /// <summary>Adds the player variable unless one of the same name is there already.</summary>
        public void AddPlayerVariable(bwPlayerVariable variable)
        {
            if (!PlayerVariables.Any(existing => existing.Name == variable.Name))
            {
                PlayerVariables.Add(variable);
            }
        }

        /// <summary>The scene of the given id, or null.</summary>
        public bwScene FindScene(string id)
        {
            return m_lScenes?.FirstOrDefault(scene => scene.Id == id);
        }

        public void AddScene(bwScene scene)
        {
            if (m_lScenes == null)
            {
                m_lScenes = new List<bwScene>();
            }

            scene.ObjectParent = this;
            m_lScenes.Add(scene);
        }
    }

    /// <summary>
    /// What one language of a multi-language publish holds of its own: its strings and assets.
    /// </summary>
    public sealed class bwLanguageContent : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "language";

        [XmlAttribute("name")]
        [JsonProperty(PropertyName = "name")]
        public string Language { get; set; }

        [XmlArray("strings")]
        [XmlArrayItem(typeof(bwLanguageString), ElementName = "string")]
        [JsonProperty(PropertyName = "strings")]
        public List<bwLanguageString> Strings { get; set; } = new List<bwLanguageString>();

        [XmlElement(bwAssetLib.XML_NODE_NAME)]
        [JsonProperty(PropertyName = bwAssetLib.XML_NODE_NAME)]
        public bwAssetLib Assets { get; set; } = new bwAssetLib();
    }
}
