/*
 * Holds the descriptive fields, file path and thumbnail of one photographic character image, and
 * owns that thumbnail until disposal. It also gives a sort order in which default items come
 * before the rest and the others are ranked by expression.
 */
namespace Zaldaren.ContentLibrary.Core.Internal.Perpetual
{
	using System;
	using System.Drawing;

	using Zaldaren.ThreeSixty.Model;

	internal sealed class PhotographicCharacterMetaItem : DisposableBase, IComparable
	{
		public string Filename { get; set; }
		public string Model { get; set; }
		public string Sex { get; set; }
		public string Age { get; set; }
		public string Ethnicity { get; set; }
		public string Expression { get; set; }
		public string Clothing { get; set; }
		public string Props { get; set; }
		public string Pose { get; set; }
		public string Cropping { get; set; }
		public string FullPath { get; set; }
		public Image Thumbnail { get; set; }
		public bool Default { get; set; }

		public override string ToString()
		{
			// Lists only the descriptive fields, so FullPath, Thumbnail and Default do not appear
			// in the text.
			return Filename + ", " + Model + ", " + Sex + ", "+  Age + ", " +  Ethnicity + ", " +  Expression +", " +   Clothing + ", "+  Props + ", " +  Pose + ", " + Cropping;
		}

		protected override void DisposeManagedResources()
		{
			if (this.Thumbnail != null)
			{
				this.Thumbnail.Dispose();
				// Clearing the reference makes a second dispose skip the thumbnail.
				this.Thumbnail = null;
			}
		}

		protected override void DisposeUnmanagedResources()
		{
		}

		int IComparable.CompareTo(object obj)
		{
			PhotographicCharacterMetaItem metaItem = obj as PhotographicCharacterMetaItem;

			if (metaItem == null)
			{
				// An argument of any other type, or null, ranks after this item.
				return -1;
			}

			if (this.Default)
			{
				if (!metaItem.Default)
				{
					return -1;
				}
				// Two default items compare equal whatever their expressions.
				return 0;
			}
			else
			{
				if (metaItem.Default)
				{
					return 1;
				}
			}

			// Neutral maps to 0, Positive to 1, and any other value, null included, to 2; the
			// string comparison is case-sensitive. For example, Positive against Neutral gives
			// 1.compareTo(0), which is 1.
			int thisExpression = this.Expression == "Neutral" ? 0 : (this.Expression == "Positive" ? 1 : 2);
			int thatExpression = metaItem.Expression == "Neutral" ? 0 : (metaItem.Expression == "Positive" ? 1 : 2);

			return thisExpression.CompareTo(thatExpression);
		}
	}
}
