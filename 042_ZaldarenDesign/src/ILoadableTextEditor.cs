/*
 * Disposable text editor that loads its content from a single string holding either RTF or saved
 * state.
 */
using System;
namespace Zaldaren.Design;

public interface ILoadableTextEditor : ITextEditor, IDisposable
{
    #region methods
    void LoadRtfOrState(string stateOrRtf);
    #endregion
}
