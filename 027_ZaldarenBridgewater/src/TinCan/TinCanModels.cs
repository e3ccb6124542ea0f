/*
 * Models the TinCan activity manifest for XmlSerializer. A bwTincan root holds one bwActivities
 * list of bwActivity entries, and each entry has language-tagged name and description, optional
 * component lists and correct response patterns. The version chosen at the root flows through
 * bwActivities into every activity it creates. It selects the id separator, whether the course
 * prefix is applied, and which type string ActivityTypeAttribute returns. Parameterless
 * constructors fall back to version 1.0 with no prefix, and some ShouldSerialize methods fill in
 * missing values while being asked.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Common;

namespace Zaldaren.Bridgewater.TinCan
{
  /// <summary>
  /// Attribute to indentify an Zaldaren Activity Type
  /// </summary>
  [AttributeUsage(AttributeTargets.Field)]
  public sealed class ActivityTypeAttribute : Attribute
  {
    /// <summary>
    /// Holds one type string per version; the parameterless constructor leaves both empty, so
    /// GetActivityType then returns an empty string.
    /// </summary>
    private string m_strType0_9 = "";
    private string m_strType1_0 = "";

    public ActivityTypeAttribute() { }

    public ActivityTypeAttribute(string strType0_9, string strType1_0)
    {
      this.m_strType0_9 = strType0_9;
      this.m_strType1_0 = strType1_0;
    }

    /// <summary>
    /// Returns the combined activity type and JSON property names for a given zaldaren activity type
    /// </summary>
    public static string GetActivityType(eActivityType activityType, eTinCanVersion version)
    {
      string strTypeAll = ""; //combined activity name and json property name
      //get the type value from the enumeration decoration
      ActivityTypeAttribute[] attributes = (ActivityTypeAttribute[])activityType.GetType().GetField(activityType.ToString()).GetCustomAttributes(typeof(ActivityTypeAttribute), false);
      if (attributes.Length > 0)
      {
        ActivityTypeAttribute attribute = attributes[0];
        if (version == eTinCanVersion.v0_9)
        {
          strTypeAll = attribute.m_strType0_9;
        }
        else if (version == eTinCanVersion.v1_0)
        {
          strTypeAll = attribute.m_strType1_0;
        }
      }
      //return everything
      return strTypeAll;
    }

  }

  /// <summary>
  /// Activities root
  /// </summary>
  public sealed class bwActivities
  {
    #region variables

    public const string XML_NODE_NAME = "activities";
    private List<bwActivity> m_listActivities;
    /// <summary>
    /// Version defaults to 1.0, and the prefix stays null when the parameterless constructor is
    /// used.
    /// </summary>
    private eTinCanVersion m_eTinCanVersion = eTinCanVersion.v1_0;

    //the course prefix
    private readonly string m_prefix;

    //the seperator
    private readonly string m_separator;
    #endregion

    public bwActivities()
    {
      m_listActivities = new List<bwActivity>();
      m_separator = "/";  //v1.0 validation fails if a dot is used
    }

    public bwActivities(eTinCanVersion tincanVersion, string prefix)
    {
      m_listActivities = new List<bwActivity>();
      m_eTinCanVersion = tincanVersion;
      m_prefix = prefix;
      // Version 0.9 ids are dot-separated; every other version uses a slash.
      m_separator = m_eTinCanVersion == eTinCanVersion.v0_9 ? "." : "/";
    }

    #region methods
    /// <summary>
    /// Add an Activity children item
    /// </summary>
    public bwActivity AddActivity(eActivityType eType, params string[] strIds)
    {
      // Each new activity receives this list's version, so its Type attribute matches the
      // separator used in its id.
      bwActivity item = new bwActivity(BuildActivityId(strIds), eType, m_eTinCanVersion);
      m_listActivities.Add(item);
      return item;
    }

    private string BuildActivityId(string[] strIds)
    {
      //build up the key based on the properties
      string result = string.Join(m_separator, strIds, 0, strIds.Length);
      // With no ids, or ids that join to an empty string such as a single empty id, the result is
      // the prefix alone, or empty when no prefix was given.
      if (result.Length == 0)
      {
        return m_prefix ?? string.Empty;
      }
      // The prefix is prepended only for version 1.0. Prefix "course" with ids "slide" and "3"
      // gives "course/slide/3" under 1.0 and "slide.3" under 0.9.
      return m_eTinCanVersion == eTinCanVersion.v1_0 && m_prefix != null ? m_prefix + m_separator + result : result;
    }
    #endregion
    #region properties

    [XmlElement(typeof(bwActivity), ElementName = "activity")]
    public List<bwActivity> Activities
    {
      get { return m_listActivities; }
      set { m_listActivities = value; }
    }

    #endregion


  }
  /// <summary>
  /// TinCan course activity node
  /// </summary>
  public sealed class bwActivity
  {

    #region variables
    public const string XML_NODE_NAME = "activity";
    /// <summary>
    /// Stays "other" unless set, and is written only for cmiinteraction activities.
    /// </summary>
    private eInteractionType m_eInteractionType = eInteractionType.other;

    private string m_strId;
    private eActivityType m_eType;
    private bwLangString m_langName;
    private bwLangString m_langDescription;
    private bwLangString m_langLaunch;
    private bwLangString m_langResource;
    private eTinCanVersion m_eTinCanVersion = eTinCanVersion.v1_0;

    //options
    private bwCorrectResponsePatterns m_oCorrectResponsePattern;
    /// <summary>
    /// These component lists stay null until assigned; nothing in this class creates them.
    /// </summary>
    private List<bwChoiceComponent> m_listChoices;
    private List<bwChoiceComponent> m_listScale;
    private List<bwChoiceComponent> m_listSource;
    private List<bwChoiceComponent> m_listTarget;
    private List<bwChoiceComponent> m_listSteps;

    #endregion

    public bwActivity()
    { }

    public bwActivity(eTinCanVersion tincanVersion)
    {
      m_eTinCanVersion = tincanVersion;
    }

    public bwActivity(string strId, eActivityType eType, eTinCanVersion tincanVersion)
    {
      m_eTinCanVersion = tincanVersion;
      m_strId = strId;
      m_eType = eType;
    }

    #region methods
    /// <summary>
    /// Each setter replaces the previous value with a new bwLangString whose language defaults to
    /// "und".
    /// </summary>
    public void SetName(string strName, string strLang = bwLangString.LANG_UNDETERMINED)
    {
      m_langName = new bwLangString(strName, strLang);
    }

    public void SetDescription(string strDescription, string strLang = bwLangString.LANG_UNDETERMINED)
    {
      m_langDescription = new bwLangString(strDescription, strLang);
    }

    public void SetLaunch(string strLaunch, string strLang = bwLangString.LANG_UNDETERMINED)
    {
      m_langLaunch = new bwLangString(strLaunch, strLang);
    }

    public void SetResource(string strResource, string strLang = bwLangString.LANG_UNDETERMINED)
    {
      m_langResource = new bwLangString(strResource, strLang);
    }


    #endregion

    #region properties
    [XmlAttribute("id")]
    public string Id
    {
      get { return m_strId; }
      set { m_strId = value; }
    }

    [XmlAttribute("type")]
    public string Type
    {
      // Computed from the activity type enum and version each time it is read. The empty setter
      // lets XmlSerializer, which writes only read/write properties, include it, and any value
      // read back is discarded.
      get { return ActivityTypeAttribute.GetActivityType(m_eType, m_eTinCanVersion); }
      set { }
    }

    /// <summary>
    /// Requirement that displayed name cannot be empty
    /// </summary>
    public bool ShouldSerializeName()
    {
      //Id must have a name
      if (m_langName == null)
      {
        // XmlSerializer calls this before writing Name, so a missing name is filled in here as a
        // side effect. It is copied from the description if there is one, or else set to an empty
        // bwLangString whose language is "" rather than "und".
        if (m_langDescription != null)
        {
          m_langName = new bwLangString(m_langDescription.Text, m_langDescription.Language);
        }
        else
        {
          m_langName = new bwLangString();
        }
      }
      // Always true, so a name element is always written.
      return true;
    }
    [XmlElement("name")]
    public bwLangString Name
    {
      get { return m_langName; }
      set { m_langName = value; }
    }

    /// <summary>
    /// Requirement that displayed description cannot be empty
    /// </summary>
    public bool ShouldSerializeDescription()
    {
      //Description must have a description
      if (m_langDescription == null)
      {
        // Mirrors ShouldSerializeName. When both were null and the name check ran first, the
        // description copies that empty name, with text and language both empty.
        if (m_langName != null)
        {
          m_langDescription = new bwLangString(m_langName.Text, m_langName.Language);
        }
        else
        {
          m_langDescription = new bwLangString();
        }
      }
      return true;
    }
    [XmlElement("description")]
    public bwLangString Description
    {
      get { return m_langDescription; }
      set { m_langDescription = value; }
    }

    [XmlElement("launch")]
    public bwLangString Launch
    {
      get { return m_langLaunch; }
      set { m_langLaunch = value; }
    }

    [XmlElement("resource")]
    public bwLangString Resource
    {
      get { return m_langResource; }
      set { m_langResource = value; }
    }

    public bool ShouldSerializeInteractionType()
    {
      return m_eType == eActivityType.cmiinteraction;
    }

    [XmlElement("interactionType")]
    public eInteractionType InteractionType
    {
      get { return m_eInteractionType; }
      set { m_eInteractionType = value; }
    }

    /// <summary>
    /// Requirement to only serialize if the correct response has a response
    /// </summary>
    public bool ShouldSerializeCorrectResponsePatterns()
    {
      // Written only when patterns exist and hold at least one entry.
      return m_oCorrectResponsePattern != null && m_oCorrectResponsePattern.CorrectResponsePattern.Count > 0;
    }
    [XmlElement("correctResponsePatterns")]
    public bwCorrectResponsePatterns CorrectResponsePatterns
    {
      get { return m_oCorrectResponsePattern; }
      set { m_oCorrectResponsePattern = value; }
    }

    /// <summary>
    /// Each list is written as a wrapper element holding one component element per entry.
    /// </summary>
    [XmlArray("choices")]
    [XmlArrayItem(typeof(bwChoiceComponent), ElementName = "component")]
    public List<bwChoiceComponent> Choices
    {
      get { return m_listChoices; }
      set { m_listChoices = value; }
    }

    [XmlArray("scale")]
    [XmlArrayItem(typeof(bwChoiceComponent), ElementName = "component")]
    public List<bwChoiceComponent> Scale
    {
      get { return m_listScale; }
      set { m_listScale = value; }
    }

    [XmlArray("source")]
    [XmlArrayItem(typeof(bwChoiceComponent), ElementName = "component")]
    public List<bwChoiceComponent> Sources
    {
      get { return m_listSource; }
      set { m_listSource = value; }
    }

    [XmlArray("target")]
    [XmlArrayItem(typeof(bwChoiceComponent), ElementName = "component")]
    public List<bwChoiceComponent> Targets
    {
      get { return m_listTarget; }
      set { m_listTarget = value; }
    }

    [XmlArray("steps")]
    [XmlArrayItem(typeof(bwChoiceComponent), ElementName = "component")]
    public List<bwChoiceComponent> Steps
    {
      get { return m_listSteps; }
      set { m_listSteps = value; }
    }

    #endregion
  }
  /// <summary>
  /// TinCan Script Activity choice components
  /// </summary>
  public sealed class bwChoiceComponent
  {
    #region variables

    public const string XML_NODE_NAME = "component";
    private string m_strId = "";
    private bwLangString m_langDescription;

    #endregion

    public bwChoiceComponent()
    { }

    public bwChoiceComponent(string strId, string strDescription, string strLang = bwLangString.LANG_UNDETERMINED)
    {
      m_strId = strId;
      m_langDescription = new bwLangString(strDescription, strLang);
    }

    #region properties

    [XmlElement("id")]
    public string Id
    {
      get { return m_strId; }
      set { m_strId = value; }
    }

    [XmlElement("description")]
    public bwLangString Description
    {
      get { return m_langDescription; }
      set { m_langDescription = value; }
    }
    #endregion
  }
  /// <summary>
  /// Valid interactions
  /// </summary>
  public sealed class bwCorrectResponsePatterns
  {
    #region variables
    public const string XML_NODE_NAME = "correctResponsePatterns";
    public const string XML_RESPONSE_PATTERN = "correctResponsePattern";
    /// <summary>
    /// Joins a source and target in AddResponsePair, so "a" and "b" become "a[.]b".
    /// </summary>
    public const string SEPERATOR_MATCH = "[.]";

    private List<string> m_listCorrectResponses;
    #endregion

    #region ctor
    public bwCorrectResponsePatterns()
    {
      // Created up front so both Add methods can append immediately.
      m_listCorrectResponses = new List<string>();
    }
    #endregion

    public void AddResponseItem(string strResponse)
    {
      m_listCorrectResponses.Add(strResponse);
    }

    public void AddResponsePair(string strSource, string strTarget)
    {
      m_listCorrectResponses.Add(strSource + SEPERATOR_MATCH + strTarget);
    }


    [XmlElement(typeof(string), ElementName = XML_RESPONSE_PATTERN)]
    public List<string> CorrectResponsePattern
    {
      get { return m_listCorrectResponses; }
      set { m_listCorrectResponses = value; }
    }
  }
  /// <summary>
  /// A language container node
  /// </summary>
  public sealed class bwLangString
  {
    #region variables
    public const string LANG_UNDETERMINED = "und";

    private string m_strText = "";
    /// <summary>
    /// The parameterless constructor leaves the language as "" instead of LANG_UNDETERMINED, which
    /// the other constructor uses by default.
    /// </summary>
    private string m_strLang = "";
    #endregion

    #region ctor
    public bwLangString()
    { }

    public bwLangString(string strText, string strLang = LANG_UNDETERMINED)
    {
      m_strText = strText;
      m_strLang = strLang;
    }
    #endregion

    #region properties

    [XmlAttribute("lang")]
    public string Language
    {
      get { return m_strLang; }
      set { m_strLang = value; }
    }

    /// <summary>
    /// Text is written as the element's content, with the language as its lang attribute.
    /// </summary>
    [XmlText]
    public string Text
    {
      get { return m_strText; }
      set { m_strText = value; }
    }
    #endregion
  }

  /// <summary>
  /// Root element "tincan" in the TinCan schema namespace. The course id given to the two-argument
  /// constructor becomes the prefix of every activity id.
  /// </summary>
  [System.Runtime.Serialization.DataContractAttribute()]
  [XmlRoot(ElementName = XML_NODE_NAME, Namespace = "http://projecttincan.com/tincan.xsd")]
  public sealed class bwTincan
  {

    #region Variables
    public const string XML_NODE_NAME = "tincan";
    private bwActivities m_oActivities;
    private eTinCanVersion m_eTinCanVersion = eTinCanVersion.v1_0;
    #endregion
    public bwTincan()
    {
      // Defaults match the parameterless bwActivities: version 1.0, slash separator and no prefix.
      m_oActivities = new bwActivities();
    }

    public bwTincan(eTinCanVersion tincanVersion, string courseId)
    {
      m_eTinCanVersion = tincanVersion;
      m_oActivities = new bwActivities(m_eTinCanVersion, courseId);
    }

    [XmlElement("activities")]
    public bwActivities Activities
    {
      get { return m_oActivities; }
      set { m_oActivities = value; }
    }
  }

}
