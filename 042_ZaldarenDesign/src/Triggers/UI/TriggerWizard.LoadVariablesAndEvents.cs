/*
 * Fills the trigger wizard's combo boxes with shape states, value-or-variable choices, timeline
 * options, variables, operators and events, and opens the wizard as a modal dialog. Most loaders
 * clear and refill a combo between BeginUpdate and EndUpdate, then restore a selection by matching
 * display text through FindIndexOfDisplayName, falling back to index 0 or leaving no selection.
 * Variable lists are sorted by name and grouped under header items before they are added. The
 * static ShowEditTriggerWizard configures a wizard from the provider's project, shows it, and on
 * OK writes the edited data back inside an undo group, moving the trigger to another provider if
 * one was chosen. A static lastaction shared by all calls remembers the last confirmed action so a
 * later edit can start from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Zaldaren;
using Zaldaren.Collections.Generic;
using Zaldaren.Enums;
using Zaldaren.Design;
using Zaldaren.Design.Characters;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Controls;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI;
using Zaldaren.Design.Video;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Text;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Undo;
using Zaldaren.Web;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using ComboBox = System.Windows.Forms.ComboBox;

namespace Zaldaren.Design.Triggers.UI
{
    public partial class TriggerWizard : Zaldaren.Windows.Forms.BaseDialogForm
    {
        /// <summary>
        /// Adds every state of the shape to the combo as source states, using the combo's existing
        /// entries, the shape's state names and no extra names. Items go in either directly or
        /// under a header description through the two callbacks. The character-specific arguments
        /// apply when the shape is an ICharacterShape; otherwise the cast passes null.
        /// </summary>
        private static void AddAllSourceStates(Zaldaren.Windows.Forms.Metro.MetroComboBox comboBox, IShape shape)
        {

            new ShapeStateComboBoxItems(
                    ShapeStateComboBoxItems.CreateExistingStates(comboBox),
                    shape.GetAllStateNames(),
                    Enumerable.Empty<string>(),
                    item => comboBox.Items.Add(new TriggerWizardComboItem(item)),
                    (headerDescription, item) => comboBox.Add(headerDescription, new TriggerWizardComboItem(item)),
                    shape as ICharacterShape,
                    Zaldaren.ThreeSixty.Facade.Factory.CharacterFactory,
                    new CharacterShapeFactory(),
                    new ComboBoxItemFactory())
                .CreateSource();
        }
        
        /// <summary>
        /// Built exactly like AddAllSourceStates, but finishes with CreateTarget instead of
        /// CreateSource, so the list is built for the target side of a state condition.
        /// </summary>
        private static void AddAllTargetStates(Zaldaren.Windows.Forms.Metro.MetroComboBox comboBox, IShape shape)
        {

            new ShapeStateComboBoxItems(
                    ShapeStateComboBoxItems.CreateExistingStates(comboBox),
                    shape.GetAllStateNames(),
                    Enumerable.Empty<string>(),
                    item => comboBox.Items.Add(new TriggerWizardComboItem(item)),
                    (headerDescription, item) => comboBox.Add(headerDescription, new TriggerWizardComboItem(item)),
                    shape as ICharacterShape,
                    Zaldaren.ThreeSixty.Facade.Factory.CharacterFactory,
                    new CharacterShapeFactory(),
                    new ComboBoxItemFactory())
                .CreateTarget();
        }
        
        /// <summary>
        /// Fills the "value or variable" combo: index 0 is a literal value, index 1 a variable, and
        /// index 2, present only for numeric variables, a random number. Does nothing while Data is
        /// null.
        /// </summary>
        private void LoadValueOrVariable(ComboBox combo)
        {
            if ((Data == null))
            {
                return;
            }
            combo.BeginUpdate();
            try
            {
                combo.Items.Clear();
                combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, false, Properties.Resources.Value));
                combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, true, Properties.Resources.Variable));
                if (ShowRandomNumberOption())
                {
                    combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, true, Properties.Resources.RandomNumber));
                }
            }
            finally
            {
                combo.EndUpdate();
            }
            // UseVariable1 wins over UseRandom; the random entry is selected only if it was
            // actually added, so with a non-numeric variable and UseRandom set the selection falls
            // back to 0 (Value).
            combo.SelectedIndex = (Data.UseVariable1 ? 1 : ((Data.UseRandom && combo.Items.Count > 2) ? 2 : 0));
        }
        
        /// <summary>
        /// True only when the variable referenced by Data is of Number type; when no project or
        /// variable list exists, GetVariableType returns the enum default instead.
        /// </summary>
        private bool ShowRandomNumberOption()
        {
            return GetVariableType(Data.VariableGuid) == VariableDataType.Number;
        }
        
        /// <summary>
        /// Lists every TriggerWizardAreNot value with a description whose wording depends on
        /// whether at most one item is checked, then selects the entry matching Data.StatesAreNot.
        /// </summary>
        private void LoadAreNot(ComboBox combo)
        {
            if ((Data == null))
            {
                return;
            }
            combo.BeginUpdate();
            try
            {
                combo.Items.Clear();
                foreach (TriggerWizardAreNot item in Enum.GetValues(typeof(TriggerWizardAreNot)))
                {
                    combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, item, TriggerWizardAreNotInfo.Description(item, CheckedItemsCount <= 1, true)));
                }
            }
            finally
            {
                combo.EndUpdate();
            }
            // The same CheckedItemsCount flag is used when building the items and when looking one
            // up, so the searched text matches one of the added descriptions.
            combo.SelectedIndex = FindIndexOfDisplayName(combo, TriggerWizardAreNotInfo.Description(Data.StatesAreNot, CheckedItemsCount <= 1, true));
        }
        
        /// <summary>
        /// Offers two timing modes, index 0 for a time and index 1 for a cue point, and selects one
        /// from selectedCuePoint.
        /// </summary>
        private void LoadTimelineOptions(ComboBox combo, int selectedCuePoint, ISlideBase slideBase)
        {
            if ((Data == null))
            {
                return;
            }
            combo.BeginUpdate();
            try
            {
                combo.Items.Clear();
                combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, Properties.Resources.TriggerTime, Properties.Resources.TriggerTime));
                combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, Properties.Resources.TriggerCuePoint, Properties.Resources.TriggerCuePoint));
            }
            finally
            {
                combo.EndUpdate();
            }
            // A positive cue point id selects the cue-point entry; when the slide has markers, it
            // is selected only if a marker with that id exists, so a stale id (for example 7 with
            // no marker 7) falls back to time.
            if ((selectedCuePoint > 0))
            {
                IMarkers markers = (slideBase == null) ? null : slideBase.Markers;
                if ((markers != null))
                {
                    IMarker cue = markers.Find((m) => (m.Id == selectedCuePoint));
                    combo.SelectedIndex = (cue != null) ? 1 : 0;
                    return;
                }
            }
            combo.SelectedIndex = ((selectedCuePoint > 0) ? 1 : 0);
        }
        
        /// <summary>
        /// Lists every TriggerWizardInclude value by localized description and selects the one for
        /// Data.StateInclude, or the first entry when no description matches.
        /// </summary>
        private void LoadIncludes(System.Windows.Forms.ComboBox combo)
        {
            combo.BeginUpdate();
            try
            {
                combo.Items.Clear();
                foreach (TriggerWizardInclude item in Enum.GetValues(typeof(TriggerWizardInclude)))
                {
                    combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, item, item.GetLocalizedDescription()));
                }
            }
            finally
            {
                combo.EndUpdate();
            }
            combo.SelectedIndex = FindIndexOfDisplayName(combo, Data.StateInclude.GetLocalizedDescription());
            if (((combo.SelectedIndex == -1) && (combo.Items.Count > 0)))
            {
                combo.SelectedIndex = 0;
            }
        }
        
        /// <summary>
        /// Rebuilds a variable combo while keeping the current selection by its text. With isvar2
        /// set, the list is for the second operand: read-only variables are allowed in addition to
        /// the requested access mode, and the variable already chosen in item is left out so a
        /// variable is not compared with itself.
        /// </summary>
        private static void LoadVariables(System.Windows.Forms.ComboBox combo, TriggerWizardComboItem item = null, VariableAccess accessmode = VariableAccess.readwrite, bool isvar2 = false)
        {
            // Captured before Items.Clear, since clearing drops the selected item.
            string selected1 = ((combo.SelectedItem != null) ? combo.SelectedItem.ToString() : string.Empty);
            combo.BeginUpdate();
            try
            {
                combo.Items.Clear();
                // A blank first entry, so index 0 means no variable and serves as the fallback
                // selection.
                combo.Items.Add(new TriggerWizardComboItem());
                IVariable selectedVariable = (item?.Object as IVariable);
                // Sorts the project's own variable list in place, so the ordinal name order also
                // holds for other code that reads it later.
                ProjectFile.Current.Variables.Sort(CompareVarsByName);
                // Example: accessmode readwrite, isvar2 true, item holding variable A; read-only
                // and read-write variables pass the first filter and A is then removed by the
                // second.
                IEnumerable<IVariable> availableVariables = ProjectFile.Current.Variables
                    .Where(x => (isvar2 && x.VariableAccess == VariableAccess._readonly) || x.VariableAccess == accessmode)
                    .Where(v => !isvar2 || v != selectedVariable);
                combo.Items.AddRange(CreateGroupedVariableComboItems(availableVariables));
            }
            finally
            {
                combo.EndUpdate();
            }
            combo.SelectedIndex = FindIndexOfDisplayName(combo, selected1);
            if (((combo.SelectedIndex == -1) && (combo.Items.Count > 0)))
            {
                combo.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Lets TriggerVariableItemGrouper order and group the variables, supplying how a variable
        /// becomes an item (its Guid, the variable object and its name) and how a header becomes an
        /// item (empty Guid, no object, header text, both flags true, as for the event group
        /// headers in LoadEvents).
        /// </summary>
        private static TriggerWizardComboItem[] CreateGroupedVariableComboItems(IEnumerable<IVariable> variables)
        {
            return TriggerVariableItemGrouper.CreateGroupedVariableItems<TriggerWizardComboItem>(
                variables,
                variable => new TriggerWizardComboItem(variable.Guid, variable, variable.Name),
                headerText => new TriggerWizardComboItem(Guid.Empty, null, headerText, true, true));
        }
        
        /// <summary>
        /// Fills a combo with every project variable except the one bound to the current trigger's
        /// variable control, then shows the condition's second operand as text. Unlike
        /// LoadVariables, there is no blank entry and no access-mode filter.
        /// </summary>
        private void LoadNumericVariables(System.Windows.Forms.ComboBox combo, ITriggerConditionItem condition)
        {
            combo.BeginUpdate();
            try
            {
                combo.Items.Clear();
                ProjectFile.Current.Variables.Sort(CompareVarsByName);
                IVariableControl vc = VariableControlConverter.ConvertToVariableControl(ITrigger);
                // Without a variable control the combo stays empty; the finally block still calls
                // EndUpdate, but the text-setting steps below are skipped.
                if ((vc == null))
                {
                    return;
                }
                IEnumerable<IVariable> availableVariables = ProjectFile.Current.Variables.Where(variable => variable != vc.Variable);
                combo.Items.AddRange(CreateGroupedVariableComboItems(availableVariables));
            }
            finally
            {
                combo.EndUpdate();
            }
            // The second operand is shown through Text rather than SelectedIndex, so a typed
            // number that matches no item can still be displayed.
            combo.Text = string.Empty;
            if ((condition != null))
            {
                if (condition.TriggerConditionDataType == TriggerConditionDataType.VariableValue)
                {
                    // A literal value is formatted with the current UI culture, so for example 2.5
                    // appears as "2,5" under a culture that uses a decimal comma.
                    combo.Text = condition.FloatValue1.ToString(System.Globalization.CultureInfo.CurrentUICulture);
                }
                else
                {
                    combo.Text = ProjectFile.Current.Variables.GetVariableName(condition.Variable2Guid);
                }
                combo.Refresh();
            }
        }
        
        /// <summary>
        /// Rebuilds the event combo: a header for each event group followed by that group's
        /// built-in events, then any custom events of the trigger.
        /// </summary>
        private void LoadEvents()
        {
            comboBoxEvent.BeginUpdate();
            try
            {
                comboBoxEvent.Items.Clear();
                // When the trigger's event is OnClickFailure and the trigger supports it, that
                // event is the only entry offered; the early return skips all other events, and
                // the finally block still ends the update.
                if ((trigger != null) && (Data.OnStringEvent == TriggerEvents.OnClickFailure))
                {
                    TriggerEvent onClickFailureEvent = TriggerEvents.FindEventById(TriggerEvents.OnClickFailure);
                    if ((ITrigger != null) && (onClickFailureEvent != null) && ITrigger.SupportsEvent(onClickFailureEvent.Id))
                    {
                        comboBoxEvent.Items.Add(new TriggerWizardComboItem(Guid.Empty, onClickFailureEvent, onClickFailureEvent.ComboName));
                        return;
                    }
                }
                foreach (TriggerEventsGroups teg in Enum.GetValues(typeof(TriggerEventsGroups)))
                {
                    comboBoxEvent.Items.Add(new TriggerWizardComboItem(Guid.Empty, teg, TriggerEventsGroupsInfo.GetDescription(teg), true, true));
                    foreach (TriggerEvent triggerEvent in TriggerEvents.Events)
                    {
                        if (triggerEvent.Group == teg)
                        {
                            // Click-outside is left out for hyperlink triggers; OnNextButtonClick
                            // and OnClickFailure are never listed in the grouped section.
                            if ((!(trigger is IHyperLinkTrigger)) || (!(triggerEvent.Id == TriggerEvents.OnClicksOutSide)))
                            {
                                // Include/Exclude NextButton Event
                                if ((triggerEvent.Id != TriggerEvents.OnNextButtonClick) &&
                                    (triggerEvent.Id != TriggerEvents.OnClickFailure))
                                {

                                    string name = triggerEvent.ComboName;
                                    // The OnClick label follows the navigation state picked in the
                                    // event-object combo, either stored on the item directly or,
                                    // when the item holds a Guid, read from the selected
                                    // navigation options.
                                    if (triggerEvent.Id == TriggerEvents.OnClick)
                                    {
                                        TriggerWizardComboItem item = comboBoxEventObject.SelectedItem as TriggerWizardComboItem;
                                        NavigationState? navigationState = null;
                                        if (item?.Object is NavigationState)
                                        {
                                            navigationState = (NavigationState)item.Object;
                                        }
                                        else if ((item?.Object is Guid) && (SelectedCreateNavigationOptions != null))
                                        {
                                            navigationState = SelectedCreateNavigationOptions.NavigationState;
                                        }
                                        // Button together with Gesture uses the "clicks or swipes"
                                        // label, Gesture alone uses the gesture label, and any
                                        // other state keeps the event's own ComboName.
                                        if (navigationState == (Zaldaren.Enums.NavigationState.Button | Zaldaren.Enums.NavigationState.Gesture))
                                            name = Properties.Resources.UserClicksOrSwipes;
                                        else if (navigationState == Zaldaren.Enums.NavigationState.Gesture)
                                            name = Properties.Resources.OnGestureComboName;
                                    }
                                    comboBoxEvent.Items.Add(new TriggerWizardComboItem(Guid.Empty, triggerEvent, name));
                                }
                            }
                        }
                    }
                }
                //custom trigger events
                if (ITrigger != null)
                {
                    List<TriggerEvent> customEvents = ITrigger.GetCustomEvents();
                    if ((customEvents != null) && (customEvents.Count > 0))
                    {
                        foreach (TriggerEvent ievent in customEvents)
                        {
                            comboBoxEvent.Items.Add(new TriggerWizardComboItem(Guid.Empty, ievent, ievent.ComboName));
                        }
                    }
                }
            }
            finally
            {
                comboBoxEvent.EndUpdate();
            }
        }
        
        /// <summary>
        /// Selects the event combo entry for Data's event id, looked up among built-in events first
        /// and then among the trigger's custom events, and matched by ComboName.
        /// </summary>
        private void UpdateOnEventIndex()
        {
            int onEventIndex = -1;
            if (Data != null)
            {
                TriggerEvent triggerEvent = TriggerEvents.FindEventById(Data.OnStringEvent);
                if (triggerEvent == null)
                {
                    // When Data's event id is not a built-in one, the custom events of ITrigger
                    // are searched, if ITrigger is set.
                    List<TriggerEvent> customEvents = ITrigger?.GetCustomEvents();
                    if ((customEvents != null) && (customEvents.Count > 0))
                    {
                        foreach (TriggerEvent ievent in customEvents)
                        {
                            if (ievent.Id == Data.OnStringEvent)
                            {
                                triggerEvent = ievent;
                                break;
                            }
                        }
                    }
                }
                if (triggerEvent != null)
                {
                    onEventIndex = FindIndexOfDisplayName(comboBoxEvent, triggerEvent.ComboName);
                }
                // An unmatched event falls back to index 1, the first entry after the leading
                // group header. The clamp below keeps the index in range: with an empty combo,
                // Count - 1 gives -1, meaning no selection.
                if (onEventIndex == -1)
                {
                    onEventIndex = 1;
                }
                if (onEventIndex >= comboBoxEvent.Items.Count)
                {
                    onEventIndex = (comboBoxEvent.Items.Count - 1);
                }
            }
            // When Data is null the selection is cleared with -1.
            comboBoxEvent.SelectedIndex = onEventIndex;
        }
        
        /// <summary>
        /// Highlights on the stage the shape referenced by the combo item, or clears the highlight
        /// when the item has no shape Guid or the shape is not found. Only acts while a slide is
        /// being edited.
        /// </summary>
        private void SelectTriggerWizardComboItemOnStage(TriggerWizardComboItem item)
        {
            if (!BaseCommand.EditingSlide)
            {
                return;
            }
            // Because "as" binds tighter than "??", this uses the wizard trigger's ITrigger and
            // otherwise the current slide base cast to ITrigger, which is null if the cast fails.
            ITrigger selectedObject = Trigger.ITrigger ?? ProjectProvider.CurrentSlideBase as ITrigger;
            if (((item != null) && (item.Guid != Guid.Empty)))
            {
                IShape shape = FindShape(item.Guid);
                if (((shape != null) && (selectedObject != null)))
                {
                    selectedObject.HighlightShape(shape);
                    return;
                }
            }
            if ((selectedObject != null))
            {
                selectedObject.HighlightShape(null);
            }
        }
        
        /// <summary>
        /// Looks a shape up by Guid among the shapes of the trigger owner (resolved as in
        /// SelectTriggerWizardComboItemOnStage), then among its root slide's shapes when the root
        /// slide is a different object; returns null if neither holds it.
        /// </summary>
        public IShape FindShape(Guid guid)
        {
            ITrigger trigger = Trigger.ITrigger ?? ProjectProvider.CurrentSlideBase as ITrigger;
            if ((((trigger == null) || (trigger.Shapes == null))))
            {
                return null;
            }
            foreach (IShape shape in trigger.Shapes)
            {
                if ((shape.Guid == guid))
                {
                    return shape;
                }
            }
            if ((((trigger.RootSlide != null) && (trigger.RootSlide != trigger))))
            {
                foreach (IShape shape in trigger.RootSlide.Shapes)
                {
                    if ((shape.Guid == guid))
                    {
                        return shape;
                    }
                }
            }
            return null;
        }
        
        /// <summary>
        /// Forwards to ObjectComboDrawing.DrawText with an empty second string and the trailing
        /// flag set to true.
        /// </summary>
        private void DrawText(Graphics graphics, string s1, System.Drawing.Font font, bool bold, Color color, Rectangle rect, int xoffset)
        {
            ObjectComboDrawing.DrawText(graphics, s1, string.Empty, font, bold, color, rect, xoffset, true);
        }

        /// <summary>
        /// Ordinal comparison orders by character code, so for example "Zeta" sorts before "alpha".
        /// </summary>
        private static int CompareVarsByName(IVariable x, IVariable y)
        {
            return string.CompareOrdinal(x.Name, y.Name);
        }
        
        /// <summary>
        /// Loads the operators that fit the variable referenced by the trigger's data.
        /// </summary>
        public static void LoadOperators(IMetroComboBox combo, ITriggerBase trigger)
        {
            LoadOperators(combo, trigger.Data.VariableGuid);
        }
        
        /// <summary>
        /// Falls back to the default VariableDataType value when no project or variable list is
        /// loaded, rather than querying a missing list.
        /// </summary>
        public static VariableDataType GetVariableType(Guid varguid)
        {
            if (ProjectFile.Current == null || ProjectFile.Current.Variables == null)
            {
                return default(VariableDataType);
            }

            return ProjectFile.Current.Variables.GetVariableDataType(varguid);
        }

        /// <summary>
        /// Delegates to TriggerOperatorsLoader with the variables of ProjectProvider.Current;
        /// setDefaultIndex is passed through unchanged.
        /// </summary>
        public static void LoadOperators(IMetroComboBox combo, Guid varguid, bool setDefaultIndex = true)
        {
            TriggerOperatorsLoader.LoadOperators(combo, varguid, ProjectProvider.Current.Variables, setDefaultIndex);
        }

        /// <summary>
        /// Lists operators that are not None, support the variable's data type and are conditional.
        /// Unlike LoadDraggableControlOperators, it selects nothing.
        /// </summary>
        public static void LoadConditionalOperators(System.Windows.Forms.ComboBox combo, Guid varguid)
        {
            combo.BeginUpdate();
            try
            {
                combo.Items.Clear();
                VariableDataType type = ProjectFile.Current.Variables.GetVariableDataType(varguid);
                foreach (Operators item in Enum.GetValues(typeof(Operators)))
                {
                    if ((item != Operators.None)
                        && OperatorDataValues.ContainsVarDataType(new VariableDataType[] { type }, item)
                        && OperatorDataValues.IsConditional(item))
                    {
                        combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, item, OperatorsInfo.GetDescription(item)));
                    }
                }
            }
            finally
            {
                combo.EndUpdate();
            }
            if (combo.Items.Count > 0)
            {
                // The drop-down gets one row more than the item count, capped at 20 rows: 5 items
                // give 6 rows of height, 30 items give 20.
                combo.DropDownHeight = Math.Min((combo.Items.Count + 1) * ObjectComboDrawing.ComboItemsHeight, (20 * ObjectComboDrawing.ComboItemsHeight));
            }
        }

        /// <summary>
        /// Built once and cached in draggableControlOperators: None first, then every conditional
        /// operator that supports Number, except Between.
        /// </summary>
        private List<Operators> DraggableControlOperators
        {
            get
            {
                if (draggableControlOperators == null)
                {
                    draggableControlOperators = new List<Operators>();
                    draggableControlOperators.Add(Operators.None);
                    foreach (Operators item in Enum.GetValues(typeof(Operators)))
                    {
                        if (OperatorDataValues.ContainsVarDataType(new VariableDataType[] { VariableDataType.Number }, item))
                        {
                            if (OperatorDataValues.IsConditional(item) && item != Operators.Between)
                            {
                                draggableControlOperators.Add(item);
                            }
                        }
                    }
                }
                return draggableControlOperators;
            }
           
        }
        
        /// <summary>
        /// Fills the combo from the cached DraggableControlOperators list and selects the
        /// condition's operator by description, falling back to the first entry, None.
        /// </summary>
        private void LoadDraggableControlOperators(ComboBox combo, ITriggerConditionItem condition)
        {
            combo.BeginUpdate();
            try
            {
                combo.Items.Clear();
                foreach (Operators item in DraggableControlOperators)
                {
                    combo.Items.Add(new TriggerWizardComboItem(Guid.Empty, item, OperatorsInfo.GetDescription(item)));
                }
            }
            finally
            {
                combo.EndUpdate();
            }
            if (combo.Items.Count > 0)
            {
                // Same drop-down sizing as LoadConditionalOperators.
                combo.DropDownHeight = Math.Min((combo.Items.Count + 1) * ObjectComboDrawing.ComboItemsHeight, (20 * ObjectComboDrawing.ComboItemsHeight));
                if (condition != null)
                {
                    combo.SelectedIndex = FindIndexOfDisplayName(combo, OperatorsInfo.GetDescription(condition._Operator));
                }
                if (combo.SelectedIndex == -1)
                {
                    combo.SelectedIndex = 0;
                }
            }
        }
        
        /// <summary>
        /// Returns the loaded assembly whose simple name matches name ignoring case; an empty or
        /// null name, or no match, yields the executing assembly.
        /// </summary>
        public static Assembly GetAssembly(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                foreach (Assembly assembly in assemblies)
                {
                    if (assembly.GetName().Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                    {
                        return assembly;
                    }
                }
            }
            return Assembly.GetExecutingAssembly();
        }
        
        /// <summary>
        /// Edits with no manager, provider changes allowed and no top user control.
        /// </summary>
        public static bool ShowEditTriggerWizard(ITriggerProvider provider, ITriggerBase trigger)
        {
            return ShowEditTriggerWizard(null, provider, trigger, true, null);
        }
        
        public static bool ShowEditTriggerWizard(ITriggerProvider provider, ITriggerBase trigger, bool canchangeprovider = true, TriggerWizardUserControl topusercontrol = null, bool loadlastaction = false, bool showAdditionalControls = true)
        {
            return ShowEditTriggerWizard(null, provider, trigger, canchangeprovider, topusercontrol, loadlastaction, showAdditionalControls);
        }
        
        /// <summary>
        /// Shows the hyperlink trigger's own user control with the link text prefilled, and copies
        /// the edited text back to the hyperlink only when the wizard returns true. The trigger's
        /// user controls are disposed in every case.
        /// </summary>
        public static bool ShowHyperlinkDialog(ITriggerProvider triggerProvider, IHyperLinkTrigger hyperlinkTrigger, Zaldaren.Model.Text.IHyperlink hyperLink)
        {
            HyperlinkTriggerUserControl hyperLinkTrigger = (hyperlinkTrigger.UserControl as HyperlinkTriggerUserControl);
            if (hyperLinkTrigger != null)
            {
                hyperLinkTrigger.LinkText = hyperLink.Text;
                try
                {
                    if (TriggerWizard.ShowEditTriggerWizard(triggerProvider, hyperlinkTrigger, hyperlinkTrigger.CanChangeProvider, hyperlinkTrigger.UserControl))
                    {
                        hyperLink.Text = hyperLinkTrigger.LinkText;
                        return true;
                    }
                }
                finally
                {
                    hyperlinkTrigger.DisposeUserControls();
                }
            }
            return false;
        }
        
        /// <summary>
        /// Returns true whenever the dialog is confirmed with OK, even when the data did not
        /// change; returns false on cancel, with a null provider, or when the trigger's action is
        /// unsupported.
        /// </summary>
        public static bool ShowEditTriggerWizard(TriggersManager manager, ITriggerProvider provider, ITriggerBase trigger, bool canchangeprovider = true, TriggerWizardUserControl topusercontrol = null, bool loadlastaction = false, bool showAdditionalControls = true)
        {
            // Processes pending window messages before the modal dialog opens.
            Application.DoEvents();
            bool trigupdated = false;
            if ((provider == null))
            {
                return trigupdated;
            }
            string reason;
            if (!TriggersManager.IsTriggerActionSupported(trigger.Data, out reason))
            {
                Zaldaren.Windows.Forms.MessageBoxEx.Show(reason, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return trigupdated;
            }
            TriggerWizard wizard = provider.Project.CreateTriggerWizardInstance(canchangeprovider);
            try
            {
                wizard.TopUserControl = topusercontrol;
                wizard.Provider = provider;
                wizard.Manager = manager;
                wizard.Trigger = trigger;
                bool update = true;
                // Seeds the trigger with the action confirmed in the previous wizard session; this
                // writes directly to trigger.Data before the dialog opens.
                if (loadlastaction && lastaction != null)
                {
                    trigger.Data.Action = lastaction.Value;
                }
                wizard.ShowAdditionalControls = showAdditionalControls;
                if ((wizard.ShowDialog() == DialogResult.OK))
                {
                    // Remembered in the static field for the next call made with loadlastaction.
                    lastaction = wizard.Data.Action;
                    wizard.ApplyCustomDataControls(true, wizard.Data);
                    ITriggerProvider newTriggerProvider = wizard.SelectedProvider;
                    // Since && binds tighter than ||, this holds when the event is either
                    // variable-change or clicks-outside and the chosen provider is a shape; the
                    // trigger is then placed on the shape's slide, if it has one.
                    if ((wizard.Data.OnStringEvent.Equals(TriggerEvents.OnVariableValueChange, System.StringComparison.OrdinalIgnoreCase)
                                && newTriggerProvider is IShape ||
                            wizard.Data.OnStringEvent.Equals(TriggerEvents.OnClicksOutSide, System.StringComparison.OrdinalIgnoreCase)
                                && newTriggerProvider is IShape))
                    {
                        var shape = newTriggerProvider as IShape;
                        if (shape.Slide != null)
                        {
                            newTriggerProvider = shape.Slide as ITriggerProvider;
                        }
                    }
                    if ((newTriggerProvider == provider))
                    {
                        // An unchanged trigger causes no undo entry, and update is cleared so no
                        // change notifications are sent.
                        if ((!trigger.CompareData(wizard.Data)))
                        {
                            // Everything inside the undo group is recorded as one undoable "edit
                            // trigger" step; the slide and trigger are added before they are
                            // modified so undo can restore them.
                            using (IUndoGroup undoGroup = ((IProjectBase)provider.Project).UndoManager.BeginUndoGrouping(Properties.Resources.EditTrigger, null))
                            {
                                // Try to add/remove next/prev navigation
                                UpdateSlideNavigation(newTriggerProvider as ISlide, wizard.Data, undoGroup);

                                undoGroup.Add(trigger);
                                trigger.Data.CopyFrom(wizard.Data);
                                trigger.MakeDirty();
                            }
                        }
                        else
                        {
                            update = false;
                        }
                    }
                    else
                    {
                        // Moving a trigger records both trigger collections and the trigger before
                        // each is modified, so a single undo step returns the trigger with its old
                        // data to the old provider.
                        if ((newTriggerProvider != provider) && (newTriggerProvider != null))
                        {
                            using (IUndoGroup undoGroup = ((IProjectBase)provider.Project).UndoManager.BeginUndoGrouping(Properties.Resources.MoveAndEditTrigger, null))
                            {
                                // Try to add/remove next/prev navigation
                                UpdateSlideNavigation(newTriggerProvider as ISlide, wizard.Data, undoGroup);

                                // Both trigger collections are added to the undo group before they
                                // are changed, so undo restores the trigger to its original
                                // provider. The trigger itself is also added before its data is
                                // copied, so undo restores its data too.
                                undoGroup.Add(provider.Triggers);
                                undoGroup.Add(trigger);
                                {
                                    //copy updated data.
                                    trigger.Data.CopyFrom(wizard.Data);
                                    provider.Triggers.Remove(trigger);
                                    undoGroup.Add(newTriggerProvider.Triggers);
                                    newTriggerProvider.Triggers.Add(trigger);
                                }
                            }
                        }
                    }
                    // Sends the link and added notifications for a changed or moved trigger.
                    if (update)
                    {
                        ProjectFile.Current.NotifyTriggerLinkToChanged(trigger);
                        ProjectFile.Current.NotifyTriggerAdded(trigger);
                    }
                    trigupdated = true;
                }
                else
                {
                    // On cancel, the custom data controls are told not to apply anything.
                    wizard.ApplyCustomDataControls(false, null);
                }
            }
            finally
            {
                // Runs on success, cancel or exception: the dialog position is saved before it is
                // disposed.
                WindowLocationHelper.SaveLocation(wizard);
                wizard.Dispose();
            }
            return trigupdated;
        }

        /// <summary>
        /// When the edited trigger is a next or previous navigation trigger, sets the slide's
        /// matching button and gesture flags and adds the navigation triggers. Flags are combined
        /// with |=, so flags already set stay set. The slide goes into the undo group first so the
        /// change can be undone.
        /// </summary>
        private static void UpdateSlideNavigation(ISlide slide, ITriggerData triggerData, IUndoGroup undoGroup)
        {
            if (slide == null) return;
            undoGroup.Add(slide);

            if (NavigationTriggerRules.IsNextTrigger(triggerData))
            {
                slide.HasNextButton |= triggerData.NavigationState.HasFlag(NavigationState.Button);
                slide.HasNextGesture |= triggerData.NavigationState.HasFlag(NavigationState.Gesture);
                slide.CreateNavigationTriggersInstance().AddNextNavigation(triggerData.NavigationState, false);
            }
            else if (NavigationTriggerRules.IsPreviousTrigger(triggerData))
            {
                slide.HasPreviousButton |= triggerData.NavigationState.HasFlag(NavigationState.Button);
                slide.HasPreviousGesture |= triggerData.NavigationState.HasFlag(NavigationState.Gesture);
                slide.CreateNavigationTriggersInstance().AddPreviousNavigation(triggerData.NavigationState, false);
            }
        }

        /// <summary>
        /// Creates a new trigger with no manager and provider changes allowed.
        /// </summary>
        public static ITriggerBase ShowNewTriggerWizard(ITriggerProvider provider)
        {
            return ShowNewTriggerWizard(null, provider, true);
        }
        
        public static ITriggerBase ShowNewTriggerWizard(TriggersManager manager, ITriggerProvider provider, bool canchangeprovider = true)
        {
            return ShowNewTriggerWizard(manager, provider, canchangeprovider, null, null, null);
        }
        
        /// <summary>
        /// Returns the provider's default event id only if it matches one of the built-in events;
        /// otherwise returns an empty string.
        /// </summary>
        public static string FindDefaultEvent(ITriggerProvider provider)
        {
            foreach (TriggerEvent trigEvent in TriggerEvents.Events)
            {
                
                if ((provider.DefaultTriggerEvent == trigEvent.Id))
                {
                    return trigEvent.Id;
                }
            }
            return string.Empty;
        }
        
        /// <summary>
        /// Forwards to the full overload with no manager.
        /// </summary>
        public static ITriggerBase ShowNewTriggerWizard(ITriggerProvider provider, bool canchangeprovider, IUndoGroup undoGroup, TriggerWizardUserControl topusercontrol = null, string defaultaction = null)
        {
            return ShowNewTriggerWizard(null, provider, canchangeprovider, undoGroup, topusercontrol, defaultaction);

        }
    }
}
