/*
 * Upgrades a saved player XML file in place. Files with a version above 2 are left alone, and
 * older ones are stamped with version 3. Every link trigger and its trigger data then get their
 * enum attributes rewritten, with a default for blank or unknown text. ApplyPlayerVersionFixes
 * loads the file, walks the trigger elements, hands each one to the update methods and saves the
 * document back to the same path. Each rewritten value goes through TryParse and then
 * GetXmlEnumString, so it ends up as the enum's XML name where it has one.
 */
using Zaldaren.ThreeSixty.Model;
namespace Zaldaren.Design.Publish.Player
{
    using System;
    using System.IO;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.Serialization;

    using Zaldaren.Enums;

    using Microsoft.Extensions.Logging;

    using Diagnostics;

    public static class PlayerFactoryUpdater
    {
        private const string RootName = "player";

        private const string VersionName = "version";
        private const string WindowSizeName = "windowSize";

        private const string BrowserControlsName = "browserControls";
        private const string BrowserActionName = "action";

        private const string LinksElementName = "links";
        private const string LinkElementName = "link";
        private const string ItemsElementName = "items";
        private const string TriggersElementName = "triggers";
        private const string TriggerElementName = "trigger";
        private const string TriggerDataElementName = "triggerdata";
        private const string BrowserOptionsElementName = "browseroptions";

        private const string VariableOperatorName = "variableoperator";
        private const string StatesAreNotName = "statesarenot";
        private const string ActionSubTypeName = "actionsubtype";
        private const string StateIncludeName = "stateinclude";
        private const string GroupName = "group";
        private const string TriggerTypeName = "triggertype";

        private const string CurrentPlayerVersion = "3";

        public static void ApplyPlayerVersionFixes(string playerPath)
        {
            // A missing file does nothing. XML that fails to parse is logged and leaves the file
            // untouched.
            if(!File.Exists(playerPath))
            {
                return;
            }

            XDocument xDoc;

            try
            {
                xDoc = XDocument.Load(playerPath);
            }
            catch (XmlException e)
            {
                Loggers.Player.LogCritical(e, "Failed to load player XML for version updates {FileName}: {ExceptionMessage}", playerPath, e.Message ?? string.Empty);
                return;
            }

            var root = xDoc.Element(RootName);

            if (root != null)
            {
                int version;

                // Worked example: a version of "2" parses, passes the check and is rewritten to
                // "3" before the fixes run. A version of "3" returns at once. Text that does not
                // parse keeps its value, but the fixes still run and the file is still saved.
                if (int.TryParse(root.Attribute(VersionName).Value, out version))
                {
                    if (version > 2)
                    {
                        return;
                    }

                    root.Attribute(VersionName).Value = CurrentPlayerVersion;
                }

                // Fix #310 - Fix incorrect triggers. This is not the actual cause of #310 but triggers were somehow getting messed up possibly in 
                // the .zaldaren format - didn't investigate more as the following code addresses the problem and allows learners to use older .zaldaren files.
                foreach (var triggerElement in root.Elements(LinksElementName).Elements(ItemsElementName).Elements(LinkElementName).Elements(TriggersElementName).Elements(TriggerElementName))
                {
                    UpdateTrigger(triggerElement);

                    foreach (var triggerDataElement in triggerElement.Elements(TriggerDataElementName))
                    {
                        UpdateTriggreData(triggerDataElement);
                    }
                }

                // Saving happens only when a player root exists, and it overwrites the file that
                // was loaded.
                xDoc.Save(playerPath);
            }
        }

        private static void UpdateTrigger(XElement element)
        {
            // Fix #392 - Resolve enum parse
            element.Attribute(GroupName).Value = GetXmlEnumString(TryParse(element.Attribute(GroupName).Value, TriggerGroup.None));
            element.Attribute(TriggerTypeName).Value = GetXmlEnumString(TryParse(element.Attribute(TriggerTypeName).Value, TriggerType.User));
        }

        private static void UpdateTriggreData(XElement element)
        {
            // Fix #392 - Resolve enum parse
            element.Attribute(ActionSubTypeName).Value = GetXmlEnumString(TryParse(element.Attribute(ActionSubTypeName).Value, ActionSubType.JumpToNext));
            element.Attribute(StateIncludeName).Value = GetXmlEnumString(TryParse(element.Attribute(StateIncludeName).Value, TriggerWizardInclude.includeAll));
            element.Attribute(StatesAreNotName).Value = GetXmlEnumString(TryParse(element.Attribute(StatesAreNotName).Value, TriggerWizardAreNot.IsAre));
            element.Attribute(VariableOperatorName).Value = GetXmlEnumString(TryParse(element.Attribute(VariableOperatorName).Value, Operators.None));

            // Browser options update
            UpdateBrowserOptions(element.Element(BrowserOptionsElementName));
        }

        /// <summary>
        /// Rewrites the action, controls and window size attributes of one browser options element,
        /// defaulting to a new window and to default controls and size.
        /// </summary>
        private static void UpdateBrowserOptions(XElement element)
        {
            element.Attribute(BrowserActionName).Value = GetXmlEnumString(TryParse(element.Attribute(BrowserActionName).Value, BrowserWindowType.New));
            element.Attribute(BrowserControlsName).Value = GetXmlEnumString(TryParse(element.Attribute(BrowserControlsName).Value, BrowserControls.Default));
            element.Attribute(WindowSizeName).Value = GetXmlEnumString(TryParse(element.Attribute(WindowSizeName).Value, BrowserWindowSize.Default));
        }

        /// <summary>
        /// Finds the enum field named by the value's readable string. If that field has an XmlEnum
        /// attribute, the attribute's Name is returned; otherwise the readable string itself is
        /// returned.
        /// </summary>
        private static string GetXmlEnumString(Enum e)
        {
            var field = e.GetType().GetField(e.ToHumanReadableString());

            if (!field.IsDefined(typeof(XmlEnumAttribute), false))
            {
                return e.ToHumanReadableString();
            }

            var attribute = ((XmlEnumAttribute)field.GetCustomAttributes(typeof(XmlEnumAttribute), false)[0]).Name;
            return attribute;
        }

        /// <summary>
        /// Returns defaultValue for null, empty or whitespace text and for text Enum.TryParse
        /// rejects. This overload matches names case-sensitively, so differently cased names also
        /// fall back, while numeric text parses to that number. For example, an empty group
        /// attribute yields TriggerGroup.None.
        /// </summary>
        internal static T TryParse<T>(string value, T defaultValue) where T : struct
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return defaultValue;
            }

            T outputType;

            if (!Enum.TryParse(value, out outputType))
            {
                return defaultValue;
            }

            return outputType;
        }
    }
}
