/*
 * Combo box that is hidden and disabled and always reports Project mode. It offers a single
 * Project entry, drops every handler, so Updated never fires, and throws if Selected is assigned.
 */
using System;
using System.Collections.Generic;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides;

internal sealed class NullDisplayModeComboBox : IDisplayModeComboBox
{
	/// <summary>
	/// Handlers are discarded, so subscribers such as DisplayModeSelection are never called.
	/// </summary>
	public event EventHandler Updated
	{
		add { }
		remove { }
	}

	public IEnumerable<Tuple<DisplayMode, string>> Values { get; }

	public DisplayMode Selected
	{
		get { return DisplayMode.Project; }
		set { throw new NotSupportedException(); }
	}

	public bool Enabled => false;

	public bool Visible => false;

	public event EventHandler EnabledChanged
	{
		add { }
		remove { }
	}

	public string Label => string.Empty;

	public NullDisplayModeComboBox()
	{
		Values = new List<Tuple<DisplayMode, string>>
		{
			Tuple.Create(DisplayMode.Project, Resources.Properties.Resources.Projects)
		};
	}
}
