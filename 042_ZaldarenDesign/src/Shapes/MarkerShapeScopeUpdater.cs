/*
 * Rewrites the scope paths held by a stage object's event actions so that they resolve one level
 * further out, and does the same for every object nested inside expanding labels and scroll areas.
 * The public entry point walks objects recursively and hands each event's action list to the list
 * overload. That overload visits each action and, for if-then actions, also the condition
 * statement and both branches. A reflection pass rewrites every public string property and every
 * bwValueRef property in place. GetUpdatedScopePath maps a path starting with "_this" onto
 * "_parent" and pushes a path starting with "_parent" up one more level.
 */
using System;
using System.Reflection;

using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;

using Zaldaren.Design.Publish.Player;

namespace Zaldaren.Design.Shapes;

internal static class MarkerShapeScopeUpdater
{

    internal static void UpdateScope(bwStageObject groupedObject)
    {
        // Only the actions attached to the object's events are rewritten here, and an object with
        // no events is skipped. Child objects are then handled by recursion, so nesting can be any
        // depth.
        if (groupedObject.Events != null)
        {
            foreach (var bwEvent in groupedObject.Events)
            {
                UpdateScope(bwEvent.Actions);
            }
        }

        // Expanding labels and scroll areas are checked as alternatives, and an object matching
        // neither has no children visited.
        if (groupedObject is bwObjExpandingLabel expandingLabel && expandingLabel.Objects != null)
        {
            foreach (var bwStageObject in expandingLabel.Objects.Objects)
            {
                UpdateScope(bwStageObject);
            }
        }
        else if (groupedObject is bwObjScrollArea scrollArea && scrollArea.Objects != null)
        {
            foreach (var bwStageObject in scrollArea.Objects.Objects)
            {
                UpdateScope(bwStageObject);
            }
        }
    }


    private static void UpdateScope(bwActionList actions)
    {
        if (actions == null || actions.Actions == null)
        {
            return;
        }

        foreach (var action in actions.Actions)
        {
            // The action itself is rewritten first, and then the nested parts that reflection on
            // the action alone would not reach.
            UpdateScope(action);

            if (action is bwActIfThen actIfThen)
            {
                if (actIfThen.Condition != null)
                {
                    UpdateScope(actIfThen.Condition.Statement);
                }

                // Nested action lists recurse through this same overload, so an if-then inside a
                // branch is handled as well, and a null branch returns at once.
                UpdateScope(actIfThen.ThenActions);
                UpdateScope(actIfThen.ElseActions);
            }
        }
    }


    private static void UpdateScope(object obj)
    {
        if (obj == null)
        {
            return;
        }

        // Only properties declared exactly as bwValueRef or string are handled. Every non-null
        // string is passed through GetUpdatedScopePath and written back, and a string without a
        // matching prefix is written back unchanged.
        foreach (var property in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            if (property.PropertyType == typeof(bwValueRef))
            {
                UpdateScope((bwValueRef)property.GetValue(obj, null));
            }
            else if (property.PropertyType == typeof(string))
            {
                var value = (string)property.GetValue(obj, null);
                if (value != null)
                {
                    property.SetValue(obj, GetUpdatedScopePath(value), null);
                }
            }
        }
    }


    private static void UpdateScope(bwValueRef objRef)
    {
        if (objRef == null)
        {
            return;
        }

        if (objRef.Value != null)
        {
            objRef.Value = GetUpdatedScopePath(objRef.Value);
        }
    }

    private static string GetUpdatedScopePath(string currentPath)
    {
        // The "_parent" test runs before the "_this" test. A path starting with "_parent" gets
        // another "_parent" added in front through BuildPath, while any other path keeps its
        // value.
        if (currentPath.StartsWith("_parent", StringComparison.Ordinal))
        {
            return PlayerUtils.BuildPath("_parent", currentPath);
        }

        if (currentPath.StartsWith(PlayerUtils.BuildPath("_this", string.Empty), StringComparison.Ordinal))
        {
            // Only the first five characters ("_this".Length) are replaced, so the rest of the
            // path is kept as it was and now starts with "_parent".
            return "_parent" + currentPath.Substring("_this".Length);
        }

        return currentPath;
    }

}
