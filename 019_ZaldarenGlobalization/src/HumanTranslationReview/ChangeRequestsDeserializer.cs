/*
 * Parses a JSON document with a "changes" array into a ChangeRequests collection, building one
 * ChangeRequest per entry with an update command whose values are strings or JObjects, depending
 * on the JSON type of newValue. After all entries are read, a second pass folds caption-cue
 * requests into one Captions request per path Id and keeps every other request in its original
 * order. A missing "changes" property, a missing command or an unsupported command type stops
 * parsing with InvalidDataException.
 */
using System.IO;
using Newtonsoft.Json.Linq;
using System.Linq;
using System;
using System.Collections.Generic;

namespace Zaldaren.Globalization.HumanTranslationReview
{
    public class ChangeRequestsDeserializer
    {
        /// <summary>
        /// Matched against the lowercased command type, so "Update" and "UPDATE" in the JSON also
        /// select this case.
        /// </summary>
        private const string Update = "update";

        /// <summary>
        /// Deserializes the change requests JSON.
        /// </summary>
        public static ChangeRequests Deserialize(string json)
        {
            var result = new ChangeRequests();
            var jsonObject = JObject.Parse(json);
            // The indexer returns null when the property is absent, so a document without
            // "changes" fails here instead of producing an empty result.
            var requestTokens = jsonObject["changes"] ?? throw new InvalidDataException("Changes are missing");
            foreach (var requestToken in requestTokens)
            {
                // Ids starts as a set holding just this entry's id. ExporterVersion is null when
                // the field is absent or does not parse, for example "2.1.0" gives a Version and
                // "beta" gives null.
                var request = new ChangeRequest
                {
                    Ids = [requestToken["id"]?.Value<string>()!],
                    Path = new TranslationsPath(requestToken["path"]?.ToObject<List<string>>()),
                    Source = requestToken["source"]?.Value<string>(),
                    Locale = requestToken["locale"]?.Value<string>(),
                    ProposedAt = requestToken["proposedAt"]?.Value<DateTime?>(),
                    ProposedBy = requestToken["proposedBy"]?.Value<string>(),
                    ExporterVersion = requestToken["exporterVersion"]?.Value<string>() is { } exporterVersionString &&
                                      Version.TryParse(exporterVersionString, out var exporterVersion)
                        ? exporterVersion
                        : null
                };
                var commandToken = requestToken["command"];
                // The null-conditional chain yields null for a missing command or a missing type,
                // and both cases fall to the exception in the else branch.
                var commandType = (commandToken?["type"]?.Value<string>())?.ToLower();
                if (commandToken != null && commandType != null)
                {
                    // Only an object-valued newValue selects the JObject variant. Any other token,
                    // including a missing or null newValue, is read as a string.
                    var newValueType = commandToken["newValue"]?.Type == JTokenType.Object ? typeof(JObject) : typeof(string);
                    request.Command = commandType switch
                    {
                        Update when newValueType == typeof(string) => new UpdateTextRequest<string>
                        {
                            OldValue = commandToken["oldValue"]?.Value<string>(),
                            NewValue = commandToken["newValue"]?.Value<string>()
                        },
                        Update when newValueType == typeof(JObject) => new UpdateTextRequest<JObject>
                        {
                            OldValue = commandToken["oldValue"]?.Value<JObject>(),
                            NewValue = commandToken["newValue"]?.Value<JObject>()
                        },
                        _ => throw new InvalidDataException($"Command type {commandType} is not supported")
                    };
                    // A request is added only once its command resolves, so one bad entry aborts
                    // the whole parse.
                    result.Items.Add(request);
                }
                else
                {
                    throw new InvalidDataException("Command is missing or invalid");
                }
            }

            // Aggregate starts from a fresh list. The aggregated captions entry for an Id takes
            // the position of the first cue with that Id.
            result.Items = result.Items.Aggregate(new List<ChangeRequest>(), (list, request) =>
            {
                if (request.Path.PlayerObjectType == PlayerObjectType.CaptionCue)
                {
                    AggregateCaptionCues(list, request);
                }
                else
                {
                    list.Add(request);
                }

                return list;
            });

            return result;
        }

        private static void AggregateCaptionCues(ICollection<ChangeRequest> requests, ChangeRequest captionCueRequest)
        {
            // For caption cues, the last path segment is the cue number within the captions, so
            // "3" gives index 3.
            if (!int.TryParse(captionCueRequest.Path.PropertyName, out var index))
            {
                throw new InvalidDataException("Invalid path: Caption cue index is not a number");
            }

            // Cue requests must carry object values, and a cue whose newValue was a string fails
            // this cast.
            var cueCommand = (UpdateTextRequest<JObject>)captionCueRequest.Command;
            // Only aggregated Captions entries already in the output list are searched, matched on
            // the path Id, so each Id gets a single aggregate.
            var aggregated = requests.FirstOrDefault(r =>
                r.Path.PlayerObjectType == PlayerObjectType.Captions &&
                r.Command is UpdateTextRequest<List<(JObject, int)>> &&
                r.Path.Id == captionCueRequest.Path.Id);
            var command = (UpdateTextRequest<List<(JObject, int)>>)aggregated?.Command;
            if (aggregated is null)
            {
                command = new UpdateTextRequest<List<(JObject, int)>>
                {
                    OldValue = [],
                    NewValue = []
                };
                // The aggregate copies source, locale and proposer from the first cue seen for
                // this Id. Later cues only add ids, values, paths and a possibly later timestamp.
                aggregated = new ChangeRequest
                {
                    Ids = [],
                    Path = new TranslationsPath
                    {
                        PlayerObjectType = PlayerObjectType.Captions,
                        JumpToContextId = captionCueRequest.Path.JumpToContextId,
                        Id = captionCueRequest.Path.Id
                    },
                    Source = captionCueRequest.Source,
                    Locale = captionCueRequest.Locale,
                    ProposedAt = captionCueRequest.ProposedAt,
                    ProposedBy = captionCueRequest.ProposedBy,
                    Command = command,
                    AggregatedPaths = []
                };
                requests.Add(aggregated);
            }

            aggregated.Ids.UnionWith(captionCueRequest.Ids);
            // Old and new values are stored with the cue index in arrival order. PlayerJsonParser
            // sorts them by index later.
            command.OldValue.Add((cueCommand.OldValue, index));
            command.NewValue.Add((cueCommand.NewValue, index));
            // The latest timestamp wins, for example 10:00 followed by 11:00 keeps 11:00. A null
            // cue timestamp compares false and never replaces an existing one.
            if (aggregated.ProposedAt is null || captionCueRequest.ProposedAt > aggregated.ProposedAt)
            {
                aggregated.ProposedAt = captionCueRequest.ProposedAt;
            }

            aggregated.AggregatedPaths.Add(captionCueRequest.Path);
        }
    }
}
