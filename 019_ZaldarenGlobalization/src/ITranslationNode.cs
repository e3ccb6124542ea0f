/*
 * A project node that carries a Guid identifying it for translation.
 */
using System;
using Zaldaren.ProjectVisitor;

namespace Zaldaren.Globalization
{
    public interface ITranslationNode : IProjectNode
    {
        Guid TranslationNodeGuid { get; }
    }
}
