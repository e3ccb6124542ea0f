using System.Globalization;

namespace Zaldaren.Configuration;

public interface ICultureSetting
{
    CultureInfo Culture { get; set; }

    bool IsEnglish { get; }
}
