/*
 * A master slide built as a Question, adding its theme fonts, use count, internal GUID and the
 * Layout objects beneath it.
 */
using System.Collections;
using System;
using System.Collections.Generic;

namespace Zaldaren.QuizmakerImport.Model;

[Serializable]
public sealed class MasterSlide : Question
{
    public MasterSlide(object masterSlide, QuizProject project)
        : base(masterSlide, project)
    {
        // Layouts starts empty and stays empty when the source has no layouts. Each layout is
        // built with the same project as its master.
        this.Layouts = [];

        IEnumerable? layoutsEnumerable = GetProperty<IEnumerable>(masterSlide, "Layouts");
        this.Fonts = new ThemeFonts(GetProperty<object>(masterSlide, "Fonts"));
        this.UseCount = GetProperty<int>(masterSlide, "UseCount");
        this.InternalGuid = GetProperty<Guid>(masterSlide, "InternalGuid");

        if (layoutsEnumerable is not null)
        {
            foreach (object layout in layoutsEnumerable)
            {
                this.Layouts.Add(new Layout(layout, project));
            }
        }
    }

    public ThemeFonts Fonts { get; private set; }
    public Guid InternalGuid { get; private set; }
    public List<Layout> Layouts { get; private set; }
    public int UseCount { get; private set; }
}
