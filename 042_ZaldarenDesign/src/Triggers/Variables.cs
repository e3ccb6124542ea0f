/*
 * Holds a project's trigger variables: built-in player variables with fixed GUIDs and property
 * paths, plus user and quiz variables, all kept in a history-aware collection. The constructor and
 * deserialization both call EnsurePlayerVariablesExist, so those player variables are present
 * after either path, while the two language variables are added only when
 * EnsureMultiLanguageVariablesExists is called. Lookups go by GUID (Find/GetItem), by
 * case-insensitive name or by property path, and the pseudo-variable "Attempt Count" is answered
 * by GUID checks without ever being stored. Renames rewrite %name% references in triggers and text
 * boxes across every scene, slide and subslide before raising events and dispatching messages.
 * Reference counts come from the project's variable-use list, which RefreshRefList rebuilds on
 * demand.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Globalization;
using Zaldaren.History;
using Zaldaren.Model.Text;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using Zaldaren.Undo;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Triggers;

[Serializable]
public sealed class Variables : HistoryCollectionBase<IVariable>, IVariables, ITranslationItemsProvider
{
    /// <summary>
    /// Each player variable pairs a display name (the constant) with a property path built under
    /// "_playerVars"; EnsureVariable stores the path on the created variable, and
    /// GetVariableByPropertyPath finds it again by that path.
    /// </summary>
    public const string ClosedCaptionsVariableName = "Player.DisplayCaptions";
    private readonly string ClosedCaptionsVariablePropertyPath = PlayerUtils.BuildPath("_playerVars", "displayCaptions");
    public const string ZoomToFitVariableName = "Player.ZoomToFit";
    private readonly string ZoomToFitVariablePropertyPath = PlayerUtils.BuildPath("_playerVars", "zoomToFit");
    public const string AccessibleTextVariableName = "Player.AccessibleText";
    private readonly string AccessibleTextVariablePropertyPath = PlayerUtils.BuildPath("_playerVars", "accessibleText");
    public const string LanguageVariableName = "Player.LanguageCode";
    public static readonly string LanguageVariablePropertyPath = PlayerUtils.BuildPath("_playerVars", "langCode");
    public const string LanguageIsRightToLeftVariableName = "Player.LanguageIsRightToLeft";
    public static readonly string LanguageIsRightToLeftVariablePropertyPath = PlayerUtils.BuildPath("_playerVars", "langIsRTL");
    public static readonly string HasPrevHistoryVariablePropertyPath = PlayerUtils.BuildPath("_playerVars", "hasPrevHistory");
    public const string ActivityIdVariableName = "Project.ActivityId";
    public static readonly string ActivityIdVariablePropertyPath = PlayerUtils.BuildPath("_playerVars", "activityId");
    public const string SlideIdVariableName = "Slide.Id";
    public static readonly string SlideIdVariablePropertyPath = PlayerUtils.BuildPath("_playerVars", "currentSlideId");
    public const string SlideElapsedTimeVariableName = "Slide.ElapsedTime";
    public static readonly string SlideElapsedTimeVariablePropertyPath = PlayerUtils.BuildPath("_playerVars", "slideElapsedTime");
    public const string SceneElapsedTimeVariableName = "Scene.ElapsedTime";
    public static readonly string SceneElapsedTimeVariablePropertyPath = PlayerUtils.BuildPath("_playerVars", "sceneElapsedTime");
    public const string ProjectElapsedTimeVariableName = "Project.ElapsedTime";
    public static readonly string ProjectElapsedTimeVariablePropertyPath = PlayerUtils.BuildPath("_playerVars", "projectElapsedTime");
    public const string ProjectSlideTitleVariableName = "Project.SlideTitle";
    public static readonly string ProjectSlideTitleVariablePropertyPath = PlayerUtils.BuildPath("_playerVars", "projectSlideTitle");
    public const string QuestionCorrectVariableName = "Question.Correct";
    public static readonly string QuestionCorrectVariablePropertyPath = PlayerUtils.BuildPath("_playerVars", "questionCorrect");
    public const string FullScreenModeVariableName = "Player.FullScreenMode";
    public static readonly string FullScreenModeVariablePropertyPath = PlayerUtils.BuildPath("_playerVars", "fullScreenMode");
    public const string BackgroundAudioVolumeVariableName = "Player.BackgroundAudioVolume";
    public static readonly string BackgroundAudioVolumeVariablePropertyPath = PlayerUtils.BuildPath("_playerVars", "backgroundAudioVolume");
    /// <summary>
    /// Fixed identities of the player variables: EnsureVariable and the typed properties below look
    /// them up by these GUIDs, so changing one would leave a loaded variable under the old GUID and
    /// add a second one with the same name. The static ones are also read by the static
    /// IsVariableReadOnly.
    /// </summary>
    private readonly Guid closedCaptionsVariableGuid = new Guid("{67A27EC4-484F-460F-9B89-F7EC24500EC6}");
    private readonly Guid zoomToFitVariableGuid = new Guid("{67A27EC4-484F-460F-9B89-F7EC24500EC7}");
    private readonly Guid accessibleTextVariableGuid = new Guid("{67A27EC4-484F-460F-9B89-F7EC24500EC8}");
    private static readonly Guid languageVariableGuid = new Guid("{67A27EC4-AAAA-460F-9B89-F7EC24500EC8}");
    private static readonly Guid languageIsRightToLeftVariableGuid = new Guid("{12bbaeef-edad-4663-85fa-312eaa09d3de}");
    private static readonly Guid activityIdVariableGuid = new Guid("{A3FE177B-AF32-46C8-9B86-B4B409B26E82}");
    private static readonly Guid slideIdVariableGuid = new Guid("{CF185202-BFF1-49F8-8C77-C557AE761111}");
    private static readonly Guid slideElapsedTimeVariableGuid = new Guid("{4FC19C15-22CE-41C7-B41E-A56DAC8C05BD}");
    private static readonly Guid sceneElapsedTimeVariableGuid = new Guid("{2E4C3796-1A1D-47EE-B0FD-B39B48D5658B}");
    private static readonly Guid projectElapsedTimeVariableGuid = new Guid("{028EAA75-761C-4CAD-8720-862FC6F9D31E}");
    private static readonly Guid questionCorrectVariableGuid = new Guid("{538EBA76-881D-3CAD-8722-16CFC8C0D31B}");
    private static readonly Guid fullScreenModeVariableGuid = new Guid("68F6D639-7711-41A9-B184-EEC4EC1A0BBC");
    private static readonly Guid backgroundAudioVolumeVariableGuid = new Guid("B666F5AC-5D67-40C9-A098-2DF80184A2E6");
    private IProject project;

    public Guid TranslationNodeGuid { get; } = new Guid("b1620200-9b10-47c4-9fc6-4caf966af528");

    /// <summary>
    /// Project is assigned before the player variables are ensured, so the collection already has
    /// its owner when they are added.
    /// </summary>
    public Variables(IProject project)
    {
        Project = project;
        EnsurePlayerVariablesExist();
    }

    internal bool SuppressLiveRenameNotifications { get; init; }

    private void EnsurePlayerVariablesExist()
    {
        EnsureDefaultVariable(ClosedCaptionsVariable, ClosedCaptionsVariableName, VariableDataType.Boolean, "false", closedCaptionsVariableGuid, ClosedCaptionsVariablePropertyPath);
        EnsureDefaultVariable(ZoomToFitVariable, ZoomToFitVariableName, VariableDataType.Boolean, "false", zoomToFitVariableGuid, ZoomToFitVariablePropertyPath);
        EnsureDefaultVariable(AccessibleTextVariable, AccessibleTextVariableName, VariableDataType.Boolean, "false", accessibleTextVariableGuid, AccessibleTextVariablePropertyPath);
        EnsureDefaultVariable(ActivityIdVariable, ActivityIdVariableName, VariableDataType.String, "", activityIdVariableGuid, ActivityIdVariablePropertyPath);
        EnsureDefaultVariable(SlideIdVariable, SlideIdVariableName, VariableDataType.String, "", slideIdVariableGuid, SlideIdVariablePropertyPath);
        EnsureDefaultVariable(SlideElapsedTimeVariable, SlideElapsedTimeVariableName, VariableDataType.Number, "", slideElapsedTimeVariableGuid, SlideElapsedTimeVariablePropertyPath);
        EnsureDefaultVariable(SceneElapsedTimeVariable, SceneElapsedTimeVariableName, VariableDataType.Number, "", sceneElapsedTimeVariableGuid, SceneElapsedTimeVariablePropertyPath);
        EnsureDefaultVariable(ProjectElapsedTimeVariable, ProjectElapsedTimeVariableName, VariableDataType.Number, "", projectElapsedTimeVariableGuid, ProjectElapsedTimeVariablePropertyPath);
        EnsureDefaultVariable(QuestionCorrectVariable, QuestionCorrectVariableName, VariableDataType.Boolean, "false", questionCorrectVariableGuid, QuestionCorrectVariablePropertyPath);
        EnsureDefaultVariable(FullScreenModeVariable, FullScreenModeVariableName, VariableDataType.Boolean, "false", fullScreenModeVariableGuid, FullScreenModeVariablePropertyPath);
        EnsureDefaultVariable(BackgroundAudioVolumeVariable, BackgroundAudioVolumeVariableName, VariableDataType.Number, "100", backgroundAudioVolumeVariableGuid, BackgroundAudioVolumeVariablePropertyPath);
    }

    /// <summary>
    /// Player variables are written in every language, unlike those added through
    /// EnsureMultiLanguageVariable.
    /// </summary>
    private void EnsureDefaultVariable(IVariable? varToCheck, string name, VariableDataType type, string defaultValue, Guid guid, string propertyPath)
    {
        EnsureVariable(varToCheck, name, type, defaultValue, guid, propertyPath, false);
    }

    private void EnsureMultiLanguageVariable(IVariable? varToCheck, string name, VariableDataType type, string defaultValue, Guid guid, string propertyPath)
    {
        EnsureVariable(varToCheck, name, type, defaultValue, guid, propertyPath, true);
    }

    /// <summary>
    /// varToCheck is the result of a GUID lookup; when it is non-null the variable already exists
    /// and nothing is added, so calling this repeatedly never duplicates a player variable. New
    /// variables are always of VariableType.System.
    /// </summary>
    private void EnsureVariable(IVariable? varToCheck, string name, VariableDataType type, string defaultValue, Guid guid, string propertyPath, bool isMultiLanguageOnly)
    {
        if (varToCheck != null)
            return;

        var variable = new Variable(name, type, defaultValue, guid, VariableType.System)
        {
            PropertyPath = propertyPath, 
            IsMultiLanguageOnly = isMultiLanguageOnly 
        };
        AddVariable(variable);
    }

    /// <summary>
    /// EndUpdate sits in finally so the BeginUpdate/EndUpdate pair stays balanced even if Add
    /// throws.
    /// </summary>
    private void AddVariable(Variable variable)
    {
        BeginUpdate();
        try
        {
            base.Add(variable);
        }
        finally
        {
            EndUpdate();
        }
    }

    public void NotifyVariableRenamed(IVariable variable, string oldname)
    {
        OnVariableRenamed(variable, oldname);
    }

    public void NotifyVariableChanged(IVariable variable)
    {
        OnVariableChanged(variable);
    }

    /// <summary>
    /// A null variable is not removed, but the owner-removed event and project change notice are
    /// still raised with it.
    /// </summary>
    public void NotifyVariableOwnerRemoved(IVariable variable)
    {
        if (variable != null)
            Remove(variable);

        OnVariableOwnerRemoved(variable);
    }

    public void NotifyVariableOwnerRestored(IVariable variable)
    {
        OnVariableOwnerRestored(variable);
    }

    /// <summary>
    /// Language variables are created only here, not in the constructor or on deserialization, and
    /// are flagged multi-language-only so GetListToPersist can leave them out of per-language
    /// output.
    /// </summary>
    public void EnsureMultiLanguageVariablesExists()
    {
        EnsureMultiLanguageVariable(LanguageVariable, LanguageVariableName, VariableDataType.String, "en", languageVariableGuid, LanguageVariablePropertyPath);
        EnsureMultiLanguageVariable(LanguageIsRightToLeftVariable, LanguageIsRightToLeftVariableName, VariableDataType.Boolean, "false", languageIsRightToLeftVariableGuid, LanguageIsRightToLeftVariablePropertyPath);
    }

    /// <summary>
    /// Deletes a variable only when nothing uses it or its single use belongs to refobjectGuid; for
    /// example a variable referenced once by the object being deleted is removed, but one
    /// referenced by two objects is kept and false is returned.
    /// </summary>
    public bool TryRemove(Guid variableguid, Guid refobjectGuid)
    {
        // The lookup goes through the project's Variables collection rather than this instance
        // directly.
        IVariable? variable = project.Variables.Find(variableguid);
        if (variable != null)
        {
            List<VariableReferenceItem> useList = UseListForVariable(variable);
            if (useList != null && useList.Count == 0 || useList is { Count: 1 } && useList[0].RefObjectGuid == refobjectGuid)
            {
                // The variable is added to an undo group before removal so the deletion can be
                // undone; the group is closed by the using block before Remove runs.
                using (IUndoGroup group = project.UndoManager.BeginUndoGrouping(Design.Properties.Resources.DeleteVariable, null))
                {
                    group.Add(variable as IHistoryData);
                }

                Remove(variable);
                ProjectFile.Current.NotifyVariableRemoved(variable);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Spaces are dropped first; if the name is taken, every digit run (with an optional sign) is
    /// stripped and a counter appended. Example: "My Var" becomes "MyVar"; if taken, "MyVar1"; if
    /// that is taken too, "MyVar2". Digits inside the name are also stripped, so "a2b" becomes
    /// "ab1".
    /// </summary>
    public string GetNextVariableName(string basename)
    {
        string test = basename.Replace(" ", "");

        while (FindByName(test))
        {
            int ex = 1;
            var regex = new Regex(@"([-+]?\d+)", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            test = regex.Replace(test, "");
            test = test + ex;
            while (FindByName(test))
            {
                ex++;
                test = regex.Replace(test, "");
                test = test + ex;
            }
        }

        return test;
    }

    /// <summary>
    /// Formats the localized default name with 1, 2, 3 and so on until the result is not already
    /// used, comparing names case-insensitively.
    /// </summary>
    public string NextDefaultVarname
    {
        get
        {
            int counter = 1;
            string name = string.Format(Design.Properties.Resources.DefaultVariableNameX, counter);
            while (FindByName(name))
            {
                counter++;
                name = string.Format(Design.Properties.Resources.DefaultVariableNameX, counter);
            }
            return name;
        }
    }

    /// <summary>
    /// On a match, casestr receives the stored spelling, which may differ in case from the name
    /// asked for.
    /// </summary>
    public bool FindByName(string name, ref string casestr)
    {
        IVariable variable = GetVariableByName(name);
        if (variable != null)
        {
            casestr = variable.Name;
            return true;
        }

        return false;
    }

    public bool FindByName(string name)
    {
        return GetVariableByName(name) != null;
    }

    /// <summary>
    /// Comparison is ordinal and case-insensitive and the first match wins; null or empty names
    /// give null rather than searching.
    /// </summary>
    public IVariable GetVariableByName(string name)
    {
        if (string.IsNullOrEmpty(name))
            return null;
        return this.AsReadOnly().FirstOrDefault(var => string.Compare(var.Name, name, StringComparison.OrdinalIgnoreCase) == 0);
    }

    public IVariable GetVariableByPropertyPath(string path)
    {
        if (string.IsNullOrEmpty(path))
            return null;
        return this.AsReadOnly().FirstOrDefault(var => string.Compare(var.PropertyPath, path, StringComparison.OrdinalIgnoreCase) == 0);
    }

    IVariable IVariables.GetVariableByName(string variableName)
    {
        return GetVariableByName(variableName);
    }

    IVariable IVariables.GetVariableByGuid(Guid variableGuid)
    {
        return Find(variableGuid);
    }

    /// <summary>
    /// Guid.Empty short-circuits to null instead of going to GetItem.
    /// </summary>
    public IVariable Find(Guid varguid)
    {
        if (varguid == Guid.Empty)
            return null;

        return GetItem(varguid);
    }

    /// <summary>
    /// Attempt Count is not a stored variable, so its type is fixed as Number here; unknown GUIDs
    /// fall back to String.
    /// </summary>
    public VariableDataType GetVariableDataType(Guid guid)
    {
        if (guid == AttemptCountGuid)
            return VariableDataType.Number;

        IVariable variable = Find(guid);
        return variable != null ? variable.VariableDataType : VariableDataType.String;
    }

    /// <summary>
    /// For Attempt Count this gives the reference form "AttemptCount" rather than the display name
    /// "Attempt Count" that GetVariableName returns.
    /// </summary>
    public string? GetVariableRefName(Guid guid)
    {
        if (guid == AttemptCountGuid)
            return AttemptCountVarNameRef;
        return GetVariableName(guid);
    }

    /// <summary>
    /// Unknown GUIDs yield an empty string, not null.
    /// </summary>
    public string? GetVariableName(Guid guid)
    {
        if (guid == AttemptCountGuid)
            return AttemptCountName;

        IVariable variable = Find(guid);
        return variable != null ? variable.Name : string.Empty;
    }

    /// <summary>
    /// Attempt Count has no property path of its own, so its reference name is returned in that
    /// place.
    /// </summary>
    public string? GetVariablePropertyPath(Guid guid)
    {
        if (guid == AttemptCountGuid)
            return AttemptCountVarNameRef;

        IVariable variable = Find(guid);
        return variable != null ? variable.PropertyPath : string.Empty;
    }

    /// <summary>
    /// Builds the fixed groups first, then puts every variable not already placed into a final
    /// SlideNumbers group, so each variable appears in at least one group. Variables such as the
    /// language ones, which are in none of the fixed groups, end up in that last group.
    /// </summary>
    public IEnumerable<VariableGroup> GetVariableGroups()
    {
        List<VariableGroup> list = [
            new VariableGroup(VariableGroup.GroupType.Accessiblity, [ AccessibleTextVariable, ZoomToFitVariable, ClosedCaptionsVariable, FullScreenModeVariable ]),
            new VariableGroup(VariableGroup.GroupType.BackgroundAudio, [ BackgroundAudioVolumeVariable ]),
            new VariableGroup(VariableGroup.GroupType.ElapsedTime, [ ProjectElapsedTimeVariable, SceneElapsedTimeVariable, SlideElapsedTimeVariable ]),
            new VariableGroup(VariableGroup.GroupType.Quiz, this.Where(QuizFilter).ToList()),
            new VariableGroup(VariableGroup.GroupType.User, this.Where(var => var.VariableType == VariableType.User).ToList()),
            new VariableGroup(VariableGroup.GroupType.xApi, [ ActivityIdVariable, SlideIdVariable ]),
        ];
        // GUIDs gathered from the fixed groups drive the catch-all filter.
        HashSet<Guid> varsInGroups = new(list.SelectMany(group => group.Variables).Select(var => var.Guid));
        list.Add(new VariableGroup(VariableGroup.GroupType.SlideNumbers, this.Where(var => !varsInGroups.Contains(var.Guid)).ToList()));
        return list;

        // Quiz holds built-in variables plus the question-correct variable of the current project
        // file's collection, which may be a different instance from this one.
        bool QuizFilter(IVariable var)
        {
            return var.VariableType == VariableType.BuildIn || var.Guid == ProjectFile.Current.Variables.QuestionCorrectVariable?.Guid;
        }
    }

    /// <summary>
    /// All outputs get defaults first so callers can read them even when false is returned; only
    /// the Attempt Count GUID yields true, as a read-only Number starting at "0".
    /// </summary>
    public bool GetSpecialVariableProperties(Guid guid, out string name, out string propertypath,
        out VariableDataType datatype, out VariableAccess access, out string value)
    {
        name = string.Empty;
        propertypath = string.Empty;
        datatype = VariableDataType.String;
        access = VariableAccess.readwrite;
        value = string.Empty;

        if (guid == AttemptCountGuid)
        {
            name = AttemptCountName;
            datatype = VariableDataType.Number;
            access = VariableAccess._readonly;
            value = "0";
            return true;
        }

        return false;
    }

    /// <summary>
    /// The slide and referencename arguments are not consulted; names come from the whole
    /// collection with exact-case duplicates removed, so "Score" and "score" both stay.
    /// </summary>
    public List<string> GetVisibleVariableNames(ISlideBase slide, bool referencename)
    {
        return this.AsReadOnly().Select(variable => variable.Name).Distinct(StringComparer.Ordinal).ToList();
    }

    /// <summary>
    /// Duplicates are dropped by exact-case name, keeping the first variable of each name.
    /// </summary>
    public List<VariableInfo> GetVisibleVariableInfo(ISlideBase slide, bool referencelist)
    {
        return this.AsReadOnly().DistinctBy(variable => variable.Name, StringComparer.Ordinal).Select(variable => new VariableInfo() { 
            Name = variable.Name,
            Path = variable.PropertyPath,
            Type = variable.VariableType
        }).ToList();
    }

    public bool IsVariableInVisibleRefList(ISlideBase slideBase, string varname)
    {
        List<string> list = GetVisibleVariableNames(slideBase, true);
        return ListContains(varname, list);
    }

    /// <summary>
    /// A null list counts as not containing the name; matching ignores case.
    /// </summary>
    internal bool ListContains(string varname, List<string> list)
    {
        if (list == null)
            return false;

        return list.Contains(varname, StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Snapshot of references filled by RefreshRefList; it is null until that runs.
    /// </summary>
    public IReadOnlyList<VariableReferenceItem> UseList { get; private set; }

    /// <summary>
    /// Rebuilds the reference list on every call before filtering, so the result reflects the
    /// project's current state.
    /// </summary>
    public List<VariableReferenceItem> UseListForVariable(IVariable value)
    {
        var returnValues = new List<VariableReferenceItem>();
        RefreshRefList();
        foreach (VariableReferenceItem item in UseList)
        {
            if (item.VariableGuid == value.Guid)
                returnValues.Add(item);
        }
        return returnValues;
    }

    /// <summary>
    /// Every UseCount is reset to zero before recounting, so a variable that lost its references
    /// drops to zero; references whose GUID no longer maps to a variable are ignored. Example:
    /// three references to one variable give it UseCount 3.
    /// </summary>
    public void RefreshRefList()
    {
        UseList = GetReferenceList();
        foreach (IVariable variable in this.AsReadOnly())
        {
            variable.UseCount = 0;
        }

        foreach (VariableReferenceItem item in UseList)
        {
            IVariable itemContent = Find(item.VariableGuid);
            if (itemContent != null)
                itemContent.UseCount += 1;
        }
    }

    private bool ReferenceExists(VariableReferenceItem item, List<VariableReferenceItem> list)
    {
        if (list.Count == 0)
            return false;
        foreach (VariableReferenceItem existitem in list)
        {
            if (existitem.RefObjectGuid == item.RefObjectGuid && item.RefObjectGuid != Guid.Empty)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Returns null when no project is set.
    /// </summary>
    public IReadOnlyList<VariableReferenceItem> GetReferenceList()
    {
        return Project?.GetVariablesUsed();
    }

    public IProject Project
    {
        get => project;
        set => project = value;
    }

    /// <summary>
    /// Reads the DescriptionAttribute on the enum field of the value and falls back to the enum
    /// name when there is none.
    /// </summary>
    public static string VariableTypeDescription(VariableDataType atype)
    {
        DescriptionAttribute[] attr = atype.GetType()
            .GetField(atype.ToString())?
            .GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];

        if (attr is { Length: > 0 }) 
            return attr[0].Description;

        return atype.ToString();
    }

    public IVariable ClosedCaptionsVariable
    {
        get { return GetItem(closedCaptionsVariableGuid); }
    }

    public IVariable ZoomToFitVariable
    {
        get { return GetItem(zoomToFitVariableGuid); }
    }

    public IVariable AccessibleTextVariable
    {
        get { return GetItem(accessibleTextVariableGuid); }
    }

    public IVariable LanguageVariable
    {
        get { return GetItem(languageVariableGuid); }
    }

    public IVariable LanguageIsRightToLeftVariable
    {
        get { return GetItem(languageIsRightToLeftVariableGuid); }
    }

    public IVariable ActivityIdVariable
    {
        get { return GetItem(activityIdVariableGuid); }
    }

    public IVariable SlideIdVariable
    {
        get { return GetItem(slideIdVariableGuid); }
    }

    public IVariable SlideElapsedTimeVariable
    {
        get { return GetItem(slideElapsedTimeVariableGuid); }
    }

    public IVariable SceneElapsedTimeVariable
    {
        get { return GetItem(sceneElapsedTimeVariableGuid); }
    }

    public IVariable ProjectElapsedTimeVariable
    {
        get { return GetItem(projectElapsedTimeVariableGuid); }
    }

    public IVariable QuestionCorrectVariable
    {
        get { return GetItem(questionCorrectVariableGuid); }
    }

    public IVariable FullScreenModeVariable
    {
        get { return GetItem(fullScreenModeVariableGuid); }
    }

    public IVariable BackgroundAudioVolumeVariable
    {
        get => GetItem(backgroundAudioVolumeVariableGuid);
    }

    /// <summary>
    /// Seven GUIDs count as read-only: the xAPI ids, the three elapsed times, question-correct and
    /// the language code; the right-to-left variable is not in this list.
    /// </summary>
    public static bool IsVariableReadOnly(Guid variableGuid) => Array.Exists(
        [
            activityIdVariableGuid,
            slideIdVariableGuid,
            slideElapsedTimeVariableGuid,
            sceneElapsedTimeVariableGuid,
            projectElapsedTimeVariableGuid,
            questionCorrectVariableGuid,
            languageVariableGuid
        ],
        item => item == variableGuid);

    /// <summary>
    /// When writing a specific language, multi-language-only variables are excluded; otherwise the
    /// base list is written unchanged.
    /// </summary>
    protected override List<IVariable> GetListToPersist(IXWriter writer)
    {
        if (writer?.Language != null)
        {
            return [..base.GetListToPersist(writer).Where(@var => !@var.IsMultiLanguageOnly)];
        }

        return base.GetListToPersist(writer);
    }

    /// <summary>
    /// Re-running the ensure step after the base restores items adds back any player variable that
    /// the loaded data lacks.
    /// </summary>
    public override void OnDeserialization(object sender)
    {
        base.OnDeserialization(sender);
        EnsurePlayerVariablesExist();
    }

    public delegate void VariableEventHandler(object sender, VariableEventArgs e);

    /// <summary>
    /// Messages sent through the application dispatcher: one after an insert completes, one after a
    /// rename, one after an owner is restored. Changes and owner removals raise only the .NET
    /// events.
    /// </summary>
    public static class Messages
    {
        public sealed class InsertComplete : IVariableEvent
        {
            internal InsertComplete(IVariable variable)
            {
                Variable = variable;
            }

            public IVariable Variable { get; }
        }

        public sealed class Renamed : IVariableEvent
        {
            internal Renamed(IVariable variable)
            {
                Variable = variable;
            }

            public IVariable Variable { get; }
        }

        public sealed class OwnerRestored : IVariableEvent
        {
            internal OwnerRestored(IVariable variable)
            {
                Variable = variable;
            }

            public IVariable Variable { get; }
        }

        public interface IVariableEvent
        {
            IVariable Variable { get; }
        }
    }

    public event VariableEventHandler VariableRenamed;

    /// <summary>
    /// References in triggers and text are rewritten first, so handlers of the event and message
    /// already see the updated project; the change notice to the project file comes last. Event
    /// handlers receive a null sender.
    /// </summary>
    private void OnVariableRenamed(IVariable variable, string oldname)
    {
        UpdateVariableReferences(variable, oldname);

        if (VariableRenamed != null)
            VariableRenamed(null, new VariableEventArgs(variable));
        Zaldaren.ApplicationDispatcher.Messages.Dispatch(new Messages.Renamed(variable));

        NotifyVariableChange();
    }

    /// <summary>
    /// Skipped when there is no current project file.
    /// </summary>
    private void NotifyVariableChange()
    {
        if (ProjectFile.Current is not null)
            ProjectFile.Current.NotifyVariableChanged();
    }

    public event VariableEventHandler VariableOwnerRemoved;

    private void OnVariableOwnerRemoved(IVariable variable)
    {
        if (VariableOwnerRemoved != null)
            VariableOwnerRemoved(null, new VariableEventArgs(variable));

        NotifyVariableChange();
    }

    public event VariableEventHandler VariableOwnerRestored;

    private void OnVariableOwnerRestored(IVariable variable)
    {
        if (VariableOwnerRestored != null)
            VariableOwnerRestored(null, new VariableEventArgs(variable));
        Zaldaren.ApplicationDispatcher.Messages.Dispatch(new Messages.OwnerRestored(variable));

        NotifyVariableChange();
    }

    /// <summary>
    /// The base runs first, then the insert message is dispatched for the newly added variable.
    /// </summary>
    protected override void OnInsertComplete(IVariable value)
    {
        base.OnInsertComplete(value);
        Zaldaren.ApplicationDispatcher.Messages.Dispatch(new Messages.InsertComplete(value));
    }

    public event VariableEventHandler VariableChanged;

    private void OnVariableChanged(IVariable variable)
    {
        if (VariableChanged != null)
            VariableChanged(null, new VariableEventArgs(variable));

        NotifyVariableChange();
    }

    /// <summary>
    /// Walks the shapes, renaming in each shape's triggers and, for text boxes with text, replacing
    /// every %oldname% in the document with %newname%, case-insensitively. Shapes inside text box
    /// states are handled recursively.
    /// </summary>
    private void UpdateVariableRefName(IEnumerable<IShape> shapes, IVariable variable, string oldname)
    {
        foreach (IShape shape in shapes)
        {
            UpdateTriggers(shape.Triggers, variable, oldname);

            ITextBoxBase textbox = shape as ITextBoxBase;
            if (textbox != null)
            {
                if (!string.IsNullOrEmpty(shape.InternalText))
                {
                    string value = textbox.DisplayText;
                    if (!string.IsNullOrEmpty(value))
                    {
                        using TextEditor texteditor = new TextEditor(textbox as ITextBaseFormat);
                        texteditor.LoadRtfOrState(value);
                        // An empty document is skipped so no editor work or write-back happens.
                        if (texteditor.Control.Document.GetTextLength() > 0)
                        {
                            string findstr = string.Concat("%", oldname, "%");
                            int findex = texteditor.Control.Document.Text.IndexOf(findstr, StringComparison.OrdinalIgnoreCase);
                            if (findex != -1)
                            {
                                //this may have multiple instances
                                while (findex != -1)
                                {
                                    texteditor.Control.Select(findex, findstr.Length);
                                    texteditor.Control.Document.Selection.Text = string.Concat("%", variable.Name, "%");
                                    // The next search starts just past the inserted token, whose
                                    // length is the new name plus the two percent signs. Example:
                                    // in "Score: %Points% / %points%", renaming to Total replaces
                                    // at index 7, resumes at 14 and then replaces the second match
                                    // at 17.
                                    findex = texteditor.Control.Document.Text.IndexOf(findstr, findex + variable.Name.Length + 2, StringComparison.OrdinalIgnoreCase);
                                }
                                // The text box is written back only when at least one match was
                                // replaced.
                                textbox.Text = texteditor.Control.Document.State;
                            }
                        }
                    }
                }

                if (textbox.HasStates)
                {
                    foreach (IShapeState state in textbox.States)
                    {
                        UpdateVariableRefName(state.Shapes, variable, oldname);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Does nothing unless the project supports variable text; otherwise it visits the triggers and
    /// shapes of every slide and of every subslide in every scene.
    /// </summary>
    private void UpdateVariableReferences(IVariable variable, string oldname)
    {
        if (!Project.Supports(ProjectFeature.VariableText))
            return;

        foreach (IScene scene in Project.GetAllScenes())
        {
            foreach (ISlide slide in scene.Slides)
            {
                UpdateTriggers(slide.Triggers, variable, oldname);

                UpdateVariableRefName(slide.Shapes, variable, oldname);
                foreach (ISubSlide subslide in slide.SubSlides)
                {
                    UpdateTriggers(subslide.Triggers, variable, oldname);
                    UpdateVariableRefName(subslide.Shapes, variable, oldname);
                }
            }
        }
    }

    private void UpdateTriggers(ITriggerCollection triggers, IVariable variable, string oldName)
    {
        triggers.RenameVariable(variable, oldName, variable.Name);
    }

    [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
    private Variables(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    /// <summary>
    /// Only String variables that are not System variables are offered for translation; target and
    /// language are not used for filtering.
    /// </summary>
    IEnumerable<ITranslationTextUnit> ITranslationItemsProvider.GetTranslationTextItemsForTarget(TranslationTarget target, ILanguage language)
    {
        return this.Where(variable => variable.VariableDataType == VariableDataType.String && variable.VariableType != VariableType.System)
            .OfType<ITranslationTextUnit>();
    }

    /// <summary>
    /// Each child element of loaded XML becomes a Variable built from that element.
    /// </summary>
    protected override IVariable CreateChildItem(XElement xelement, IXContext context)
    {
        return new Variable(xelement, context);
    }

    /// <summary>
    /// Unlike the public constructor, this one does not add player variables itself.
    /// </summary>
    internal Variables(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    /// <summary>
    /// Unlike the translation items, these nodes include System variables of String type.
    /// </summary>
    public IEnumerable<IProjectNode> GetNodes()
    {
        return this.Where(variable => variable.VariableDataType == VariableDataType.String).OfType<ITranslationNode>();
    }

    public string TranslationSectionHeader => "Variables";

    /// <summary>
    /// Matches the text between two percent signs without taking the signs, and allows no spaces or
    /// percent signs inside; for "%Score%" the match is "Score".
    /// </summary>
    public static string VarRefRegex = @"(?<=\%)([^% ]+?)(?=\%)";

    public static Guid AttemptCountGuid = new Guid("{12CDC15B-B944-4FAA-AE10-D73A2B4B84B6}");
    public static readonly string AttemptCountName = "Attempt Count";
    public static readonly string AttemptCountVarNameRef = "AttemptCount";

    /// <summary>
    /// Falls back to String when there is no current project file or it has no variables, and
    /// otherwise defers to that file's GetVariableDataType.
    /// </summary>
    public static VariableDataType GetVariableType(Guid guid)
    {
        if (ProjectFile.Current == null || ProjectFile.Current.Variables == null)
        {
            return VariableDataType.String;
        }

        return ProjectFile.Current.Variables.GetVariableDataType(guid);
    }
}
