/*
 * Holds one shared constant, a stackalloc threshold of 256 bytes.
 */
namespace Zaldaren.Configuration
{
  public static class OptimizationSettings
  {
    public const int StackallocBytesThreshold = 256;
  }
}
