namespace Zaldaren.Windows.Forms
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// Metadata for a command. This is not a Cmdlet.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CommandAttribute : DescriptionAttribute
	{
		//--- Public properties
		/// <summary>
		/// The name of the command.
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		//--- Fields
		private readonly string name = string.Empty;

		//--- Constructors
		/// <summary>
		/// Creates a new command attribute with the specified command name and description.
		/// </summary>
		/// <param name="name">The name of the command.</param>
		/// <param name="description">The description of the command.</param>
		public CommandAttribute(string name, string description) : base(description)
		{
			this.name = name;
		}

		/// <summary>
		/// Creates a new command attribute with the specified command name. The description property will be set to <see cref="string.Empty"/>.
		/// </summary>
		/// <param name="name">The name of the command.</param>
		public CommandAttribute(string name)
			: this(name, string.Empty)
		{ }

		//--- Methods
		/// <summary>
		/// Retrieves the command name for the specified command instance.
		/// </summary>
		/// <param name="command">The command for which the name should be retrieved.</param>
		/// <returns>The command name.</returns>
		public static string GetName(CommandBase command)
		{
			return GetName(command.GetType());
		}

		/// <summary>
		/// Retrieves the command name for the specified command.
		/// </summary>
		/// <param name="command">The type of the command for which the name should be retrieved.</param>
		/// <returns>The command name.</returns>
		public static string GetName(Type command)
		{
			// The attribute is not inherited; a subclass without its own attribute falls back to
			// its type name.
			var attribs = (CommandAttribute[])command.GetCustomAttributes(typeof(CommandAttribute), false);
			if (attribs.Length == 0)
			{
				var name = command.ToString();
				var index = name.LastIndexOf('.');

				// Index 0 is excluded, so a name starting with a dot is kept whole.
				if (index > 0)
				{
					name = name.Substring(index + 1);
				}

				// The suffix is stripped only when a type has no attribute; e.g. "OpenFileCommand"
				// becomes "OpenFile". A type named just "Command" yields an empty name.
				if (name.EndsWith("Command", StringComparison.Ordinal))
				{
					name = name.Substring(0, name.Length - 7);
				}

				return name;
			}

			return attribs[0].Name;
		}
	}
}
