/*
 * Receives undo delegates; IChangeStack.Apply passes one to each change.
 */
using System;

namespace Zaldaren.Text {
    public interface IUndoSteps {
        void Add(Action undoStep);
    }
}
