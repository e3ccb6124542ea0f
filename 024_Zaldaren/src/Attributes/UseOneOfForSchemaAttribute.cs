using System;

namespace Zaldaren.Attributes
{
  /// <summary>
  /// Marks an enum whose JSON schema lists each value with its description ("oneOf"), outside the
  /// strict schema mode.
  /// </summary>
  [AttributeUsage(AttributeTargets.Enum)]
  public sealed class UseOneOfForSchemaAttribute : Attribute
  {
  }
}
