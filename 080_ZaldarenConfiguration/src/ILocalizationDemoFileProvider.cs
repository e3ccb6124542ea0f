/*
 * Contract that reports whether the current project is a demo file.
 */
namespace Zaldaren.Configuration
{
  public interface ILocalizationDemoFileProvider
  {
    bool IsCurrentProjectDemoFile();
  }
}
