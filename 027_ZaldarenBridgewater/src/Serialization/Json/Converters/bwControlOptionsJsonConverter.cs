/*
 * Turns control options into a JSON object with one entry per option group, with names passed
 * through a fixed rename table. Plain options are flattened recursively into their group's object
 * as name/value pairs with typed values. Option lists keep only items whose value is exactly
 * "true" and bucket those items into arrays keyed by their renamed group. Reading throws
 * NotSupportedException.
 */
using Zaldaren.Bridgewater.Frame;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Zaldaren.Bridgewater.Serialization.Json.Converters
{
    public sealed class bwControlOptionsJsonConverter : JsonConverter<bwControlOptions>
    {
        #region prop

        /// <summary>
        /// These are compared case-sensitively in GetOptionValue and in the option-list filter, but
        /// case-insensitively in GetOptionPropertyValue.
        /// </summary>
        private const string TrueString = "true";
        private const string FalseString = "false";

        /// <summary>
        /// The lookup uses the default, case-sensitive comparer: "nav_data" becomes "navData",
        /// while "NAV_DATA" or any name missing from the table is written unchanged.
        /// </summary>
        private static readonly IDictionary<string, string> KeyRenames = new Dictionary<string, string>
        {
            { "nav_data", "navData" },
            { "resource_data", "resourceData" },
            { "glossary_data", "glossaryData" },
            { "transcript_data", "notesData" },
            { "control_options", "controlOptions" },
            { "control_layouts", "controlLayouts" },
            { "optiongroups", "optionGroups" },
            { "sidebaroptions", "sidebarOptions" },
            { "title_enabled", "titleEnabled" },
            { "title_text", "titleText" },
            { "logo_enabled", "logoEnabled" },
            { "logo_url", "logoUrl" },
            { "sidebar_enabled", "sidebarEnabled" },
            { "sidebarpos", "sidebarPos" },
            { "time_enabled", "timeEnabled" },
            { "time_format", "timeFormat" },
            { "video_enabled", "videoEnabled" },
            { "linkleft", "linkLeft" },
            { "linkright", "linkRight" },
            { "menuoptions", "menuOptions" },
            { "wraplistitems", "wrapListItems" },
            { "enableresultsicons", "enableResultsIcons" },
            { "bottombaroptions", "bottomBarOptions" },
            { "bottombar_enabled", "bottomBarEnabled" },
            { "string_tables", "stringTables" },
        };

        /// <summary>
        /// Key names of the object written for each selected option list item.
        /// </summary>
        private const string OptionListItemName = "name";
        private const string OptionListItemProperties = "properties";

        #endregion

        public override void WriteJson(JsonWriter writer, bwControlOptions value, JsonSerializer serializer)
        {
            var outputJson = new JObject();

            // Two groups whose renamed names collide make JObject.Add throw.
            foreach (var group in value.OptionGroups)
            {
                var optionsJson = new JObject();

                foreach (var optionBase in group.Options)
                {
                    // Options that are neither bwOption nor bwOptionList are skipped without
                    // output.
                    if (optionBase is bwOption option)
                    {
                        ProcessOption(option, optionsJson);
                    }
                    else if (optionBase is bwOptionList optionList)
                    {
                        ProcessOptionList(optionList, optionsJson);
                    }
                }

                outputJson.Add(new JProperty(GetOptionName(group.Name), optionsJson));
            }

            serializer.Serialize(writer, outputJson);
        }

        public override bwControlOptions ReadJson(JsonReader reader, Type objectType, bwControlOptions existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Child options are added as siblings in the same object, not nested: option "a" with
        /// child "b" yields {"a": ..., "b": ...}, and a repeated name throws.
        /// </summary>
        private void ProcessOption(bwOption option, JContainer optionsJson)
        {
            var child = new JProperty(GetOptionName(option.Name), GetOptionValue(option.Html5Value));
            optionsJson.Add(child);

            // A null child list is treated as empty.
            var optionChildren = option.Options;
            foreach (var childOption in optionChildren ?? Enumerable.Empty<bwOption>())
            {
                ProcessOption(childOption, optionsJson);
            }
        }
        
        private void ProcessOptionList(bwOptionList optionList, JContainer optionsJson)
        {
            var outputGroups = new Dictionary<string, JArray>();

            // The match is exact, so an item whose Value is "True" or "TRUE" is dropped.
            foreach (var optionListItem in optionList.OptionListItems.Where(item => item.Value == TrueString))
            {
                var name = GetOptionName(optionListItem.Group);

                if (!outputGroups.ContainsKey(name))
                    outputGroups.Add(name, new JArray());

                // Each selected item becomes {"name": ..., "properties": {...}}, and "properties"
                // stays {} when the item has none.
                var value = new JObject
                {
                    new JProperty(OptionListItemName, optionListItem.Name),
                    new JProperty(OptionListItemProperties, new JObject()),
                };

                if (optionListItem.Properties?.Any() == true)
                {
                    var optionsListProperties = (JObject)value[OptionListItemProperties];

                    foreach (var property in optionListItem.Properties)
                    {
                        // Property values become booleans for "true"/"false" in any case,
                        // otherwise stay strings: "TRUE" gives true, but "12" stays "12", unlike
                        // GetOptionValue.
                        optionsListProperties.Add(new JProperty(property.Name, GetOptionPropertyValue(property.Value)));
                    }
                }

                outputGroups[name].Add(value);
            }

            // Our final optionlist control object
            var jValue = new JObject();

            foreach (var pair in outputGroups)
            {
                jValue.Add(new JProperty(pair.Key, pair.Value));
            }

            // An option list whose items are all filtered out is still written, as an empty
            // object.
            optionsJson.Add(new JProperty(GetOptionName(optionList.Name), jValue));
        }

        private static object GetOptionPropertyValue(string optionValue)
        {
            if (optionValue.Equals(TrueString, StringComparison.OrdinalIgnoreCase))
                return true;

            if (optionValue.Equals(FalseString, StringComparison.OrdinalIgnoreCase))
                return false;

            return optionValue;
        }

        /// <summary>
        /// Renames non-C# compliant names (e.g. 'nav_data') to its lower-camel case equivalent (e.g. 'navData').
        /// </summary>
        private string GetOptionName(string name)
        {
            return KeyRenames.ContainsKey(name) == false
                ? name
                : KeyRenames[name];
        }

        /// <summary>
        /// Converts string representations of values to either a bool or a number.
        /// </summary>
        private object GetOptionValue(string valueString)
        {
            // Only lowercase "true"/"false" become booleans; "True" falls through to the integer
            // parse and is returned as a string.
            if (valueString == TrueString || valueString == FalseString)
            {
                return valueString == TrueString;
            }

            // The parse uses the invariant culture: "42" gives 42 and "-7" gives -7, while "3.5",
            // "1,000" or values beyond int range stay strings. A null input fails the parse and
            // comes back as null.
            if (int.TryParse(valueString, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number))
            {
                return number;
            }

            return valueString;
        }
    }
}
