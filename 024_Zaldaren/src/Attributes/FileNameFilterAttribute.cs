using System;

namespace Zaldaren.Attributes
{
  [AttributeUsage(AttributeTargets.Field)]
  public sealed class FileNameFilterAttribute : Attribute
  {
    private readonly string fileNameFilter;

    public FileNameFilterAttribute(string fileNameFilter)
    {
      this.fileNameFilter = fileNameFilter;
    }

    /// <summary>
    /// Unlike the other lookups, this throws ArgumentException instead of returning null when the
    /// attribute is missing.
    /// </summary>
    public static string FromEnumToFileNameFilter(object value)
    {
      var attributes = (FileNameFilterAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(FileNameFilterAttribute), false);
      if (attributes.Length == 1)
      {
        return attributes[0].fileNameFilter;
      }
      throw new ArgumentException("No FileNameFilterAttribute found!", "value");
    }
  }
}
