/*
 * Flattens a project into one list that a non-generic enumerator walks: each scene's slides,
 * sub-slides, shapes and shape states, then the default theme's master slides and layouts. The
 * list is built on the first MoveNext and built again after Reset. Each container comes after its
 * contents. In slide view the list is rotated so that enumeration starts at the current selection
 * and wraps around.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;

namespace Zaldaren.Design;

public class ProjectEnumerator(IProject project) : IEnumerator
{
    /// <summary>
    /// Enumerator over _list; null means the next MoveNext must build the list first.
    /// </summary>
    private IEnumerator? e;
    private void AddSubSlides(IEnumerable<ISubSlide> subSlides)
    {
        foreach (var subSlide in subSlides)
        {
            AddShapes(subSlide);
            _list.Add(subSlide);
        }
    }

    /// <summary>
    /// Selected shapes come first, then the slide's other shapes in their own order; the contents
    /// of each shape's states follow that shape.
    /// </summary>
    private void AddShapes(ISlideBase slide)
    {
        var selectedShapesInSlide = new List<IShape>(slide.SelectedShapes);
        foreach (var shape in slide.Shapes.AsReadOnly())
        {
            // Skips shapes already taken from the selection so that none is listed twice.
            if (selectedShapesInSlide.Contains(shape)) continue;

            selectedShapesInSlide.Add(shape);
        }

        foreach (var shape in selectedShapesInSlide)
        {
            _list.Add(shape);
            AddShapeStates(shape);
        }
    }
    
    /// <summary>
    /// Each state's shapes are listed before the state itself; derived enumerators may override
    /// this.
    /// </summary>
    protected virtual void AddShapeStates(IShape shape)
    {
        if (!shape.HasStates) return;

        foreach (var state in shape.States.AsReadOnly())
        {
            foreach (var stateShape in state.Shapes.AsReadOnly())
            {
                _list.Add(stateShape);
            }

            _list.Add(state);
        }
    }
    
    ArrayList _list = new ArrayList();

    /// <summary>
    /// Reads through e, so it is only valid after MoveNext has built the list and returned true.
    /// </summary>
    public object Current => e!.Current;

    public bool MoveNext()
    {
        if (e == null)
        {
            _list = new ArrayList();

            foreach (var scene in project.GetAllScenes())
            {
                foreach (var slide in scene.Slides.AsReadOnly())
                {
                    AddShapes(slide);
                    _list.Add(slide);
                    if (slide.HasSubSlides)
                    {
                        AddSubSlides(slide.SubSlides.AsReadOnly());
                    }
                }
                _list.Add(scene);
            }

            foreach (var masterSlide in project.DefaultTheme.MasterSlides.AsReadOnly())
            {
                AddShapes(masterSlide);
                _list.Add(masterSlide);
                if (masterSlide.HasSubSlides)
                {
                    AddSubSlides(masterSlide.SubSlides.AsReadOnly());
                }
                foreach (var layout in masterSlide.Layouts.AsReadOnly())
                {
                    AddShapes(layout);
                    _list.Add(layout);
                    if (layout.HasSubSlides)
                    {
                        AddSubSlides(layout.SubSlides.AsReadOnly());
                    }
                }
            }

            // Rotates the list to start at the first selected shape, else the slide's first shape,
            // else the active slide itself; for a list A,B,C,D starting at C, A and B move to the
            // end, giving C,D,A,B.
            if (BaseCommand.View == Views.Slide && project.ShapeContainer != null)
            {
                ISlideBase currentSlide = (project.ShapeContainer.ActiveShapeManager as ISlideBase) ?? project.ShapeContainer;
                object startObject = null;
                var selectedShapesInSlide = currentSlide.SelectedShapes;
                if (selectedShapesInSlide.Count > 0)
                {
                    startObject = selectedShapesInSlide[0];
                }
                else
                {
                    startObject = currentSlide.Shapes.FirstOrDefault();
                }

                if (startObject == null)
                {
                    startObject = currentSlide;
                }

                var shapeIndex = _list.IndexOf(startObject);
                // An index of 0 needs no rotation, and -1 means the start object was not
                // collected, so in both cases the order stays as built.
                if (shapeIndex > 0)
                {
                    object[] tempArray = new object[shapeIndex];
                    _list.CopyTo(0, tempArray, 0, shapeIndex);
                    _list.RemoveRange(0, shapeIndex);
                    _list.AddRange(tempArray);
                }
            }

            _list.TrimToSize();
            e = _list.GetEnumerator();
        }

        return e.MoveNext();
    }

    public void Reset()
    {
        // Clearing e makes the next MoveNext rebuild the list from the project's current contents.
        this._list = null;
        e = null;
    }
}
