/*
 * Holds localized action descriptions, loaded from XML and keyed by control role, then by
 * ActionType, then by an integer option, with a separate default text for each role. Load reads
 * the language attributes and each Object, Action and Option element, and passes them to the Add
 * overloads, which reject a repeated role, action and option. GetDescription looks up text in a
 * fixed fallback order: the exact role, then the "Default" role, then the role's default value,
 * and finally a generated "No Description found" message.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using Zaldaren.Capture.InputEvents.Helper;
using Zaldaren.Capture.Recording;
using Zaldaren.Enums;

namespace ElbeLia.Capture.Actions.Helper;

/// <summary>
/// Per-role table that maps each ActionType to its option texts; option 0 holds the text of an
/// action that has no options.
/// </summary>
[Serializable]
public sealed class ActionDescription : Dictionary<ActionType, Dictionary<int, string>>
{
    /// <summary>
    /// Replaces any option table already stored for the action with a new one that holds only
    /// option 0, so earlier options for that action are dropped.
    /// </summary>
    public void Add(ActionType actionType, string value)
    {
        var items = new Dictionary<int, string>();
        items[0] = value;

        base[actionType] = items;
    }

    public void Add(ActionType actionType, int option, string value)
    {
        Dictionary<int, string> items = null;

        // Reuses the action's option table if there is one, otherwise creates and registers one; a
        // repeated option then overwrites its text without error.
        if (ContainsKey(actionType))
            items = this[actionType];
        else
        {
            items = new Dictionary<int, string>();
            // Calls the inherited dictionary Add, which throws on an existing key; the ContainsKey
            // check above rules that case out.
            Add(actionType, items);
        }

        items[option] = value;
    }
}

[Serializable]
public sealed class ActionDescriptions : Dictionary<string, ActionDescription>
{
    /// <summary>
    /// Maps each role to its default text, filled from each Object's defaultvalue attribute; it is
    /// kept apart from the role tables, so a role can have a default without any action entries.
    /// </summary>
    private readonly Dictionary<string, string> defaultValues;

    public ActionDescriptions()
    {
        defaultValues = new Dictionary<string, string>();
    }

    public string LanguageCode { get; set; }


    public string Language { get; set; }

    #region Get
    /// <summary>
    /// Tries to get the description using the exact role name. If it is not found, the "Default"
    /// role is tried, and after that the default value of the role.
    /// </summary>
    public string GetDescription(string role, ActionType action, bool hasOptions, int option)
    {
        // Example: role "Button", action LeftClick. If Button's table lacks LeftClick, this pass
        // yields null or an empty string, and the next pass searches "Default". Only if that also
        // misses does the third pass return Button's default value.
        var description = GetDescriptionWork(role, action, hasOptions, option, false);
        if (string.IsNullOrEmpty(description))
            description = GetDescriptionWork("Default", action, hasOptions, option, false);
        if (string.IsNullOrEmpty(description))
            description = GetDescriptionWork(role, action, hasOptions, option, true);
        if (string.IsNullOrEmpty(description))
            description = string.Format("No Description found for '{0}' and '{1}'", role, action);
        return description;
    }

    /// <summary>
    /// When the role has no table, the "Default" table is searched instead, so a "Default" entry
    /// must exist in that case, because the dictionary indexer throws KeyNotFoundException
    /// otherwise. A found action returns the text for option, or for option 0 when hasOptions is
    /// false, and a missing option key throws. A missing action yields the role's default value
    /// only when returnDefaultOnNotFound is set. It yields null when the role has a default but the
    /// flag is clear, and an empty string when the role has no default.
    /// </summary>
    private string GetDescriptionWork(string role, ActionType action, bool hasOptions, int option,
        bool returnDefaultOnNotFound)
    {
        var description = "";

        ActionDescription description1 = null;

        if (ContainsKey(role))
            description1 = this[role];
        else
            description1 = this["Default"];

        if (description1 != null)
        {
            Dictionary<int, string> actions;
            if (description1.TryGetValue(action, out actions))
                description = hasOptions ? actions[option] : actions[0];
            else if (defaultValues.ContainsKey(role))
                description = returnDefaultOnNotFound ? defaultValues[role] : null;
        }

        return description;
    }
    #endregion
    #region Add
    public void Add(string role, string description)
    {
        // Overwrites any earlier default for the role; Load calls this once per Object element.
        defaultValues[role] = description;
    }

    /// <summary>
    /// Throws when the role already has this option for the action, so a duplicate entry in the XML
    /// stops Load. Otherwise the option is added to the role's table, which is created on first use
    /// and then stored under the role.
    /// </summary>
    public void Add(string role, ActionType action, int option, string description)
    {
        ActionDescription actions = null;

        if (ContainsKey(role))
            actions = this[role];
        if (actions == null)
            actions = new ActionDescription();

        Dictionary<int, string> controlOptions;
        if (actions.TryGetValue(action, out controlOptions) && controlOptions.ContainsKey(option))
            throw new Exception(string.Format("{0} => {1} already exists", role, action));

        actions.Add(action, option, description);

        this[role] = actions;
    }

    #endregion
    #region Load
    /// <summary>
    /// Returns null for a null root. Action types are parsed with Enum.Parse, so an unknown or
    /// missing type throws, and option ids are parsed as invariant integers.
    /// </summary>
    internal static ActionDescriptions Load(XmlNode root)
    {
        if (root == null)   return null;

        var returnValue = new ActionDescriptions();

        returnValue.LanguageCode = GetAttribute(root, "language-code");

        returnValue.Language = GetAttribute(root, "language-description");

        var objectList = root.SelectNodes("./Object");
        if (objectList is not null)
            foreach (XmlNode objectNode in objectList)
            {
                var role = GetAttribute(objectNode, "type");
                var defaultDescription = GetAttribute(objectNode, "defaultvalue");

                returnValue.Add(role, defaultDescription);

                var actionList = objectNode.SelectNodes("./Action");
                if (actionList is not null)
                    foreach (XmlNode actionNode in actionList)
                    {
                        var actionTypeString = GetAttribute(actionNode, "type");
                        var actionType = (ActionType)Enum.Parse(typeof(ActionType), actionTypeString);

                        var value = GetAttribute(actionNode, "value");

                        // An Action with a value attribute is stored as option 0 and its Option
                        // children are ignored; otherwise each Option supplies its own id and
                        // value.
                        if (value is not null)
                            returnValue.Add(role, actionType, 0, value);
                        else
                        {
                            var optionList = actionNode.SelectNodes("./Option");
                            if (optionList is not null)
                                foreach (XmlNode node in optionList)
                                {
                                    var id = int.Parse(GetAttribute(node, "id"), NumberFormatInfo.InvariantInfo);

                                    value = GetAttribute(node, "value");

                                    returnValue.Add(role, actionType, id, value);
                                }
                        }
                    }
            }

        return returnValue;
    }
    #endregion
    /// <summary>
    /// Returns null when the attribute is absent or when reading it throws for any reason, such as
    /// a node that has no attribute collection.
    /// </summary>
    private static string GetAttribute(XmlNode node, string name)
    {
        string returnValue = null;
        try
        {
            // The presence check uses the node's own namespace URI, while the read that follows
            // goes by name only.
            if (node.Attributes.GetNamedItem(name, node.NamespaceURI) is not null)
                returnValue = node.Attributes[name].Value;
        }
        catch (Exception)
        {
        }

        return returnValue;
    }

    public override string ToString()
    {
        var sb = new StringBuilder();

        // Only roles that have a table are listed, so a role known solely through a default value
        // does not appear.
        foreach (var role in Keys)
        {
            if (defaultValues.TryGetValue(role, out var defaultValue))
                sb.AppendFormat("ROLE: {0} => {1}\n", role, defaultValue);
            else
                sb.AppendFormat("ROLE: {0}\n", role);
            var actionDescription = this[role];

            foreach (var action in actionDescription)
            {
                // An action that holds just option 0 is printed on one line; any other set of
                // options is listed one option per line.
                if (action.Value.Count == 1 && action.Value.ContainsKey(0))
                    sb.AppendFormat("\tACTION: {0} => {1}\n", action.Key, action.Value[0]);
                else
                {
                    sb.AppendFormat("\tACTION - {0}:\n", action.Key);
                    foreach (var key in action.Value.Keys)
                        sb.AppendFormat("\t\tOPTION {0} = {1}:\n", key, action.Value[key]);
                }
            }
        }

        // The lines above end with \n, while this closing blank line uses Environment.NewLine.
        sb.AppendLine("");

        return sb.ToString();
    }
}
