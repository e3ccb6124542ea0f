/*
 * Adds the returned stack Id to the stack creation arguments.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace Zaldaren.ThreeSixty.Model;

[Serializable]
public record ReviewStackResponseArgs : CreateStackArgs
{
    public string Id { get; set; }
}
