/*
 * Extends the shared slide metadata selection with update and suspend support, and adds an
 * Insertable set of slide metadata.
 */
using Zaldaren.ThreeSixty.Model;
using System.Collections.Generic;

namespace Zaldaren.ContentLibrary.ViewModel.Templates
{
    public interface ISelection : Zaldaren.ContentLibrary.ViewModel.ISelection<ISlideMeta>, IUpdateable, ISuspendable
    {
        IEnumerable<ISlideMeta> Insertable { get; }
    }
}
