/*
 * Static string and enum helpers for forms. They split capitalised words, change case with en-US
 * rules, fill combo boxes with localized enum descriptions, and map enum values to and from their
 * descriptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using Zaldaren.Enums;
using Zaldaren.Translation;

namespace Zaldaren.Windows.Forms;

public static class Common
{
    /// <summary>
    /// Puts a space before each character whose lower case differs from itself, then trims. For
    /// example, "FileName" gives "File Name" and "ABC" gives "A B C".
    /// </summary>
    public static string SpaceText(string text)
    {
        var wkString = new StringBuilder();
        string lower = text.ToLowerInvariant();
        for (int i = 0; i < text.Length; i++)
        {
            string origChr = text.Substring(i, 1);
            string lowerChr = lower.Substring(i, 1);

            if (origChr != lowerChr)
            {
                wkString.Append(' ');
            }

            wkString.Append(origChr);
        }

        return wkString.ToString().Trim();
    }

    public static string ChangeCase(string text, TextCase textCase)
    {
        // All conversions use an en-US TextInfo rather than the current culture.
        TextInfo ti = CultureInfoFactory.GetCultureInfo("en-US", false).TextInfo;
        switch (textCase)
        {
            case TextCase.Upper:
                text = ti.ToUpper(text);
                break;
            case TextCase.Lower:
                text = ti.ToLower(text);
                break;
            case TextCase.Title:
                // The text is lowered first because ToTitleCase leaves all-capital words as they
                // are; this way "HELLO WORLD" becomes "Hello World".
                text = ti.ToTitleCase(text.ToLowerInvariant());
                break;
            case TextCase.Sentence:
                text = text.ToLowerInvariant();
                if (text.Length > 0)
                {
                    // For example, "hELLO World" becomes "Hello world".
                    text = ti.ToUpper(text[0]) + text.Substring(1);
                }

                break;
            case TextCase.Toggle:
                var sb = new StringBuilder(text);
                for (int i = 0; i < sb.Length; i++)
                {
                    // A character equal to its upper case is lowered, and any other is raised, so
                    // "aB1" becomes "Ab1" with the digit unchanged.
                    sb[i] = sb[i] == ti.ToUpper(sb[i]) ? ti.ToLower(sb[i]) : ti.ToUpper(sb[i]);
                }

                text = sb.ToString();
                break;
        }

        return text;
    }

    public static void FillComboBox(ComboBox comboBox, Type enumType,
        IList<object> excludedValues = null)
    {
        comboBox.BeginUpdate();
        try
        {
            comboBox.Items.Clear();
            // Items are added in enum value order as localized description strings, so the
            // selected text, not the value, is what the box holds.
            foreach (object value in Enum.GetValues(enumType))
            {
                if (excludedValues != null && excludedValues.Contains(value))
                {
                    continue;
                }

                comboBox.Items.Add(((Enum)value).GetLocalizedDescription());
            }
        }
        finally
        {
            comboBox.EndUpdate();
        }
    }

    public static string DescriptionOfEnum(object value)
    {
        // Reads the DescriptionAttribute on the field named by ToString, and falls back to the
        // plain name when there is none.
        var attributes = (DescriptionAttribute[])value.GetType().GetField(value.ToString())
            .GetCustomAttributes(typeof(DescriptionAttribute), false);
        if (attributes.Length == 0)
        {
            return value.ToString();
        }

        return attributes[0].Description;
    }

    public static object Description2Enum(string description, Type enumType)
    {
        foreach (object value in Enum.GetValues(enumType))
        {
            // The localized description is matched when one exists, otherwise the description
            // attribute; the comparison ignores case. Null is returned when nothing matches.
            string desc = !((Enum)value).HasLocalizedDescription()
                ? ((Enum)value).GetDescriptionAttribute()
                : ((Enum)value).GetLocalizedDescription();

            if (desc.Equals(description, StringComparison.OrdinalIgnoreCase))
            {
                return value;
            }
        }

        return null;
    }

    public static bool IsNumeric(string value)
    {
        // With a null provider, parsing follows the current culture. "NaN" parses as a double, so
        // it is rejected separately, while infinity is accepted.
        return double.TryParse(value, NumberStyles.Any, null, out var result) &&
               !double.IsNaN(result);
    }
}
