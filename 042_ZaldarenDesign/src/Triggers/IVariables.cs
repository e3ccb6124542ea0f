/*
 * Defines the project's variable collection: a history-tracked, serializable, translatable list of
 * IVariable. It exposes a set of built-in variables, a reference list of where variables are used,
 * and lookup by name, property path or Guid. It also produces names for new variables, offers
 * TryRemove keyed by the referencing object's Guid, and receives notices when a variable is
 * renamed, changed or restored.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using System.Xml.XPath;
namespace Zaldaren.Design.Triggers;

/// <summary>
/// Flags combine with bitwise OR. Valid is 0, so NotInMenu | NotIncluded gives 6, and a result
/// equals Valid only when no flag is set.
/// </summary>
[Flags]
public enum VariableReplacementValidation
{
    Valid = 0,
    NotInMenu = 2,
    NotIncluded = 4
}

public interface IVariables :
    IHistoryCollectionBase<IVariable>,
    ISerializedCollectionBase<IVariable>,
    IXSerializable, IXElementCreator, IDisplayedTranslationNode
{
    IProject Project { get; set; }
    IVariable ClosedCaptionsVariable { get; }
    IReadOnlyList<VariableReferenceItem> UseList { get; }
    string NextDefaultVarname { get; }
    IVariable ZoomToFitVariable { get; }
    IVariable AccessibleTextVariable { get; }
    IVariable LanguageVariable { get; }
    IVariable QuestionCorrectVariable { get; }
    IVariable FullScreenModeVariable { get; }
    IVariable BackgroundAudioVolumeVariable { get; }
    IVariable LanguageIsRightToLeftVariable { get; }
    /// <summary>
    /// Reports a built-in variable's name, property path, type, access and value through out
    /// parameters, and returns a bool. C# requires every out value to be assigned before any normal
    /// return, whatever the bool result.
    /// </summary>
    bool GetSpecialVariableProperties(Guid guid,
        out string name,
        out string propertypath,
        out VariableDataType datatype,
        out VariableAccess access,
        out string value);
    string GetVariableRefName(Guid guid);
    bool IsVariableInVisibleRefList(ISlideBase slideBase, string varname);
    List<VariableInfo> GetVisibleVariableInfo(ISlideBase slide, bool referencelist);
    bool FindByName(string name);
    /// <summary>
    /// This overload also passes casestr by reference, so the implementation can both read and
    /// rewrite the caller's string.
    /// </summary>
    bool FindByName(string name, ref string casestr);
    IVariable GetVariableByName(string variableName);
    IVariable GetVariableByPropertyPath(string variableName);
    IVariable GetVariableByGuid(Guid variableGuid);
    IEnumerable<VariableGroup> GetVariableGroups();
    bool TryRemove(Guid variableguid, Guid refobjectGuid);
    List<VariableReferenceItem> UseListForVariable(IVariable variable);
    void RefreshRefList();
    string GetNextVariableName(string typeName);
    IVariable Find(Guid varguid);
    void NotifyVariableOwnerRestored(IVariable variable);
    void NotifyVariableRenamed(IVariable variable, string oldname);
    void NotifyVariableChanged(IVariable variable);
    string GetVariablePropertyPath(Guid guid);
    string GetVariableName(Guid guid);
    VariableDataType GetVariableDataType(Guid guid);

    void EnsureMultiLanguageVariablesExists();
}
