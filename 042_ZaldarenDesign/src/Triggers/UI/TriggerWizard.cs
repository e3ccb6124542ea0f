using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.Enums;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.UI;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.VisualStyles;
using IContainer = System.ComponentModel.IContainer;
using Panel = System.Windows.Forms.Panel;

namespace Zaldaren.Design.Triggers.UI
{
    /// <summary>
    /// Represents a Dialog for editing a <see cref="ITriggerBase"/>
    /// </summary>
    public partial class TriggerWizard : BaseDialogForm
    {
        protected const int ControlsMargin = 15;
        protected const int ComboYOffset = -7;
        protected const int ControlsSpace = 12;
        protected const int ToolButtonSpace = 5;

        private bool settingUpSeekTimelineUi;
        private string lightboxNavigationText;
        private ITriggerProvider provider;
        private ITriggerBase trigger;
        private ITriggerData data;
        private bool showconditions;
        private int updatecount;
        private bool up;
        private IVideoShape videoclip;
        private List<Operators> draggableControlOperators;

        private System.ComponentModel.IContainer components;
        private MetroLabel labelAction;
        private MetroComboBox comboBoxAction;
        private MetroLabel labelActionObject;
        private MetroLabel labelSeekObject;
        private MetroComboBox comboBoxActionObject;
        private MetroLabel labelEvent;
        private MetroComboBox comboBoxEvent;
        private MetroLabel labelEventObject;
        private MetroComboBox comboBoxEventObject;
        private MetroLabel labelOnCondition;
        private ListBox listBoxConditions;
        private MetroToolButton ButtonEditCondition;
        private MetroToolButton ButtonDeleteCondition;
        private MetroToolButton ButtonAddCondition;
        private MetroNumericUpDown spinButtonTime;
        private MetroHotKey hotKey;
        private MetroLabel labelKey;
        private MetroTextBox textBoxEx;
        private MetroLabel labelToState;
        private MetroComboBox comboBoxToState;
        private TriggerCheckListBox checkedListBoxShapes;
        private MetroComboBox comboBoxAreNot;
        private MetroComboBox comboBoxStates;
        private FlagLabel labelFlag;
        private MetroLabel labelOperator;
        private MetroComboBox comboBoxOperators;
        private MetroComboBox comboBoxVarTrueFalse;
        private MetroLabel labelVarvalue;
        private MetroButton ButtonShowConditions;
        private MetroToolButton ButtonNewVariable;
        private MetroLabel labelListBox;
        private MetroLabel labelVariable;
        private MetroComboBox comboboxVariable;
        private MetroToolButton ButtonTestURL;
        private MetroToolButton ButtonOpen;
        private MetroComboBox comboboxVariable1;
        private MetroComboBox ValueOrVariableCombo;
        private MetroToolButton buttonWindow;
        protected MetroCheckBox checkBoxOption;
        protected MetroCheckBox checkBoxOption2;
        private MetroLabel labelSetVariableToTyped;
        private MetroCheckBox checkBoxRestoreOnMouseLeave;
        private MetroComboBox comboBoxMotionPath;
        private MetroLabel labelMotionPath;
        private MetroLabel labelAnimation;
        private MetroComboBox comboBoxAnimations;
        private MetroComboBox comboBoxTime;
        private MetroNumericUpDown numericUpDownTime;
        private MetroComboBox comboBoxCuePoint;
        private MetroComboBox comboBoxSeekTime;
        private MetroComboBox comboBoxSeekObject;
        private MetroNumericUpDown numericUpDownSeekTime;
        private MetroComboBox comboBoxSeekCuePoint;
        private MetroLabel labelCondition;
        private MetroComboBox comboBoxConditions;
        private MetroComboBox comboBoxConditionValue;
        private Panel panelRandom;
        private MetroNumericUpDown spinButtonRandomMax;
        private MetroNumericUpDown spinButtonRandomMin;
        private MetroLabel labelBetween;

        private INavigationTriggerQuery navigationTriggerQuery = new EmptyNavigationTriggerQuery();

        // Navigation options per GUID (State + Action)
        private readonly Dictionary<Guid, CreateNavigationOptions> createNavTriggerStates =
            new Dictionary<Guid, CreateNavigationOptions>
            {
                {
                    CreateNextButtonNavTriggerGuid,
                    new CreateNavigationOptions(
                        NavigationState.Button,
                        TriggerCollection.nextbuttonTriggerGuid)
                },
                {
                    CreateNextButtonSwipeNavTriggerGuid,
                    new CreateNavigationOptions(
                        NavigationState.Button | NavigationState.Gesture,
                        TriggerCollection.nextbuttonTriggerGuid)
                },
                {
                    CreateNextSwipeNavTriggerGuid,
                    new CreateNavigationOptions(
                        NavigationState.Gesture,
                        TriggerCollection.nextbuttonTriggerGuid)
                },
                {
                    CreatePreviousButtonNavTriggerGuid,
                    new CreateNavigationOptions(
                        NavigationState.Button,
                        TriggerCollection.PrevButtonTriggerGuid)
                },
                {
                    CreatePreviousButtonSwipeNavTriggerGuid,
                    new CreateNavigationOptions(
                        NavigationState.Button | NavigationState.Gesture,
                        TriggerCollection.PrevButtonTriggerGuid)
                },
                {
                    CreatePreviousSwipeNavTriggerGuid,
                    new CreateNavigationOptions(
                        NavigationState.Gesture,
                        TriggerCollection.PrevButtonTriggerGuid)
                }
            };

        /// <summary>
        /// Gets the in product content identifier.
        /// </summary>
        /// <value>The in product content identifier.</value>
        protected override InProductContentId? InProductContentId => Zaldaren.InProductContentId.TriggersAndActions;

        private readonly bool canchangeprovider = true;
        readonly Hashtable listboxshapesstates = new Hashtable();
        private string statecombotext = string.Empty;
        /// <summary>
        /// This assumes the selected action item is a wizard combo item. With no selection, the
        /// cast of null succeeds and dereferencing it throws.
        /// </summary>
        private TriggerAction SelectedAction => ((TriggerWizardComboItem)comboBoxAction.SelectedItem).Object as TriggerAction;
        private ViewMode viewmode = ViewMode.Both;
        private string tooltip = string.Empty;
        private int listBoxConditionsIndex = -1;

        private CreateNavigationOptions SelectedCreateNavigationOptions
        {
            // Only the create-navigation shortcut entries carry a Guid that is a key in
            // createNavTriggerStates. Any other item, or a Guid not in the table, yields null.
            get
            {
                // Dropdown returns Guid values for these pseudo-navigation items
                if (!(comboBoxEventObject.SelectedItem is TriggerWizardComboItem item) ||
                    !(item.Object is Guid guid))
                {
                    return null;
                }

                return createNavTriggerStates.TryGetValue(guid, out CreateNavigationOptions options)
                    ? options
                    : null;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerWizard"/> class.
        /// </summary>
        /// <param name="canchangeprovider">if set to <c>true</c> [canchangeprovider].</param>
        public TriggerWizard(bool canchangeprovider)
            : this()
        {
            this.canchangeprovider = canchangeprovider;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerWizard"/> class.
        /// </summary>
        public TriggerWizard()
        {
            // In the designer, no components or data are set up.
            if (IDE.DesignMode)
            {
                return;
            }

            InitializeComponent();
            Init();
        }

        /// <summary>
        /// Inits this instance.
        /// </summary>
        private void Init()
        {
            ShowAdditionalControls = true;
            learnMoreLabel.Visible = true;
            labelFlag.Visible = false;
            ButtonAddCondition.Image = (Image)StockResources.GetSharedImage(StockImages.New);

            ButtonAddCondition.Image = ImagingHelper.TintBitmap((Bitmap) ButtonAddCondition.Image, MetroTheme.ColorTable.BaseColor);
            ButtonEditCondition.Image = (Image)StockResources.GetSharedImage(StockImages.Edit);
            ButtonDeleteCondition.Image = (Image)StockResources.GetSharedImage(StockImages.Delete);
            ButtonTestURL.Image = (Image) Zaldaren.Resources.Properties.Resources.HyperlinkVerify;
            buttonWindow.Image = (Image)StockResources.GetImage(StockImages.MagicWand);
            labelFlag.Image = (Image)StockResources.GetImage(StockImages.Flag);
            ButtonShowConditions.Cursor = Cursors.Hand;
            buttonWindow.Text = "";

            AssignEvents();
            
            // The saved window location is restored before layout runs in OnLoad.
            WindowLocationHelper.RestoreLocation(this);

            AssignToolTips();

            // The checkbox's designer text is kept so it can be restored after the text is changed
            // for other options.
            lightboxNavigationText = checkBoxOption.Text;
        }
        
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            UpdateUiLayout();
        }

        /// <summary>
        /// triggers
        /// </summary>
        private void AssignEvents()
        {
            checkedListBoxShapes.OnNotifySelectOnStage += CheckedListBoxShapesOnNotifySelectOnStage;
            comboBoxEvent.SelectedIndexChanged += ComboBoxEventSelectedIndexChanged;
            comboBoxEventObject.SelectedIndexChanged += ComboBoxEventObjectSelectedIndexChanged;
            comboBoxEventObject.HighlightIndexChanged += HighlightIndexChanged;
            this.hotKey.HotKeyChanged += new System.EventHandler(HotKeyHotKeyChanged);
            hotKey.GotFocus += hotKey_GotFocus;
            hotKey.LostFocus += hotKey_LostFocus;
            comboBoxAction.KeyDown += ComboBoxKeyDown;
            comboBoxActionObject.HighlightIndexChanged += HighlightIndexChanged;
            comboBoxActionObject.SelectedIndexChanged += comboBoxActionObject_SelectedIndexChanged;
            comboBoxMotionPath.HighlightIndexChanged += HighlightIndexChanged;
            comboboxVariable.SelectedIndexChanged += triggerWizardComboBoxVariable_SelectedIndexChanged;
            ValueOrVariableCombo.SelectedIndexChanged += ValueOrVariableCombo_SelectedIndexChanged;
            spinButtonRandomMin.ValueChanged += SpinButtonRandom_ValueChanged;
            spinButtonRandomMin.Leave += SpinButtonRandom_Leave;
            spinButtonRandomMax.ValueChanged += SpinButtonRandom_ValueChanged;
            spinButtonRandomMax.Leave += SpinButtonRandom_Leave;
        }

        private void HighlightIndexChanged(object sender, HighlightIndexChangedArgs e)
        {
            // Items are highlighted on stage only while the list is dropped down and the index is
            // in range. Otherwise the stage highlight is cleared.
            if (e.Combo != null && e.Combo.DroppedDown && (e.Index >= 0 && e.Index < e.Combo.Items.Count))
            {
                var twci = (TriggerWizardComboItem)e.Combo.Items[e.Index];
                SelectTriggerWizardComboItemOnStage(twci);
            }
            else
            {
                SelectTriggerWizardComboItemOnStage(null);
            }
        }

        private void AssignToolTips()
        {
            ButtonEditCondition.Tooltip = Properties.Resources.TriggerWizButtonEditConditionTooltip;
            ButtonDeleteCondition.Tooltip = Properties.Resources.TriggerWizButtonDeleteConditionTooltip;
            ButtonAddCondition.Tooltip = Properties.Resources.TriggerWizButtonAddConditionTooltip;
            ButtonNewVariable.Tooltip = Properties.Resources.TriggerWizButtonNewVariableTooltip;
            ButtonTestURL.Tooltip = Properties.Resources.TriggerWizButtonTestURLTooltip;
            ButtonOpen.Tooltip = Properties.Resources.TriggerWizButtonOpenTooltip;
            buttonWindow.Tooltip = Properties.Resources.TriggerWizButtonWindowTooltip;
        }

        private void hotKey_LostFocus(object sender, EventArgs e)
        {
            this.CancelButton = cancelButton;
        }

        /// <summary>
        /// While the hotkey box has focus, no CancelButton is set, so Escape can be recorded as a
        /// hotkey instead of closing the dialog. The cancel button is restored on LostFocus.
        /// </summary>
        private void hotKey_GotFocus(object sender, EventArgs e)
        {
            this.CancelButton = null;
        }

        /// <summary>
        /// When Apply Or OkButton Click
        /// We need to dispose of the controls so the user doesnt
        /// see them wen the edit form loses focus
        /// </summary>
        protected override void DestroyHandle()
        {
            ReleaseCustomDataControls();
            base.DestroyHandle();
        }

        public void ApplyCustomDataControls(bool update, ITriggerData dataParam)
        {
            //hack
            //none of the timeline triggers use a value so we need to remove the defaul 
            //value when then the user chooses the 'starts to play' or 'starts to drag' option
            if (update && dataParam.OnStringEvent == "OnTimelineEvent" && comboBoxTime.SelectedIndex == 0)
            {
                dataParam.CuePoint = 0;
            }

            Trigger.EditComplete(update, dataParam);
        }

        private void ReleaseCustomDataControls()
        {
            // Custom data controls and the top control are detached from this form before the
            // handle is destroyed. This keeps them out of the form's disposal and stops them from
            // being shown when the form loses focus.
            var customControls = Trigger.GetCustomDataControls();
            if ((customControls != null) && (customControls.Count > 0))
            {
                foreach (var customControl in customControls)
                {
                    customControl.Parent = null;
                }
            }

            if (TopUserControl != null)
            {
                TopUserControl.Parent = null;
            }
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (hotKey.Focused)
            {
                bool processsed = HotKeyProcessKey(keyData);
                if (processsed)
                {
                    return true;
                }
            }
            return base.ProcessDialogKey(keyData);
        }

        private bool HotKeyProcessKey(Keys key)
        {
            // Inside the hotkey box, Tab is captured as the key value instead of moving focus, but
            // only the first time. A second Tab, with Tab already set, falls through to normal
            // dialog handling.
            if ((hotKey.Keys != Keys.Tab) && key == Keys.Tab)
            {
                hotKey.Keys = Keys.Tab;
                return true;
            }
            return false;
        }

        private void triggerWizardComboBoxVariable_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Data.OnStringEvent == "OnVariableValueChange")
            {
                var item = comboboxVariable.SelectedItem as TriggerWizardComboItem;
                Data.VariableChangeGuid = item?.Guid ?? Guid.Empty;
            }
        }

        private void comboBoxActionObject_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The second variable list is reloaded only when adjusting a variable by another
            // variable, where index 1 of ValueOrVariableCombo is the variable option.
            if ((Data.Action == Action.adjustVar) && ValueOrVariableCombo.SelectedIndex == 1)
            {
                var selectedComboItem = comboBoxActionObject.SelectedItem as TriggerWizardComboItem;
                LoadVariables(comboboxVariable1, selectedComboItem, VariableAccess.readwrite, true);
            }
        }

        private void ValueOrVariableCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            var selectedComboItem = comboBoxActionObject.SelectedItem as TriggerWizardComboItem;
            LoadVariables(comboboxVariable1, selectedComboItem, VariableAccess.readwrite, true);
            UpdateUiLayout();
        }

        private void ComboBoxEventObjectSelectedIndexChanged(object sender, EventArgs e)
        {
            //if its a drop target load the list of blocks to target
            if (Data.OnStringEvent == "OnDrop" || Data.OnStringEvent == "OnHover" || Data.OnStringEvent == "OnClicksOutSide" || Data.OnStringEvent == "OnIntersect" || Data.OnStringEvent == "OnStopIntersect")
            {
                var item = comboBoxEventObject.SelectedItem as TriggerWizardComboItem;
                if (item != null)
                {
                    Guid slideGuid = item.Guid;
                    LoadDropTargetShapes(checkedListBoxShapes, slideGuid);

                    //IF We're doing an 'On Click Outside Drop' we always select the slide
                    if (Data.OnStringEvent == "OnClicksOutSide")
                    {
                        // For a click-outside drop, the selection is forced back to the current
                        // slide. This re-raises this handler with the slide selected, and the
                        // drop-target shapes are reloaded for the slide.
                        comboBoxEventObject.SelectedIndex = FindIndexOfGuid(comboBoxEventObject, ProjectProvider.CurrentSlideBase?.Guid ?? Guid.Empty);
                    }
                }
            }
            else if (Data.OnStringEvent == "OnVariableValueChange" && !LoadingData)
            {
                var variable = comboBoxEventObject.SelectedEnum as IVariable;
                if (variable != null)
                {
                    Data.VariableChangeGuid = variable.Guid;
                }
                else
                {
                    Data.VariableChangeGuid = Guid.Empty;
                }
            }
            else if (Data.OnStringEvent == "OnAnimationComplete")
            {
                LoadAnimationForShape(comboBoxAnimations, (TriggerWizardComboItem)comboBoxEventObject.SelectedItem);
            }
            else
            {
                var combobox = sender as System.Windows.Forms.ComboBox;
                if (combobox != null)
                {
                    if (combobox.SelectedItem == null)
                    {
                        return;
                    }
                    var item = ((TriggerWizardComboItem)combobox.SelectedItem);
                    // Non-selectable entries act as separators and are skipped. When moving up,
                    // the selection steps back one, but only if that leaves an index above 0.
                    // Otherwise it steps forward one if possible. The reassignment re-enters this
                    // handler, which keeps skipping until a selectable entry is reached. The up
                    // flag is cleared after one upward step.
                    if (!item.CanSelect)
                    {
                        if (up && (combobox.SelectedIndex - 1) > 0)
                        {
                            up = false;
                            combobox.SelectedIndex = combobox.SelectedIndex - 1;
                        }
                        else
                        {
                            if ((combobox.SelectedIndex + 1) <= combobox.Items.Count - 1)
                            {
                                combobox.SelectedIndex = combobox.SelectedIndex + 1;
                            }
                        }
                    }
                    else
                    {
                        // The provider is replaced only when a different one is chosen, because
                        // assigning the provider rebuilds the navigation query.
                        if (item.Object is ITriggerProvider && (provider != (item.Object as ITriggerProvider)))
                        {
                            Provider = item.Object as ITriggerProvider;
                        }

                        if (item.Object is NavigationState)
                        {
                            Data.NavigationState = (NavigationState) item.Object;
                        }

                        if (item.Object is Commands.BaseCommand)
                        {
                            //we are using a command from the commands as an actionable object
                            HandleNewObject(item);
                        }

                        // The available events depend on the selected object, so the event list is
                        // rebuilt while keeping the current event if it is still offered.
                        UpdateEventText();
                    }
                }
            }
        }

        private void UpdateEventText()
        {
            // Both handlers are detached while the event list is rebuilt, so that reloading items
            // and restoring the selection cannot re-enter ComboBoxEventSelectedIndexChanged or
            // this method. The finally block always reattaches them, even if loading throws.
            comboBoxEvent.SelectedIndexChanged -= ComboBoxEventSelectedIndexChanged;
            comboBoxEventObject.SelectedIndexChanged -= ComboBoxEventObjectSelectedIndexChanged;
            try
            {
                // The selected event is remembered by its display text, not its index, because
                // LoadEvents can rebuild the list with different entries or a different order for
                // the new provider.
                string key = string.Empty;
                if (comboBoxEvent.SelectedIndex != -1)
                {
                    key = comboBoxEvent.Items[comboBoxEvent.SelectedIndex].ToString();
                }

                LoadEvents();

                // If the remembered text is absent from the reloaded list, or nothing was
                // selected, x stays 0 and the first event gets selected. An empty list would make
                // that assignment fail.
                int x = 0;
                int y = 0;
                foreach (var item in comboBoxEvent.Items)
                {
                    if (item.ToString() == key)
                    {
                        x = y;
                        break;
                    }
                    y++;
                }

                comboBoxEvent.SelectedIndex = x;
                comboBoxEvent.Refresh();
            }
            finally
            {
                comboBoxEventObject.SelectedIndexChanged += ComboBoxEventObjectSelectedIndexChanged;
                comboBoxEvent.SelectedIndexChanged += ComboBoxEventSelectedIndexChanged;
            }
        }

        private void SpinButtonRandom_Leave(object sender, EventArgs e)
        {
            UpdateRandomMinMax();
        }

        private void SpinButtonRandom_ValueChanged(object sender, EventArgs e)
        {
            UpdateRandomMinMax();
        }

        /// <summary>
        /// Update the random min and max
        /// </summary>
        private void UpdateRandomMinMax()
        {
            // Values are copied only for adjust-variable actions and never during loading, so
            // filling the spinners from Data cannot write back into it. The decimal spinner values
            // are truncated to int by the cast.
            if (!(LoadingData) && Data.Action == Action.adjustVar)
            {
                Data.RandomMin = (int) spinButtonRandomMin.Value;
                Data.RandomMax = (int) spinButtonRandomMax.Value;
            }
        }

        private void CheckedListBoxShapesOnNotifySelectOnStage(object sender, EventArgs e)
        {
            SelectTriggerWizardComboItemOnStage(sender as TriggerWizardComboItem);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Data is loaded only once a handle exists, because loading drives the combo boxes and
            // the layout.
            LoadData();
            UpdateToggleUI();
        }

        public ITriggerProvider Provider
        {
            set
            {
                provider = value;
                // Only slides get a real navigation query. Any other provider gets the empty
                // query. The lambda reads Data lazily, so it sees the clone that exists at query
                // time.
                navigationTriggerQuery = provider is ISlide
                    ? new NavigationTriggerQuery(() => Data)
                    : (INavigationTriggerQuery)new EmptyNavigationTriggerQuery();
            }
        }

        public TriggersManager Manager { get; set; }

        public ITriggerProvider SelectedProvider
        {
            get
            {
                if (canchangeprovider)
                {
                    // Timeline triggers always belong to the current slide, whatever object is
                    // picked in the combo.
                    if (Data.OnStringEvent == "OnTimelineEvent")
                    {
                        return ProjectProvider.CurrentSlideBase as ITriggerProvider;
                    }
                    // For state-change and variable-change events, the combo lists states or
                    // variables rather than providers, so the provider being edited is kept.
                    if (Data.OnStringEvent == "OnStateChange" || Data.OnStringEvent == "OnVariableValueChange")
                    {
                        return provider;
                    }

                    var item = comboBoxEventObject.SelectedItem as TriggerWizardComboItem;
                    if (item != null)
                    {
                        // Navigation pseudo-items are not providers themselves, so triggers
                        // created from them belong to the current slide.
                        if (item.Object is CreateNavigationOptions || item.Object is Guid || item.Object is NavigationState)
                        {
                            return ProjectProvider.CurrentSlide as ITriggerProvider;
                        }

                        return item.Object as ITriggerProvider;
                    }
                }
                // If the provider cannot be changed, or no item is selected, the provider passed
                // in is used.
                return provider;
            }
        }

        /// <summary>
        /// Updates the on behavior from the selection object combo box.
        /// </summary>
        private void UpdateDataFromEventObjectSelection()
        {
            // When the event-object combo is hidden, there is no object to act on, so the frame
            // action is cleared.
            if (!comboBoxEventObject.Visible)
            {
                Data.FrameActionGuid = Guid.Empty;
            }
            else
            {
                // A selection that is not a wizard item leaves Data untouched.
                if (!(comboBoxEventObject.SelectedItem is TriggerWizardComboItem item))
                {
                    return;
                }

                switch (item.Object)
                {
                    case NavigationState navigationState:
                        Data.FrameActionGuid = item.Guid;
                        Data.NavigationState = navigationState;
                        break;

                    // The order of these cases matters. A Guid that maps to a create-navigation
                    // shortcut must be matched before the plain Guid case, or the shortcut's own
                    // Guid would be stored as the frame action. For example, the "next via button
                    // and swipe" item stores nextbuttonTriggerGuid with NavigationState.Button | NavigationState.Gesture.
                    case Guid _ when SelectedCreateNavigationOptions is CreateNavigationOptions navState:
                        Data.FrameActionGuid = navState.FrameActionGuid;
                        Data.NavigationState = navState.NavigationState;
                        break;

                    // Any other Guid is taken to be the frame action itself, and the navigation
                    // state is left as it was.
                    case Guid targetFrameActionGuid:
                        Data.FrameActionGuid = targetFrameActionGuid;
                        break;

                    default:
                        Data.FrameActionGuid = Guid.Empty;
                        break;
                }
            }
        }


        public ITriggerBase Trigger
        {
            get { return trigger; }
            set { trigger = value; }
        }

        /// <summary>
        /// Shapes is null when there is no provider, and the cast in ITrigger throws if the
        /// provider is not an ITrigger.
        /// </summary>
        private IShapeCollection Shapes => ITrigger == null ? null : ITrigger.Shapes;

        public ITrigger ITrigger => provider == null ? null : (ITrigger) provider;

        protected ITriggerData Data
        {
            // The trigger's data is cloned once, on first access, so edits in the dialog do not
            // touch the trigger until EditComplete. Undo registration is turned off so that
            // cloning creates no undo entry.
            get
            {
                if (data == null && trigger != null)
                {
                    using (provider?.Project?.UndoManager?.DisableUndoRegistration())
                    {
                        data = trigger.Data.Clone();
                    }
                }

                // With no trigger, a fresh data object is created and cached, so every later call
                // returns the same instance.
                return data ?? (data = TriggerDataCreator.Create());
            }
        }

        /// <summary>
        /// Gets a value indicating whether [show additional controls].
        /// </summary>
        /// <value><c>true</c> if [show additional controls]; otherwise, <c>false</c>.</value>
        public bool ShowAdditionalControls { get; private set; }

        private bool IsOpenAction(Action action)
        {
            var ta = TriggerActions.FindByAction(action);
            return ta != null && ta.IsOpenAction;
        }

        public TriggerWizardUserControl TopUserControl { get; set; }

        private bool OperatorsVisible()
        {
            return Data.Action == Action.adjustVar && Data.VariableGuid != Guid.Empty;
        }

        private bool ComboBoxVariable1Visible()
        {
            return (ValueOrVariableCombo.SelectedIndex == 1) && Data.Action == Action.adjustVar;
        }

        private void UpdateTopUserControl()
        {
            if (TopUserControl != null)
            {
                TopUserControl.Width = ClientRectangle.Width;
                TopUserControl.Parent = this;
                TopUserControl.TabIndex = 0;
                TopUserControl.Location = new Point(0, ClientRectangle.Top + 5);
                TopUserControl.SetLabelsLeft(ControlsMargin);
                TopUserControl.SetControlsLeft(ControlsLeft);
                TopUserControl.SetControlsWidth(ClientRectangle.Width - ControlsMargin - ControlsLeft);
                TopUserControl.Visible = true;
                ActiveControl = TopUserControl;
            }
        }

        private int GetTopOffSet()
        {
            if (TopUserControl == null)
            {
                return 0;
            }
            // The extra 2 pixels separate the top control from the first row below it.
            return TopUserControl.Height + 2;
        }


        private int GetStartingTabIndex()
        {
            // When a top control is present, it takes tab index 0 and the wizard's own controls
            // start at 1.
            return TopUserControl != null ? 1 : 0;
        }

        #region Layout Helpers

        /// <summary>
        /// Positions the action drop down
        /// </summary>
        private void SetupUiForChangeStateOf(ref int top, ref int tabIndex)
        {
            labelActionObject.Location = new Point(ControlsMargin, top);
            labelActionObject.Visible = true;
            labelActionObject.TabIndex = tabIndex++;

            // ComboYOffset (-7) raises each combo above its label's top so the text lines up
            // visually. The combos stretch to the client width minus the margin on both sides.
            comboBoxActionObject.Location = new Point(ControlsLeft, labelActionObject.Top + ComboYOffset);
            comboBoxActionObject.Width = ClientRectangle.Width - ControlsMargin - ControlsLeft;
            comboBoxActionObject.Visible = true;
            comboBoxActionObject.TabIndex = tabIndex++;

            // Every row starts ControlsSpace (12) pixels below the bottom of the previous combo,
            // and top and tabIndex are passed by ref so the rows chain.
            top = comboBoxActionObject.Bottom + ControlsSpace;

            labelToState.Location = new Point(ControlsMargin, top);
            labelToState.Visible = true;
            labelToState.TabIndex = tabIndex++;

            comboBoxToState.Location = new Point(ControlsLeft, top + ComboYOffset);
            comboBoxToState.Width = ClientRectangle.Width - ControlsMargin - ControlsLeft;
            comboBoxToState.Visible = true;
            comboBoxToState.TabIndex = tabIndex++;

            top = comboBoxToState.Bottom + ControlsSpace;

            labelEvent.Location = new Point(ControlsMargin, top);
            labelEvent.Visible = true;
            labelEvent.TabIndex = tabIndex++;

            comboBoxEvent.Location = new Point(ControlsLeft, top + ComboYOffset);
            comboBoxEvent.Width = ClientRectangle.Width - ControlsMargin - ControlsLeft;
            comboBoxEvent.Visible = true;
            comboBoxEvent.TabIndex = tabIndex++;

            top = comboBoxEvent.Bottom + ControlsSpace;

            AddEventObjectBlock(ref top, ref tabIndex);
        }

        /// <summary>
        /// Gets a value indicating whether this instance can has event target.
        /// </summary>
        /// <value><c>true</c> if this instance can has event target; otherwise, <c>false</c>.</value>
        private bool CanHasEventTarget
        {
            get
            {
                // When the provider can be changed, an event target can always be picked.
                // Otherwise only events that name their own source offer a target.
                if (canchangeprovider)
                { 
                    return true; 
                }

                return Data.OnStringEvent == "OnVariableValueChange" ||
                       Data.OnStringEvent == "OnMediaComplete" ||
                       Data.OnStringEvent == "OnSliderMoves" ||
                       Data.OnStringEvent == "OnDialTurns" ||
                       Data.OnStringEvent == "OnAnimationComplete";
            }
        }


        #endregion
    }
}
