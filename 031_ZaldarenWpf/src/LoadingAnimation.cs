/*
 * Bindable geometry and timing for a three-dot loading animation. Each dot grows from radius 3 to
 * radius 6, the dots start 300 ms apart, and the storyboard lasts 1400 ms. Setting Width or Height
 * also raises change notifications for the three dot centres, because the centres are derived from
 * the size.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Zaldaren.Wpf;

public sealed class LoadingAnimation
	: NotifyPropertyChangedSource
	, ILoadingAnimation
{
	public LoadingAnimation()
	{
		Width = Height = DefaultSize;
		BackColor = Colors.White;
		ForeColor = Colors.Arsenic;
	}

	public int StartRadius => 3;
	public int FinishRadius => 6;

	public Duration GrowthDuration => new(GrowthTimeSpan);
	public Duration StoryboardDuration => new(StoryboardTimeSpan);

	/// <summary>
	/// With a 300 ms growth time, the begin times come out as 100, 400 and 700 ms for the left,
	/// middle and right dots.
	/// </summary>
	public TimeSpan LeftBeginTime => TimeSpan.FromMilliseconds(Math.Round((double)100));
	public TimeSpan MiddleBeginTime => LeftBeginTime + GrowthTimeSpan;
	public TimeSpan RightBeginTime => MiddleBeginTime + GrowthTimeSpan;

	/// <summary>
	/// The outer dots sit 2 × 6 + 3 = 15 units from the middle dot. At the default size of 100, the
	/// centres are (35,50), (50,50) and (65,50). Width / 2 is integer division, so odd sizes round
	/// down.
	/// </summary>
	public Point LeftCenter => new((Width / 2) - ((FinishRadius * 2) + StartRadius), Height / 2);
	public Point MiddleCenter => new(Width / 2, Height / 2);
	public Point RightCenter => new((Width / 2) + ((FinishRadius * 2) + StartRadius), Height / 2);

	public int Width
	{
		get => width;
		set
		{
			width = value;
			NotifyPropertyChanged();
			NotifyPropertyChanged(nameof(LeftCenter));
			NotifyPropertyChanged(nameof(MiddleCenter));
			NotifyPropertyChanged(nameof(RightCenter));
		}
	}

	public int Height
	{
		get => height;
		set
		{
			height = value;
			NotifyPropertyChanged();
			NotifyPropertyChanged(nameof(LeftCenter));
			NotifyPropertyChanged(nameof(MiddleCenter));
			NotifyPropertyChanged(nameof(RightCenter));
		}
	}

	public Brush BackColor
	{
		get => backColor;
		set
		{
			backColor = value;
			NotifyPropertyChanged();
		}
	}

	public Brush ForeColor
	{
		get => foreColor;
		set
		{
			foreColor = value;
			NotifyPropertyChanged();
		}
	}

	/// <summary>
	/// This value and GrowthMilliseconds are separate 300s, so changing one does not update the
	/// other.
	/// </summary>
	private static readonly TimeSpan GrowthTimeSpan = TimeSpan.FromMilliseconds(300);
	/// <summary>
	/// Worked example: (300 × 4) + 200 = 1400 ms.
	/// </summary>
	private static readonly TimeSpan StoryboardTimeSpan = TimeSpan.FromMilliseconds((GrowthMilliseconds * StoryboardTimeSpanMultiple) + AnimationRestartDelayMilliseconds);

	private const int DefaultSize = 100;
	private const int GrowthMilliseconds = 300;
	private const int AnimationRestartDelayMilliseconds = 200;
	private const int StoryboardTimeSpanMultiple = 4;

	private int width;
	private int height;
	private Brush backColor;
	private Brush foreColor;
}
