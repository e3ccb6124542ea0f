/*
 * Produces the catalogue of table quick styles. A static table pairs each style Guid with a theme
 * color and one of six table styles, and BuildQuickStyles turns every pair into an IQuickStyle
 * added to the caller's collection. BuildQuickStyle sets the fixed fields and calls one helper per
 * color slot. Depending on the table style and theme color, each helper returns white,
 * ThemeColor.Empty, or a color from the injected lookup that may be adjusted with AddGraduation or
 * a lumEff element. The nested args class derives both the style name passed to its base and the
 * localized display name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;

namespace Zaldaren.Design
{
    /// <summary>
    /// Instances hold only the lookup; the style table is static and shared, so every builder
    /// yields the same set of Guids.
    /// </summary>
    public sealed class TableQuickStyleBuilder : IQuickStyleBuilder
    {
        /// <summary>
        /// Source of every theme-based color; the Build helpers call FromThemeColorType on it and
        /// may then adjust the returned color.
        /// </summary>
        private readonly ThemeColorLookup themeColorLookup;

        /// <summary>
        /// Nine theme colors (Dark1, Light1, Accent1 to Accent6, Hyperlink) crossed with six table
        /// styles give 54 entries. Each Guid is handed to QuickStyles.CreateQuickStyle and also
        /// surfaces through StyleGuids and DefaultTableStyle. The collection initializer calls Add,
        /// so a repeated Guid would throw when the type initializes.
        /// </summary>
        private static readonly Dictionary<Guid, TableQuickStyleBuilderArgs> DefinedStyles = new Dictionary<Guid, TableQuickStyleBuilderArgs>
        {
            {new Guid("0841f751-4108-4890-be76-47448b915d93"), new TableQuickStyleBuilderArgs(ThemeColorType.Dark1, TableStyle.Light1)},
            {new Guid("262a3828-bee1-48b8-84ab-0b831c448e8d"), new TableQuickStyleBuilderArgs(ThemeColorType.Light1, TableStyle.Light1)},
            {new Guid("b9f937bd-fd66-48c1-b41b-5a6c63eaa2ad"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent1, TableStyle.Light1)},
            {new Guid("06453a0a-fd5f-4af9-8afc-92a6164ac221"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent2, TableStyle.Light1)},
            {new Guid("3ce0ef61-c85d-4367-b3fe-a105063589c0"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent3, TableStyle.Light1)},
            {new Guid("c35fa69f-991b-44c8-9d93-2dafea89d418"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent4, TableStyle.Light1)},
            {new Guid("f8206748-a061-4866-bf09-97ea511daed2"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent5, TableStyle.Light1)},
            {new Guid("4afd4bbc-af9b-4213-8b40-e3c721640c16"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent6, TableStyle.Light1)},
            {new Guid("d02c3b7f-aa7d-4b32-bbf6-0e938305d800"), new TableQuickStyleBuilderArgs(ThemeColorType.Hyperlink, TableStyle.Light1)},
            {new Guid("644ed5c2-5eac-4529-a754-16ce297d57aa"), new TableQuickStyleBuilderArgs(ThemeColorType.Dark1, TableStyle.Light2)},
            {new Guid("e7a1a3ff-0ac5-41a0-b18a-9ad3d80aebde"), new TableQuickStyleBuilderArgs(ThemeColorType.Light1, TableStyle.Light2)},
            {new Guid("0a398ecb-3577-4214-81d8-8b3783da8cb2"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent1, TableStyle.Light2)},
            {new Guid("845aaa8c-d16a-4391-9a83-2609ac449c6d"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent2, TableStyle.Light2)},
            {new Guid("7388e49f-a166-49d7-84ea-cf7ae44298cb"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent3, TableStyle.Light2)},
            {new Guid("8249e12e-a5bb-44d1-8aae-47dd16b68ea9"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent4, TableStyle.Light2)},
            {new Guid("819cd303-1a44-421a-b78b-4ee048465237"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent5, TableStyle.Light2)},
            {new Guid("d2be9072-37aa-450a-b277-acb6e832e6c7"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent6, TableStyle.Light2)},
            {new Guid("d45b733b-b9c5-47b3-94d1-64a42727e492"), new TableQuickStyleBuilderArgs(ThemeColorType.Hyperlink, TableStyle.Light2)},
            {new Guid("6010d8cd-38c5-45fe-a175-111a19e186ea"), new TableQuickStyleBuilderArgs(ThemeColorType.Dark1, TableStyle.Light3)},
            {new Guid("bdaaa12f-d034-4ec1-9e5e-76c1ed5182d3"), new TableQuickStyleBuilderArgs(ThemeColorType.Light1, TableStyle.Light3)},
            {new Guid("0fcd3b4f-96c5-4dbd-bbac-88f1293999c5"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent1, TableStyle.Light3)},
            {new Guid("c40374f0-6aa0-41c1-b061-57402e11fe77"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent2, TableStyle.Light3)},
            {new Guid("57554491-1858-4aa4-b601-76f5f49b60db"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent3, TableStyle.Light3)},
            {new Guid("e46b779d-721f-45f7-9515-8169f6a9e499"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent4, TableStyle.Light3)},
            {new Guid("7e4d5c25-4bfe-4253-bd9b-91c6d11a7b76"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent5, TableStyle.Light3)},
            {new Guid("cae05b99-a586-4102-80ce-02c737b6180e"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent6, TableStyle.Light3)},
            {new Guid("8918404f-9c5c-415e-afa3-bab03b8688fc"), new TableQuickStyleBuilderArgs(ThemeColorType.Hyperlink, TableStyle.Light3)},
            {new Guid("794a0d2d-2d82-4b51-9a5f-c473ba3faed6"), new TableQuickStyleBuilderArgs(ThemeColorType.Dark1, TableStyle.Medium1)},
            {new Guid("a6b94587-3c00-4904-999d-4e2b33d291a8"), new TableQuickStyleBuilderArgs(ThemeColorType.Light1, TableStyle.Medium1)},
            {new Guid("8733abea-a0f0-4482-906d-90efa0a9d05c"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent1, TableStyle.Medium1)},
            {new Guid("06f05128-0d90-4397-bf9d-e612408baca4"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent2, TableStyle.Medium1)},
            {new Guid("6dcba2c3-327d-4119-8434-41c06560436b"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent3, TableStyle.Medium1)},
            {new Guid("83dffaf1-5f31-4f76-be2a-95ac67c62dfa"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent4, TableStyle.Medium1)},
            {new Guid("62107a17-33fc-44eb-964a-42d44f403145"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent5, TableStyle.Medium1)},
            {new Guid("58d05bd4-4c1b-452c-b2b7-c9abd8b94254"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent6, TableStyle.Medium1)},
            {new Guid("51ca1bad-9a79-4e9a-9c2f-c3f14a4435de"), new TableQuickStyleBuilderArgs(ThemeColorType.Hyperlink, TableStyle.Medium1)},
            {new Guid("721b999a-189f-45fd-8b06-de8c940500d3"), new TableQuickStyleBuilderArgs(ThemeColorType.Dark1, TableStyle.Medium2)},
            {new Guid("9e8de96d-df6b-4735-b62c-4c9fe5dc4e3f"), new TableQuickStyleBuilderArgs(ThemeColorType.Light1, TableStyle.Medium2)},
            {new Guid("3c51850a-e9bc-48cd-887e-38458e333526"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent1, TableStyle.Medium2)},
            {new Guid("f1f8fa80-ccf9-4fe3-bee6-5bf08d8fc483"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent2, TableStyle.Medium2)},
            {new Guid("075097bd-3d1b-4da4-99dc-e6ba85d05b5a"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent3, TableStyle.Medium2)},
            {new Guid("de7dc690-5399-445b-9357-f823e60734e1"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent4, TableStyle.Medium2)},
            {new Guid("ff91c84a-591e-4a11-9e2a-2547d356abaa"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent5, TableStyle.Medium2)},
            {new Guid("a4bd893a-47df-4ea7-a5cf-cc03309428c9"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent6, TableStyle.Medium2)},
            {new Guid("aa8255c0-06bb-4439-b9d8-6409b7e1d54b"), new TableQuickStyleBuilderArgs(ThemeColorType.Hyperlink, TableStyle.Medium2)},
            {new Guid("744f5cc2-b0b5-49f0-8b3a-29434ef8dfe2"), new TableQuickStyleBuilderArgs(ThemeColorType.Dark1, TableStyle.Medium3)},
            {new Guid("b6e8a295-e1ac-43c3-8070-b8369cbf460d"), new TableQuickStyleBuilderArgs(ThemeColorType.Light1, TableStyle.Medium3)},
            {new Guid("2e0c2a26-9b43-43a8-bd07-6a76cc6fe13c"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent1, TableStyle.Medium3)},
            {new Guid("eed5a9f8-f28d-4862-92f7-54b6b4deef84"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent2, TableStyle.Medium3)},
            {new Guid("89e195f8-afd3-4eb0-ba3c-81cc9a75b8d6"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent3, TableStyle.Medium3)},
            {new Guid("d8b55ab5-2bf8-46f0-a8a0-792892dcda49"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent4, TableStyle.Medium3)},
            {new Guid("f010518c-320a-4e90-8d8c-64db9455c206"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent5, TableStyle.Medium3)},
            {new Guid("f7843ebb-6830-4626-b964-fa1cabfcecff"), new TableQuickStyleBuilderArgs(ThemeColorType.Accent6, TableStyle.Medium3)},
            {new Guid("593edd33-b541-479d-8a87-2f6d14e68ee9"), new TableQuickStyleBuilderArgs(ThemeColorType.Hyperlink, TableStyle.Medium3)},
        };

        /// <summary>
        /// Searches for the Guid paired with Light3 and Accent1 on every read; First throws
        /// InvalidOperationException if that pair is ever removed from DefinedStyles.
        /// </summary>
        public static Guid DefaultTableStyle =>
            DefinedStyles.First(pair => pair.Value.TableStyle == TableStyle.Light3 && pair.Value.ThemeColorType == ThemeColorType.Accent1)
                .Key;

        /// <summary>
        /// Exposes the key view of the same table that BuildQuickStyles iterates, not a separate
        /// list.
        /// </summary>
        public IEnumerable<Guid> StyleGuids => DefinedStyles.Keys;

        public TableQuickStyleBuilder(ThemeColorLookup themeColorLookup)
        {
            this.themeColorLookup = themeColorLookup;
        }

        /// <summary>
        /// Builds all 54 styles in dictionary enumeration order and appends each one; nothing here
        /// filters entries or checks what the collection already holds.
        /// </summary>
        public void BuildQuickStyles(QuickStyleCollection collection)
        {
            foreach (var pair in DefinedStyles)
            {
                collection.Add(BuildQuickStyle(pair.Key, pair.Value));
            }
        }

        private IQuickStyle BuildQuickStyle(Guid styleGuid, TableQuickStyleBuilderArgs args)
        {
            // The table's Guid is given to the factory; every other field of the style is set
            // below.
            var result = QuickStyles.CreateQuickStyle(styleGuid);

            // Foreground is black and header font white for every table style and theme color;
            // only the colors built by the helpers vary.
            result.ForeColor = ThemeColor.FromColor(System.Drawing.Color.Black);
            // The display name is the table style's resource format filled with the theme color's
            // localized description.
            result.Name = args.DislayName;
            result.StyleType = QuickStyleType.Table;

            // Every slot helper receives the same args; the table style decides whether a slot is
            // white, empty or a graded theme color.
            result.TableStyle = new TableQuickStyle
            {
                BandedRowColor = BuildBandedRowColor(args),
                HeaderColor = BuildHeaderColor(args),
                HeaderFontColor = ThemeColor.FromColor(System.Drawing.Color.White),
                HorizontalCellBorderColor = BuildHorizontalCellBorderColor(args),
                HorizontalTableBorderColor = BuildHorizontalTableBorderColor(args),
                RowColor = BuildRowColor(args),
                Style = args.TableStyle,
                VerticalCellBorderColor = BuildVerticalCellBorderColor(args),
                VerticalTableBorderColor = BuildVerticalTableBorderColor(args),
            };

            return result;
        }

        /// <summary>
        /// Banded rows of a Light style reuse the plain row color of the matching Medium style,
        /// while Medium styles shade the theme color one step beyond their own plain rows.
        /// </summary>
        private ThemeColor BuildBandedRowColor(TableQuickStyleBuilderArgs args)
        {
            switch (args.TableStyle)
            {
                case TableStyle.Light1:
                    return BuildRowColor(new TableQuickStyleBuilderArgs(args.ThemeColorType, TableStyle.Medium1));
                case TableStyle.Light2:
                    // Example: Light2 with Accent3 becomes BuildRowColor(Accent3, Medium2).
                    // Medium2 is not a Light style, so the result is Accent3 with graduation 1,
                    // the same color a Medium2 Accent3 table uses for its plain rows.
                    return BuildRowColor(new TableQuickStyleBuilderArgs(args.ThemeColorType, TableStyle.Medium2));
                case TableStyle.Light3:
                    return BuildRowColor(new TableQuickStyleBuilderArgs(args.ThemeColorType, TableStyle.Medium3));
                // Reached by Medium1, Medium2, Medium3 and any other TableStyle value.
                default:
                    var result = themeColorLookup.FromThemeColorType(args.ThemeColorType);
                    // Dark1 and Light1 get a lumEff element instead of a graduation. Dark1 gets
                    // 71000 here versus 83000 for its plain rows, and Light1 gets -15000 here
                    // while its plain rows get graduation 1.
                    if (args.ThemeColorType == ThemeColorType.Dark1)
                    {
                        result.AddElementWithValue("lumEff", 71000);
                        return result;
                    }
                    if (args.ThemeColorType == ThemeColorType.Light1)
                    {
                        result.AddElementWithValue("lumEff", -15000);
                        return result;
                    }

                    // All remaining theme colors get graduation 2, one more than the graduation 1
                    // that BuildRowColor gives plain rows.
                    result.AddGraduation(2);
                    return result;
            }
            
        }
        /// <summary>
        /// Takes the base args type because it reads only ThemeColorType. The header is the plain
        /// theme color for every table style, except for Light1, which gets graduation 4.
        /// </summary>
        private ThemeColor BuildHeaderColor(QuickStyleBuilderArgs args)
        {
            var result = themeColorLookup.FromThemeColorType(args.ThemeColorType);

            if (args.ThemeColorType == ThemeColorType.Light1)
            {
                result.AddGraduation(4);
            }

            return result;
        }

        /// <summary>
        /// No horizontal cell borders for Light1 and white for Medium1. Light2 and Medium2 use the
        /// theme color at graduation 2, and Light3 and Medium3 use it at graduation 4.
        /// </summary>
        private ThemeColor BuildHorizontalCellBorderColor(TableQuickStyleBuilderArgs args)
        {
            if (args.TableStyle == TableStyle.Light1)
            {
                return ThemeColor.Empty;
            }

            if (args.TableStyle == TableStyle.Medium1)
            {
                return ThemeColor.FromColor(System.Drawing.Color.White);
            }

            var result = themeColorLookup.FromThemeColorType(args.ThemeColorType);

            if (args.TableStyle == TableStyle.Light2 || args.TableStyle == TableStyle.Medium2)
            {
                result.AddGraduation(2);
                return result;
            }
            
            // Reached by Light3, Medium3 and any other TableStyle value.
            result.AddGraduation(4);

            return result;
        }

        /// <summary>
        /// Only Medium1 drops the horizontal table border. Every other style uses the theme color,
        /// with Light1 graduated by 4 as in the header and vertical borders.
        /// </summary>
        private ThemeColor BuildHorizontalTableBorderColor(TableQuickStyleBuilderArgs args)
        {
            if (args.TableStyle == TableStyle.Medium1)
            {
                return ThemeColor.Empty;
            }

            var result = themeColorLookup.FromThemeColorType(args.ThemeColorType);

            if (args.ThemeColorType == ThemeColorType.Light1)
            {
                result.AddGraduation(4);
            }

            return result;
        }

        /// <summary>
        /// Plain rows are white for all Light styles and a tinted theme color for Medium styles.
        /// BuildBandedRowColor also calls this with a Medium style to color the banded rows of
        /// Light styles.
        /// </summary>
        private ThemeColor BuildRowColor(TableQuickStyleBuilderArgs args)
        {
            if (IsLightTableStyle(args.TableStyle))
            {
                return ThemeColor.FromColor(System.Drawing.Color.White);
            }

            var result = themeColorLookup.FromThemeColorType(args.ThemeColorType);

            // Dark1 gets lumEff 83000; every other theme color, Light1 included, gets graduation
            // 1.
            if (args.ThemeColorType == ThemeColorType.Dark1)
            {
                result.AddElementWithValue("lumEff", 83000);
                return result;
            }

            result.AddGraduation(1);

            return result;
        }

        /// <summary>
        /// Vertical cell borders are white for Medium1 and the theme color for Light3 and Medium3.
        /// Light1, Light2, Medium2 and any other value get none.
        /// </summary>
        private ThemeColor BuildVerticalCellBorderColor(TableQuickStyleBuilderArgs args)
        {
            if (args.TableStyle == TableStyle.Medium1)
            {
                return ThemeColor.FromColor(System.Drawing.Color.White);
            }

            if (args.TableStyle == TableStyle.Light3 || args.TableStyle == TableStyle.Medium3)
            {
                var result = themeColorLookup.FromThemeColorType(args.ThemeColorType);

                if (args.ThemeColorType == ThemeColorType.Light1)
                {
                    result.AddGraduation(4);
                }
                
                return result;
            }
            
            return ThemeColor.Empty;
        }

        /// <summary>
        /// Light1 and Medium1 have no vertical table border; the rest use the theme color, with
        /// Light1 graduated by 4.
        /// </summary>
        private ThemeColor BuildVerticalTableBorderColor(TableQuickStyleBuilderArgs args)
        {
            if (args.TableStyle == TableStyle.Light1 || args.TableStyle == TableStyle.Medium1)
            {
                return ThemeColor.Empty;
            }

            var result = themeColorLookup.FromThemeColorType(args.ThemeColorType);

            if (args.ThemeColorType == ThemeColorType.Light1)
            {
                result.AddGraduation(4);
            }

            return result;
        }


        /// <summary>
        /// Used only by BuildRowColor; Medium styles and any unlisted value count as not light.
        /// </summary>
        private static bool IsLightTableStyle(TableStyle tableStyle)
        {
            return tableStyle == TableStyle.Light1 || tableStyle == TableStyle.Light2 ||
                   tableStyle == TableStyle.Light3;
        }

        /// <summary>
        /// Adds the table style to the base args. Both maps below hold only the six styles used in
        /// DefinedStyles, so any other value throws KeyNotFoundException in the constructor or in
        /// DislayName.
        /// </summary>
        private sealed class TableQuickStyleBuilderArgs : QuickStyleBuilderArgs
        {
            /// <summary>
            /// Resource texts act as format strings, with the theme color's localized description
            /// passed as argument 0. They are read once, when this class is first used.
            /// </summary>
            private static readonly Dictionary<TableStyle, string> DisplayFormatMap = new Dictionary<TableStyle, string>
                {
                    {TableStyle.Light1, Properties.Resources.TableLightStyle1 },
                    {TableStyle.Light2, Properties.Resources.TableLightStyle2 },
                    {TableStyle.Light3, Properties.Resources.TableLightStyle3 },
                    {TableStyle.Medium1, Properties.Resources.TableMediumStyle1 },
                    {TableStyle.Medium2, Properties.Resources.TableMediumStyle2 },
                    {TableStyle.Medium3, Properties.Resources.TableMediumStyle3 },
                };
            /// <summary>
            /// Fixed, non-localized style names handed to the base constructor.
            /// </summary>
            private static readonly Dictionary<TableStyle, string> StyleNameMap = new Dictionary<TableStyle, string>
                {
                    {TableStyle.Light1,"LightTableStyle1"},
                    {TableStyle.Light2,"LightTableStyle2"},
                    {TableStyle.Light3,"LightTableStyle3"},
                    {TableStyle.Medium1,"MediumTableStyle1"},
                    {TableStyle.Medium2,"MediumTableStyle2"},
                    {TableStyle.Medium3,"MediumTableStyle3"}
                };

            /// <summary>
            /// Recomputed on each read: the format string is the cached resource text, but the
            /// theme color description is fetched anew every time.
            /// </summary>
            public string DislayName => string.Format(DisplayFormatMap[TableStyle], ThemeColorType.GetLocalizedDescription());

            public TableStyle TableStyle { get; }

            /// <summary>
            /// The style name is looked up before the base constructor runs, so an unknown
            /// TableStyle fails before the object exists.
            /// </summary>
            public TableQuickStyleBuilderArgs(ThemeColorType themeColorType, TableStyle tableStyle)
                // ReSharper disable once PossibleNullReferenceException
                : base(themeColorType, StyleNameMap[tableStyle])
            {
                TableStyle = tableStyle;
            }
        }
    }
}
