/*
 * Provides preset list styles and merges several possibly null styles into one new ListStyle,
 * setting by setting. Every merge first drops null styles and returns null when none remain.
 * Stacked takes the first set value of each setting in the order given, Common applies
 * CommonOrDefault to each setting's values, and DeltaStacked hands each setting's values to
 * StyleBase.GetDelta.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Model.Text;

namespace Zaldaren.Text
{
    public static class ListStyles
    {
        #region Fields

        /// <summary>
        /// Preset with no list marker: Plain format, start 0, 100 percent size and Color.Empty.
        /// </summary>
        public static readonly ListStyle None = new ListStyle
                                                {
                                                    ListType = Zaldaren.Model.Text.ListType.None,
                                                    ListTypeFormat = Zaldaren.Model.Text.ListTypeFormat.Plain,
                                                    Start = 0,
                                                    SizePercent = 100,
                                                    Color = Color.Empty
                                                };

        /// <summary>
        /// Preset bullet list using '•' in Arial with no suffix.
        /// </summary>
        public static readonly ListStyle Bullet = new ListStyle
        {
            ListType = Zaldaren.Model.Text.ListType.Bullet,
            ListTypeFormat = Zaldaren.Model.Text.ListTypeFormat.Plain,
            BulletChar = '•',
            BulletFont = "Arial"
        };

        /// <summary>
        /// Preset Arabic numbered list with a period suffix; other settings stay unset.
        /// </summary>
        public static readonly ListStyle NumberedAsArabic = new ListStyle
                                                            {
                                                                ListType = Zaldaren.Model.Text.ListType.ListNumberedAsArabic,
                                                                ListTypeFormat = Zaldaren.Model.Text.ListTypeFormat.Period
                                                            };

        #endregion

        #region Methods

        /// <summary>
        /// Array form of Stacked; order matters, as earlier styles win.
        /// </summary>
        public static IListStyle Stacked(params IListStyle[] styles)
        {
            return Stacked(styles.AsEnumerable());
        }

        /// <summary>
        /// Each property takes the first non-null value across the styles: stacking {Bullet} over
        /// {Arabic, Start 5} gives Bullet with Start 5, and a setting unset in all styles stays
        /// null.
        /// </summary>
        public static IListStyle Stacked(IEnumerable<IListStyle> styles)
        {
            // Null styles are skipped, so they neither win nor block later values.
            var ss = styles.Where(s => s != null).ToList();
            if (ss.Count == 0)
            {
                return null;
            }
            return
                new ListStyle
                {
                    ListType = ss.Select(s => s.ListType).FirstOrDefault(v => v != null),
                    ListTypeFormat = ss.Select(s => s.ListTypeFormat).FirstOrDefault(v => v != null),
                    Start = ss.Select(s => s.Start).FirstOrDefault(v => v != null),
                    Color = ss.Select(s => s.Color).FirstOrDefault(v => v != null),
                    SizePercent = ss.Select(s => s.SizePercent).FirstOrDefault(v => v != null),
                    BulletChar = ss.Select(s => s.BulletChar).FirstOrDefault(v => v != null),
                    BulletFont = ss.Select(s => s.BulletFont).FirstOrDefault(v => v != null),
                    BulletPicture = ss.Select(s => s.BulletPicture).FirstOrDefault(v => v != null),
                };
        }

        public static IListStyle Common(params IListStyle[] spanStyles)
        {
            return Common(spanStyles.AsEnumerable());
        }

        /// <summary>
        /// Each property is reduced on its own with CommonOrDefault over the non-null styles'
        /// values, including unset ones.
        /// </summary>
        public static IListStyle Common(IEnumerable<IListStyle> styles)
        {
            var ss = styles.Where(s => s != null).ToList();
            if (ss.Count == 0)
            {
                return null;
            }
            return
                new ListStyle
                {
                    ListType = ss.Select(s => s.ListType).CommonOrDefault(),
                    ListTypeFormat = ss.Select(s => s.ListTypeFormat).CommonOrDefault(),
                    Start = ss.Select(s => s.Start).CommonOrDefault(),
                    Color = ss.Select(s => s.Color).CommonOrDefault(),
                    SizePercent = ss.Select(s => s.SizePercent).CommonOrDefault(),
                    BulletChar = ss.Select(s => s.BulletChar).CommonOrDefault(),
                    BulletFont = ss.Select(s => s.BulletFont).CommonOrDefault(),
                    BulletPicture = ss.Select(s => s.BulletPicture).CommonOrDefault(),
                };
        }

        /// <summary>
        /// Like Stacked and Common, but each property is resolved by StyleBase.GetDelta over the
        /// non-null styles' values in their given order.
        /// </summary>
        public static IListStyle DeltaStacked(IEnumerable<IListStyle> styles)
        {
            var ss = styles.Where(s => s != null).ToList();
            if (ss.Count == 0)
            {
                return null;
            }
            return
                new ListStyle
                {
                    ListType = GetDelta(ss.Select(s => s.ListType)),
                    ListTypeFormat = GetDelta(ss.Select(s => s.ListTypeFormat)),
                    Start = GetDelta(ss.Select(s => s.Start)),
                    Color = GetDelta(ss.Select(s => s.Color)),
                    SizePercent = GetDelta(ss.Select(s => s.SizePercent)),
                    BulletChar = GetDelta(ss.Select(s => s.BulletChar)),
                    BulletFont = GetDelta(ss.Select(s => s.BulletFont)),
                    BulletPicture = GetDelta(ss.Select(s => s.BulletPicture)),
                };
        }

        /// <summary>
        /// Passes straight through to StyleBase.GetDelta so that every property in DeltaStacked is
        /// resolved the same way.
        /// </summary>
        internal static T GetDelta<T>(IEnumerable<T> values)
        {
            return StyleBase.GetDelta(values);
        }

        #endregion
    }
}
