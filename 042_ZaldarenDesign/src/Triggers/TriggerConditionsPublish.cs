/*
 * Builds the player-side condition structure for one trigger's actions. Publish wraps the actions
 * in an if-then whose root AND group collects three kinds of checks: the authored conditions,
 * drop-target or hover-target checks, and state-change checks for the event. CreateConditions
 * turns the authored list into OR-separated AND groups. Each item becomes a between group, a
 * lightbox window test, a language compare or a CreateBwCompare result. Target shapes are resolved
 * to keys relative to the published object, so each compare names the right player property. When
 * no statement ends up in the root group, the actions are added to the event directly and run
 * unconditionally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object.Mouse.Drag;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Properties;
using Zaldaren.Windows.Forms.Publishing;

namespace Zaldaren.Design.Triggers;

#region ================== TriggerConditionsPublish ==================

/// <summary>
/// Stateless helpers; every method works only on its arguments and on the condition objects it
/// creates.
/// </summary>
internal static class TriggerConditionsPublish
{

	#region ================== Static ==================

	/// <summary>
	/// Entry point for one trigger. The then-actions end up either directly on bwEvent or inside
	/// one bwActIfThen. Else-actions are attached only to that if-then.
	/// </summary>
	public static void Publish(IPlayerService service, List<bwAction> actions, List<bwAction> elseActions, bwObject bwObject, IActionList bwEvent, ITriggerBase trigger, object context)
	{
		// With no then-actions nothing is published, not even the else-actions.
		if (actions == null || actions.Count == 0)
		{
			return;
		}

		// Without a trigger there are no conditions, so the actions are added to the event
		// unconditionally, in list order.
		if (trigger == null)
		{
			foreach (var action in actions)
			{
				bwEvent.AddUserAction(action);
			}

			return;
		}

		var tc = trigger.Conditions;

		// The root if-then and its AND group are built first, so that every condition source below
		// can append to the same rootAnd.
		bwActIfThen rootIfThen = new bwActIfThen();
		rootIfThen.Condition = new bwCondition();
		var rootAnd = new bwAnd();
		rootIfThen.Condition.Statement = rootAnd;

		// Authored conditions come first and add at most one statement: a single AND group, or an
		// OR of groups.
		CreateConditions(service, bwObject, trigger, context, tc, rootAnd);


		//add bwconditiongroup if this is a drag event
		#region ================== Drag & Drop ==================

		if (trigger.Data.OnStringEvent == "OnDrop")
		{
			// Several drop targets become an OR of equality tests on DropTargetId. For example,
			// two GUIDs give bwOr(DropTargetId == key1, DropTargetId == key2), with each key from
			// GetUniqueKey.
			if (trigger.Data.DropObjectGuids.Count > 1)
			{
				var orCondition = new bwOr();

				foreach (var guid in trigger.Data.DropObjectGuids)
				{
					orCondition.Statements.Add(new bwCompare(eCompareOp.eq, "DropTargetId", eValueType.var, guid.GetUniqueKey(), eValueType.str));
				}

				rootAnd.Statements.Add(orCondition);
			}
			else
			{
				// A single target is compared directly. With no targets the compare is against an
				// empty string.
				var bwCompCondition = new bwCompare(eCompareOp.eq, "DropTargetId", eValueType.var, trigger.Data.DropObjectGuids.Count > 0 ? trigger.Data.DropObjectGuids[0].GetUniqueKey() : "", eValueType.str);
				rootAnd.Statements.Add(bwCompCondition);
			}
		}

		#endregion

		//add bwconditiongroup if this is a drag event
		#region ================== Drag & Drop ==================

		if (trigger.Data.OnStringEvent == "OnHover")
		{
			// Hover-target checks are skipped for the Emphasize action, unless the event is a
			// drag-over event.
			if ((trigger.Data.Action != Action.Emphasize) || (bwEvent is bwEvtDragOver))
			{
				if (trigger.Data.HoverObjectGuids.Count > 1)
				{
					var orCondition = new bwOr();

					foreach (var guid in trigger.Data.HoverObjectGuids)
					{
						orCondition.Statements.Add(new bwCompare(eCompareOp.eq, "DragOverId", eValueType.var, guid.GetUniqueKey(), eValueType.str));
					}

					rootAnd.Statements.Add(orCondition);
				}
				else
				{
					var bwCompCondition = new bwCompare(eCompareOp.eq, "DragOverId", eValueType.var, trigger.Data.HoverObjectGuids.Count > 0 ? trigger.Data.HoverObjectGuids[0].GetUniqueKey() : "", eValueType.str);
					rootAnd.Statements.Add(bwCompCondition);
				}
			}
		}
		else if (trigger.Data.OnStringEvent == "OnStateChange")
		{
			bwConditionGroup bwStateGroup = null;

			// Maps the include choice to a group type: includeAll gives AND, includeAnyOf gives
			// OR, includeNoneOf gives NOR. NOR is true only when no listed object is in the state.
			switch (trigger.Data.StateInclude)
			{
				case TriggerWizardInclude.includeAll:
					bwStateGroup = new bwAnd();
					break;
				case TriggerWizardInclude.includeAnyOf:
					bwStateGroup = new bwOr();
					break;
				case TriggerWizardInclude.includeNoneOf:
					bwStateGroup = new bwNor();
					break;
				default:
					break;
			}

			// For any other include value the group stays null and no per-object compares are
			// built.
			if (bwStateGroup != null)
			{
				foreach (var targetObjectGuid in trigger.Data.StatesObjectsGuids)
				{
					// Each listed object adds its own compare or compares to the same group.
					AddBwStateChangeCompare(trigger, bwObject, bwStateGroup, targetObjectGuid, context);
				}
			}

			rootAnd.Statements.Add(bwStateGroup);
		}
		#endregion

		// The if-then is added to the event when there are authored conditions or when any drop,
		// hover or state statement was appended.
		if (tc.Count != 0 || (tc.Count == 0) && rootAnd.Statements is { Count: > 0 })
		{
			bwEvent.AddUserAction(rootIfThen);
		}

		// True only when there are no authored conditions and rootAnd holds no statements. In that
		// case the actions go straight onto the event; otherwise they become the if-then's
		// then-actions.
		if ((tc.Count == 0) && (rootAnd.Statements == null) || (tc.Count == 0) && (rootAnd.Statements != null) && (rootAnd.Statements.Count == 0))
		{
			foreach (var action in actions)
			{
				bwEvent.AddUserAction(action);
			}
		}
		else
		{
			foreach (var action in actions)
			{
				rootIfThen.AddThenAction(action);
			}
		}

		// Else-actions are always attached to rootIfThen. They reach the event only when
		// rootIfThen was added above.
		foreach (var elseAction in elseActions)
		{
			rootIfThen.AddElseAction(elseAction);
		}
	}

	#endregion

	#region ================== CreateConditions ==================

	/// <summary>
	/// Produces an OR of AND groups from the flat list. Each item joins the current AND group, and
	/// an item marked Or starts a new group first. For example, A, B(Or), C(And) gives (A) OR (B
	/// AND C). If the first item is marked Or, the initial group stays empty and is still one
	/// branch.
	/// </summary>
	private static void CreateConditions(IPlayerService service, bwObject bwObject, ITriggerBase trigger, object context, ITriggerConditions conditions, bwConditionGroup parentConditionGroup)
	{
		if (conditions == null || conditions.Count == 0)
		{
			return;
		}

		List<bwConditionStatement> statements = [];

		var currentAndgroup = new bwAnd();
		statements.Add(currentAndgroup);

		foreach (var condition in conditions)
		{
			if (condition.AndOr == TriggerANDOR.Or)
			{
				currentAndgroup = new bwAnd();
				statements.Add(currentAndgroup);
			}

			currentAndgroup.Statements.AddRange(CreateCompareStatements(condition));
		}

		// A single group is added as is; two or more groups are wrapped in one bwOr.
		parentConditionGroup.Statements.Add(statements.Count != 1
			? new bwOr { Statements = statements }
			: statements[0]);
		return;

		// Local function; it captures service, trigger, bwObject and context from the enclosing
		// call. It returns one or more statements for one condition item.
		bwConditionStatement[] CreateCompareStatements(ITriggerConditionItem condition)
		{
			// Between is handled here as a self-contained AND of two range compares, so
			// CreateBwCompare never sees it.
			if (condition._Operator == Operators.Between)
			{
				return [CreateBetweenGroup(trigger, condition, bwObject, context)];
			}
			else
			{
				if (condition.TriggerConditionDataType == TriggerConditionDataType.WindowType)
				{
					// Window-type items test the slide's window against both lightbox window
					// names. The operator is eq when LightBoxed and noteq otherwise.
					bwConditionStatement[] LightBoxCondition =
						[
							CreateTestForLightBoxCondition(trigger, condition, bwObject, context, "LightboxControlsWnd"),
							CreateTestForLightBoxCondition(trigger, condition, bwObject, context, "LightboxWnd")
						];
						
					// When LightBoxed, the two eq tests are ORed: the window is either lightbox
					// window.
					if (condition.LightBoxed)
					{
						bwConditionStatement[] array = [new bwOr { Statements = LightBoxCondition.ToList() }];
						return array;
					}

					// When not LightBoxed, the two noteq tests are returned separately and land in
					// the AND group: the window is neither lightbox window.
					return LightBoxCondition;
				}
				// The language compare lowercases Value1 and uses the item's mapped operator
				// against the language variable path.
				if (condition.TriggerConditionDataType == TriggerConditionDataType.Language)
				{
					bwConditionStatement[] array =
					[
						new bwCompare(OperatorToCompareOp(condition._Operator), Variables.LanguageVariablePropertyPath, eValueType.var, condition.Value1.ToLower(), eValueType.str)
					];

					return array;
				}
				else
				{
					// Compare
					bwConditionStatement[] array = [CreateBwCompare(service, trigger, condition, bwObject, context)];

					return array;
				}
			}
		}
	}

	#endregion

	#region ================== AddBwStateChangeCompare ==================

	/// <summary>
	/// Appends the compare or compares for one target object to group. The checks use
	/// trigger.Data.StateName, with StatesAreNot choosing eq or noteq. Nothing is added when the
	/// project, the group or the target shape is missing.
	/// </summary>
	private static void AddBwStateChangeCompare(ITriggerBase trigger, bwObject bwObject, bwConditionGroup group, Guid guid, object context)
	{
		var countsAsFalse = false;

		// Converts the state's display name into the shape's state-change variable name.
		var stateName = Shape.GetStateVarChangeName(trigger.Data.StateName);

		if (TriggerPublish.ProjectFromTrigger(trigger) != null)
		{
			if (group != null)
			{
				var targetShape = TriggerPublish.FindShape(trigger, guid);

				if (targetShape != null)
				{
					// On a click trigger, a shape testing its own visited state reads _savevisited
					// instead of _visited.
					if (trigger.HasClickEvent)
					{
						if (stateName == "_visited" && ReferenceEquals(trigger.ITrigger, targetShape))
						{
							stateName = "_savevisited";
						}
					}

					// Stateless shapes, and the Hidden state, are tested through OnStage instead
					// of a state variable. Visited is excluded, so it keeps its state variable.
					if (targetShape.HasStates == false || string.Compare(trigger.Data.StateName, "Hidden", StringComparison.Ordinal) == 0)
					{
						if (string.Compare(trigger.Data.StateName, "Visited", StringComparison.Ordinal) != 0)
						{
							countsAsFalse = true;	
						}
					}

					//get shape key
					var key = TriggerPublish.GetRelativeKey(bwObject, trigger, context, targetShape);

					//get state name
					var stateName2 = ShapeStatesToPlayerUtilsVarConverter.Convert(trigger.Data.StateName);

					if (countsAsFalse)
					{
						// Hidden is true when OnStage is false. Any other state on a stateless
						// shape requires OnStage to be true.
						if (string.Compare(trigger.Data.StateName, "Hidden", StringComparison.Ordinal) == 0)
						{
							group.AddCompare(trigger.Data.StatesAreNot == TriggerWizardAreNot.IsAre ? eCompareOp.eq : eCompareOp.noteq, PlayerUtils.BuildPath(key, "OnStage"), eValueType.var, false.ToString().ToLowerInvariant(), eValueType.boolean);
						}
						else
						{
							group.AddCompare(trigger.Data.StatesAreNot == TriggerWizardAreNot.IsAre ? eCompareOp.eq : eCompareOp.noteq, PlayerUtils.BuildPath(key, "OnStage"), eValueType.var, true.ToString().ToLowerInvariant(), eValueType.boolean);
						}
					}

					// Hidden is fully covered by the OnStage compare.
					if (string.Compare(trigger.Data.StateName, "Hidden", StringComparison.Ordinal) == 0) return;
					// A shape tested through OnStage that has at most one state has nothing
					// further to compare.
					if (countsAsFalse && targetShape.States.Count <= 1) return;

					// Normal means on stage and with state name _default. Only the _stateName
					// compare takes the negated operator; OnStage is always tested with eq.
					if (string.Compare(trigger.Data.StateName, "Normal", StringComparison.Ordinal) == 0)
					{
						var operatorValue = (trigger.Data.StatesAreNot == TriggerWizardAreNot.IsAre ? eCompareOp.eq : eCompareOp.noteq);

						bwConditionGroup ormore = group;

						// For "is not", the Normal pair goes into a new OR child of group instead
						// of directly into group.
						if (operatorValue == eCompareOp.noteq)
						{
							ormore = new bwOr();
							group.Statements.Add(ormore);
						}

						//Normal
						var normalAnd = new bwAnd();
						normalAnd.AddCompare(eCompareOp.eq, key + ".OnStage", eValueType.var, BridgeWaterValueHelper.GetBooleanString(true), eValueType.boolean);
						normalAnd.AddCompare(operatorValue, PlayerUtils.BuildPath(key, @"_stateName"), eValueType.var, "_default", eValueType.str);
						ormore.Statements.Add(normalAnd);
						
						return;
					}

					// State-name variables are compared as strings against the converted state
					// name.
					if (stateName == "_state"  || stateName == "_stateName")
					{
						group.AddCompare(trigger.Data.StatesAreNot == TriggerWizardAreNot.IsAre ? eCompareOp.eq : eCompareOp.noteq, key + "." + stateName, eValueType.var, stateName2, eValueType.str);
						return;
					}

					// Every other state variable is a boolean flag tested against true.
					group.AddCompare(trigger.Data.StatesAreNot == TriggerWizardAreNot.IsAre ? eCompareOp.eq : eCompareOp.noteq, key + "." + stateName, eValueType.var, @"true", eValueType.boolean);
				}
			}
		}
	}

	#endregion

	#region ================== Private ==================


	/// <summary>
	/// Create test to see if object is in a lightbox window - such as hotmarker
	/// </summary>
	private static bwCompare CreateTestForLightBoxCondition(ITriggerBase trigger, ITriggerConditionItem condition, bwObject bwObject, object context, string valueB)
	{
		// ValueA is the slide's WindowId when the trigger's slide is found. For a player frame
		// link without a slide, ValueA is the current slide id instead. Otherwise ValueA is left
		// unset.
		var bwCompCondition = new bwCompare();

		var slide = TriggerPublish.FindSlideFromTrigger(trigger);

		string key = string.Empty;

		if (slide != null)
		{
			key = TriggerPublish.GetRelativeKey(bwObject, trigger, context, slide);

			//compare use this slide
			bwCompCondition.ValueA = PlayerUtils.BuildPath(key, "WindowId");
		}
		else if (slide == null && trigger.ITrigger is PlayerFrameLink)
		{
			bwCompCondition.ValueA = "_player.CurrentSlideId";
		}

		bwCompCondition.TypeA = eValueType.var;
		bwCompCondition.Operator = condition.LightBoxed ? eCompareOp.eq : eCompareOp.noteq;

		bwCompCondition.TypeB = eValueType.str;
		bwCompCondition.ValueB = valueB;

		return bwCompCondition;
	}

	/// <summary>
	/// Create test using two value comparisons
	/// </summary>
	private static bwCompare[] CreateBetweenComparisons(ITriggerBase trigger, ITriggerConditionItem condition, bwObject bwObject , object context)
	{
		//get variable data
		var variableRefName = trigger.Variables.GetVariableRefName(condition.VariableGuid);
		var variablePropertyPath = trigger.Variables.GetVariablePropertyPath(condition.VariableGuid);
		var templateVariable = trigger.Variables.Find(condition.VariableGuid);

		//create values
		var value1 = condition.FloatValue1.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
		var value2 = condition.FloatValue2.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
		string checkValue;
		eValueType checkValueType;

		// The variable is resolved in one of three ways, the same as in CreateBwCompare. No
		// property path gives _player.<refName>. A property-type template variable gives its own
		// PropertyPath. Anything else gives a path under the root slide's relative key.
		if (string.IsNullOrEmpty(variablePropertyPath))
		{
			//user variable
			checkValue = PlayerUtils.BuildPath("_player", variableRefName);
			checkValueType = eValueType.var;
		}
		else if (templateVariable is { VariableType: VariableType.Property })
		{
			//state variable in item library - eg. staircase
			checkValue = templateVariable.PropertyPath;
			checkValueType = eValueType.var;
		}
		else
		{
			// must be a shape based attempt count
			// replace $shapename with shapename only - mousdown conditions etc use the $name to select the child and _parent for this
			var propPath =  variablePropertyPath.Contains(Variables.AttemptCountVarNameRef, StringComparison.Ordinal) ? trigger.ITrigger.RootSlide.GetVariablePropertyPath(condition.VariableGuid) : variablePropertyPath;
			// Every "$" in the joined string is removed, the key included. For example, "slide1" +
			// ".$Box.count" becomes "slide1.Box.count".
			checkValue = (TriggerPublish.GetRelativeKey(bwObject, trigger, context, trigger.ITrigger.RootSlide) + "." + propPath).Replace("$", string.Empty, StringComparison.Ordinal);
			checkValueType = eValueType.var;
		}

		bwCompare[] array =
		[
			new bwCompare(eCompareOp.gte, checkValue, checkValueType, value1, eValueType.num),
			new bwCompare(eCompareOp.lte, checkValue, checkValueType, value2, eValueType.num)
		];

		return array;
	}

	/// <summary>
	/// Create a between statement using two compares with an and
	/// </summary>
	private static bwAnd CreateBetweenGroup(ITriggerBase trigger, ITriggerConditionItem condition, bwObject bwObject, object context)
	{
		var bwAnd = new bwAnd();
		bwAnd.Statements.AddRange(CreateBetweenComparisons(trigger, condition, bwObject, context));
		return bwAnd;
	}


	/// <summary>
	/// Builds a single compare for a variable condition or a shape condition, or a group for the
	/// sticky-state case. It returns null for Between, and also when no value reference is found.
	/// </summary>
	internal static bwConditionStatement CreateBwCompare(IPlayerService service, ITriggerBase trigger, ITriggerConditionItem condition, bwObject bwObject,  object context)
	{
		bwCompare bwCompCondition = null;
		bwConditionStatement bwstate = null;

		if (condition._Operator == Operators.Between)
		{
			return bwCompCondition;
		}

		string condtionValueRef = string.Empty;
		eValueType valueType = eValueType.str;
		var operatorValue = Operators.Equality;

		// Variable conditions resolve ValueA with the same three-way rule used for between tests,
		// and keep the item's own operator.
		if (condition.UsingVariable)
		{
			var variableRefName = trigger.Variables.GetVariableRefName(condition.VariableGuid);
			var variablePropertyPath = trigger.Variables.GetVariablePropertyPath(condition.VariableGuid);
			var templateVariable = trigger.Variables.Find(condition.VariableGuid);

			if (string.IsNullOrEmpty(variablePropertyPath))
			{
				//user variable
				condtionValueRef = PlayerUtils.BuildPath("_player", variableRefName);
				valueType = eValueType.var;
			}
			else if (templateVariable != null && templateVariable.VariableType == VariableType.Property)
			{
				//state variable in item library - eg. staircase
				condtionValueRef = templateVariable.PropertyPath;
				valueType = eValueType.var;
			}
			else
			{
				// must be a shape based attempt count
				// replace $shapename with shapename only - mousdown conditions etc use the $name to select the child and _parent for this
				var propPath = variablePropertyPath.Contains(Variables.AttemptCountVarNameRef, StringComparison.Ordinal) ? trigger.ITrigger.RootSlide.GetVariablePropertyPath(condition.VariableGuid) : variablePropertyPath;
				condtionValueRef = (TriggerPublish.GetRelativeKey(bwObject, trigger, context, trigger.ITrigger.RootSlide) + "." + propPath).Replace("$", string.Empty, StringComparison.Ordinal);
				valueType = eValueType.var;
			}

			//get operator
			operatorValue = condition._Operator;
		}
		else
		{
			// Shape conditions start from the shape's name and use the shape-state operator. An
			// empty name means no compare is created, and every later block is skipped.
			condtionValueRef = trigger.ShapeName(condition.ShapeGuid);
			operatorValue = condition.ShapeStateOperator;
		}

		//compare statement
		if (string.IsNullOrEmpty(condtionValueRef) == false)
		{
			bwCompCondition = new bwCompare();
			bwCompCondition.ValueA = condtionValueRef;
			bwCompCondition.TypeA = valueType;
			bwCompCondition.Operator = OperatorToCompareOp(operatorValue);
		}

		if ((condition.UsingVariable == false) && (bwCompCondition is not null))
		{
			//shape state change action
			var targetShape = TriggerPublish.FindShape(trigger, condition.ShapeGuid);
				
			// Default ValueA is the shape's ObjectState under _parent. It is replaced below when
			// the target shape is found.
			bwCompCondition.ValueA = PlayerUtils.BuildPath("_parent", condition.ShapeGuid.GetUniqueKey(), "ObjectState");

			if (condition.TriggerConditionDataType == TriggerConditionDataType.ShapeState)
			{
				bwCompCondition.TypeA = eValueType.var;

				//shapes state change variable
				if (targetShape != null)
				{
					// Same click-trigger rule as for state changes: a shape testing its own
					// visited state reads _savevisited.
					var stateName = Shape.GetStateVarChangeName(condition.ShapeStateName);

					if (trigger.HasClickEvent)
					{
						if (stateName == "_visited" && ReferenceEquals(trigger.ITrigger, targetShape))
						{
							stateName = "_savevisited";
						}
					}

					var key = TriggerPublish.GetRelativeKey(bwObject, trigger, context, targetShape);

					//use the shapes state change variable
					bwCompCondition.ValueA = key + "." + stateName;
					bwCompCondition.TypeA = eValueType.var;

					// A stateless shape asked about its state name is tested through OnStage
					// instead. The expected value is true unless the requested state is Hidden.
					// The method returns early here, so the Hidden and built-in handling below is
					// skipped.
					if (targetShape.HasStates == false && (string.Compare(stateName, "_state", StringComparison.Ordinal) == 0 || string.Compare(stateName, "_stateName", StringComparison.Ordinal) == 0))
					{
						bwCompCondition.ValueA = PlayerUtils.BuildPath(key, "OnStage");
						bwCompCondition.TypeA = eValueType.var;
						bwCompCondition.ValueB = BridgeWaterValueHelper.GetBooleanString(condition.ShapeStateName != "Hidden");
						bwCompCondition.TypeB = eValueType.boolean;

						return bwCompCondition;
					}
				}

			}
			else
			{
				if (targetShape != null)
				{
					// Non-state shape conditions compare the target's ObjectState through its
					// relative key.
					bwCompCondition.ValueA = TriggerPublish.GetRelativeKey(bwObject, trigger, context, targetShape) + ".ObjectState";
				}

				bwCompCondition.TypeA = eValueType.var;
			}

			// Hidden, matched case-insensitively, overrides ValueA to OnStage and expects false.
			// The relative key is used when the shape is found, and the _parent path otherwise.
			if (string.Compare(condition.ShapeStateName, "Hidden", true) == 0)
			{
				bwCompCondition.ValueA = PlayerUtils.BuildPath("_parent", condition.ShapeGuid.GetUniqueKey(), "OnStage");

				if (targetShape != null)
				{
					bwCompCondition.ValueA = PlayerUtils.BuildPath(TriggerPublish.GetRelativeKey(bwObject, trigger, context, targetShape), "OnStage");
				}

				bwCompCondition.TypeA = eValueType.var;
				bwCompCondition.ValueB = "false";
				bwCompCondition.TypeB = eValueType.boolean;

			}
			else if (targetShape != null)
			{
				// Built-in states are boolean flags expected to be true.
				if (IsBuildInStateName(condition.ShapeStateName))
				{
					bwCompCondition.ValueB = true.ToString().ToLowerInvariant();
					bwCompCondition.TypeB = eValueType.boolean;
				}
				else
				{
					// Custom states are compared by name as strings; Normal maps to _default.
					bwCompCondition.ValueB = (string.Compare(condition.ShapeStateName, "Normal", StringComparison.Ordinal) == 0) ? "_default" : condition.ShapeStateName;
					bwCompCondition.TypeB = eValueType.str;

					//check for sticky states - we need to combine two states to get a third in sticky states
					if ((targetShape.Guid == trigger.ITrigger?.Guid) && (string.Compare(condition.ShapeStateName, "Normal", StringComparison.Ordinal) == 0)  && targetShape.States.Any(state => (state.Name == "Hover" || state.Name == "Visited" || state.Name == "Selected")) &&
					    (string.Compare(trigger.Data.OnStringEvent, "OnClick", true) == 0 || string.Compare(trigger.Data.OnStringEvent, "OnDoubleClick", true) == 0))
					{
						// The group is an AND for eq. Any other operator gives a NAND, which is
						// true when any part of the Normal test fails.
						var ormore = bwCompCondition.Operator != eCompareOp.eq ? (bwConditionGroup)new bwNand() : new bwAnd();
						ormore.AddCompare(eCompareOp.eq,  PlayerUtils.BuildPath("_this", "_state"), eValueType.var, "_default", eValueType.str);

						// Visited and Selected add checks that their saved flags are false. This
						// is needed because those states persist alongside _state.
						if (targetShape.States.Any(state => state.Name == "Visited"))
						{
							ormore.AddCompare(eCompareOp.eq, PlayerUtils.BuildPath("_this", "_savevisited"), eValueType.var, false.ToString().ToLowerInvariant(), eValueType.boolean);
						}
						if (targetShape.States.Any(state => state.Name == "Selected"))
						{
							ormore.AddCompare(eCompareOp.eq, PlayerUtils.BuildPath("_this", "_savechecked"), eValueType.var, false.ToString().ToLowerInvariant(), eValueType.boolean);

						}
						bwstate = ormore;
					}
				}
			}
		}

		//2014-07-24 - should be boolean not string
		// 2014-12-12 - var compares are now vars like _this.OnStage so are relevant for VariableReflectionPath comp
		var vType = trigger.Variables.GetVariableDataType(condition.VariableGuid);
		if (condition.UsingVariable && (bwCompCondition is not null))
		{
			// Fixed-value compares take their type from the variable. Booleans are lowercased, and
			// numbers use two decimals in the invariant culture.
			if (condition.TriggerConditionDataType == TriggerConditionDataType.VariableValue)
			{
				switch (vType)
				{
					case VariableDataType.Boolean:
						bwCompCondition.ValueB = condition.BoolValue.ToLowerInvariant();
						bwCompCondition.TypeB = eValueType.boolean;
						break;
					case VariableDataType.Number:
						bwCompCondition.ValueB = condition.FloatValue1.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
						bwCompCondition.TypeB = eValueType.num;
						break;
					case VariableDataType.String:
						bwCompCondition.ValueB = condition.Value1;
						bwCompCondition.TypeB = eValueType.str;

						// In combined output (all languages in one) the string becomes a language text reference. In
						// separated output (a folder per language) the text for the publish language is used.
						if (service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
						{
							bwCompCondition.TypeB = eValueType.stringL10nRef;
							bwCompCondition.ValueBTextRef = Zaldaren.Design.Publish.LanguageReferenceHelper.CreateLanguageTextReference(service, null, condition.GetValue1ForLanguage, "manifest");
						}
						else if (service.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders)
						{
							bwCompCondition.ValueB = condition.GetValue1ForLanguage(service.PublishSettings.Language);
						}
						break;
				}
			}
			else
			{
				//variable 2 compare
				var variable2RefName = trigger.Variables.GetVariableRefName(condition.Variable2Guid);
				var variable2PropertyPath = trigger.Variables.GetVariablePropertyPath(condition.Variable2Guid);

				if (string.IsNullOrEmpty(variable2PropertyPath))
				{
					//user variable
					bwCompCondition.ValueB = PlayerUtils.BuildPath("_player", variable2RefName);
					bwCompCondition.TypeB = eValueType.var;
				}
				else
				{
					if (trigger.Variables.Find(condition.Variable2Guid) is { VariableType: VariableType.Property })
					{
						//state variable in item library
						bwCompCondition.ValueB = trigger.Variables.Find(condition.Variable2Guid).PropertyPath;

						bwCompCondition.TypeB = eValueType.var;
					}
					else
					{
						// must be a shape based attempt count
						// replace $shapename with shapename only - mousdown conditions etc use the $name to select the child and _parent for this
						var propPath = variable2PropertyPath.Contains(Variables.AttemptCountVarNameRef, StringComparison.Ordinal) ? trigger.ITrigger.RootSlide.GetVariablePropertyPath(condition.Variable2Guid) : variable2PropertyPath;
						condtionValueRef = (TriggerPublish.GetRelativeKey(bwObject, trigger, context, trigger.ITrigger.RootSlide) + "." + propPath).Replace("$", string.Empty, StringComparison.Ordinal);
						bwCompCondition.ValueB = condtionValueRef.Replace("$", string.Empty, StringComparison.Ordinal);
						bwCompCondition.TypeB = eValueType.var;
					}
				}
			}
		}

		// A sticky-state group takes precedence over the plain compare it was built from.
		return bwstate ?? (bwConditionStatement)bwCompCondition;
	}

	/// <summary>
	/// Case-insensitive check against ten fixed state names. Matching states are tested as boolean
	/// flags rather than by state name.
	/// </summary>
	private static bool IsBuildInStateName(string stateName)
	{
		if (string.Compare(stateName, "Hover", true) == 0)
		{
			return true;
		}
		if (string.Compare(stateName, "Down", true) == 0)
		{
			return true;
		}

		if (string.Compare(stateName, "Visited", true) == 0)
		{
			return true;
		}

		if (string.Compare(stateName, "Disabled", true) == 0)
		{
			return true;
		}

		if (string.Compare(stateName, "Selected", true) == 0)
		{
			return true;
		}

		if (string.Compare(stateName, "Hidden", true) == 0)
		{
			return true;
		}

		if (string.Compare(stateName, "Drag Over", true) == 0)
		{
			return true;
		}

		if (string.Compare(stateName, "Drop Correct", true) == 0)
		{
			return true;
		}

		if (string.Compare(stateName, "Drop Incorrect", true) == 0)
		{
			return true;
		}
		if (string.Compare(stateName, "Review", true) == 0)
		{
			return true;
		}

		return false;
	}


	/// <summary>
	/// Any operator not listed, for example Between, falls back to eq.
	/// </summary>
	private static eCompareOp OperatorToCompareOp(Operators op)
	{
		var returnOp = eCompareOp.eq;

		switch (op)
		{
			case Operators.Equality:
				returnOp = eCompareOp.eq;
				break;
			case Operators.EqualityIgnoreCase:
				returnOp = eCompareOp.iceq;
				break;
			case Operators.GreaterThan:
				returnOp = eCompareOp.gt;
				break;
			case Operators.GreaterThanOrEqualTo:
				returnOp = eCompareOp.gte;
				break;
			case Operators.LessThan:
				returnOp = eCompareOp.lt;
				break;
			case Operators.Inequality:
				returnOp = eCompareOp.noteq;
				break;
			case Operators.InequalityIgnoreCase:
				returnOp = eCompareOp.icneq;
				break;
			case Operators.LessThanOrEqualTo:
				returnOp = eCompareOp.lte;
				break;
		}

		return returnOp;
	}

	#endregion

}

#endregion
