using Zaldaren.Enums;
using System;
using System.ComponentModel;
namespace Zaldaren.Design;

public interface IBackgroundStyle : IAppearance
{
    /// <summary>
    /// With no value stored, the name reads as empty and the scheme as Light (the background colours).
    /// </summary>
    [DefaultValue("")]
    string Name { get; set; }
    Guid Guid { get; set; }
    [DefaultValue(ThemeColorScheme.Light)]
    ThemeColorScheme ColorScheme { get; set; }
}
