/*
 * Builds xAPI statement JSON for triggers and answers questions about it. A simple statement is
 * assembled from a verb IRI and a target activity whose id and name are %-wrapped variable
 * references, chosen by target type. An advanced statement is the user's own JSON template, with
 * variable names rewritten for publish when needed. The class also scans templates for variable
 * references, forms default activity and cmi5 IRIs from a course id, and finds the line span of a
 * named JSON property.
 */
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Zaldaren.Design.Triggers
{
    public static class XApiHelper
    {
        const string DefaultLang = "en-US";
        const string DefaultXApiActivityIdFormat = "urn:zaldaren:storyline:{0}";
        const string DefaultLegacyXApiActivityIdFormat = "http://{0}";
        const string DefaultCmi5CourseIriFormat = "https://example.com/course/{0}";
        const string DefaultCmi5AssignableUnitIriFormat = "https://example.com/activity/{0}";

        /// <summary>
        /// With useXApiUrns the course id is placed into the URN format. Otherwise it is placed
        /// after an http scheme prefix.
        /// </summary>
        public static string GetDefaultXApiActivityId(string courseId, bool useXApiUrns)
            => string.Format(useXApiUrns ? DefaultXApiActivityIdFormat : DefaultLegacyXApiActivityIdFormat, courseId);

        public static string GetDefaultCmi5CourseIri(string courseId)
                   => string.Format(DefaultCmi5CourseIriFormat, courseId);

        public static string GetDefaultCmi5AssignableUnitIri(string courseId)
                   => string.Format(DefaultCmi5AssignableUnitIriFormat, courseId);

        /// <summary>
        /// Maps each verb value to its standard xAPI verb IRI. GetUri throws KeyNotFoundException
        /// for any verb that has no entry here.
        /// </summary>
        static readonly Dictionary<Enums.XApiVerb, Uri> ToUri = new()
        {
            {Enums.XApiVerb.Completed, new Uri("http://adlnet.gov/expapi/verbs/completed")},
            {Enums.XApiVerb.Passed, new Uri("http://adlnet.gov/expapi/verbs/passed")},
            {Enums.XApiVerb.Failed, new Uri("http://adlnet.gov/expapi/verbs/failed")},
            {Enums.XApiVerb.Abandoned, new Uri("https://w3id.org/xapi/adl/verbs/abandoned")},
            {Enums.XApiVerb.Waived, new Uri("https://w3id.org/xapi/adl/verbs/waived")},
            {Enums.XApiVerb.Terminated, new Uri("http://adlnet.gov/expapi/verbs/terminated")},
            {Enums.XApiVerb.Satisfied, new Uri("https://w3id.org/xapi/adl/verbs/satisfied")},
            {Enums.XApiVerb.Experienced, new Uri("http://adlnet.gov/expapi/verbs/experienced")},
            {Enums.XApiVerb.Attempted, new Uri("http://adlnet.gov/expapi/verbs/attempted")},
            {Enums.XApiVerb.Progressed, new Uri("http://adlnet.gov/expapi/verbs/progressed")},
            {Enums.XApiVerb.Viewed, new Uri("http://id.tincanapi.com/verb/viewed")},
            {Enums.XApiVerb.Interacted, new Uri("http://adlnet.gov/expapi/verbs/interacted")},
            {Enums.XApiVerb.Answered, new Uri("http://adlnet.gov/expapi/verbs/answered")},
            {Enums.XApiVerb.Attended, new Uri("http://adlnet.gov/expapi/verbs/attended")},
            {Enums.XApiVerb.Commented, new Uri("http://adlnet.gov/expapi/verbs/commented")},
            {Enums.XApiVerb.Asked, new Uri("http://adlnet.gov/expapi/verbs/asked")}
        };

        public static Uri GetUri(Enums.XApiVerb xApiVerb) => ToUri[xApiVerb];

        /// <summary>
        /// Activity subclass that adds PublishId as the JSON "id" property, so the id can carry
        /// %variable% references as plain text.
        /// </summary>
        private sealed class ActivityEx : TinCan.Activity
        {
            public string PublishId { get; init; }

            public override JObject ToJObject(TinCan.TCAPIVersion version)
            {
                var obj = base.ToJObject(version);
                obj.Add("id", PublishId);
                return obj;
            }
        }

        /// <summary>
        /// Returns the JSON shown for a statement while editing, or written out when forPublish is
        /// set. A null slide falls back to the current slide.
        /// </summary>
        public static string GetJsonFromXApiStatementData(IXApiStatementData statementData, ISlideBase slide, ITriggerBase trigger, bool forPublish = false, bool forceReset = false)
        {
            // forceReset makes even an Advanced statement take the generated path below. It then
            // yields a simple statement built from the verb and target fields.
            bool IsCustomTemplate = statementData.StatementType == Enums.XApiStatementType.Advanced && !forceReset;

            if (IsCustomTemplate)
            {
                var template = new XApiJsonTemplate(statementData.AdvancedJson);
                // Only publish output renames variables to player paths. While editing, the stored
                // JSON is returned exactly as typed.
                return forPublish
                    ? template.RenameVariablesForPublish(ProjectProvider.Current.Variables).Template
                    : statementData.AdvancedJson;
            }

            var verb = new TinCan.Verb() { Id = GetUri(statementData.Verb), Display = new TinCan.LanguageMap() };
            // The display text is the enum name under en-US, for example "Completed".
            verb.Display.Add(DefaultLang, statementData.Verb.ToString());

            // When the target cannot be resolved, both id and name come back empty instead of
            // throwing.
            var (publishId, name) = GetActivityInfo(statementData, slide ?? ProjectProvider.CurrentSlide, trigger, forPublish);
            var activity = new ActivityEx()
            {
                PublishId = publishId,
                Definition = new TinCan.ActivityDefinition()
                {
                    Name = new TinCan.LanguageMap(new Dictionary<string, string>() { { DefaultLang, name } })
                }
            };
            var statement = new TinCan.Statement() { Verb = verb, Target = activity };
            // The false argument turns off pretty-printing, so the statement is emitted as compact
            // JSON.
            return statement.ToJSON(null, false);
        }

        /// <summary>
        /// Every id is the activity-id variable reference, then "/", then the given parts joined by
        /// "/". In publish mode the variable paths come from Variables; while editing, readable
        /// names such as Slide.Id are used. For example, while editing, an object target with shape
        /// key k gives "%Project.ActivityId%/%Slide.Id%/k" and the shape's name.
        /// </summary>
        private static (string id, string name) GetActivityInfo(IXApiStatementData statementData, ISlideBase triggerSlide, ITriggerBase trigger, bool forPublish)
        {
            string activityIdVariable = ToVariable(forPublish
                ? Variables.SlideIdVariablePropertyPath
                : "Slide.Id");

            string slideTitleVariable = ToVariable(forPublish
                ? Variables.ProjectSlideTitleVariablePropertyPath
                : "Project.SlideTitle");

            string BuildActivityId(string[] parts) =>
                ToVariable(forPublish
                    ? Variables.ActivityIdVariablePropertyPath
                    : "Project.ActivityId") + "/" + string.Join("/", parts);

            switch (statementData.TargetType)
            {
                case Enums.XApiTargetType.Slide:
                    // When the target is the trigger's own slide, the slide-id variable is used,
                    // so the value resolves at runtime. Any other slide is looked up in the
                    // project and its fixed UniqueKey is used instead.
                    if (statementData.TargetGuid == triggerSlide?.Guid)
                        return (BuildActivityId([activityIdVariable]), slideTitleVariable);

                    var slide = ProjectProvider.Current.GetSlide(statementData.TargetGuid);
                    if (slide is not null)
                        return (BuildActivityId([slide.UniqueKey]), slideTitleVariable); //don't translate

                    break;
                case Enums.XApiTargetType.Object:
                    // For 360-degree media triggers, the target shape comes from that service
                    // instead of a search by TargetGuid.
                    var shape = ThreeSixtyDegreeMediaShapeTriggerService.IsThreeSixtyDegreeMediaShapeTrigger(trigger)
                        ? ThreeSixtyDegreeMediaShapeTriggerService.GetTargetShape(trigger)
                        : trigger.FindShape(statementData.TargetGuid);

                    if (shape is not null)
                        return (BuildActivityId([activityIdVariable, shape.UniqueKey]), shape.Name);

                    break;
                case Enums.XApiTargetType.Custom:
                    // Custom targets need no lookup, so this case always returns. The name is the
                    // author's free text from CustomTarget.
                    return (BuildActivityId([activityIdVariable, CommonUtils.GetUniqueKey(statementData.TargetGuid)]), statementData.CustomTarget); //Don't trnaslate
                default:
                    // A target type not handled above throws rather than yielding an empty id.
                    throw new ArgumentOutOfRangeException();
            }

            // Reached only when a slide or object target is not found.
            return (string.Empty, string.Empty);
        }

        /// <summary>
        /// Wraps a name as a reference, so "Slide.Id" becomes "%Slide.Id%". This is the form ToJson
        /// searches for.
        /// </summary>
        internal static string ToVariable(string variable) => '%' + variable + '%';

        public static bool ContainsVariable(IXApiStatementData statementData, string variableName)
        {
            // The case-insensitive substring test is a quick filter. A hit then counts only if
            // some regex variable match equals the name, ignoring case.
            if (statementData is null || statementData.StatementType != Enums.XApiStatementType.Advanced || statementData.AdvancedJson.IndexOf(variableName, StringComparison.OrdinalIgnoreCase) < 0)
                return false;

            var customTemplate = new XApiJsonTemplate(statementData.AdvancedJson);
            return customTemplate
                 .GetVariableMatches()
                 .Cast<System.Text.RegularExpressions.Match>()
                 .Any(match => variableName.Equals(match.Value, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Adds one item for each reference in the trigger's advanced JSON that names an existing
        /// project variable. A variable referenced twice gives two items, and unknown names are
        /// skipped. A trigger without an ITrigger is recorded with Guid.Empty.
        /// </summary>
        public static List<VariableReferenceItem> GetVariablesUsed(ITriggerBase trigger, ITriggerBase referenceTrigger)
        {
            var variables = new List<VariableReferenceItem>();

            var customTemplate = new XApiJsonTemplate(trigger.Data.XApiStatementData.AdvancedJson);
            foreach (System.Text.RegularExpressions.Match match in customTemplate.GetVariableMatches())
            {
                var variable = ProjectProvider.Current.Variables.GetVariableByName(match.Value);
                if (variable is not null)
                    variables.Add(new VariableReferenceItem(variable.Guid, trigger.ITrigger?.Guid ?? Guid.Empty, trigger.Name, referenceTrigger));
            }

            return variables;
        }

        /// <summary>
        /// Records the reader's line for each property named tokenName, using ordinal,
        /// case-sensitive comparison. It returns true at the first end of an object at depth 1 seen
        /// after such a name. For a top-level property whose value is an object, that gives the
        /// line of the name and the line of the closing brace. Malformed JSON, or no match, returns
        /// false with (0, 0).
        /// </summary>
        public static bool TryParseLineRange(string json, string tokenName, out (int Start, int End) lineRange)
        {
            lineRange = (0, 0);
            try
            {
                using var stringReader = new StringReader(json);
                using var jsonTextReader = new JsonTextReader(stringReader);
                int statementJsonLineNumber = -1;
                while (jsonTextReader.Read())
                {
                    if (jsonTextReader.TokenType == JsonToken.PropertyName && tokenName.Equals(jsonTextReader.Value))
                        statementJsonLineNumber = jsonTextReader.LineNumber;
                    else if (jsonTextReader.TokenType == JsonToken.EndObject && statementJsonLineNumber > -1 && jsonTextReader.Depth == 1)
                    {
                        lineRange = (statementJsonLineNumber, jsonTextReader.LineNumber);
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }

            return false;
        }
    }
}
