/*
 * Turns the trigger model of the current slide and its shapes into DTOs for the agent, and reads
 * agent JSON payloads that pick a trigger owner, pick a trigger, or describe a trigger wizard
 * update. For a snapshot, BuildTriggersSnapshot builds the owner, each trigger and each condition
 * in turn, and BuildTriggerDataEntries flattens the trigger data into key/value entries, leaving
 * out empty values. For a request, the TryResolve methods read the payload and then search the
 * providers reachable from projectProvider.CurrentSlideBase. Every Try method returns a bool and
 * reports failure as a short string code through an out parameter. Payload keys are accepted in
 * camelCase and PascalCase, and many also under an "Id" or short alias.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO.Pipes;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using Zaldaren.Collections;
using Zaldaren.Design;
using ElbeLia.Triggers.Automation;
using ElbeLia.Triggers.Internal.ViewModel.Automation;
using Microsoft.Extensions.Logging;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.SlideLayers;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Windows.Forms.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Zaldaren.Drawing.Imaging;
using Autofac;
using Microsoft.VisualStudio.Threading;
using StreamJsonRpc;
using Action = System.Action;

namespace ElbeLia.Agent.Hosting
{
    public sealed partial class AuthoringAgentHost : IAuthoringAgentHost
    {
        /// <summary>
        /// When the owner or its Triggers collection is null, the result is an "unavailable"
        /// snapshot with empty arrays and no Owner. Otherwise the snapshot lists every trigger in
        /// collection order. SelectedTriggerGuids comes from TriggerAutomationService rather than
        /// from the owner, so it may name triggers the snapshot does not list.
        /// </summary>
        private TriggersSnapshotDto BuildTriggersSnapshot(ITriggerProvider owner)
        {
            // The null-conditional covers both a missing owner and an owner whose Triggers
            // collection is null.
            if (owner?.Triggers is null)
            {
                return new TriggersSnapshotDto
                {
                    TriggersAvailable = false,
                    Triggers = Array.Empty<TriggerItemDto>(),
                    SelectedTriggerGuids = Array.Empty<Guid>(),
                };
            }

            return new TriggersSnapshotDto
            {
                TriggersAvailable = true,
                Owner = BuildTriggerOwnerDto(owner),
                Triggers = owner.Triggers.Select(BuildTriggerItemDto).ToList(),
                SelectedTriggerGuids = TriggerAutomationService.GetSelectedTriggerGuids(),
            };
        }

        /// <summary>
        /// The name is chosen in order: the provider's Name, then its Owner's DisplayName, then an
        /// empty string. OwnerGuid is Guid.Empty when Owner is null, so an empty guid here means
        /// there is no owning object rather than an unknown one.
        /// </summary>
        private static TriggerOwnerDto BuildTriggerOwnerDto(ITriggerProvider owner)
        {
            return new TriggerOwnerDto
            {
                OwnerTypeName = owner.GetType().Name,
                OwnerGuid = owner.Owner?.Guid ?? Guid.Empty,
                Name = owner.Name ?? owner.Owner?.DisplayName ?? string.Empty,
                CanHaveTriggers = owner.CanHaveTriggers,
            };
        }

        /// <summary>
        /// The trigger's Data may be null. In that case Enabled is false, EventName and ActionName
        /// are empty, and Data has no entries, because data?.Action.ToString() is null and falls
        /// through to string.Empty.
        /// </summary>
        private static TriggerItemDto BuildTriggerItemDto(ITriggerBase trigger)
        {
            var data = trigger.Data;
            // The condition list is built once, so ConditionCount always equals Conditions.Count.
            // A null ConditionsList gives an empty list and a count of 0.
            var conditions = trigger.ConditionsList?.Select(BuildTriggerConditionDto).ToList()
                ?? new List<TriggerConditionDto>();
            return new TriggerItemDto
            {
                TriggerGuid = trigger.Guid,
                Name = trigger.Name ?? string.Empty,
                Description = trigger.Description ?? string.Empty,
                Enabled = data?.Enabled ?? false,
                TriggerTypeName = trigger.TriggerType.ToString(),
                GroupName = trigger.Group.ToString(),
                EventName = data?.OnStringEvent ?? string.Empty,
                ActionName = data?.Action.ToString() ?? string.Empty,
                ActionDisplayName = SafeTriggerText(trigger.ActionDescription),
                ConditionCount = conditions.Count,
                Conditions = conditions,
                Data = BuildTriggerDataEntries(data),
            };
        }

        /// <summary>
        /// Every condition must also implement ICollectionItem, because its Guid is read through an
        /// explicit cast that throws InvalidCastException otherwise. The string fields are
        /// normalised from null to empty. The guid fields are copied as they are, so they may be
        /// Guid.Empty.
        /// </summary>
        private static TriggerConditionDto BuildTriggerConditionDto(ITriggerConditionItem condition)
        {
            return new TriggerConditionDto
            {
                ConditionGuid = ((ICollectionItem)condition).Guid,
                DataTypeName = condition.TriggerConditionDataType.ToString(),
                OperatorName = condition._Operator.ToString(),
                AndOrName = condition.AndOr.ToString(),
                Description = condition.Description ?? string.Empty,
                ShapeGuid = condition.ShapeGuid,
                VariableGuid = condition.VariableGuid,
                Variable2Guid = condition.Variable2Guid,
                Value1 = condition.Value1 ?? string.Empty,
                Value2 = condition.Value2 ?? string.Empty,
                BoolValue = condition.BoolValue ?? string.Empty,
                ShapeStateName = condition.ShapeStateName ?? string.Empty,
            };
        }

        /// <summary>
        /// Flattens trigger data into a list of entries keyed by the nameof of each property. A
        /// string value is added only when it is non-empty, a Guid only when it is not Guid.Empty,
        /// and a guid list only when it holds at least one non-empty guid. Values built with
        /// ToString are dropped only if that text is empty. Entries appear in the order of the
        /// calls below, so consumers can rely on a stable order.
        /// </summary>
        private static IReadOnlyList<AgentDataEntry> BuildTriggerDataEntries(ITriggerData data)
        {
            // With no data there is nothing to flatten. The empty array matches what
            // BuildTriggerItemDto expects for a trigger without data.
            if (data is null)
            {
                return Array.Empty<AgentDataEntry>();
            }

            var entries = new List<AgentDataEntry>();
            AddData(entries, nameof(ITriggerData.ActionName), data.ActionName);
            AddData(entries, nameof(ITriggerData.TriggerName), data.TriggerName);
            AddData(entries, nameof(ITriggerData.VariableOperator), data.VariableOperator.ToString());
            AddData(entries, nameof(ITriggerData.VariableValue1), data.VariableValue1);
            AddData(entries, nameof(ITriggerData.UseVariable1), data.UseVariable1.ToString());
            // Numbers use InvariantCulture, so 2.5 is written as "2.5" and never "2,5", whatever
            // the host culture is.
            AddData(entries, nameof(ITriggerData.DoubleValue), data.DoubleValue.ToString(CultureInfo.InvariantCulture));
            AddData(entries, nameof(ITriggerData.BoolValue), data.BoolValue);
            AddData(entries, nameof(ITriggerData.Open), data.Open);
            AddData(entries, nameof(ITriggerData.Email), data.Email);
            AddData(entries, nameof(ITriggerData.JavaScript), data.JavaScript);
            AddData(entries, nameof(ITriggerData.TimeSeconds), data.TimeSeconds.ToString(CultureInfo.InvariantCulture));
            AddData(entries, nameof(ITriggerData.CuePoint), data.CuePoint.ToString(CultureInfo.InvariantCulture));
            AddData(entries, nameof(ITriggerData.SetShapeStateName), data.SetShapeStateName);
            AddData(entries, nameof(ITriggerData.StateName), data.StateName);
            AddData(entries, nameof(ITriggerData.SetStateOperator), data.SetStateOperator.ToString());
            AddData(entries, nameof(ITriggerData.UseRandom), data.UseRandom.ToString());
            AddData(entries, nameof(ITriggerData.RandomMin), data.RandomMin.ToString(CultureInfo.InvariantCulture));
            AddData(entries, nameof(ITriggerData.RandomMax), data.RandomMax.ToString(CultureInfo.InvariantCulture));

            // Single-guid references follow. Each is added only when it is set to something other
            // than Guid.Empty.
            AddGuidData(entries, nameof(ITriggerData.JumpToSlideGuid), data.JumpToSlideGuid);
            AddGuidData(entries, nameof(ITriggerData.LightBoxSlideGuid), data.LightBoxSlideGuid);
            AddGuidData(entries, nameof(ITriggerData.PrintSlideGuid), data.PrintSlideGuid);
            AddGuidData(entries, nameof(ITriggerData.JumpToSceneGuid), data.JumpToSceneGuid);
            AddGuidData(entries, nameof(ITriggerData.SetShapeStateGuid), data.SetShapeStateGuid);
            AddGuidData(entries, nameof(ITriggerData.ShowSubSlideGuid), data.ShowSubSlideGuid);
            AddGuidData(entries, nameof(ITriggerData.HideSubSlideGuid), data.HideSubSlideGuid);
            AddGuidData(entries, nameof(ITriggerData.PlayVideoGuid), data.PlayVideoGuid);
            AddGuidData(entries, nameof(ITriggerData.StopVideoGuid), data.StopVideoGuid);
            AddGuidData(entries, nameof(ITriggerData.PauseVideoGuid), data.PauseVideoGuid);
            AddGuidData(entries, nameof(ITriggerData.PlaySoundGuid), data.PlaySoundGuid);
            AddGuidData(entries, nameof(ITriggerData.StopSoundGuid), data.StopSoundGuid);
            AddGuidData(entries, nameof(ITriggerData.PauseSoundGuid), data.PauseSoundGuid);
            AddGuidData(entries, nameof(ITriggerData.VariableGuid), data.VariableGuid);
            AddGuidData(entries, nameof(ITriggerData.VariableChangeGuid), data.VariableChangeGuid);
            AddGuidData(entries, nameof(ITriggerData.Variable1Guid), data.Variable1Guid);
            AddGuidData(entries, nameof(ITriggerData.MoveShapeGuid), data.MoveShapeGuid);
            AddGuidData(entries, nameof(ITriggerData.MotionPathGuid), data.MotionPathGuid);
            AddGuidData(entries, nameof(ITriggerData.AnimationGuid), data.AnimationGuid);
            AddGuidData(entries, nameof(ITriggerData.ResumeTimelineGuid), data.ResumeTimelineGuid);
            AddGuidData(entries, nameof(ITriggerData.PauseTimelineGuid), data.PauseTimelineGuid);
            AddGuidData(entries, nameof(ITriggerData.SubmitInteractionGuid), data.SubmitInteractionGuid);
            AddGuidData(entries, nameof(ITriggerData.FrameActionGuid), data.FrameActionGuid);
            AddGuidData(entries, nameof(ITriggerData.FrameStateGuid), data.FrameStateGuid);
            AddGuidData(entries, nameof(ITriggerData.SetFocusShapeGuid), data.SetFocusShapeGuid);
            // Guid lists are joined with commas after empty guids are removed. For example, [a,
            // Empty, b] becomes "a,b", and a list that is only [Empty] adds no entry.
            AddGuidListData(entries, nameof(ITriggerData.DropObjectGuids), data.DropObjectGuids);
            AddGuidListData(entries, nameof(ITriggerData.IntersectObjectGuids), data.IntersectObjectGuids);
            AddGuidListData(entries, nameof(ITriggerData.StopIntersectObjectGuids), data.StopIntersectObjectGuids);
            AddGuidListData(entries, nameof(ITriggerData.HoverObjectGuids), data.HoverObjectGuids);
            AddGuidListData(entries, nameof(ITriggerData.ClickOutSideObjectGuids), data.ClickOutSideObjectGuids);
            AddGuidListData(entries, nameof(ITriggerData.StatesObjectsGuids), data.StatesObjectsGuids);

            // These shape, sound and video guids exist only on the concrete TriggerData type. Any
            // other ITriggerData implementation simply leaves these keys out.
            if (data is TriggerData concreteData)
            {
                AddGuidData(entries, nameof(TriggerData.ShowShapeGuid), concreteData.ShowShapeGuid);
                AddGuidData(entries, nameof(TriggerData.HideShapeGuid), concreteData.HideShapeGuid);
                AddGuidData(entries, nameof(TriggerData.EnableShapeGuid), concreteData.EnableShapeGuid);
                AddGuidData(entries, nameof(TriggerData.DisableShapeGuid), concreteData.DisableShapeGuid);
                AddGuidData(entries, nameof(TriggerData.BringToFrontShapeGuid), concreteData.BringToFrontShapeGuid);
                AddGuidData(entries, nameof(TriggerData.SendToBackShapeGuid), concreteData.SendToBackShapeGuid);
                AddGuidData(entries, nameof(TriggerData.ResumeSoundGuid), concreteData.ResumeSoundGuid);
                AddGuidData(entries, nameof(TriggerData.ResumeVideoGuid), concreteData.ResumeVideoGuid);
            }

            return entries;
        }

        /// <summary>
        /// Picks the trigger owner a request targets, using the first rule that applies. A trigger
        /// guid wins: the owner of that trigger is used. Next comes a shape guid: that shape is
        /// used. Last comes the "owner" key: "slide", "selectedShape" or "auto", which is the
        /// default. A key whose value is JSON null counts as absent, and the next rule is tried.
        /// </summary>
        private bool TryResolveTriggerOwner(
            JObject payload,
            out ITriggerProvider owner,
            out string failureCode)
        {
            owner = null;
            failureCode = null;
            // The JObject indexer returns C# null only for a missing key. A JSON null is a JValue,
            // so ?? stops at it. For example, {"triggerGuid": null, "TriggerGuid": "..."} never
            // reads the second key and falls through to the shape rule.
            var triggerToken = payload?["triggerGuid"] ?? payload?["TriggerGuid"]
                ?? payload?["triggerId"] ?? payload?["TriggerId"];
            if (triggerToken is not null && triggerToken.Type != JTokenType.Null)
            {
                if (!TryParseGuidToken(triggerToken, out Guid triggerGuid))
                {
                    failureCode = "triggerGuid_invalid";
                    return false;
                }

                // The trigger itself is discarded; only the provider that contains it is kept. The
                // search covers only the current slide and its shapes.
                if (!TryResolveTriggerByGuid(triggerGuid, out _, out owner))
                {
                    failureCode = "trigger_not_found";
                    return false;
                }

                return true;
            }

            var shapeToken = payload?["shapeGuid"] ?? payload?["ShapeGuid"]
                ?? payload?["shapeId"] ?? payload?["ShapeId"];
            if (shapeToken is not null && shapeToken.Type != JTokenType.Null)
            {
                if (!TryParseGuidToken(shapeToken, out Guid shapeGuid))
                {
                    failureCode = "shapeGuid_invalid";
                    return false;
                }

                // Shape lookup also checks CurrentSlide, while trigger lookup checks only
                // CurrentSlideBase.
                var shape = ResolveShapeByGuidForTriggers(shapeGuid);
                if (shape is null)
                {
                    failureCode = "shape_not_found";
                    return false;
                }

                // A shape that exists but is not an ITriggerProvider gives "triggers_unavailable",
                // not "shape_not_found".
                owner = shape as ITriggerProvider;
                if (owner is null)
                {
                    failureCode = "triggers_unavailable";
                    return false;
                }

                return true;
            }

            // A missing or JSON-null owner becomes "auto". Whitespace is trimmed and the match
            // ignores case, so " Slide " selects the slide.
            var ownerKind = ((string)(payload?["owner"] ?? payload?["Owner"]) ?? "auto").Trim();
            if (string.Equals(ownerKind, "slide", StringComparison.OrdinalIgnoreCase))
            {
                return TryResolveCurrentSlideTriggerOwner(out owner, out failureCode);
            }

            if (string.Equals(ownerKind, "selectedShape", StringComparison.OrdinalIgnoreCase))
            {
                return TryResolveSelectedShapeTriggerOwner(out owner, out failureCode);
            }

            if (!string.Equals(ownerKind, "auto", StringComparison.OrdinalIgnoreCase))
            {
                failureCode = "owner_unknown";
                return false;
            }

            // In "auto" mode the selected shape is tried first, and its failure code is thrown
            // away. If that fails, the slide is tried, and its code is the one reported. For
            // example, with two shapes selected on a slide that provides triggers, the result is
            // the slide and no error is raised.
            return TryResolveSelectedShapeTriggerOwner(out owner, out _)
                || TryResolveCurrentSlideTriggerOwner(out owner, out failureCode);
        }

        /// <summary>
        /// Unlike TryResolveTriggerOwner, this requires a payload and a trigger guid. It never
        /// falls back to a shape or the selection. The owner found alongside the trigger is
        /// discarded.
        /// </summary>
        private bool TryResolveRequiredTrigger(
            AgentOperationRequest request,
            out ITriggerBase trigger,
            out string failureCode)
        {
            trigger = null;
            failureCode = null;
            if (!TryParseRequiredTriggerPayload(request, out var payload, out failureCode))
            {
                return false;
            }

            // The payload is non-null here because TryParseRequiredTriggerPayload succeeded. Only
            // a missing key or a JSON null counts as absent, and either gives
            // "triggerGuid_required".
            var tokenValue = payload["triggerGuid"] ?? payload["TriggerGuid"]
                ?? payload["triggerId"] ?? payload["TriggerId"];
            if (tokenValue is null || tokenValue.Type == JTokenType.Null)
            {
                failureCode = "triggerGuid_required";
                return false;
            }

            if (!TryParseGuidToken(tokenValue, out Guid triggerGuid))
            {
                failureCode = "triggerGuid_invalid";
                return false;
            }

            if (!TryResolveTriggerByGuid(triggerGuid, out trigger, out _))
            {
                failureCode = "trigger_not_found";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the current slide itself as the owner. "no_active_slide" and "triggers_unavailable"
        /// tell apart a missing slide and a slide that cannot hold triggers.
        /// </summary>
        private bool TryResolveCurrentSlideTriggerOwner(
            out ITriggerProvider owner,
            out string failureCode)
        {
            owner = null;
            failureCode = null;
            var slide = projectProvider.CurrentSlideBase;
            if (slide is null)
            {
                failureCode = "no_active_slide";
                return false;
            }

            owner = slide as ITriggerProvider;
            if (owner is null)
            {
                failureCode = "triggers_unavailable";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Needs exactly one selected shape. Zero, or a null collection, gives "no_selection", and
        /// two or more gives "selection_ambiguous". The single shape must still be an
        /// ITriggerProvider.
        /// </summary>
        private bool TryResolveSelectedShapeTriggerOwner(
            out ITriggerProvider owner,
            out string failureCode)
        {
            owner = null;
            failureCode = null;
            var slide = projectProvider.CurrentSlideBase;
            if (slide is null)
            {
                failureCode = "no_active_slide";
                return false;
            }

            var selectedShapes = slide.SelectedShapes;
            if (selectedShapes is null || selectedShapes.Count == 0)
            {
                failureCode = "no_selection";
                return false;
            }

            if (selectedShapes.Count != 1)
            {
                failureCode = "selection_ambiguous";
                return false;
            }

            owner = selectedShapes[0] as ITriggerProvider;
            if (owner is null)
            {
                failureCode = "triggers_unavailable";
                return false;
            }

            return true;
        }

        /// <summary>
        /// The first owner whose collection finds the guid wins, in the order
        /// EnumerateCurrentTriggerOwners yields: the slide first, then the shapes in collection
        /// order. Owners with a null Triggers collection are skipped by the null-conditional, not
        /// treated as an error.
        /// </summary>
        private bool TryResolveTriggerByGuid(
            Guid triggerGuid,
            out ITriggerBase trigger,
            out ITriggerProvider owner)
        {
            trigger = null;
            owner = null;
            foreach (var candidate in EnumerateCurrentTriggerOwners())
            {
                var found = candidate.Triggers?.FindTriggerByGuid(triggerGuid);
                if (found is null)
                {
                    continue;
                }

                trigger = found;
                owner = candidate;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Lazy iterator, so CurrentSlideBase is read when enumeration starts, not when this method
        /// is called. It yields the slide if it is a provider, and then each shape in slide.Shapes
        /// that is a provider. A null slide or a null Shapes collection ends the sequence early.
        /// </summary>
        private IEnumerable<ITriggerProvider> EnumerateCurrentTriggerOwners()
        {
            var slide = projectProvider.CurrentSlideBase;
            if (slide is ITriggerProvider slideOwner)
            {
                yield return slideOwner;
            }

            if (slide?.Shapes is null)
            {
                yield break;
            }

            foreach (var shape in slide.Shapes)
            {
                if (shape is ITriggerProvider shapeOwner)
                {
                    yield return shapeOwner;
                }
            }
        }

        /// <summary>
        /// Looks up the shape on CurrentSlideBase first. When that slide is null, has no Shapes, or
        /// does not contain the guid, it tries CurrentSlide viewed as ISlideBase. It returns null
        /// when neither contains the guid.
        /// </summary>
        private IShape ResolveShapeByGuidForTriggers(Guid targetGuid)
        {
            var shape = projectProvider.CurrentSlideBase?.Shapes?.GetShape(targetGuid);
            if (shape is not null)
            {
                return shape;
            }

            return ((ISlideBase)projectProvider.CurrentSlide)?.Shapes?.GetShape(targetGuid);
        }

        /// <summary>
        /// An empty or whitespace PayloadJson gives "missing_payload". Any parse exception is
        /// logged as a warning and mapped to "invalid_payload_json". JObject.Parse also throws when
        /// the JSON is valid but is not an object, such as an array, so that case ends up here too.
        /// </summary>
        private static bool TryParseRequiredTriggerPayload(
            AgentOperationRequest request,
            out JObject payload,
            out string failureCode)
        {
            payload = null;
            failureCode = null;
            if (string.IsNullOrWhiteSpace(request.PayloadJson))
            {
                failureCode = "missing_payload";
                return false;
            }

            try
            {
                payload = JObject.Parse(request.PayloadJson);
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogWarning(ex, "AuthoringAgent trigger operation invalid PayloadJson");
                failureCode = "invalid_payload_json";
                return false;
            }
        }

        /// <summary>
        /// An empty payload counts as success with an empty JObject, so callers can index it
        /// without null checks. If the text is present but fails to parse, the required path resets
        /// payload to null, so callers must check the result before using payload.
        /// </summary>
        private static bool TryParseOptionalTriggerPayload(
            AgentOperationRequest request,
            out JObject payload,
            out string failureCode)
        {
            payload = new JObject();
            failureCode = null;
            if (string.IsNullOrWhiteSpace(request.PayloadJson))
            {
                return true;
            }

            return TryParseRequiredTriggerPayload(request, out payload, out failureCode);
        }

        /// <summary>
        /// Builds a wizard update from the payload. The whole update is rejected if "data" is not
        /// an object or "conditions" is not a valid array. The payload itself is required.
        /// </summary>
        private static bool TryParseTriggerWizardUpdate(
            AgentOperationRequest request,
            out TriggerWizardAutomationUpdate update,
            out string failureCode)
        {
            update = null;
            if (!TryParseRequiredTriggerPayload(request, out var payload, out failureCode))
            {
                return false;
            }

            // Keys ignore case here, but JObject keys do not. So {"Foo":"1","foo":"2"} keeps only
            // "2", the later property.
            var data = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var dataToken = payload["data"] ?? payload["Data"];
            // A missing or JSON-null "data" leaves the dictionary empty. JSON null matches neither
            // case because it is a non-null JValue that the guard rejects. Any other non-object
            // token fails with "data_invalid".
            switch (dataToken)
            {
                case JObject dataObject:
                    foreach (var property in dataObject.Properties())
                    {
                        // A JSON null value becomes an empty string, which is different from the
                        // key being absent. Nested objects and arrays are stored as their JSON
                        // text.
                        data[property.Name] = property.Value.Type == JTokenType.Null
                            ? string.Empty
                            : property.Value.ToString();
                    }
                    break;
                case not null when dataToken.Type != JTokenType.Null:
                    failureCode = "data_invalid";
                    return false;
            }

            // The condition parser reports its own failure codes. On failure it leaves conditions
            // empty, and the update is not built.
            if (!TryParseTriggerConditions(payload["conditions"] ?? payload["Conditions"],
                out var conditions, out failureCode))
            {
                return false;
            }

            // The text fields stay null when their keys are missing. Enabled is null unless a
            // boolean can be read. ReplaceConditions is true only when an explicit true is given,
            // either as a JSON boolean or as text such as "True".
            update = new TriggerWizardAutomationUpdate
            {
                ActionName = (string)(payload["actionName"] ?? payload["ActionName"]
                    ?? payload["action"] ?? payload["Action"]),
                EventName = (string)(payload["eventName"] ?? payload["EventName"]
                    ?? payload["event"] ?? payload["Event"]),
                TriggerName = (string)(payload["triggerName"] ?? payload["TriggerName"]
                    ?? payload["name"] ?? payload["Name"]),
                Enabled = TryGetBoolean(payload["enabled"] ?? payload["Enabled"], out var enabled)
                    ? enabled
                    : null,
                ReplaceConditions = TryGetBoolean(
                        payload["replaceConditions"] ?? payload["ReplaceConditions"],
                        out var replaceConditions)
                    && replaceConditions,
                Data = data,
                Conditions = conditions,
            };
            return true;
        }

        /// <summary>
        /// A missing or JSON-null token gives an empty list and succeeds. A non-array token gives
        /// "conditions_invalid". The first element that is not an object aborts the whole parse
        /// with "condition_invalid", and conditions stays the empty array because parsed is
        /// assigned only at the end.
        /// </summary>
        private static bool TryParseTriggerConditions(
            JToken token,
            out IReadOnlyList<TriggerConditionAutomationUpdate> conditions,
            out string failureCode)
        {
            conditions = Array.Empty<TriggerConditionAutomationUpdate>();
            failureCode = null;
            if (token is null || token.Type == JTokenType.Null)
            {
                return true;
            }

            if (token is not JArray array)
            {
                failureCode = "conditions_invalid";
                return false;
            }

            var parsed = new List<TriggerConditionAutomationUpdate>();
            foreach (var element in array)
            {
                if (element is not JObject conditionObject)
                {
                    failureCode = "condition_invalid";
                    return false;
                }

                // Each field accepts four spellings, read in order, and the first present key
                // wins. An unparsable guid silently becomes Guid.Empty through ParseOptionalGuid
                // rather than failing the condition.
                parsed.Add(new TriggerConditionAutomationUpdate
                {
                    DataTypeName = (string)(conditionObject["dataTypeName"] ?? conditionObject["DataTypeName"]
                        ?? conditionObject["dataType"] ?? conditionObject["DataType"]),
                    OperatorName = (string)(conditionObject["operatorName"] ?? conditionObject["OperatorName"]
                        ?? conditionObject["operator"] ?? conditionObject["Operator"]),
                    ShapeStateOperatorName = (string)(conditionObject["shapeStateOperatorName"]
                        ?? conditionObject["ShapeStateOperatorName"]
                        ?? conditionObject["shapeStateOperator"]
                        ?? conditionObject["ShapeStateOperator"]),
                    AndOrName = (string)(conditionObject["andOrName"] ?? conditionObject["AndOrName"]
                        ?? conditionObject["andOr"] ?? conditionObject["AndOr"]),
                    ShapeGuid = ParseOptionalGuid(conditionObject["shapeGuid"] ?? conditionObject["ShapeGuid"]
                        ?? conditionObject["shapeId"] ?? conditionObject["ShapeId"]),
                    VariableGuid = ParseOptionalGuid(conditionObject["variableGuid"]
                        ?? conditionObject["VariableGuid"] ?? conditionObject["variableId"]
                        ?? conditionObject["VariableId"]),
                    Variable2Guid = ParseOptionalGuid(conditionObject["variable2Guid"]
                        ?? conditionObject["Variable2Guid"] ?? conditionObject["variable2Id"]
                        ?? conditionObject["Variable2Id"]),
                    Value1 = (string)(conditionObject["value1"] ?? conditionObject["Value1"]),
                    Value2 = (string)(conditionObject["value2"] ?? conditionObject["Value2"]),
                    BoolValue = (string)(conditionObject["boolValue"] ?? conditionObject["BoolValue"]),
                    ShapeStateName = (string)(conditionObject["shapeStateName"]
                        ?? conditionObject["ShapeStateName"]),
                });
            }

            conditions = parsed;
            return true;
        }


        /// <summary>
        /// Any token that TryParseGuidToken rejects becomes Guid.Empty. So a malformed id cannot be
        /// told apart from no id.
        /// </summary>
        private static Guid ParseOptionalGuid(JToken token)
        {
            return TryParseGuidToken(token, out var guid) ? guid : Guid.Empty;
        }

        /// <summary>
        /// A JSON boolean is used as it is. Any other token is parsed from its text with
        /// bool.TryParse, which accepts "true" and "FALSE" in any case but not 1 or "yes". A
        /// missing or null token returns false, with value left false.
        /// </summary>
        private static bool TryGetBoolean(JToken token, out bool value)
        {
            value = false;
            if (token is null || token.Type == JTokenType.Null)
            {
                return false;
            }

            if (token.Type == JTokenType.Boolean)
            {
                value = token.Value<bool>();
                return true;
            }

            return bool.TryParse(token.ToString(), out value);
        }

        /// <summary>
        /// Reads display text that may throw. A null delegate, a null result or any exception all
        /// yield an empty string, so building the snapshot never fails because of this text.
        /// </summary>
        private static string SafeTriggerText(Func<string> getText)
        {
            try
            {
                return getText?.Invoke() ?? string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Null and empty strings are dropped, but a whitespace-only value is kept.
        /// </summary>
        private static void AddData(ICollection<AgentDataEntry> entries, string key, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                entries.Add(new AgentDataEntry(key, value));
            }
        }

        private static void AddGuidData(ICollection<AgentDataEntry> entries, string key, Guid value)
        {
            if (value != Guid.Empty)
            {
                entries.Add(new AgentDataEntry(key, value.ToString()));
            }
        }

        /// <summary>
        /// A null sequence, or one that holds only empty guids, adds nothing. Otherwise the
        /// non-empty guids are joined with commas and no spaces, in their original order.
        /// </summary>
        private static void AddGuidListData(
            ICollection<AgentDataEntry> entries,
            string key,
            IEnumerable<Guid> values)
        {
            var items = values?
                .Where(value => value != Guid.Empty)
                .Select(value => value.ToString())
                .ToArray();
            if (items is { Length: > 0 })
            {
                entries.Add(new AgentDataEntry(key, string.Join(",", items)));
            }
        }

        /// <summary>
        /// Runs the action on the main form's UI thread when that form exists and has a window
        /// handle. BeginInvoke queues the action and returns at once, so the action may not have
        /// run when this method returns. Without a form or a handle, the action runs synchronously
        /// on the calling thread.
        /// </summary>
        private static void BeginInvokeOnMainForm(Action action)
        {
            var mainForm = MainFormBase.Current;
            if (mainForm != null && mainForm.IsHandleCreated)
            {
                mainForm.BeginInvoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Every property is init-only except DropClient and MenuPath, which can still be assigned
        /// after the object is created.
        /// </summary>
        private sealed class ContextMenuInvokePayload
        {
            public string CommandName { get; init; }
            public Point? DropClient { get; set; }
            public string Surface { get; init; }
            public string Variant { get; init; }
            public List<string> MenuPath { get; set; }
            public string StoryboardMenu { get; init; }
        }

    }
}
