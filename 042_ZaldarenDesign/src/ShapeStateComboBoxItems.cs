/*
 * Fills a combo box with grouped state choices: a header for each group of available states, then
 * its states as child items. States that are excluded or already recorded in existingStates are
 * skipped. Items reach the box only through the addHeader and addItem delegates. For an
 * illustrated character, expression states are kept out of the regular groups and added afterwards
 * under their own header; in the target list they are disabled when the character is not
 * downloaded. CreateExistingStates turns a filled box into the existingStates shape the
 * constructor takes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Drawing;
using Zaldaren.Design.Characters;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design;

internal sealed partial class ShapeStateComboBoxItems
{
    /// <summary>
    /// Header description mapped to the item descriptions already in the box; used to skip headers
    /// and items that would be duplicates.
    /// </summary>
    private readonly IDictionary<string, IEnumerable<string>> existingStates;
    /// <summary>
    /// Header description mapped to the state names offered under it; groups are added in the order
    /// its keys enumerate.
    /// </summary>
    private readonly IDictionary<string, IEnumerable<string>> availableStates;
    private readonly IEnumerable<string> excludedStates;
    private readonly Action<IMetroComboBoxItem> addHeader;
    private readonly Action<string, IMetroComboBoxItem> addItem;
    private readonly ICharacterShape characterShape;
    private readonly ICharacterFactory characterFactory;
    private readonly ICharacterShapeFactory characterShapeFactory;
    private readonly IComboBoxItemFactory comboBoxItemFactory;

    private bool IsIllustratedCharacterShape => characterShape != null && 
        characterShape.Configuration.CharacterType == CharacterType.Illustrated;

    /// <summary>
    /// For an illustrated shape, this adds the Name of every illustrated expression state, so those
    /// names are excluded from the regular groups. The list is rebuilt through the factory on each
    /// read.
    /// </summary>
    private IEnumerable<string> EffectiveExcludedStates
    {
        get
        {
            if (!IsIllustratedCharacterShape)
            {
                return excludedStates;
            }

            return excludedStates.Concat(characterShapeFactory
                .CreateStateNames(CharacterType.Illustrated).Names.Item2.Select(shapeStateName => shapeStateName.Name));
        }
    }

    internal ShapeStateComboBoxItems(
        IDictionary<string, IEnumerable<string>> existingStates,
        IDictionary<string, IEnumerable<string>> availableStates,
        IEnumerable<string> excludedStates,
        Action<IMetroComboBoxItem> addHeader,
        Action<string, IMetroComboBoxItem> addItem,
        ICharacterShape characterShape,
        ICharacterFactory characterFactory,
        ICharacterShapeFactory characterShapeFactory,
        IComboBoxItemFactory comboBoxItemFactory)
    {
        this.existingStates = existingStates;
        this.availableStates = availableStates;
        this.excludedStates = excludedStates;
        this.addHeader = addHeader;
        this.addItem = addItem;
        this.characterShape = characterShape;
        this.characterFactory = characterFactory;
        this.characterShapeFactory = characterShapeFactory;
        this.comboBoxItemFactory = comboBoxItemFactory;
    }

    public void CreateSource()
    {
        Create();
        if (!IsIllustratedCharacterShape)
        {
            return;
        }

        AddIllustratedCharacterExpressionSourceItems();
    }

    /// <summary>
    /// Same groups as CreateSource, but expression items may be disabled depending on whether the
    /// character is downloaded.
    /// </summary>
    public void CreateTarget()
    {
        Create();
        if (!IsIllustratedCharacterShape)
        {
            return;
        }

        AddIllustratedCharacterExpressionTargetItems();
    }

    private void Create()
    {
        foreach (string headerDescription in availableStates.Keys)
        {
            // A group whose states are all excluded, or that is empty, gets no header at all.
            if (AreAllStatesExcluded(availableStates[headerDescription]))
            {
                continue;
            }
            AddHeaderItem(headerDescription);
            AddChildItems(headerDescription);
        }
    }
    
    /// <summary>True when every state of the group is excluded (ignoring case); an empty group counts as excluded.</summary>
    private bool AreAllStatesExcluded(IEnumerable<string> states)
    {
        var excluded = EffectiveExcludedStates.ToList();
        return states.All(state => excluded.Contains(state, StringComparer.OrdinalIgnoreCase));
    }

    private void AddHeaderItem(string headerDescription)
    {
        // A header already in the box is not added again, but its children are still checked one
        // by one in AddChildItems.
        if (Exists(headerDescription))
        {
            return;
        }
        addHeader.Invoke(comboBoxItemFactory.Create(
            null,
            headerDescription,
            string.Empty,
            false,
            true,
            true,
            null,
            ContentAlignment.MiddleRight,
            24));
    }

    private void AddChildItems(string headerDescription)
    {
        // Each available state is translated to a canonical name plus display name. Its display
        // name is checked against the effective exclusions with default string equality, unlike
        // the case-insensitive check in AreAllStatesExcluded, and then against the items already
        // under this header.
        foreach(string availableState in availableStates[headerDescription]
            .Where(availableState => !EffectiveExcludedStates.Contains(ShapeStateNameTranslator.CreateFromLocalName(
                availableState, characterFactory.IllustratedCharacterFactory).LocalName)))
        {
            if (Exists(headerDescription, ShapeStateNameTranslator
                .CreateFromLocalName(availableState, characterFactory.IllustratedCharacterFactory).LocalName))
            {
                continue;
            }
            ShapeStateName shapeStateName = ShapeStateNameTranslator.CreateFromLocalName(availableState, 
                characterFactory.IllustratedCharacterFactory);
            addItem.Invoke(headerDescription, comboBoxItemFactory.Create(
                shapeStateName,
                shapeStateName.LocalName,
                string.Empty,
                true,
                false,
                true,
                null,
                ContentAlignment.MiddleLeft,
                24));
        }
    }

    private void AddIllustratedCharacterExpressionSourceItems()
    {
        AddIllustratedCharacterExpressionItems(false);
    }
    
    private void AddIllustratedCharacterExpressionTargetItems()
    {
        // A character whose library entry is not downloaded makes its expression items disabled in
        // the target list; the header then shows the not-installed text and a cross image.
        bool used = characterFactory.Library.IsDownloaded(characterShape.Configuration.CharacterId);
        AddIllustratedCharacterExpressionItems(!used);
    }

    private void AddIllustratedCharacterExpressionItems(bool disable)
    {
        ICharacterShapeStateNames expressionStateNames = 
            characterShapeFactory.CreateStateNames(CharacterType.Illustrated);
        // Uses the plain excludedStates, because the effective set contains every expression name
        // and would always end the method here. If every expression is excluded, no header is
        // added.
        if (expressionStateNames.Names.Item2.All(expressionState => excludedStates.Contains(expressionState.Name)))
        {
            return;
        }
        if (!Exists(expressionStateNames.Names.Item1))
        {
            addHeader.Invoke(comboBoxItemFactory.Create(
                ShapeStateNameTranslator.CreateFromLocalName(
                    expressionStateNames.Names.Item1,
                    characterFactory.IllustratedCharacterFactory),
                expressionStateNames.Names.Item1,
                disable ? Properties.Resources.CharacterNotInstalled : null,
                false,
                true,
                true,
                disable ? new ImageContainer(StockResources.GetSharedImage(StockImages.CrossSmall)) : null,
                ContentAlignment.MiddleRight,
                24));
        }
        // Expressions are matched by Name against exclusions but by LocalName against existing
        // items. The two flags that are true for enabled items become false when disable is set.
        foreach (IShapeStateName shapeStateName in expressionStateNames.Names.Item2
                     .Where(expressionState => !excludedStates.Contains(expressionState.Name) &&
                                               !Exists(expressionStateNames.Names.Item1, expressionState.LocalName)))
        {
            addItem.Invoke(expressionStateNames.Names.Item1, comboBoxItemFactory.Create(
                shapeStateName,
                shapeStateName.LocalName,
                string.Empty,
                !disable,
                false,
                !disable,
                null,
                ContentAlignment.MiddleLeft,
                24));
        }
    }
    
    private bool Exists(string headerDescription)
    {
        return existingStates.ContainsKey(headerDescription);
    }

    private bool Exists(string headerDescription, string itemDescription)
    {
        // Item match is exact, case-sensitive equality on the description.
        return Exists(headerDescription) && existingStates[headerDescription].Any(existingState =>
            existingState == itemDescription);
    }

    /// <summary>
    /// Walks the items in order and assigns each non-header item to the most recent header. The box
    /// must begin with a header, or the lookup under the empty key throws KeyNotFoundException; a
    /// repeated header description makes Add throw.
    /// </summary>
    internal static IDictionary<string, IEnumerable<string>> CreateExistingStates(
        ComboBox comboBox)
    {
        IDictionary<string, IEnumerable<string>> list = new Dictionary<string, IEnumerable<string>>();
        string currentHeader = string.Empty;
        foreach (IMetroComboBoxItem item in comboBox.Items)
        {
            if (item.IsHeader)
            {
                currentHeader = item.Description;
                list.Add(item.Description, new List<string>());
            }
            else
            {
                ((IList<string>)list[currentHeader]).Add(item.Description);
            }
        }
        return list;
    }
}
