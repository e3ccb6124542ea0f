/*
 * Translates between canonical shape state names and their localized display names, covering the
 * built-in states and the illustrated character expressions. The lookup tables are static and
 * filled lazily: the first call that needs them builds them from resource strings and from the
 * expressions the character factory reports, and later calls reuse them. One set maps display
 * names, read when the tables are built, in both directions and accepts state names in any
 * capitalization. A separate set maps names from the German, Spanish and French resources back to
 * state names, so a name in one of those languages resolves to its canonical state.
 */
using static Zaldaren.ThreeSixty.Facade.Factory;
using Zaldaren.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Resources;

namespace Zaldaren.Design;

public static class ShapeStateNameTranslator
{
    /// <summary>
    /// Canonical state name to display name, with default case-sensitive keys; GetLocalName scans
    /// its keys for a case-insensitive match instead of indexing.
    /// </summary>
    private static Dictionary<string, string> stateToLocalNameMap;
    /// <summary>
    /// Canonical name under case-insensitive ordinal keys to its canonical spelling, so any
    /// capitalization of a state name resolves.
    /// </summary>
    private static Dictionary<string, string> stateAnyCapsToStateNameMap;
    /// <summary>
    /// Display name to canonical name, compared case-insensitively under the current culture.
    /// </summary>
    private static Dictionary<string, string> localToStateNameMap;
    /// <summary>
    /// Names from the three fixed foreign cultures to canonical names; built separately, only on
    /// first use of CreateFromAnyLocalName.
    /// </summary>
    private static Dictionary<string, string> anyLocalToStateNameMap;
    
    public static ShapeStateName CreateFromLocalName(string localName)
    {
        return CreateFromLocalName(localName, CharacterFactory.IllustratedCharacterFactory);
    }

    public static ShapeStateName CreateFromLocalName(string localName, IIllustratedCharacterFactory illustratedCharacterFactory)
    {
        string stateName = GetStateName(localName, illustratedCharacterFactory);
        // Round trip: the input becomes a canonical name, which is turned back into a display
        // name, so any capitalization of a known state gives its canonical name and display name.
        // Unknown input is returned as both parts.
        return new ShapeStateName(stateName, GetLocalName(stateName, illustratedCharacterFactory));
    }

    public static ShapeStateName CreateFromAnyLocalName(string localName)
    {
        string stateName = GetStateNameFromAnyLocalName(localName);
        return new ShapeStateName(stateName, GetLocalName(stateName, CharacterFactory.IllustratedCharacterFactory));
    }

    public static bool NameEquals(string name1, string name2)
    {
        return string.Compare(name1, name2, StringComparison.InvariantCultureIgnoreCase) == 0;
    }

    public static string GetLocalName(string stateName, IIllustratedCharacterFactory illustratedCharacterFactory)
    {
        EnsureStateNamesCache(illustratedCharacterFactory);
        string key = stateToLocalNameMap.Keys.FirstOrDefault(name =>
            name.Equals(stateName, StringComparison.OrdinalIgnoreCase));
        // An unknown state name is returned as its own display name.
        return key == null ? stateName : stateToLocalNameMap[key];
    }

    private static string GetStateName(string localName, IIllustratedCharacterFactory illustratedCharacterFactory)
    {
        EnsureStateNamesCache(illustratedCharacterFactory);
        // Display names are tried before state names, so an input that is both a display name and,
        // in some casing, a state name resolves as the display name.
        if (localToStateNameMap.TryGetValue(localName, out var stateName))
        {
            return stateName;
        }
        if (stateAnyCapsToStateNameMap.TryGetValue(localName, out stateName))
        {
            return stateName;
        }
        return localName;
    }

    private static string GetStateNameFromAnyLocalName(string anyLocalName)
    {
        EnsureAnyLocalStateNamesCache(CharacterFactory.IllustratedCharacterFactory);
        // Matching here is case-sensitive. Unknown input is returned unchanged, and
        // CreateFromAnyLocalName then looks up its display name as if it were a state name.
        string key = anyLocalToStateNameMap.Keys.FirstOrDefault(name => 
            name.Equals(anyLocalName, StringComparison.InvariantCulture));
        return key == null ? anyLocalName : anyLocalToStateNameMap[key];
    }

    /// <summary>
    /// Only the null check on stateToLocalNameMap guards the build, so the factory given on the
    /// first call decides the expression names for all later calls, whatever factory they pass.
    /// </summary>
    private static void EnsureStateNamesCache(IIllustratedCharacterFactory illustratedCharacterFactory)
    {
        if (stateToLocalNameMap != null)
        {
            return;
        }
        stateToLocalNameMap = new Dictionary<string, string>();
        localToStateNameMap = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
        stateAnyCapsToStateNameMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        AddBuiltInStateNames();
        AddExpressionStateNames(illustratedCharacterFactory);
    }

    private static void AddBuiltInStateNames()
    {
        AddNameMapping("Normal", Properties.Resources.StateDefaultName);
        AddNameMapping(Constants.StateHover, Properties.Resources.StateHoverName);
        AddNameMapping(Constants.StateDown, Properties.Resources.StateDownName);
        AddNameMapping(Constants.StateVisited, Properties.Resources.StateVisitedName);                
        AddNameMapping(Constants.StateDisabled, Properties.Resources.StateDisabledName);
        AddNameMapping(Constants.StateSelected, Properties.Resources.StateSelectedName);
        AddNameMapping(Constants.StateHidden, Properties.Resources.StateHiddenName);
        AddNameMapping(Constants.StateDragOver, Properties.Resources.StateDragOverName);
        AddNameMapping(Constants.StateDropCorrect, Properties.Resources.StateDropCorrectName);
        AddNameMapping(Constants.StateDropIncorrect, Properties.Resources.StateDropIncorrectName);
        AddNameMapping(Constants.StateReview, Properties.Resources.StateReviewName);
    }
    
    private static void AddExpressionStateNames(IIllustratedCharacterFactory illustratedCharacterFactory)
    {
        foreach (IllustratedCharacterExpression expression in illustratedCharacterFactory.GetExpressions())
        {
            AddNameMapping(expression.ToString(), illustratedCharacterFactory.GetName(expression));
        }
    }

    private static void AddNameMapping(string stateName, string localName)
    {
        // Add rejects duplicates, so a repeated state name, or two display names equal under the
        // current culture ignoring case, throws ArgumentException while the tables are built.
        stateToLocalNameMap.Add(stateName, localName);
        localToStateNameMap.Add(localName, stateName);
        stateAnyCapsToStateNameMap.Add(stateName, stateName);
    }

    private static void EnsureAnyLocalStateNamesCache(IIllustratedCharacterFactory illustratedCharacterFactory)
    {
        if (anyLocalToStateNameMap != null)
        {
            return;
        }
        anyLocalToStateNameMap = new Dictionary<string, string>();
        AddAnyLocalBuiltInStateNames();
        AddAnyLocalExpressionStateNames(illustratedCharacterFactory);
    }

    private static void AddAnyLocalBuiltInStateNames()
    {
        // nameof passes the resource key, not its value, so the same key can be read in each
        // foreign culture below.
        AddAnyLocalNameMapping("Normal", nameof(Properties.Resources.StateDefaultName));
        AddAnyLocalNameMapping(Constants.StateHover, nameof(Properties.Resources.StateHoverName));
        AddAnyLocalNameMapping(Constants.StateDown, nameof(Properties.Resources.StateDownName));
        AddAnyLocalNameMapping(Constants.StateVisited, nameof(Properties.Resources.StateVisitedName));                
        AddAnyLocalNameMapping(Constants.StateDisabled, nameof(Properties.Resources.StateDisabledName));
        AddAnyLocalNameMapping(Constants.StateSelected, nameof(Properties.Resources.StateSelectedName));
        AddAnyLocalNameMapping(Constants.StateHidden, nameof(Properties.Resources.StateHiddenName));
        AddAnyLocalNameMapping(Constants.StateDragOver, nameof(Properties.Resources.StateDragOverName));
        AddAnyLocalNameMapping(Constants.StateDropCorrect, nameof(Properties.Resources.StateDropCorrectName));
        AddAnyLocalNameMapping(Constants.StateDropIncorrect, nameof(Properties.Resources.StateDropIncorrectName));
        AddAnyLocalNameMapping(Constants.StateReview, nameof(Properties.Resources.StateReviewName));
    }

    private static void AddAnyLocalNameMapping(string stateName, string resourceName)
    {
        AddAnyLocalNameMapping(stateName, resourceName, Properties.Resources.ResourceManager);
    }

    private static void AddAnyLocalNameMapping(string stateName, string resourceName, System.Resources.ResourceManager resourceManager)
    {
        var cultures = new[]
        {
            SupportedCultures.GermanGermany,
            SupportedCultures.Spanish,
            SupportedCultures.FrenchFrance
        };
        foreach (var culture in cultures)
        {
            string localName = resourceManager.GetString(resourceName, culture);
            // The first culture to yield a given word keeps it; a word shared by two languages or
            // two states is mapped only once.
            if (!anyLocalToStateNameMap.ContainsKey(localName))
            {
                anyLocalToStateNameMap.Add(localName, stateName);
            }
        }
    }

    private static void AddAnyLocalExpressionStateNames(IIllustratedCharacterFactory illustratedCharacterFactory)
    {
        foreach (IllustratedCharacterExpression expression in illustratedCharacterFactory.GetExpressions())
        {
            var localizationKey = expression.GetLocalizationKey(false);
            AddAnyLocalExpressionNameMapping(expression.ToString(), localizationKey);
        }
    }
    
    private static void AddAnyLocalExpressionNameMapping(string expressionStateName, string resourceName)
    {
        // Expression names come from a different resource set, found by base name in the assembly
        // that holds CharacterNameKeys; a new ResourceManager is created for each expression.
        AddAnyLocalNameMapping(expressionStateName, resourceName, 
            new System.Resources.ResourceManager("Zaldaren.ContentLibrary.Resources.Properties.Resources",
                typeof(Zaldaren.ContentLibrary.Resources.CharacterNameKeys).Assembly));
    }
}
