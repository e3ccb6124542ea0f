/*
 * Builds the panel sentence and the wizard lines for a trigger that adjusts a variable. Create
 * pairs the text from GetPanelText with an action wizard line and one variable line whose text
 * comes from GetWizardText. Both text paths first check whether the trigger's variable resolves
 * through GetVariable(VariableGuid). Only when it does do they reach GetOperationText, which picks
 * a resource string by operator and then by assignment type from the static lookup tables. Those
 * tables are filled once, when the type is initialised, and are only read afterwards.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Triggers;
using ElbeLia.Shapes.Controls;
using ElbeLia.Triggers.Properties;
using DesignResources = Zaldaren.Design.Properties.Resources;
using ElbeLia.Triggers.Internal.ViewModel.TextFactories;

namespace ElbeLia.Triggers.Internal.ViewModel
{
	internal sealed class AdjustVariableTriggerTextFactory : ITriggerTextFactory
	{
		/// <summary>
		/// Addition texts keyed by where the operand comes from: a literal value, another variable
		/// or a random number. GetOperationText indexes this map with trigger.AssignmentType, so an
		/// assignment type not listed here makes the indexer throw KeyNotFoundException.
		/// </summary>
		private static readonly IDictionary<AssignmentType, string> AdditionMap = new Dictionary<AssignmentType, string>
		                                                                          {
			                                                                          { AssignmentType.Value, PanelResources.AddValueToTarget },
			                                                                          { AssignmentType.Variable, PanelResources.AddVariableToTarget },
			                                                                          { AssignmentType.Random, PanelResources.AddRandomToTarget }
		                                                                          };

		/// <summary>
		/// Subtraction texts with the same three operand keys as AdditionMap.
		/// </summary>
		private static readonly IDictionary<AssignmentType, string> SubtractionMap = new Dictionary<AssignmentType, string>
		                                                                             {
			                                                                             { AssignmentType.Value, PanelResources.SubtractValueFromTarget },
			                                                                             { AssignmentType.Variable, PanelResources.SubtractVariableFromTarget },
			                                                                             { AssignmentType.Random, PanelResources.SubtractRandomFromTarget }
		                                                                             };

		/// <summary>
		/// Multiplication texts for the same three operand kinds.
		/// </summary>
		private static readonly IDictionary<AssignmentType, string> MultiplyMap = new Dictionary<AssignmentType, string>
		                                                                          {
			                                                                          { AssignmentType.Value, PanelResources.MultiplyTargetByValue },
			                                                                          { AssignmentType.Variable, PanelResources.MultiplyTargetByVariable },
			                                                                          { AssignmentType.Random, PanelResources.MultiplyTargetByRandom }
		                                                                          };

		/// <summary>
		/// Division texts for the same three operand kinds. Only wording is chosen here and nothing
		/// is computed, so a zero operand is never examined.
		/// </summary>
		private static readonly IDictionary<AssignmentType, string> DivideMap = new Dictionary<AssignmentType, string>
		                                                                        {
			                                                                        { AssignmentType.Value, PanelResources.DivideTargetByValue },
			                                                                        { AssignmentType.Variable, PanelResources.DivideTargetByVariable },
			                                                                        { AssignmentType.Random, PanelResources.DivideTargetByRandom }
		                                                                        };

		/// <summary>
		/// Assignment texts, looked up first by the data type of the target variable and then by
		/// operand kind. Number and String have only Value and Variable entries, while Boolean also
		/// has Random. Asking for Random on a Number or String variable, or for a data type not
		/// listed, throws KeyNotFoundException from the indexer.
		/// </summary>
		private static readonly IDictionary<VariableDataType, IDictionary<AssignmentType, string>> AssignMap = new Dictionary<VariableDataType, IDictionary<AssignmentType, string>>
		                                                                                                       {
			                                                                                                       {
				                                                                                                       VariableDataType.Number, new Dictionary<AssignmentType, string>
				                                                                                                                                {
					                                                                                                                                { AssignmentType.Value, PanelResources.SetTargetToValue },
					                                                                                                                                { AssignmentType.Variable, PanelResources.SetTargetToVariable }
				                                                                                                                                }
			                                                                                                       },
			                                                                                                       {
				                                                                                                       VariableDataType.String, new Dictionary<AssignmentType, string>
				                                                                                                                              {
					                                                                                                                              { AssignmentType.Value, PanelResources.SetTargetToValue },
					                                                                                                                              { AssignmentType.Variable, PanelResources.SetTargetToVariable }
				                                                                                                                              }
			                                                                                                       },
			                                                                                                       {
				                                                                                                       VariableDataType.Boolean, new Dictionary<AssignmentType, string>
				                                                                                                                                   {
					                                                                                                                                   { AssignmentType.Value, PanelResources.SetTargetToValue },
					                                                                                                                                   { AssignmentType.Variable, PanelResources.SetTargetToVariable },
					                                                                                                                                   { AssignmentType.Random, PanelResources.SetTargetToRandom }
				                                                                                                                                   }
			                                                                                                       }
		                                                                                                       };

		/// <summary>
		/// The same else flag feeds both the panel text and the action wizard line, so the two
		/// parts agree on whether this is an else action.
		/// </summary>
		public ITriggerText Create(ITrigger trigger)
		{
			return new TriggerText(GetPanelText(trigger),
			                       new ActionTriggerWizardLineText(WizardResources.AdjustVariableAction, trigger.IsElseActionTrigger),
			                       new[] { new TriggerWizardLineText(GetWizardText(trigger), DesignResources.Variable, ExampleText.Variable) }
			                       );
		}

		/// <summary>
		/// Returns the chosen panel sentence after passing it through
		/// TriggerTextProvider.AddElseToFullActionText with the trigger's else flag.
		/// </summary>
		private static string GetPanelText(ITrigger trigger)
		{
			// The checks run in a fixed order: an unresolved variable wins, then a legacy
			// text-entry trigger, then the operator text. The null check must come first because
			// GetOperationText reads the variable's data type for assignments and would
			// dereference null. An is-check on a null LegacyTrigger is false, so that case falls
			// through to the operator text.
			var text = trigger.GetVariable(trigger.VariableGuid) == null
				           ? PanelResources.SetUnassignedVariable
				           : trigger.LegacyTrigger is ITextEntryBaseTrigger
					           ? PanelResources.TextEntrySetVariableToTypedValue
					           : GetOperationText(trigger);
			return TriggerTextProvider.AddElseToFullActionText(text, trigger.IsElseActionTrigger);
		}

		/// <summary>
		/// Text for the wizard's variable line. Without a resolved variable it falls back to the
		/// plain target text.
		/// </summary>
		private static string GetWizardText(ITrigger trigger)
		{
			if (trigger.GetVariable(trigger.VariableGuid) != null)
			{
				// Rewrites every occurrence of the token AssignmentOperatorAndAction, in any
				// letter case, to AssignmentOperator in the operation text. The wizard line
				// therefore carries the shorter token where the panel sentence keeps the longer
				// one.
				return Regex.Replace(GetOperationText(trigger), "AssignmentOperatorAndAction", "AssignmentOperator", RegexOptions.IgnoreCase);
			}
			return WizardResources.Target;
		}

		/// <summary>
		/// Maps the operator, then the assignment type, to a resource string. For example,
		/// Operators.Subtraction with AssignmentType.Random returns SubtractRandomFromTarget. The
		/// toggle case ignores the assignment type, and any operator outside the six cases throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		private static string GetOperationText(ITrigger trigger)
		{
			switch (trigger.VariableOperator)
			{
				case Operators.Addition:
					return AdditionMap[trigger.AssignmentType];
				case Operators.Subtraction:
					return SubtractionMap[trigger.AssignmentType];
				case Operators.Multiplication:
					return MultiplyMap[trigger.AssignmentType];
				case Operators.Division:
					return DivideMap[trigger.AssignmentType];
				case Operators.Assignment:
					// Only the assignment case needs the variable itself, because its wording
					// depends on the variable's data type. The caller must already have checked
					// that GetVariable does not return null.
					return AssignMap[trigger.GetVariable(trigger.VariableGuid).VariableDataType][trigger.AssignmentType];
				case Operators.NOTAssignment:
					return PanelResources.ToggleVariable;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}
	}
}
