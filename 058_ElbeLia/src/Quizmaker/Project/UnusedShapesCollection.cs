/*
 * Holds shapes in a history-aware collection that can be built empty, copied from another
 * instance, or loaded from XML. Each XML child becomes a shape through the streaming context if
 * there is one, otherwise through the global class factory.
 */
using Zaldaren;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Document;
using Zaldaren.History;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Quizmaker.Project
{
    [Serializable]
    public sealed class UnusedShapesCollection : HistoryCollectionBase<IShape>
    {      
        public UnusedShapesCollection()
        {

        }

        public UnusedShapesCollection(UnusedShapesCollection other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public UnusedShapesCollection(XElement xelement, IXContext context) : base(xelement, context)
        {          
        }

        /// <summary>
        /// Marked obsolete as an error, so code that calls this constructor directly does not
        /// compile.
        /// </summary>
        [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
        private UnusedShapesCollection(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override IShape CreateChildItem(XElement xelement, IXContext context)
        {
            // A streaming context builds the shape from the element alone. Otherwise the global
            // ClassFactory is used, and the result is null if that factory is null.
            return context is IXStreamingContext streamingContext
                ? streamingContext.CreateShape(xelement)
                : Zaldaren.Design.Instances.ClassFactory?.CreateShape(xelement, context);
        }
    }
}
