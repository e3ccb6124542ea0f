using System;
using Zaldaren.Design;
using Zaldaren.Undo;

namespace ElbeLia
{
    /// <summary>
    /// Creates the insert interaction operation.
    /// </summary>
    public sealed class InsertInteractionOperationFactory : IInsertInteractionOperationFactory
    {
        /// <summary>
        /// Holds a function instead of an undo manager so each created operation gets whatever
        /// manager the function returns at that moment.
        /// </summary>
        private readonly IApplicationRules applicationRules;
        private readonly Func<IUndoManager> undoManagerFunc;

        /// <summary>
        /// Initializes a new instance of the <see cref="InsertInteractionOperationFactory"/> class.
        /// </summary>
        /// <param name="applicationRules">The application rules.</param>
        /// <param name="undoManagerFunc">The undo manager func.</param>
        public InsertInteractionOperationFactory(IApplicationRules applicationRules, Func<IUndoManager> undoManagerFunc)
        {
            this.applicationRules = applicationRules;
            this.undoManagerFunc = undoManagerFunc;
        }

        /// <summary>
        /// Creates the insert interaction operation.
        /// </summary>
        /// <returns>The operation.</returns>
        public IInsertInteractionOperation Create()
        {
            // The undo manager function is called on every Create, not once in the constructor.
            return new InsertInteractionOperation(applicationRules, undoManagerFunc());
        }
    }
}
