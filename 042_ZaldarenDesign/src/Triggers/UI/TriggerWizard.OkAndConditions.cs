/*
 * Runs the trigger wizard dialog and turns its choices into a trigger. The static entry point
 * seeds a new trigger with a default action and event, then shows the dialog. If the user
 * confirms, it copies the wizard's shared Data into the trigger and adds it to the chosen
 * provider's trigger list under an undo group. The instance handlers write control values into
 * that same Data object. The OK handler gathers the event objects and action targets and applies
 * deferred condition deletions. Conditions are added straight to Trigger.Conditions as temporary
 * items. Deletions are only flagged until OK, and Cancel rolls both back.
 */
namespace Zaldaren.Design.Triggers.UI
{
	using Animations;
	using Zaldaren.Enums;
	using Zaldaren.Design.Properties;
	using Zaldaren.Design.UI;
	using Zaldaren.Undo;
	using Zaldaren.Windows.Forms;
	using Zaldaren.Windows.Forms.Metro;
	using System;
	using Action = Zaldaren.Design.Triggers.Action;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.IO;
	using System.Linq;
	using System.Windows.Forms;
	public partial class TriggerWizard : BaseDialogForm
	{
		/// <summary>
		/// Returns the trigger that was added, or null when the action is unsupported or the dialog
		/// is cancelled. If no provider is left after the dialog, the trigger is returned without
		/// being added anywhere.
		/// </summary>
		public static ITriggerBase ShowNewTriggerWizard(TriggersManager manager, ITriggerProvider provider, bool canchangeprovider, IUndoGroup undoGroup, TriggerWizardUserControl topusercontrol = null, string defaultaction = null)
		{
			ITriggerBase result = null;
			TriggerWizard triggerWizard = provider.Project.CreateTriggerWizardInstance(canchangeprovider);
			string message;
			// Checked before any control is assigned. An unsupported action shows a message and
			// returns null without showing the dialog, and the created wizard is disposed on
			// this path.
			bool isSupported = TriggersManager.IsTriggerActionSupported(triggerWizard.Data, out message);
			if (!isSupported)
			{
				_ = MessageBoxEx.Show(message, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				triggerWizard.Dispose();
				return null;
			}
			// The finally block saves the window location and disposes the wizard on every path,
			// including cancel and exceptions.
			try
			{
				triggerWizard.TopUserControl = topusercontrol;
				triggerWizard.Provider = provider;
				triggerWizard.Manager = manager;
				result = TriggerBaseCreator.Create();
				// defaultaction only sets the action name. The static lastaction keeps the action
				// chosen in the last confirmed wizard, so the next new trigger starts with that
				// action.
				if (!string.IsNullOrEmpty(defaultaction))
				{
					result.Data.ActionName = defaultaction;
				}
				if (TriggerWizard.lastaction.HasValue)
				{
					result.Data.Action = TriggerWizard.lastaction.Value;
				}
				// Event defaulting runs only for ITrigger providers. Other providers keep the
				// event that TriggerBaseCreator.Create produced.
				if (provider is ITrigger trigger)
				{
					if (canchangeprovider)
					{
						// When the provider may be changed and does not support OnClick, the
						// wizard targets the shapes' slide instead. The later SupportsEvent checks
						// still ask the original trigger object.
						if (!trigger.SupportsEvent("OnClick"))
						{
							provider = trigger.Shapes.Slide as ITriggerProvider;
							triggerWizard.Provider = provider;
						}
					}
					bool eventFound = false;
					// A non-empty default event from the (possibly replaced) provider wins and
					// skips the fallback search below.
					string text = TriggerWizard.FindDefaultEvent(provider);
					if (!string.IsNullOrEmpty(text))
					{
						eventFound = true;
						result.Data.OnStringEvent = text;
					}
					// The fallback runs only when there is no default and the current event is
					// unsupported. It takes the first entry in TriggerEvents.Events that the
					// trigger supports; for example, if the first two are unsupported and the
					// third is supported, the third is used.
					if (!eventFound && !trigger.SupportsEvent(result.Data.OnStringEvent))
					{
						foreach (TriggerEvent current in TriggerEvents.Events)
						{
							if (trigger.SupportsEvent(current.Id))
							{
								result.Data.OnStringEvent = current.Id;
								eventFound = true;
								break;
							}
						}
						// When no standard event fits and a top user control is present, that
						// control supplies the action name and subtype, with a null name turned
						// into an empty string, and the event is left as it was. Without a top
						// user control, the first custom event id is used, or an empty string when
						// there are none.
						if (!eventFound)
						{
							List<TriggerEvent> customEvents = trigger.GetCustomEvents();
							if (topusercontrol != null)
							{
								result.Data.ActionName = ((topusercontrol.DefaultTriggerAction != null) ? topusercontrol.DefaultTriggerAction : string.Empty);
								result.Data.ActionSubType = topusercontrol.DefaultTriggerActionSubType;
							}
							else
							{
								result.Data.OnStringEvent = ((customEvents.Count > 0) ? customEvents[0].Id : string.Empty);
							}
						}
					}
				}
				// The trigger is assigned before ShowDialog so the dialog has it to load from.
				triggerWizard.Trigger = result;
				if (triggerWizard.ShowDialog() == DialogResult.OK)
				{
					// GetTriggerToApply can return a different trigger object for the chosen
					// action, so result is replaced before it is stored.
					result = triggerWizard.GetTriggerToApply(result, triggerWizard.Data.Action);
					TriggerWizard.lastaction = triggerWizard.Data.Action;
					provider = triggerWizard.SelectedProvider;
					// Variable-change and click-outside events chosen on a shape are moved to that
					// shape's slide. If the shape has no slide, the shape stays the provider.
					if ((triggerWizard.Data.OnStringEvent.Equals("OnVariableValueChange", StringComparison.OrdinalIgnoreCase) && provider is IShape) || (triggerWizard.Data.OnStringEvent.Equals("OnClicksOutSide", StringComparison.OrdinalIgnoreCase) && provider is IShape))
					{
						IShape shape = provider as IShape;
						if (shape.Slide != null)
						{
							provider = (shape.Slide as ITriggerProvider);
						}
					}
					if (provider != null)
					{
						// A change-state action that fires on OnStateChange is placed on the shape
						// whose state it sets, but only when the provider may be changed and that
						// shape is found.
						if (triggerWizard.Data.Action == Action.changeShapeState && triggerWizard.Data.OnStringEvent == "OnStateChange" && canchangeprovider)
						{
							IShape shape2 = triggerWizard.FindShape(triggerWizard.Data.SetShapeStateGuid);
							if (shape2 != null)
							{
								provider = (shape2 as ITriggerProvider);
							}
						}
						// With a caller's undo group, the provider's trigger list is recorded in
						// that group and the trigger is added directly; slide navigation is not
						// updated on this path. Otherwise a NewTrigger group is opened here. In
						// both paths Data is copied just before the add.
						if (undoGroup != null)
						{
							undoGroup.Add(provider.Triggers);
							result.Data.CopyFrom(triggerWizard.Data);
							provider.Triggers.Add(result);
						}
						else
						{
							// The undoGroup parameter is reused for the group opened here, and
							// that group is disposed when the using block ends.
							using (undoGroup = provider.Project.UndoManager.BeginUndoGrouping(Properties.Resources.NewTrigger))
							{
								// The provider is used as the slide when it is one; otherwise the
								// current slide is used.
								TriggerWizard.UpdateSlideNavigation(provider as ISlide ?? ProjectProvider.CurrentSlide, triggerWizard.Data, undoGroup);
								// A variable-change or click-outside trigger whose provider is not
								// a slide goes on the current slide base instead, when one exists.
								if ((triggerWizard.Data.OnStringEvent == "OnVariableValueChange" || triggerWizard.Data.OnStringEvent == "OnClicksOutSide") && ProjectProvider.CurrentSlideBase != null && !(provider is ISlide))
								{
									result.Data.CopyFrom(triggerWizard.Data);
									ProjectProvider.CurrentSlideBase.Triggers.Add(result);
								}
								else
								{
									result.Data.CopyFrom(triggerWizard.Data);
									provider.Triggers.Add(result);
								}
							}
						}
						// Both notifications run after the add, whichever commit path was taken.
						ProjectFile.Current.NotifyTriggerLinkToChanged(result);
						ProjectFile.Current.NotifyTriggerAdded(result);
					}
				}
				else
				{
					// On cancel, the trigger created above is dropped without being added.
					result = null;
				}
			}
			finally
			{
				WindowLocationHelper.SaveLocation(triggerWizard);
				triggerWizard.Dispose();
			}
			return result;
		}
		private void SpinButtonTimeValueChanged(object sender, EventArgs e)
		{
			this.UpdateTimeValue();
		}
		private void SpinButtonTimeLeave(object sender, EventArgs e)
		{
			this.UpdateTimeValue();
		}
		/// <summary>
		/// Only adjustVar takes its value from the spin button. It runs both on value change and on
		/// leave, so the value is written again when focus leaves the control.
		/// </summary>
		private void UpdateTimeValue()
		{
			if (this.Data.Action == Action.adjustVar)
			{
				this.Data.DoubleValue = this.spinButtonTime.Value;
			}
		}
		/// <summary>
		/// One text box serves four actions, and the current action decides which Data field gets
		/// the text. For file/URL actions, Data.Open holds the result of
		/// UrlHelper.ValidateFileOrUrl rather than the raw text. Any other action ignores the text.
		/// </summary>
		private void TextBoxExTextChanged(object sender, EventArgs e)
		{
			if (this.Data.Action == Action.jumpToFileUrl)
			{
				this.Data.Open = Zaldaren.Internal.UrlHelper.ValidateFileOrUrl(this.textBoxEx.Text);
				return;
			}
			if (this.Data.Action == Action.sendEmail)
			{
				this.Data.Email = this.textBoxEx.Text;
				return;
			}
			if (this.Data.Action == Action.executeJavaScript)
			{
				this.Data.JavaScript = this.textBoxEx.Text;
				return;
			}
			if (this.Data.Action == Action.adjustVar)
			{
				this.Data.VariableValue1 = this.textBoxEx.Text;
			}
		}
		/// <summary>
		/// True only for OnStateChange, and only when a checked item is flagged invalid. The Valid
		/// flags are set by CheckForValidShapeStates. Every other event gives false.
		/// </summary>
		private bool HasInvalidStates
		{
			get
			{
				if (this.Data.OnStringEvent == "OnStateChange")
				{
					foreach (object obj in this.checkedListBoxShapes.Items)
					{
						TriggerWizardComboItem triggerWizardComboItem = (TriggerWizardComboItem)obj;
						if (!triggerWizardComboItem.Valid && triggerWizardComboItem.Checked)
						{
							return true;
						}
					}
				}
				return false;
			}
		}
		/// <summary>
		/// Any event except OnStateChange counts as having a selection. For OnStateChange at least
		/// one item must be checked, so an empty list gives false.
		/// </summary>
		private bool AnySelected
		{
			get
			{
				if (!(this.Data.OnStringEvent == "OnStateChange"))
				{
					return true;
				}
				foreach (object obj in this.checkedListBoxShapes.Items)
				{
					if (((TriggerWizardComboItem)obj).Checked)
					{
						return true;
					}
				}
				return false;
			}
		}
		protected override void OnClosing(CancelEventArgs e)
		{
			// Only a close with OK is vetoed, and only by a top user control that reports it
			// cannot close. Other results close normally.
			if (this.TopUserControl != null && base.DialogResult == DialogResult.OK && !this.TopUserControl.CanClose)
			{
				e.Cancel = true;
			}
			base.OnClosing(e);
		}
		/// <summary>
		/// Copies control state into Data in a fixed order: draggable condition, event, event
		/// objects, action target, action-specific options, then the deferred condition deletions,
		/// hot key and event-object selection.
		/// </summary>
		protected virtual void OkButtonClick(object sender, EventArgs e)
		{
			this.AddDraggableControlCondition();
			// The event combo changes the event only when its item wraps a TriggerEvent. Otherwise
			// the event already in Data is kept.
			if (this.comboBoxEvent.SelectedItem is TriggerWizardComboItem)
			{
				TriggerWizardComboItem triggerWizardComboItem = this.comboBoxEvent.SelectedItem as TriggerWizardComboItem;
				if (triggerWizardComboItem.Object is TriggerEvent)
				{
					this.Data.OnStringEvent = (triggerWizardComboItem.Object as TriggerEvent).Id;
				}
			}
			// The state GUID list is cleared and rebuilt from the checked shapes, so unchecked
			// shapes drop out. StateName is the ShapeStateName's Name, or else the enum's text, or
			// empty when nothing is selected.
			if (this.Data.OnStringEvent == "OnStateChange")
			{
				this.Data.StatesObjectsGuids.Clear();
				TriggerWizardComboItem triggerWizardComboItem = (TriggerWizardComboItem)this.comboBoxAreNot.SelectedItem;
				this.Data.StatesAreNot = (TriggerWizardAreNot)triggerWizardComboItem.Object;
				ShapeStateName shapeStateName = this.comboBoxStates.SelectedEnum as ShapeStateName;
				this.Data.StateName = ((this.comboBoxStates.SelectedEnum != null) ? ((shapeStateName != null) ? shapeStateName.Name : this.comboBoxStates.SelectedEnum.ToString()) : string.Empty);
				foreach (object listItem in this.checkedListBoxShapes.Items)
				{
					TriggerWizardComboItem triggerWizardComboItem2 = (TriggerWizardComboItem)listItem;
					if (triggerWizardComboItem2.Checked)
					{
						this.Data.StatesObjectsGuids.Add(triggerWizardComboItem2.Guid);
					}
				}
				triggerWizardComboItem = (TriggerWizardComboItem)this.comboBoxEventObject.SelectedItem;
				this.Data.StateInclude = (TriggerWizardInclude)triggerWizardComboItem.Object;
			}
			// This block and the next four share one pattern. The list is created if null, then
			// cleared and refilled from the checked shapes. Since OnStringEvent holds a single
			// value, at most one of these lists is refreshed; the others keep their old contents.
			if (this.Data.OnStringEvent == "OnDrop")
			{
				if (this.Data.DropObjectGuids == null)
				{
					this.Data.DropObjectGuids = new List<Guid>();
				}
				this.Data.DropObjectGuids.Clear();
				foreach (object listItem in this.checkedListBoxShapes.Items)
				{
					TriggerWizardComboItem triggerWizardComboItem3 = (TriggerWizardComboItem)listItem;
					if (triggerWizardComboItem3.Checked)
					{
						this.Data.DropObjectGuids.Add(triggerWizardComboItem3.Guid);
					}
				}
			}
			if (this.Data.OnStringEvent == "OnIntersect")
			{
				if (this.Data.IntersectObjectGuids == null)
				{
					this.Data.IntersectObjectGuids = new List<Guid>();
				}
				this.Data.IntersectObjectGuids.Clear();
				foreach (object listItem in this.checkedListBoxShapes.Items)
				{
					TriggerWizardComboItem triggerWizardComboItem4 = (TriggerWizardComboItem)listItem;
					if (triggerWizardComboItem4.Checked)
					{
						this.Data.IntersectObjectGuids.Add(triggerWizardComboItem4.Guid);
					}
				}
			}
			if (this.Data.OnStringEvent == "OnStopIntersect")
			{
				if (this.Data.StopIntersectObjectGuids == null)
				{
					this.Data.StopIntersectObjectGuids = new List<Guid>();
				}
				this.Data.StopIntersectObjectGuids.Clear();
				foreach (object listItem in this.checkedListBoxShapes.Items)
				{
					TriggerWizardComboItem triggerWizardComboItem5 = (TriggerWizardComboItem)listItem;
					if (triggerWizardComboItem5.Checked)
					{
						this.Data.StopIntersectObjectGuids.Add(triggerWizardComboItem5.Guid);
					}
				}
			}
			if (this.Data.OnStringEvent == "OnHover")
			{
				if (this.Data.HoverObjectGuids == null)
				{
					this.Data.HoverObjectGuids = new List<Guid>();
				}
				this.Data.HoverObjectGuids.Clear();
				foreach (object listItem in this.checkedListBoxShapes.Items)
				{
					TriggerWizardComboItem triggerWizardComboItem6 = (TriggerWizardComboItem)listItem;
					if (triggerWizardComboItem6.Checked)
					{
						this.Data.HoverObjectGuids.Add(triggerWizardComboItem6.Guid);
					}
				}
			}
			if (this.Data.OnStringEvent == "OnClicksOutSide")
			{
				if (this.Data.ClickOutSideObjectGuids == null)
				{
					this.Data.ClickOutSideObjectGuids = new List<Guid>();
				}
				this.Data.ClickOutSideObjectGuids.Clear();
				foreach (object listItem in this.checkedListBoxShapes.Items)
				{
					TriggerWizardComboItem triggerWizardComboItem7 = (TriggerWizardComboItem)listItem;
					if (triggerWizardComboItem7.Checked)
					{
						this.Data.ClickOutSideObjectGuids.Add(triggerWizardComboItem7.Guid);
					}
				}
			}
			// When no event object is selected, VariableChangeGuid is set to Guid.Empty.
			if (this.Data.OnStringEvent == "OnVariableValueChange")
			{
				TriggerWizardComboItem triggerWizardComboItem8 = this.comboBoxEventObject.SelectedItem as TriggerWizardComboItem;
				this.Data.VariableChangeGuid = ((triggerWizardComboItem8 != null) ? triggerWizardComboItem8.Guid : Guid.Empty);
			}
			// Both combos need a selection. If the object item itself wraps a TriggerAction, that
			// action is taken and no target GUID is stored. Otherwise the action comes from the
			// action combo. A custom action packs the object GUID with the enum name, and a
			// built-in action stores the GUID in its own field.
			if (this.comboBoxAction.SelectedItem != null && this.comboBoxActionObject.SelectedItem != null)
			{
				TriggerWizardComboItem triggerWizardComboItem9 = (TriggerWizardComboItem)this.comboBoxActionObject.SelectedItem;
				if (triggerWizardComboItem9.Object is TriggerAction triggerAction)
				{
					this.Data.Action = triggerAction.Action;
				}
				else
				{
					TriggerWizardComboItem triggerWizardComboItem = (TriggerWizardComboItem)this.comboBoxAction.SelectedItem;
					if (triggerWizardComboItem.Object is TriggerAction)
					{
						TriggerAction triggerAction2 = (TriggerAction)triggerWizardComboItem.Object;
						this.Data.Action = triggerAction2.Action;
						if (triggerAction2.IsCustomAction)
						{
							this.Data.CustomActionData = CustomActionDataCreator.Create(triggerWizardComboItem9.Guid, triggerAction2.EnumName);
						}
						else
						{
							if (this.Data.Action == Action.jumpToSlide)
							{
								this.Data.JumpToSlideGuid = triggerWizardComboItem9.Guid;
							}
							else
							{
								if (this.Data.Action == Action.jumpToScene)
								{
									this.Data.JumpToSceneGuid = triggerWizardComboItem9.Guid;
								}
								else
								{
									if (this.Data.Action == Action.LightboxSlide)
									{
										this.Data.LightBoxSlideGuid = triggerWizardComboItem9.Guid;
										this.Data.LightBoxShowNavigation = this.checkBoxOption.Checked;
									}
									else
									{
										// The target shape gets the named state if it lacks one,
										// so the trigger does not point to a state that does not
										// exist.
										if (this.Data.Action == Action.changeShapeState)
										{
											IShape shape = this.FindShape(this.Data.SetShapeStateGuid);
											if (shape != null)
											{
												shape.AddStateIfNeeded(this.Data.SetShapeStateName);
											}
										}
										else
										{
											if (this.Data.Action == Action.Move)
											{
												this.AddNewMotionPathIfNeeded(this.Data);
											}
											else
											{
												// For CompleteCourse the object item's Object is
												// read as a bool, which gives the completion status.
												if (this.Data.Action == Action.CompleteCourse)
												{
													this.Data.PositiveCompletionStatus = (bool)triggerWizardComboItem9.Object;
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			// A close-window action that targets a frame always has LightBoxShowNavigation set to
			// true.
			if (this.comboBoxAction.SelectedItem != null && this.Data.Action == Action.CloseWindow && this.Data.FrameActionGuid != Guid.Empty)
			{
				this.Data.LightBoxShowNavigation = true;
			}
			if (this.Data.Action == Action.jumpToFileUrl)
			{
				if (!this.textBoxEx.Text.Contains("http") && !this.textBoxEx.Text.Contains("www."))
				{
					if (File.Exists(this.textBoxEx.Text) && this.trigger.Data != null && this.textBoxEx.Text != this.trigger.Data.Open)
					{
						ProjectFile.Current.Assets.CreateAsset(this.textBoxEx.Text, null, false);
					}
				}
				else
				{
					this.trigger.Data.OpenOptions = this.Data.OpenOptions;
				}
			}
			if (this.Data.Action == Action.adjustVar)
			{
				// Index 1 selects variable mode and index 2 selects random mode. Index 0 leaves
				// both flags false. Variable1Guid is empty when no variable is chosen.
				this.Data.UseVariable1 = (this.ValueOrVariableCombo.SelectedIndex == 1);
				this.Data.UseRandom = (this.ValueOrVariableCombo.SelectedIndex == 2);
				TriggerWizardComboItem triggerWizardComboItem10 = (TriggerWizardComboItem)this.comboboxVariable1.SelectedItem;
				this.Data.Variable1Guid = ((triggerWizardComboItem10 != null) ? triggerWizardComboItem10.Guid : Guid.Empty);
			}
			// Deletions flagged by the delete button are only applied here. Walking backwards
			// keeps the indices still to visit valid after RemoveAt. For example, with three
			// conditions flagged at 0 and 2: i=2 is removed, i=1 is kept, then i=0 is removed.
			for (int i = this.Trigger.Conditions.Count - 1; i >= 0; i--)
			{
				if (this.Trigger.Conditions[i].MarkedForDeleting)
				{
					this.Trigger.Conditions[i].MarkedForDeleting = false;
					this.Trigger.MakeDirty();
					this.Trigger.Conditions.RemoveAt(i);
				}
			}
			// With no conditions left, the else branch is removed from Data.
			if (!Enumerable.Any<ITriggerConditionItem>(this.Trigger.Conditions))
			{
				this.Data.RemoveElseTrigger();
			}
			this.Trigger.CheckConditionShapeStates();
			// The hot key is always copied, whatever the event. RestoreOnMouseLeave is copied only
			// for OnMouseHover.
			this.Data.OnKeyPressData = this.hotKey.Keys;
			if (this.Data.OnStringEvent == "OnMouseHover")
			{
				this.Data.RestoreOnMouseLeave = this.checkBoxRestoreOnMouseLeave.Checked;
			}
			this.UpdateDataFromEventObjectSelection();
		}
		/// <summary>
		/// Acts only when the move target is found, it has no motion path yet, and a non-default
		/// path kind is chosen. The shape's slide is made the selected time manager before the path
		/// is created. Only when creation reports false are the trigger's motion path GUID copied
		/// back and the earlier time manager restored.
		/// </summary>
		private void AddNewMotionPathIfNeeded(ITriggerData dataParam)
		{
			IShape shape = this.FindShape(dataParam.MoveShapeGuid);
			if (shape != null && dataParam.MotionPathGuid == Guid.Empty)
			{
				ShapeMotionAnimation newMotionPath = dataParam.NewMotionPath;
				if (newMotionPath != ShapeMotionAnimation.Default)
				{
					Zaldaren.Timeline.Interfaces.Model.ITimeManager selectedTimeManager = ProjectFile.TimelineService.TimeManager;
					ProjectFile.TimelineService.TimeManagerController.SetSelectedTimeManager(shape.Slide as Zaldaren.Timeline.Interfaces.Model.ITimeManager, Zaldaren.Timeline.Interfaces.Model.TimeManagerChangeReason.SelectedOnScene);
					bool flag = true;
					try
					{
						flag = MotionPathCreationHelper.CreateMotionPath(newMotionPath, shape, this.Trigger);
					}
					finally
					{
						if (!flag)
						{
							this.Data.MotionPathGuid = this.Trigger.Data.MotionPathGuid;
							ProjectFile.TimelineService.TimeManagerController.SetSelectedTimeManager(selectedTimeManager, Zaldaren.Timeline.Interfaces.Model.TimeManagerChangeReason.None);
						}
					}
				}
			}
		}
		/// <summary>
		/// Counts the checked shapes in the list, or 0 when the list is empty.
		/// </summary>
		private int CheckedItemsCount
		{
			get
			{
				int num = 0;
				foreach (object obj in this.checkedListBoxShapes.Items)
				{
					if (((TriggerWizardComboItem)obj).Checked)
					{
						num++;
					}
				}
				return num;
			}
		}
		/// <summary>
		/// Ignored while data loads. Items that cannot be selected are skipped by one step: up when
		/// the up flag is set and the target index is above 0, otherwise down if there is room.
		/// Setting SelectedIndex raises the change again, so skipping repeats. For example, at
		/// index 2 with up set, the selection moves to 1; at index 1 with up set, 0 is not above 0,
		/// so it moves to 2.
		/// </summary>
		private void ComboBoxStatesSelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.LoadingData)
			{
				return;
			}
			ComboBox comboBox = sender as ComboBox;
			if (comboBox != null)
			{
				if (comboBox.SelectedItem == null)
				{
					return;
				}
				if (!((TriggerWizardComboItem)comboBox.SelectedItem).CanSelect)
				{
					if (this.up && comboBox.SelectedIndex - 1 > 0)
					{
						this.up = false;
						comboBox.SelectedIndex--;
					}
					else
					{
						if (comboBox.SelectedIndex + 1 <= comboBox.Items.Count - 1)
						{
							comboBox.SelectedIndex++;
						}
					}
				}
			}
			this.CheckForValidShapeStates();
		}
		/// <summary>
		/// Each listed shape is valid only when a state is selected and the shape has it. With no
		/// state selected every item is invalid. The flag buttons are then updated and the list
		/// repainted.
		/// </summary>
		private void CheckForValidShapeStates()
		{
			foreach (object obj in this.checkedListBoxShapes.Items)
			{
				TriggerWizardComboItem triggerWizardComboItem = (TriggerWizardComboItem)obj;
				ShapeStateName shapeStateName = this.comboBoxStates.SelectedEnum as ShapeStateName;
				triggerWizardComboItem.Valid = (this.comboBoxStates.SelectedEnum != null && this.ItemHasState(triggerWizardComboItem, (shapeStateName != null) ? shapeStateName.Name : this.comboBoxStates.SelectedEnum.ToString()));
			}
			this.UpdateFlagButtons();
			this.checkedListBoxShapes.Invalidate();
		}
		private bool ItemHasState(TriggerWizardComboItem item, string statename)
		{
			// Normal and Hidden count as present on every item, shape or not. Other names need a
			// case-insensitive match among the shape's states, and items that are not shapes
			// return false.
			if (statename.Equals("Normal", StringComparison.OrdinalIgnoreCase) || statename.Equals("Hidden", StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
			IShapeStates shapeStates = null;
			if (item.Object is IShape)
			{
				shapeStates = ((IShape)item.Object).States;
			}
			if (shapeStates != null)
			{
				foreach (IShapeState shapeState in shapeStates.AsReadOnly())
				{
					if (shapeState.Name.Equals(statename, StringComparison.OrdinalIgnoreCase))
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Hides the base member and returns the application-wide tooltip provider.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public static new IToolTipProvider ToolTipProvider
		{
			get
			{
				return ZaldarenApplication.ToolTipProvider;
			}
		}
		[DefaultValue("")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string Tooltip
		{
			get
			{
				return this.tooltip;
			}
			// An unchanged value does nothing. A new value is always stored, but it is pushed to
			// the provider only outside design mode and only when a provider exists.
			set
			{
				if (this.tooltip == value)
				{
					return;
				}
				this.tooltip = value;
				if (Zaldaren.Configuration.IDE.DesignMode)
				{
					return;
				}
				if (TriggerWizard.ToolTipProvider != null)
				{
					TriggerWizard.ToolTipProvider.SetToolTip(this, this.Tooltip, false);
				}
			}
		}
		private void ButtonAddCondition_Click(object sender, EventArgs e)
		{
			this.EditAndOrTrigger(null);
		}
		private void ButtonEditCondition_Click(object sender, EventArgs e)
		{
			this.EditSelectedCondition();
		}
		/// <summary>
		/// Deletion is deferred: the condition is only flagged and taken out of the list box.
		/// OkButtonClick removes it from the trigger, and CancelButtonClick clears the flag. After
		/// removing the last item, the previous one is selected. Otherwise the same index, now the
		/// next item, is selected, or -1 when the list is empty. For example, deleting index 2 of 3
		/// selects 1, and deleting index 0 of 3 selects 0.
		/// </summary>
		private void ButtonDeleteCondition_Click(object sender, EventArgs e)
		{
			if (this.listBoxConditions.SelectedItem != null)
			{
				((ITriggerConditionItem)this.listBoxConditions.SelectedItem).MarkedForDeleting = true;
				int selectedIndex = this.listBoxConditions.SelectedIndex;
				this.listBoxConditions.Items.RemoveAt(this.listBoxConditions.SelectedIndex);
				if (this.listBoxConditions.Items.Count <= selectedIndex && this.listBoxConditions.Items.Count > 0)
				{
					this.listBoxConditions.SelectedIndex = selectedIndex - 1;
				}
				else
				{
					this.listBoxConditions.SelectedIndex = ((this.listBoxConditions.Items.Count > 0) ? selectedIndex : -1);
				}
				this.UpdateConditionUi();
			}
		}
		/// <summary>
		/// The event list and its selection are reloaded after every condition change. Edit and
		/// delete are enabled only while an item is selected.
		/// </summary>
		private void UpdateConditionUi()
		{
			bool flag = this.listBoxConditions.SelectedItem != null;
			this.LoadEvents();
			this.UpdateOnEventIndex();
			this.listBoxConditions.Enabled = true;
			this.ButtonAddCondition.Enabled = true;
			this.ButtonEditCondition.Enabled = flag;
			this.ButtonDeleteCondition.Enabled = flag;
		}
		/// <summary>
		/// A null item means a new condition. It is added to Trigger.Conditions at once and flagged
		/// IsTemp, so Cancel can find it. If the dialog is accepted it is appended and selected;
		/// otherwise it is removed and disposed. An existing item is edited in place with no
		/// rollback here.
		/// </summary>
		private void EditAndOrTrigger(ITriggerConditionItem item)
		{
			ITriggerConditionItem triggerConditionItem = item;
			if (item == null)
			{
				triggerConditionItem = this.Trigger.Conditions.AddCondition(delegate(ITriggerConditionItem i)
				{
					i.IsTemp = true;
				});
			}
			// The provider is set as the trigger's ITrigger only when that is still unset.
			Guid triggerGuid = (this.SelectedProvider == null) ? Guid.Empty : ((ITrigger)this.SelectedProvider).Guid;
			if (this.SelectedProvider != null && this.Trigger.ITrigger == null)
			{
				this.Trigger.ITrigger = (this.SelectedProvider as ITrigger);
			}
			if (TriggerAddAndOr.ShowAddAndOr(this.Trigger, triggerConditionItem, triggerGuid))
			{
				if (item == null)
				{
					this.listBoxConditions.SelectedIndex = this.listBoxConditions.Items.Add(triggerConditionItem);
					triggerConditionItem.Trigger = this.Trigger;
				}
			}
			else if (item == null)
			{
				this.Trigger.Conditions.Remove(triggerConditionItem);
				triggerConditionItem.Dispose();
			}
			this.UpdateConditionUi();
			this.listBoxConditions.Invalidate();
		}
		private void LoadConditions()
		{
			// Rebuilds the list from the trigger, skipping conditions flagged for deletion. IsTemp
			// is cleared on each loaded condition, so conditions present at load are never removed
			// by Cancel. EndUpdate sits in the finally so list redraw is not left suspended.
			this.listBoxConditions.BeginUpdate();
			try
			{
				this.listBoxConditions.Items.Clear();
				foreach (ITriggerConditionItem triggerConditionItem in this.Trigger.Conditions)
				{
					if (!triggerConditionItem.MarkedForDeleting)
					{
						triggerConditionItem.IsTemp = false;
						_ = this.listBoxConditions.Items.Add(triggerConditionItem);
					}
				}
			}
			finally
			{
				this.listBoxConditions.EndUpdate();
			}
		}
		private void listBoxConditions_DrawItem(object sender, DrawItemEventArgs e)
		{
			// An index outside the items, such as -1 on an empty list, is filled with the window
			// colour only.
			if (e.Index >= this.listBoxConditions.Items.Count | e.Index < 0)
			{
				using (SolidBrush solidBrush = new SolidBrush(base.ColorTable.WindowColor))
				{
					e.Graphics.FillRectangle(solidBrush, e.Bounds);
				}
				return;
			}
			ITriggerConditionItem triggerConditionItem = (ITriggerConditionItem)this.listBoxConditions.Items[e.Index];
			// The description is computed once, outside the buffered paint callback, and captured
			// by it.
			string text = triggerConditionItem.GetDescription(e.Index, e.Bounds.Width, 1, e.Font, e.Graphics);
			Zaldaren.Drawing.Painter.BufferedPaintItemControlItem(e.Graphics, e.Bounds, Point.Empty, delegate(Graphics graphics, Rectangle paintBounds)
			{
				this.DrawTriggerCondition(graphics, e.State, e.Index, text, paintBounds);
			}, null);
		}
		private void DrawTriggerCondition(Graphics graphics, DrawItemState drawItemState, int conditionIndex, string conditionText, Rectangle conditionBounds)
		{
			Color backColor = base.ColorTable.WindowColor;
			Color textColor = base.ColorTable.WindowTextColor;
			// Hover wins over selection. A selected row uses the window colour for its text to
			// contrast with the selected background.
			if (conditionIndex == this.listBoxConditionsIndex)
			{
				backColor = MetroTheme.ColorTable.TriggerHoverColor;
			}
			else if ((drawItemState & DrawItemState.Selected) == DrawItemState.Selected)
			{
				backColor = MetroTheme.ColorTable.TriggerSelectedColor;
				textColor = base.ColorTable.WindowColor;
			}
			using (SolidBrush solidBrush = new SolidBrush(backColor))
			{
				graphics.FillRectangle(solidBrush, conditionBounds);
			}
			DrawText(graphics, conditionText, this.listBoxConditions.Font, false, textColor, conditionBounds, 0);
		}
		private void ListBoxConditionsSelectedIndexChanged(object sender, EventArgs e)
		{
			// Edit and delete stay enabled only while the list has a selected item.
			this.ButtonDeleteCondition.Enabled = (this.listBoxConditions.Items.Count > 0 && this.listBoxConditions.SelectedIndex > -1);
			this.ButtonEditCondition.Enabled = (this.listBoxConditions.Items.Count > 0 && this.listBoxConditions.SelectedIndex > -1);
		}
		private void ListBoxConditionsDoubleClick(object sender, EventArgs e)
		{
			this.EditSelectedCondition();
		}
		private void EditSelectedCondition()
		{
			if (this.listBoxConditions.SelectedItem != null)
			{
				ITriggerConditionItem item = (ITriggerConditionItem)this.listBoxConditions.SelectedItem;
				this.EditAndOrTrigger(item);
			}
		}
		private void CancelButtonClick(object sender, EventArgs e)
		{
			// Conditions accepted in this session but not confirmed by OK are still IsTemp and are
			// removed from the trigger. The loop walks the list box, so removing from the trigger
			// does not disturb it. All deletion flags are then cleared, which cancels pending
			// deletions; edits to existing conditions are not reverted.
			for (int i = 0; i < this.listBoxConditions.Items.Count; i++)
			{
				ITriggerConditionItem triggerConditionItem = (ITriggerConditionItem)this.listBoxConditions.Items[i];
				if (triggerConditionItem.IsTemp)
				{
					this.Trigger.Conditions.Remove(triggerConditionItem);
				}
			}
			foreach (ITriggerConditionItem triggerConditionItem2 in this.Trigger.Conditions)
			{
				triggerConditionItem2.MarkedForDeleting = false;
			}
		}
		private void ButtonShowConditions_Click(object sender, EventArgs e)
		{
			this.ShowConditions = !this.ShowConditions;
		}
		private void ButtonNewVariable_Click(object sender, EventArgs e)
		{
			using (VariableEditor variableEditor = new VariableEditor())
			{
				variableEditor.Variable = null;
				if (variableEditor.ShowDialog() == DialogResult.OK)
				{
					// The new variable is added to the trigger. The read-write variable list is
					// reloaded so it shows the variable, and the variable is then selected by
					// GUID. Operators and variable UI are refreshed only when that selection
					// succeeds.
					Variable variable = new Variable(variableEditor.VariableName, variableEditor.VariableDataType, variableEditor.VariableValue)
					{
						IsRandom = variableEditor.Random,
						RandomMin = variableEditor.RandomMin,
						RandomMax = variableEditor.RandomMax
					};
					this.Trigger.AddVariable(variable);
					TriggerWizard.LoadVariables(this.comboBoxActionObject, null, VariableAccess.readwrite, false);
					this.Data.VariableGuid = variable.Guid;
					this.comboBoxActionObject.SelectedIndex = FindIndexOfGuid(this.comboBoxActionObject, this.Data.VariableGuid);
					if (this.comboBoxActionObject.SelectedItem != null)
					{
						TriggerWizardComboItem triggerWizardComboItem = (TriggerWizardComboItem)this.comboBoxActionObject.SelectedItem;
						TriggerWizard.LoadOperators(this.comboBoxOperators, triggerWizardComboItem.Guid, false);
						this.UpdateVarUi(triggerWizardComboItem.Object as IVariable);
					}
					this.comboBoxActionObject.Focus();
				}
			}
		}
		private void ButtonOpen_Click(object sender, EventArgs e)
		{
			// For JavaScript the script is replaced only when the editor dialog confirms. Every
			// other action opens a file instead.
			if (this.Data.Action == Action.executeJavaScript)
			{
				string javaScript = this.Data.JavaScript;
				if (JavaScriptDialog.ShowJavaScriptDialog(ref javaScript))
				{
					this.Data.JavaScript = javaScript;
					return;
				}
			}
			else
			{
				this.OpenFile();
			}
		}
		private void ButtonTestUrlClick(object sender, EventArgs e)
		{
			bool flag = false;
			if (this.textBoxEx.Text.Contains("http") || this.textBoxEx.Text.Contains("www."))
			{
				flag = CommonUtils.OpenLink(this.textBoxEx.Text);
			}
			else
			{
				flag = File.Exists(this.textBoxEx.Text);
				if (flag)
				{
					try
					{
						_ = System.Diagnostics.Process.Start("explorer.exe", "/select, \"" + this.textBoxEx.Text + "\"");
					}
					catch
					{
					}
				}
			}
			if (!flag)
			{
				_ = MessageBoxEx.ShowInformation(Properties.Resources.InvalidURLOrfileNotFound, MessageBoxButtons.OK);
			}
		}
		private void buttonWindow_Click(object sender, EventArgs e)
		{
			HyperlinkBrowserOptions.Show(this.Data.OpenOptions, this);
		}
		private void listBoxConditions_MouseMove(object sender, MouseEventArgs e)
		{
			// IndexFromPoint gives -1 away from items. Repainting only on a change of index avoids
			// redrawing on every mouse move.
			int num = this.listBoxConditions.IndexFromPoint(e.Location);
			if (num != this.listBoxConditionsIndex)
			{
				this.listBoxConditionsIndex = num;
				this.listBoxConditions.Invalidate();
			}
		}
		private void listBoxConditions_MouseLeave(object sender, EventArgs e)
		{
			// Clears hover so no row stays highlighted after the pointer leaves.
			if (this.listBoxConditionsIndex > -1)
			{
				this.listBoxConditionsIndex = -1;
				this.listBoxConditions.Invalidate();
			}
		}
		private void comboBoxAnimations_SelectionChangeCommitted(object sender, EventArgs e)
		{
			// Ignored while data loads, and a null selection leaves the stored animation GUID
			// unchanged.
			if (this.LoadingData)
			{
				return;
			}
			TriggerWizardComboItem triggerWizardComboItem = (TriggerWizardComboItem)this.comboBoxAnimations.SelectedItem;
			if (triggerWizardComboItem != null)
			{
				this.Data.AnimationGuid = triggerWizardComboItem.Guid;
			}
		}
		private void comboBoxTime_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Index 0 shows the seconds input and index 1 shows the cue-point list. Any other
			// index hides both.
			this.numericUpDownTime.Visible = (this.comboBoxTime.SelectedIndex == 0);
			this.comboBoxCuePoint.Visible = (this.comboBoxTime.SelectedIndex == 1);
		}
		private void comboBoxSeekTime_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.numericUpDownSeekTime.Visible = (this.comboBoxSeekTime.SelectedIndex == 0);
			this.comboBoxSeekCuePoint.Visible = (this.comboBoxSeekTime.SelectedIndex == 1);
		}
		private void numericUpDownTime_ValueChanged(object sender, EventArgs e)
		{
			this.Data.Time = TimeSpan.FromSeconds(this.numericUpDownTime.Value);
		}
		private void numericUpDownSeekTime_ValueChanged(object sender, EventArgs e)
		{
			// Suppressed while the seek UI is being set up. Entering seconds resets the cue point
			// to -1, so a seek uses either a time or a cue point, never both.
			if (this.settingUpSeekTimelineUi)
			{
				return;
			}
			this.Data.SeekTimelineData.TimeSeconds = this.numericUpDownSeekTime.Value;
			this.Data.SeekTimelineData.CuePoint = -1;
		}
		private void comboBoxCuePoint_SelectedIndexChanged(object sender, EventArgs e)
		{
			// With no marker selected, CuePoint becomes 0 and Time is left as it was. With a
			// marker, Time follows its time read as milliseconds, so 1500 becomes 1.5 seconds.
			Zaldaren.Timeline.Model.Marker marker = this.comboBoxCuePoint.SelectedItem as Zaldaren.Timeline.Model.Marker;
			int key = (marker != null) ? marker.Id : 0;
			this.Data.CuePoint = key;
			if (marker != null)
			{
				this.Data.Time = TimeSpan.FromMilliseconds((double)marker.Time);
			}
		}
	}
}
