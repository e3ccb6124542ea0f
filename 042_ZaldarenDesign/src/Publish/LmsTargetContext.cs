/*
 * Publish context for LMS output that owns the LMS/LRS settings (ILmsData) and a minimum view
 * count, and feeds them into the publish pipeline. SetState parses the saved XML, loads the root's
 * lms child into LmsData, and creates a default LmsLrsData when none results. GetState writes the
 * data back through PublishSettingsWriter. The overridden getters supply reporting mode,
 * completion threshold and xAPI data, and SaveFiles writes the LMS files after the base files.
 */
using Zaldaren.Player;
using System;
using System.Xml;
using Zaldaren.Doubles.Xml;
using Zaldaren.Windows.Forms.Publishing;

namespace Zaldaren.Design.Publish
{
    public class LmsTargetContext : TargetContext
    {
        #region Fields

        /// <summary>
        /// Name of the child element under the state root that holds the LMS data.
        /// </summary>
        internal const string LmsTargetNodeName = "lms";

        private ILmsData lmsdata;
        /// <summary>
        /// int.MaxValue is the sentinel for "no explicit minimum", which makes MinViewCount follow
        /// MaxViewCount.
        /// </summary>
        private int minviewcount = int.MaxValue;

        #endregion

        #region Constructors

        public LmsTargetContext()
        {
            // Starts with the HTML5 and LMS parts; LmsTarget.UpdateParts later adjusts these for
            // TinCan or Cmi5.
            this.Parts = PlayerParts.Html5 | PlayerParts.LMS;
        }

        #endregion

        #region Properties

        public override InProductContentId? InProductContentId => Zaldaren.InProductContentId.PublishToAnyLms;
        /// <summary>
        /// Quiz data defaults to the project, and subclasses can supply another source.
        /// </summary>
        protected virtual IQuizData QuizData => Project;

        #endregion

        #region Methods

        public override void GetState(IXmlTextWriter writer)
        {
            base.GetState(writer);

            PublishSettingsWriter.WriteLmsData(writer, lmsdata);
        }

        public override void SetState(string state)
        {
            if (state == null)
                throw new ArgumentNullException("state");

            // An empty state skips parsing, and the null check below still guarantees that LmsData
            // exists afterwards.
            if (state.Length > 0)
            {
                var doc = new XmlDocument();
                // Malformed XML makes LoadXml throw, before any LMS data is assigned.
                doc.LoadXml(state);

                var root = doc.DocumentElement;

                if (root != null)
                {
                    var lms = root.SelectSingleNode(LmsTargetNodeName);

                    // Only a direct child of the root is matched; when it is missing, any earlier
                    // lmsdata is kept.
                    if (lms != null)
                        lmsdata = LmsLrsData.FromXml(QuizData, lms.OuterXml);
                }
            }

            //Confirm we have LMS data...
            if (lmsdata == null)
                lmsdata = new LmsLrsData(QuizData);

            base.SetState(state);
        }

        public override bool SupportsTrackingData => true;

        public ILmsData LmsData
        {
            get { return lmsdata; }
        }

        public int MinViewCount
        {
            get
            {
                // Example: with MaxLMSViewCount at 20 and nothing set, this returns 20. Setting 20
                // stores the sentinel, so if the maximum later becomes 25, this returns 25.
                // Setting 12 keeps 12.
                if (minviewcount == int.MaxValue)
                    return MaxViewCount;

                return minviewcount;
            }
            set
            {
                if (value == MaxViewCount)
                    value = int.MaxValue;

                minviewcount = value;
            }
        }

        public int MaxViewCount
        {
            get { return Project.MaxLMSViewCount; }
        }

        public override LmsReporting GetReporting()
        {
            return LmsData.Reporting;
        }

        public override int GetMinItemsToComplete()
        {
            return MinViewCount;
        }

        protected override global::Zaldaren.Player.IXApiData GetXApiData()
        {
            return LmsData.LrsData;
        }

        protected override void SaveFiles(global::Zaldaren.Player.IPlayerService service, string folder, string title)
        {
            base.SaveFiles(service, folder, title);

            // Passes LmsData together with the project's navigation settings, languages, page
            // background and preloader colours, and browser settings. The page colour is first
            // resolved against the default theme's content master colours.
            LmsLrs.SaveToFile(service, folder, title,
                LmsData,
                ((IPlayerDataProvider)Project).PlayerData.NavigationSettings,
                ((IPlayerDataProvider)Project).PlayerData.GetLanguages(service),
                ((IPlayerDataProvider)Project).PlayerData.ColorScheme.GetHtmlPageBgColor(((IPlayerDataProvider)Project).PlayerData.NavigationSettings.BrowserSettings.PageColor.ToColor(Project.DefaultTheme.DefaultContentMaster.ThemeColors,Project.DefaultTheme.DefaultContentMaster.ColorScheme)),
                ((IPlayerDataProvider)Project).PlayerData.ColorScheme.GetHtmlPagePreloaderColor(),
                ((IPlayerDataProvider)Project).PlayerData.Browsersettings,
                UI.Languages,
                LmsSaveOptions.All,
                null);
        }
        #endregion
    }
}
