/*
 * Text box tied to a variable identified by a Guid, with a numeric-entry switch. SetCreatedVarGuid
 * takes both an old and a new Guid for the created variable.
 */
using Zaldaren.Drawing.Text;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using System;
using System.Reactive.Disposables;

namespace Zaldaren.Design.Shapes;

public interface ITextEntryBase : ITextBox
{
    Guid VariableGuid { get; }
    bool Numeric { get; set; }

    void SetCreatedVarGuid(Guid oldguid, Guid guid);
}
