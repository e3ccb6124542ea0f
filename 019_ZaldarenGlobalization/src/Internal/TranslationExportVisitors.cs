/*
 * ExportMetadata carries the facts recorded about an export. TranslationFilterDecorator wraps
 * another translation visitor and forwards the traversal start unfiltered, but passes on only
 * nodes that should be exported.
 */
using Zaldaren.ProjectVisitor;

namespace Zaldaren.Globalization.Internal
{
    /// <summary>
    /// CharacterCount is 0 unless the caller supplies a count.
    /// </summary>
    internal record ExportMetadata(string TranslationVersion, string SourceLanguage, long CharacterCount = 0);

    internal class TranslationFilterDecorator : IProjectNodeVisitor<ITranslationNode>
    {
        private readonly IProjectNodeVisitor<ITranslationNode> inner;

        public TranslationFilterDecorator(IProjectNodeVisitor<ITranslationNode> inner)
        {
            this.inner = inner;
        }

        /// <summary>
        /// The text-unit case is listed first so its conditions apply before the general
        /// ITranslationNode case can match. Text units pass only if marked for translation and not
        /// in captions format. A null node matches no type pattern and falls to false, so it is
        /// dropped.
        /// </summary>
        static bool ShouldVisitNode<T>(T node)
            where T: IProjectNode
        {
            return node switch
            {
                ITranslationTextUnit textUnit =>
                    textUnit.ShouldBeTranslated && 
                    textUnit.TranslationUnitFormat != TranslationUnitFormat.Captions,

                ITranslationNode =>
                    true,

                _ => false
            };
        }

        public void OnTraversalStart()
        {
            this.inner.OnTraversalStart();
        }

        public void Visit(ITranslationNode node)
        {
            if (ShouldVisitNode(node))
            {
                this.inner.Visit(node);
            }
        }
    }
}
