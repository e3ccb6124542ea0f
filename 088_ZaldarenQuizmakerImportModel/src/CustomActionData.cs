/*
 * Holds a custom action's Guid, enum name, string data and boolean flag, each copied by property
 * name from the source object when constructed and kept fixed afterwards by private setters.
 */
using System;

namespace Zaldaren.QuizmakerImport.Model;

[Serializable]
public class CustomActionData : ImportBase
{
    public Guid Guid { get; private set; }

    public string EnumName { get; private set; }

    public string StringData { get; private set; }

    public bool BoolData { get; private set; }

    public CustomActionData(object customActionData)
    {
        this.Guid = GetProperty<Guid>(customActionData, "Guid");
        this.EnumName = GetProperty<string>(customActionData, "EnumName");
        this.StringData = GetProperty<string>(customActionData, "StringData");
        this.BoolData = GetProperty<bool>(customActionData, "BoolData");
    }
}
