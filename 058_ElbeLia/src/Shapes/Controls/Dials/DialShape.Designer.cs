using System.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Drawing.Imaging;

namespace ElbeLia.Shapes.Controls.Dials
{
    public partial class DialShape : IDial, IMultiAppearanceShape
    {
        #region IMultiAppearanceShape Implemetation
        IEnumerable<Zaldaren.Design.IAppearance> IMultiAppearanceShape.AdditionalAppearances
        {
            get
            {
                return [FaceAppearance];
            }
        }

        void IMultiAppearanceShape.SetDefaultAppearanceContext()
        {
            IsFaceSelected = false;
        }
        #endregion

        private sealed class FaceAppearanceCallback : IAppearanceCallback
        {
            readonly IAppearanceCallback dial = null;

            public FaceAppearanceCallback(IAppearanceCallback dial)
            {
                this.dial = dial;
            }
            Zaldaren.Undo.IUndoManager IAppearanceCallback.UndoManager
            {
                get
                {
                    return dial.UndoManager;
                }
            }

            Zaldaren.Design.IAssets IAppearanceCallback.Assets
            {
                get
                {
                    return dial.Assets;
                }
            }

            Zaldaren.Design.IAppearance IAppearanceCallback.GetDefaultAppearance(Zaldaren.Design.IAppearance sender, AppearanceDefault prop)
            {
                var dialShape = dial as IShape;
                if (dialShape != null)
                {
                    var stateInfo = dialShape.Slide as IShapeState;
                    if (stateInfo != null && stateInfo.DefaultShape == dial)
                    {
                        if (stateInfo.IsDefault)
                        {
                            if (stateInfo.Shape == null)
                                return null;

                            var dial = stateInfo.Shape as DialShape;
                            if (dial != null)
                                return dial.faceAppearance;
                        }

                        if (stateInfo.ShapeStates != null)
                        {
                            var dialShape1 = stateInfo.ShapeStates.Default.DefaultShape as DialShape;
                            if (dialShape1 != null)
                                return dialShape1.FaceAppearance;

                            var dial = stateInfo.Shape as DialShape;
                            if (dial != null)
                                return dial.faceAppearance;
                        }
                    }
                }
                return null;
            }

            Zaldaren.Design.IAppearance IAppearanceCallback.SlideAppearance
            {
                get
                {
                    return dial.SlideAppearance;
                }
            }

            System.Drawing.Size IAppearanceCallback.SlideSize
            {
                get
                {
                    return dial.SlideSize;
                }
            }

            Zaldaren.Drawing.Theme.IThemeColors IAppearanceCallback.ThemeColors
            {
                get
                {
                    return dial.ThemeColors;
                }
            }

            public ISlideBase Slide
            {
                get
                {
                    return dial.Slide;
                }
            }

            Zaldaren.Enums.ThemeColorScheme IAppearanceCallback.ColorScheme
            {
                get
                {
                    return dial.ColorScheme;
                }
            }

            System.Drawing.Drawing2D.PenAlignment IAppearanceCallback.PenAlignment
            {
                get
                {
                    return System.Drawing.Drawing2D.PenAlignment.Right;
                }
            }

            Zaldaren.Enums.CapType IAppearanceCallback.GetCapType(Zaldaren.Enums.CapType capType)
            {
                return capType;
            }

            bool IAppearanceCallback.IsShapeStateAppearance
            {
                get
                {
                    return dial.IsShapeStateAppearance;
                }
            }

            bool IAppearanceCallback.SupportsEffect(VisualEffect effect)
            {
                return dial.SupportsEffect(effect);
            }

            void IAppearanceCallback.OnAppearanceChanging(AppearanceChangeEventArgs e)
            {
                dial.OnAppearanceChanging(e);
            }

            void IAppearanceCallback.OnAppearanceChanged(AppearanceChangeEventArgs e)
            {
                dial.OnAppearanceChanged(e);
            }
        }
    }
}
