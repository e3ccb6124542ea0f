/*
 * Produces lighter and darker shades of a theme colour from a graduation number held in Value. For
 * values 6 to 10, the colour's HSL luminance picks one of five percentage tables, and the chosen
 * entry drives a LuminanceEffect. For values 1 to 5, the scheme-aware Apply swaps background and
 * text types under the dark scheme, then builds LuminanceModulation and LuminanceOffset steps and
 * runs them in order.
 */
namespace Zaldaren.Design.DataModel.Drawing
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Media;
    using Zaldaren.DataModel.Drawing;
    using Zaldaren.DataModel.Enums;
    using Zaldaren.Design.Drawing;

    [Serializable]
    internal sealed class Graduation : ValueType<GraduationModel>, IGraduation
    {
        /// <summary>
        /// GetGraduationPercentage subtracts this to index the five-entry lists, so value 6 maps to
        /// the first entry.
        /// </summary>
        public const int FirstGraduation = 6;

        /// <summary>
        /// 10 - FirstGraduation is 4, the last index of each list.
        /// </summary>
        public const int LastGraduation = 10;

        /// <summary>
        /// HSL luminance below this, but above exact black, selects darkGraduationPercentages.
        /// </summary>
        private const float DarknessThreshold = 0.197f;

        /// <summary>
        /// HSL luminance above this, but below exact white, selects lightGraduationPercentages.
        /// </summary>
        private const float LightnessThreshold = 0.756f;

        /// <summary>
        /// Turns a whole percent into the 100000-per-whole units that LuminanceEffect reads, so 60
        /// becomes 60000 and a Percentage of 0.6.
        /// </summary>
        private const int PercentageScale = 1000;

        /// <summary>
        /// For exact black, every entry is positive, so each graduation lightens: 50% of the way to
        /// white for value 6, down to 5% for value 10.
        /// </summary>
        private readonly List<int> blackGraduationPercentages = new List<int>
        {
            50,
            35,
            25,
            15,
            5
        };

        /// <summary>
        /// For very dark colours, large steps toward white: 90% for value 6, down to 10% for value
        /// 10.
        /// </summary>
        private readonly List<int> darkGraduationPercentages = new List<int>
        {
            90,
            75,
            50,
            25,
            10
        };

        /// <summary>
        /// For very light colours, negative entries move luminance toward black: 10% for value 6,
        /// up to 90% for value 10.
        /// </summary>
        private readonly List<int> lightGraduationPercentages = new List<int>
        {
            -10,
            -25,
            -50,
            -75,
            -90
        };

        /// <summary>
        /// For mid-range colours, values 6 to 8 lighten by 80, 60 and 40 percent of the distance to
        /// white, while 9 and 10 darken by 25 and 50 percent.
        /// </summary>
        private readonly List<int> normalGraduationPercentages = new List<int>
        {
            80,
            60,
            40,
            -25,
            -50
        };

        /// <summary>
        /// For exact white, every entry darkens: 5% of the way to black for value 6, up to 50% for
        /// value 10.
        /// </summary>
        private readonly List<int> whiteGraduationPercentages = new List<int>
        {
            -5,
            -15,
            -25,
            -35,
            -50
        };

        public Graduation()
        {
        }

        public Graduation(GraduationModel model) : base(model)
        {
        }

        public Graduation(System.Xml.XmlReader reader) : base(reader)
        {
        }

        private Graduation(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Any integer is accepted, but Apply(ref Color) only works for 6 to 10; any other value
        /// indexes outside the tables, and the List indexer throws.
        /// </summary>
        protected override int Validate(int value)
        {
            return value;
        }

        /// <summary>
        /// Copies the alpha and RGB bytes of a System.Drawing colour into a WPF Color and uses the
        /// same table lookup.
        /// </summary>
        public int GetGraduationPercentage(System.Drawing.Color color)
        {
            return GetGraduationPercentage(Color.FromArgb(color.A, color.R, color.G, color.B));
        }

        /// <summary>
        /// For example, a mid-range colour with Value 7 gets 60000, so LuminanceEffect moves its
        /// luminance 60% of the way to 1.
        /// </summary>
        public override void Apply(ref Color color)
        {
            var percentage = this.GetGraduationPercentage(color);

            var effect = new LuminanceEffect
            {
                Value = percentage
            };

            effect.Apply(ref color);
        }

        /// <summary>
        /// colorType and colorScheme matter only for values 1 to 5, which use fixed modulation and
        /// offset pairs instead of the luminance-dependent tables.
        /// </summary>
        public void Apply(ThemeColorType colorType, ThemeColorScheme colorScheme, ref Color color)
        {
            // Returning here skips the dark-scheme swap, so these shades depend only on the
            // colour's own luminance.
            if (this.Value >= 6)
            {
                this.Apply(ref color);
                return;
            }

            // Under the dark scheme, backgrounds and texts swap roles before the table is chosen.
            // A background then gets the text shades, and a text colour gets the background shades.
            if (colorScheme == ThemeColorScheme.Dark)
            {
                switch (colorType)
                {
                    case ThemeColorType.Background1:
                        colorType = ThemeColorType.Text1;
                        break;
                    case ThemeColorType.Background2:
                        colorType = ThemeColorType.Text2;
                        break;
                    case ThemeColorType.Text1:
                        colorType = ThemeColorType.Background1;
                        break;
                    case ThemeColorType.Text2:
                        colorType = ThemeColorType.Background2;
                        break;
                }
            }

            // A value of 0 or below matches no case, which leaves the list empty and returns the
            // colour unchanged.
            var elements = new List<IThemeColorElement>();

            // Text2 has no case of its own, so it shares the default rows with every type not
            // listed.
            switch (colorType)
            {
                // Background1 only darkens: luminance is multiplied by 95% for value 1, down to
                // 50% for value 5.
                case ThemeColorType.Background1:
                    switch (this.Value)
                    {
                        case 1:
                            elements.Add(new LuminanceModulation
                            {
                                Value = 95000
                            });
                            break;
                        case 2:
                            elements.Add(new LuminanceModulation
                            {
                                Value = 85000
                            });
                            break;
                        case 3:
                            elements.Add(new LuminanceModulation
                            {
                                Value = 75000
                            });
                            break;
                        case 4:
                            elements.Add(new LuminanceModulation
                            {
                                Value = 65000
                            });
                            break;
                        case 5:
                            elements.Add(new LuminanceModulation
                            {
                                Value = 50000
                            });
                            break;
                    }
                    break;
                // In each pair, the modulation and the offset add up to 100000, so L becomes m·L +
                // (1 − m) and is pulled toward white; for value 1 and L = 0.2, that is about 0.1 +
                // 0.5 = 0.6.
                case ThemeColorType.Text1:
                    switch (this.Value)
                    {
                        case 1:
                            elements.Add(new LuminanceModulation
                            {
                                Value = 50000
                            });
                            elements.Add(new LuminanceOffset
                            {
                                Value = 50000
                            });
                            break;
                        case 2:
                            elements.Add(new LuminanceModulation
                            {
                                Value = 65000
                            });
                            elements.Add(new LuminanceOffset
                            {
                                Value = 35000
                            });
                            break;
                        case 3:
                            elements.Add(new LuminanceModulation
                            {
                                Value = 75000
                            });
                            elements.Add(new LuminanceOffset
                            {
                                Value = 25000
                            });
                            break;
                        case 4:
                            elements.Add(new LuminanceModulation
                            {
                                Value = 85000
                            });
                            elements.Add(new LuminanceOffset
                            {
                                Value = 15000
                            });
                            break;
                        case 5:
                            elements.Add(new LuminanceModulation
                            {
                                Value = 95000
                            });
                            elements.Add(new LuminanceOffset
                            {
                                Value = 5000
                            });
                            break;
                    }
                    break;
                // Background2 darkens more steeply than Background1, from 90% of its luminance for
                // value 1 down to 10% for value 5.
                case ThemeColorType.Background2:
                    switch (this.Value)
                    {
                        case 1:
                            elements.Add(new LuminanceModulation
                            {
                                Value = 90000
                            });
                            break;
                        case 2:
                            elements.Add(new LuminanceModulation
                            {
                                Value = 75000
                            });
                            break;
                        case 3:
                            elements.Add(new LuminanceModulation
                            {
                                Value = 50000
                            });
                            break;
                        case 4:
                            elements.Add(new LuminanceModulation
                            {
                                Value = 25000
                            });
                            break;
                        case 5:
                            elements.Add(new LuminanceModulation
                            {
                                Value = 10000
                            });
                            break;
                    }
                    break;
                default:
                    switch (this.Value)
                    {
                        // Values 1 to 3 lighten, with modulation and offset summing to 100000;
                        // value 1 maps L to 0.2·L + 0.8.
                        case 1:
                            elements.Add(new LuminanceModulation
                            {
                                Value = 20000
                            });
                            elements.Add(new LuminanceOffset
                            {
                                Value = 80000
                            });
                            break;
                        case 2:
                            elements.Add(new LuminanceModulation
                            {
                                Value = 40000
                            });
                            elements.Add(new LuminanceOffset
                            {
                                Value = 60000
                            });
                            break;
                        case 3:
                            elements.Add(new LuminanceModulation
                            {
                                Value = 60000
                            });
                            elements.Add(new LuminanceOffset
                            {
                                Value = 40000
                            });
                            break;
                        // Values 4 and 5 darken instead, keeping 75% and 50% of the luminance.
                        case 4:
                            elements.Add(new LuminanceModulation
                            {
                                Value = 75000
                            });
                            break;
                        case 5:
                            elements.Add(new LuminanceModulation
                            {
                                Value = 50000
                            });
                            break;
                    }
                    break;
            }

            // Order matters, because each step converts to HSL and back: with L = 0.2, applying
            // 50% and then +50% gives about 0.6, while the reverse order would give 0.35.
            foreach (var element in elements)
            {
                element.Apply(ref color);
            }
        }

        protected override IThemeColorElement CloneElement()
        {
            return CloneElement<Graduation>();
        }

        /// <summary>
        /// Picks a table by the colour's HSL luminance and returns the entry for Value, scaled by
        /// PercentageScale.
        /// </summary>
        private int GetGraduationPercentage(Color color)
        {
            double luminance;
            List<int> percentages;

            Zaldaren.Drawing.ColorConverter.RGB2HSL(color, out var hue, out var saturation, out luminance);

            // Comparing with double.Epsilon only matches exactly 0 or exactly 1, so pure black and
            // white get their own tables, while near-black falls to the dark table.
            if (Math.Abs(luminance - 0.0d) < double.Epsilon)
            {
                percentages = this.blackGraduationPercentages;
            }
            else if (Math.Abs(luminance - 1.0d) < double.Epsilon)
            {
                percentages = this.whiteGraduationPercentages;
            }
            else if (luminance < DarknessThreshold)
            {
                percentages = this.darkGraduationPercentages;
            }
            else if (luminance > LightnessThreshold)
            {
                percentages = this.lightGraduationPercentages;
            }
            else
            {
                percentages = this.normalGraduationPercentages;
            }

            // Value 6 reads index 0 and Value 10 reads index 4; for example, white with Value 8
            // gives -25 × 1000 = -25000.
            return percentages[this.Value - FirstGraduation] * PercentageScale;
        }
    }
}
