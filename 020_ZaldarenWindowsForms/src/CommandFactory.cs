using System;
using System.Reflection;

namespace Zaldaren.Windows.Forms
{
	/// <summary>
	/// Creates commands
	/// </summary>
	public static class CommandFactory
	{
		/// <summary>
		/// Creates a new command
		/// </summary>
		/// <param name="commandType">The type of the command to be created</param>
		/// <param name="args">The parameters of the constructor</param>
		/// <returns>A new command instance</returns>
		/// <exception cref="System.InvalidCastException">if the specified type does not inherit from CommandBase</exception> 
		public static CommandBase Create(Type commandType, params object[] args)
		{
			// NonPublic lets commands with non-public constructors be created; a type not derived
			// from CommandBase throws InvalidCastException here.
			var command = (CommandBase)commandType.InvokeMember(null, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.CreateInstance, null, null, args);
			Initialize(command);
			return command;
		}

		/// <summary>
		/// Initializes a new command
		/// </summary>
		/// <param name="command">The command to be initialized</param>
		internal static void Initialize(CommandBase command)
		{
			(command as Model.IInitializable)?.Initialize();
			// Ready is set only after the optional Initialize call, so it is false while
			// initialization runs.
			command.Ready = true;
		}
	}
}
