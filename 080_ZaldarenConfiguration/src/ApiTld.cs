/*
 * Two constant domain suffixes, one named for stage and one for production.
 */
namespace Zaldaren.Configuration
{
  public static class ApiTld
  {
    public const string Stage = "zone";
    public const string Prod = "com";
  }
}
