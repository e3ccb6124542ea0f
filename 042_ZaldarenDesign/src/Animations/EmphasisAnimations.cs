/*
 * Undo-aware list of a shape's emphasis animations that marks its owning IShapeAnimations dirty
 * after each insert or removal. Items are read from XML through the context, which picks the
 * concrete emphasis type for each child element.
 */
using System;
using System.Xml.Linq;
using Zaldaren.History;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Animations
{
    [Serializable]
    sealed class EmphasisAnimations : HistoryCollectionBase<IShapeEmphasisAnimation>, 
        IEmphasisAnimationCollection
    {
        /// <summary>
        /// The owner whose MakeDirty is called on each change. It is set by the constructors that
        /// take it as a parameter.
        /// </summary>
        internal IShapeAnimations ShapeAnimations { get; set; }

        public EmphasisAnimations(IShapeAnimations shapeAnimations)
        {
            ShapeAnimations = shapeAnimations;
        }

        public EmphasisAnimations(EmphasisAnimations other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public EmphasisAnimations(XElement element, IXContext context, IShapeAnimations shapeAnimations)
            : base(element, context)
        {
            ShapeAnimations = shapeAnimations;
        }

        /// <summary>
        /// Marked obsolete as an error, so any code that names this constructor fails to compile.
        /// </summary>
        [Obsolete( "This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true )]
        private EmphasisAnimations( System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context ) : base( info, context ) { }

        /// <summary>
        /// The base hook runs first and the owner is marked dirty after it, so the dirty flag
        /// follows a completed insert.
        /// </summary>
        protected override void OnInsertComplete( int index, IShapeEmphasisAnimation value )
        {
            base.OnInsertComplete( index, value );
            ShapeAnimations.MakeDirty();
        }

        protected override void OnRemoveComplete( int index, IShapeEmphasisAnimation value )
        {
            base.OnRemoveComplete( index, value );

            ShapeAnimations.MakeDirty();
        }

        protected override IShapeEmphasisAnimation CreateChildItem(XElement xelement, IXContext context)
        {
            return context.Create<IShapeEmphasisAnimation>(xelement);
        }
    }
}
