/*
 * Defines the full contract of a trigger: its name, data, conditions, project, shapes, group and
 * type, along with the cloning, serialization, translation, asset and variable interfaces it
 * inherits. Lookup members turn guids into shapes and into slide, variable and shape names, and
 * the description members build the event and action text from those lookups.
 * GetCustomDataControls and UserControl return Windows Forms controls, so implementations depend
 * on the WinForms editor.
 */
using System.Windows.Forms;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Collections;
using Zaldaren.Design.Ai;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Triggers;

/// <summary>
/// Extends both ICloneable and IDeepCloneable, and both ISerializable and IXSerializable, so an
/// implementation has to support standard cloning and serialization as well as the project's own.
/// </summary>
public interface ITriggerBase : IDeepCloneable, IVariableReferenced, ITranslationItemsProvider, IAssetUser, IAssetConsumer,
    IManifestFeatureData, IHistoryData, System.Runtime.Serialization.ISerializable, ICollectionItem, ICloneable,
    IXSerializable, IXElementCreator, System.Runtime.Serialization.IDeserializationCallback, IDisposable,
    ITranslationNode, IProjectNode
{
    string Name { get; set; }

    string Description { get; }

    ITriggerData Data { get; }

    ITriggerConditions Conditions { get; }

    IProject Project { get; }

    IBranchList BranchList { get; }

    ITrigger ITrigger { get; set; }

    IShapeCollection Shapes { get; }

    TriggerGroup Group { get; set; }

    TriggerType TriggerType { get; set; }

    Guid CurrentActionGuid { get; set; }

    bool HasClickEvent { get; }

    bool IsNavigation { get; }

    bool IsJump { get; }

    bool IsElseActionTrigger { get; }

    Guid CopiedITriggerGuid { get; set; }

    bool HasUserInput { get; }

    Guid Guid { get; set; }

    string PreviewId { get; set; }

    IVariables Variables { get; }

    bool ShouldTranslate { get; }

    bool ReferencesShape { get; }

    TriggerAllowEditOfData AllowEditOfData { get; set; }

    bool CanChangeProvider { get; }

    Design.Triggers.UI.TriggerWizardUserControl UserControl { get; }

    public bool HasCustomEditor { get; }

    ITriggerConditionItem[] ConditionsList { get; }

    IGenerationData GenerationData { get; set; }

    string EventDescription();

    /// <summary>
    /// This overload takes an explicit event name, while the parameterless one above takes none.
    /// </summary>
    string EventDescription(string eventName);

    bool HasShape(IShape shape);

    void EditComplete(bool update, ITriggerData data);

    /// <summary>
    /// Returns System.Windows.Forms controls, which is why this file imports that namespace.
    /// </summary>
    List<Control> GetCustomDataControls();

    ISlideBase GetSlideBase(Guid guid);

    void MakeDirty();

    void CheckConditionShapeStates();

    void AddVariable(IVariable @var);

    void RenameVariable(IVariable variable, string oldName);

    string VariableName(Guid guid);

    string GetLanguageConditionDisplayName(string languageName);

    string ShapeName(Guid guid);

    IShape FindShape(Guid guid);

    Guid LinksToGuid();

    /// <summary>
    /// The parameter type is the Triggers.Action enum, not a delegate, because a plain Action
    /// resolves to the enum inside this namespace.
    /// </summary>
    bool IsAction(Action action);
    
    bool IsDropTarget(Guid guid);

    /// <summary>
    /// True when the data equals this trigger's data, property by property.
    /// </summary>
    bool CompareData(ITriggerData data);

    /// <summary>
    /// Tells the project's variables that the variable's references changed.
    /// </summary>
    void NotifyVariableRefChanged(IVariable variable);
    
    string InlineString();

    string TriggerOpenDescription();

    string ActionDescription();

    VariableDataType GetVariableDataType(Guid guid);

    /// <summary>
    /// The parameter is named _operator because operator is a reserved C# keyword.
    /// </summary>
    string OperatorName(Operators _operator);

    void DisposeUserControls();

    /// <summary>
    /// Called prior to deleting a trigger.
    /// </summary>
    void BeforeDeleteTrigger();

    /// <summary>
    /// Whether the visited state of the given guid is referenced by a state object of this trigger.
    /// </summary>
    /// <param name="guid"></param>
    bool VisitedStateReferencedByStateObject(Guid guid);

    string SlideBaseName(Guid guid);

    string SubSlideName(Guid guid);

    void PrepareForCopy();

    /// <summary>
    /// A parameterless overload; ITrigger declares a separate Change that takes an invalidate flag.
    /// </summary>
    void Change();

    bool IsFinalAssessmentSubmitTrigger();

    bool IsPreCheckSubmitTrigger(Design.Publish.IQuiz quiz);
}
