namespace Dalretro.Audio
{
	/// <summary>
	/// OnOff type of control. 
	/// </summary>
	public class MixerBoolControl : MixerControl
	{
		#region MixerControl
		/// <summary>
		/// Carries no extra behaviour beyond MixerControl.
		/// </summary>
		internal MixerBoolControl(MixerLine mixerLine, WinApi.MIXERCONTROL mc): base(mixerLine, mc)
		{
		}

		#endregion

	}
}
