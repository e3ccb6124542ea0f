using Zaldaren.Enums;
using System;
using System.ComponentModel;
namespace Zaldaren.Design;

public interface IBackgroundStyle : IAppearance
{
    /// <summary>
    /// With no value stored, the name reads as empty and the scheme as Background1.
    /// </summary>
    [DefaultValue("")]
    string Name { get; set; }
    Guid Guid { get; set; }
    [DefaultValue(ThemeColorScheme.Background1)]
    ThemeColorScheme ColorScheme { get; set; }
}
