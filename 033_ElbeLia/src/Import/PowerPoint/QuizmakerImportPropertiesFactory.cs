/*
 * Builds quiz import properties from XML, either from a player tab node or from a slide node. The
 * slide version also reads the slide title, thumbnail, background, design, layout and notes. Both
 * read an optional QuizObject child in the same way: advance mode and feedback verbs are parsed as
 * enums ignoring case, and pass and fail actions are decoded by ParseFeedbackAction.
 */
using System.Xml;
using ElbeLia.Import.Common.Interfaces;
using ElbeLia.Import.PowerPoint.ObjectModel;
using ElbeLia.Import.Quizmaker;
using Zaldaren.Xml;
using Serilog;

namespace ElbeLia.Import.PowerPoint;

public static class QuizmakerImportPropertiesFactory {
  /// <summary>
  /// Without a QuizObject child, the properties are returned with only their defaults.
  /// </summary>
  public static QuizmakerImportProperties CreateFromTab(XmlNode tabNode) {
    var quizmakerImportProperties = new QuizmakerImportProperties();

    var quizObjectNode = XmlHelper.GetChildNode(tabNode, "QuizObject");
    if ( quizObjectNode != null ) {
      quizmakerImportProperties.QuizObjectId = XmlParser.ParseAttributeAsString(quizObjectNode, "id");
      quizmakerImportProperties.ProjectPath = XmlParser.ParseChildNodeAsString(quizObjectNode, "project");
      quizmakerImportProperties.Trap = XmlParser.ParseChildNodeAsBool(quizObjectNode, "trap");
      quizmakerImportProperties.ReplayCount = XmlParser.ParseChildNodeAsInt(quizObjectNode, "replaycount");

      // A missing tabname gives null rather than a parsed default.
      quizmakerImportProperties.TabName = XmlParser.ParseChildNodeAsString(quizObjectNode, "tabname", null);

      var advanceMode = XmlParser.ParseChildNodeAsString(quizObjectNode, "advancemode");
      // Enum.Parse throws if the advancemode text is missing or is not a QuizmakerAdvanceMode
      // name.
      quizmakerImportProperties.AdvanceMode =
        (QuizmakerAdvanceMode)Enum.Parse(typeof(QuizmakerAdvanceMode), advanceMode, true);
      quizmakerImportProperties.PassAction = ParseFeedbackAction(quizObjectNode, "pass");
      quizmakerImportProperties.FailAction = ParseFeedbackAction(quizObjectNode, "fail");
    }

    return quizmakerImportProperties;
  }

  public static QuizmakerImportProperties Create(XmlNode slideNode, IImportResizeOptions resizeOptions) {
    var importProperties = new QuizmakerImportProperties();

    importProperties.SlideTitle =
      StringEscaper.EscapeText(XmlParser.ParseChildNodeAsString(slideNode, "SlideTitle"));
    importProperties.ZaldarenSlideTitle =
      StringEscaper.EscapeText(XmlParser.ParseChildNodeAsString(slideNode, "ZaldarenSlideTitle"));
    importProperties.ThumbnailPath = XmlParser.ParseChildNodeAsString(slideNode, "Thumbnail");
    importProperties.FollowMasterBackground =
      XmlParser.ParseChildNodeAsBool(slideNode, "FollowMasterBackground");
    importProperties.DisplayMasterShapes = XmlParser.ParseChildNodeAsBool(slideNode, "DisplayMasterShapes");
    importProperties.DesignId = XmlParser.ParseChildNodeAsInt(slideNode, "DesignId");
    importProperties.LayoutId = XmlParser.ParseChildNodeAsInt(slideNode, "LayoutId");
    importProperties.BackgroundStyle = XmlParser.ParseChildNodeAsInt(slideNode, "BackgroundStyle");
    // Notes are read from the slide node itself, with no slide passed in.
    importProperties.NotesRtf = PowerPointImporter.GetRichText(null, resizeOptions, slideNode, int.MaxValue);

    var quizObjectNode = XmlHelper.GetChildNode(slideNode, "QuizObject");
    if ( quizObjectNode != null ) {
      importProperties.QuizObjectId = XmlParser.ParseAttributeAsString(quizObjectNode, "id");
      importProperties.ProjectPath = XmlParser.ParseChildNodeAsString(quizObjectNode, "project");
      importProperties.Trap = XmlParser.ParseChildNodeAsBool(quizObjectNode, "trap");
      importProperties.ReplayCount = XmlParser.ParseChildNodeAsInt(quizObjectNode, "replaycount");

      var advanceMode = XmlParser.ParseChildNodeAsString(quizObjectNode, "advancemode");
      importProperties.AdvanceMode =
        (QuizmakerAdvanceMode)Enum.Parse(typeof(QuizmakerAdvanceMode), advanceMode, true);
      importProperties.PassAction = ParseFeedbackAction(quizObjectNode, "pass");
      importProperties.FailAction = ParseFeedbackAction(quizObjectNode, "fail");
    }

    return importProperties;
  }

  /// <summary>
  /// Returns null when the element is absent. When type is "action", the verb name is in the data
  /// attribute; otherwise the type itself names the verb. For example, type="gotoslide" data="5"
  /// gives the GotoSlide verb with SlideId 5. The URL is filled only for the Url verb, and SlideId
  /// only for GotoSlide.
  /// </summary>
  private static QuizmakerFeedbackAction ParseFeedbackAction(XmlNode quizObjectNode, string element) {
    QuizmakerFeedbackAction quizmakerFeedbackAction = null;
    var feedbackActionNode = XmlHelper.GetChildNode(quizObjectNode, element);
    if ( feedbackActionNode != null ) {
      var verbAttribute = XmlParser.ParseAttributeAsString(feedbackActionNode, "type");
      if ( verbAttribute == "action" ) {
        verbAttribute = XmlParser.ParseAttributeAsString(feedbackActionNode, "data");
      }

      var verb = (QuizmakerFeedbackActionVerb)Enum.Parse(typeof(QuizmakerFeedbackActionVerb), verbAttribute, true);
      quizmakerFeedbackAction = new QuizmakerFeedbackAction {
        Verb = verb,
        URL = verb == QuizmakerFeedbackActionVerb.Url
          ? XmlParser.ParseAttributeAsString(feedbackActionNode, "data")
          : string.Empty,
        SlideId = verb == QuizmakerFeedbackActionVerb.GotoSlide
          ? XmlParser.ParseAttributeAsInt(feedbackActionNode, "data")
          : 0
      };
    }

    return quizmakerFeedbackAction;
  }
}
