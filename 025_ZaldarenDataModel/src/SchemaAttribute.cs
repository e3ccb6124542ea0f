/*
 * Marks a class or property with its XML tag name; derived classes inherit the mark, and only one
 * mark is allowed.
 */
using System;

namespace Zaldaren.DataModel
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
	public sealed class SchemaAttribute : Attribute
	{
		public string Tag { get; }

		public SchemaAttribute(string name)
		{
            // A null or empty name throws, so Tag is never empty.
            if (String.IsNullOrEmpty(name))
			{
				throw new ArgumentNullException(nameof(name));
			}

			Tag = name;
		}
	}
}
