/*
 * Pairs each master slide the theme returns for the role with all of its layouts; the query is
 * deferred, so the theme is asked again each time enumeration starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Design;

public sealed class RoleBasedLayoutSource : IEnumerable<Tuple<IMasterSlide, IEnumerable<ILayout>>>
{
    private readonly ITheme theme;
    private readonly string role;

    public RoleBasedLayoutSource(ITheme theme, string role)
    {
        this.theme = theme;
        this.role = role;
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public IEnumerator<Tuple<IMasterSlide, IEnumerable<ILayout>>> GetEnumerator() => theme.GetMastersForRole(role).Select(masterSlide => Tuple.Create(masterSlide, (IEnumerable<ILayout>)masterSlide.GetAllLayouts()))
        .GetEnumerator();
}
