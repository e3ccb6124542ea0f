namespace Zaldaren.Configuration
{
  public static class BuildConfiguration
  {
    public static bool IsDebug
    {
      get
      {
#if DEBUG
        return true;
#else
        return false;
#endif
      }
    }

    public static bool IsDeveloper { get; }
  }

  public interface IBuildConfiguration
  {
    bool IsDebug { get; }
    bool IsDeveloper { get; }
  }

  public sealed class BuildConfigurationWrapper : IBuildConfiguration
  {
    public bool IsDebug { get => BuildConfiguration.IsDebug; }
    public bool IsDeveloper { get => BuildConfiguration.IsDeveloper; }
  }
}
