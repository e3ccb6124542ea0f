/*
 * Takes one product name from the command line, maps it to a Product value and asks the runtime
 * library to deactivate and clear that product. The runtime is reached by reflection: Main loads
 * the assembly, reads the static Instance property and calls DeactivateAndClear on the returned
 * object. A missing or unrecognised argument shows a usage message box instead. Main never shows
 * the form, and any exception while loading or invoking is swallowed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Zaldaren;
using Zaldaren.Fireball;
using Zaldaren.Model;

namespace Zaldaren.Fireball.Deactivator
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public sealed class Form1 : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components;

		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is created only in InitializeComponent, so the null check covers a form
			// whose setup never ran.
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		// <summary>
		// Required method for Designer support - do not modify
		// the contents of this method with the code editor.
		// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.Size = new System.Drawing.Size(300,300);
			this.Text = "Form1";
		}

		#endregion


		#region Main
		[STAThread]
		private static void Main(string[] args)
		{
			try
			{
				Product product = GetProduct(args);
				// None means usage was already shown, so the program just exits.
				if (product==Product.None)
					return;

				Assembly assembly = Assembly.Load(new AssemblyName("Zaldaren.Runtime"));
				Type type = assembly.GetType("Zaldaren.FireballClient.Fireball");
				object fireball = type.InvokeMember("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.GetProperty, null, type, null);
				// The returned object's own runtime type is used to find the instance method.
				type = fireball.GetType();
				type.InvokeMember("DeactivateAndClear", BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod, null, fireball, new object[] { product });
			}
			catch 
			{
			}
		}
		#endregion


		private static Product GetProduct(string[] args)
		{
			// Exactly one non-empty argument is accepted, so a run with no arguments or two
			// arguments shows usage.
			if (args == null || args.Length != 1 || string.IsNullOrEmpty(args[0]))
			{
				ShowUsage();
				return Product.None;
			}

			// An unknown name makes GetProduct throw ArgumentOutOfRangeException, which is handled
			// the same way as bad usage.
			try
			{
				return LicensedProducts.GetProduct(args[0]);
			}
			catch (ArgumentOutOfRangeException)
			{
				ShowUsage();
				return Product.None;
			}
		}


		private static void ShowUsage()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			
			sb.AppendLine("Usage: Deactivator <Product>");
			sb.AppendLine("");
			sb.AppendLine("Valid Products:");
			sb.AppendLine("");
			sb.AppendLine("\tAll");
			sb.AppendLine("\tReplay");
			sb.AppendLine("\tStoryline");
			sb.AppendLine("\tStudio");

			MessageBox.Show(sb.ToString(), "Deactivator", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
	}
}
