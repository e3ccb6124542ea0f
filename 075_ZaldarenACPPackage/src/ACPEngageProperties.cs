/*
 * Holds the settings of an engageInteraction element read from a package manifest, with a default
 * for each value the manifest leaves out. ACPInfo creates one instance the first time it meets
 * that element and assigns each recognised attribute through the setters. It later calls Validate,
 * which reports missing required values back through the owning ACPInfo.
 */
namespace Zaldaren.ACP.Package
{
	#region Using Directives


	#endregion

	public class ACPEngageProperties
	{
		/// <summary>
		/// Owning package info. Validate writes its error messages there, so this must not be null
		/// when Validate runs.
		/// </summary>
		private ACPInfo parent;

		public ACPEngageProperties( ACPInfo parent )
		{
			this.parent = parent;
		}

		public string InteractionSwf
		{
			get { return this.interactionswf; }
			set { this.interactionswf = value; }
		}
		private string interactionswf = string.Empty;

		public string InteractionTemplate
		{
			get { return this.interactiontemplate; }
			set { this.interactiontemplate = value; }
		}
		private string interactiontemplate = string.Empty;

		public int MinSteps
		{
			get { return this.minsteps; }
			set { this.minsteps = value; }
		}
		/// <summary>
		/// Stays 1 when the manifest gives no minSteps or one that int.Parse rejects. The setters
		/// do not check that MinSteps is at most MaxSteps.
		/// </summary>
		private int minsteps = 1;

		public int MaxSteps
		{
			get { return this.maxsteps; }
			set { this.maxsteps = value; }
		}
		/// <summary>
		/// Stays 40 under the same conditions as MinSteps.
		/// </summary>
		private int maxsteps = 40;

		public int MaxMediaWidth
		{
			get { return this.maxmediawidth; }
			set { this.maxmediawidth = value; }
		}
		/// <summary>
		/// Stays -1 unless the manifest supplies an integer. The same holds for the other three
		/// size fields below.
		/// </summary>
		private int maxmediawidth = -1;

		public int MaxMediaHeight
		{
			get { return this.maxmediaheight; }
			set { this.maxmediaheight = value; }
		}
		private int maxmediaheight = -1;

		public int MaxContentWidth
		{
			get { return this.maxcontentwidth; }
			set { this.maxcontentwidth = value; }
		}
		private int maxcontentwidth = -1;

		public int MaxContentHeight
		{
			get { return this.maxcontentheight; }
			set { this.maxcontentheight = value; }
		}
		private int maxcontentheight = -1;

		public Positions DefaultMediaPosition
		{
			get { return this.defaultmediaposition; }
			set { this.defaultmediaposition = value; }
		}
		private Positions defaultmediaposition = Positions.Left;

		public Positions SupportedMediaPositions
		{
			get { return this.supportedmediapositios; }
			set { this.supportedmediapositios = value; }
		}
		/// <summary>
		/// A supportedMediaPositions attribute replaces this default with the OR of the names it
		/// lists. That can be None if no name is recognised.
		/// </summary>
		private Positions supportedmediapositios = Positions.Left;

		public bool SupportsColorSchemes
		{
			get { return this.supportscolorschemes; }
			set { this.supportscolorschemes = value; }
		}
		/// <summary>
		/// All four support flags start true. A present attribute sets the flag to false for any
		/// value other than "true" in any case.
		/// </summary>
		private bool supportscolorschemes = true;

		public bool SupportsInteractivePlayback
		{
			get { return this.supportsinteractiveplayback; }
			set { this.supportsinteractiveplayback = value; }
		}
		private bool supportsinteractiveplayback = true;

		public bool SupportsLinearPlayback
		{
			get { return this.supportslinearplayback; }
			set { this.supportslinearplayback = value; }
		}
		private bool supportslinearplayback = true;

		public bool SupportsPresentationPlayback
		{
			get { return this.supportspresentationplayback; }
			set { this.supportspresentationplayback = value; }
		}
		private bool supportspresentationplayback = true;

		/// <summary>
		/// Checks both required fields before returning, so one call reports every missing value.
		/// Returns false if either string is null or empty. No numeric or size value is checked
		/// here.
		/// </summary>
		public bool Validate()
		{
			bool b = true;
			if( string.IsNullOrEmpty( this.InteractionSwf ) )
			{
				b = false;
				this.parent.AddXmlError( "communityPackage/content/engageInteraction/interactionSwf" );
			}
			if( string.IsNullOrEmpty( this.InteractionTemplate ) )
			{
				b = false;
				this.parent.AddXmlError( "communityPackage/content/engageInteraction/interactionTemplate" );
			}
			return b;
		}
	}
}
