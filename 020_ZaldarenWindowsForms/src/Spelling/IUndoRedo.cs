/*
 * Contract for undo and redo, each with an availability flag and an action name.
 */
using System;

namespace Zaldaren.Windows.Forms.Spelling
{
	public interface IUndoRedo
	{
		void Undo();
		bool CanUndo{get;}
		string UndoActionName{get;}

		void Redo();
		bool CanRedo{get;}
		string RedoActionName{get;}

		event EventHandler UndoRedoChanged;
	}
}
