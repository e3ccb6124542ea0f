/*
 * Describes one choice of a free-form interaction as a collection item that can be serialized,
 * cloned, disposed, scored and translated. It refers to a shape and a match shape by guid, holds
 * text plus a numeric compare type with two numbers, and points back to its owning interaction.
 */
using System.Runtime.Serialization;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using System;

namespace ElbeLia.Shapes.Interactions;

public interface IInteractionFreeFormChoice : ICollectionItem, ISerializable, ICloneable, IXSerializable, IXElementCreator, IDeserializationCallback, IDisposable, IScoringDataProvider, ITranslationTextUnit
{
    Guid ShapeGuid { get; set; }
    Guid MatchShapeGuid { get; set; }
    string Text { get; set; }

    InteractionNumericCompareType NumericCompareType { get; set; }
    double NumberA { get; set; }
    double NumberB { get; set; }
    IFreeFormInteractionBaseShape Interaction { get; set; }

    #region Methods

    /// <summary>
    /// Returns the choice text for a given language, separate from the plain Text property.
    /// </summary>
    string GetTextForLanguage(ILanguage language);
    #endregion
    /// <summary>
    /// Takes guid change event data, the only member here that deals with guid changes.
    /// </summary>
    void UpdateGuids(GuidChangedEventArgs e);
}
