/*
 * Supplies the expression state names for illustrated characters, paired with the Expression
 * resource heading. The Names getter asks the factory for the expressions and orders them by the
 * factory's name for each one. Each expression's string form is then wrapped in a ShapeStateName
 * with a localized name from ShapeStateNameTranslator. The ordering and translation are deferred
 * LINQ steps, so they run again each time the returned sequence is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design.Characters;

internal sealed class IllustratedCharacterShapeStateNames
    : ICharacterShapeStateNames
{
    private readonly IIllustratedCharacterFactory illustratedCharacterFactory;

    public IllustratedCharacterShapeStateNames(
        IIllustratedCharacterFactory illustratedCharacterFactory)
    {
        this.illustratedCharacterFactory = illustratedCharacterFactory;
    }

    public Tuple<string, IEnumerable<IShapeStateName>> Names
    {
        get
        {
            return new Tuple<string, IEnumerable<IShapeStateName>>(Properties.Resources.Expression,
                illustratedCharacterFactory.GetExpressions().OrderBy(expression => illustratedCharacterFactory.GetName(expression))
                    .Select(expression => expression.ToString())
                    .Select(
                        expression =>
                            new ShapeStateName(expression,
                                ShapeStateNameTranslator.GetLocalName(expression,
                                    illustratedCharacterFactory))));
        }
    }
}
