namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// The expressions of an illustrated character's head. The members have the values of
/// <see cref="Zaldaren.Enums.CharacterExpression" />, which the extensions cast to; each carries its
/// native and rendered perspectives and the file name parts that identify it.
/// </summary>
public enum IllustratedCharacterExpression
{
    [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
    [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]
    [FileNameComponents("neutral")]
    Neutral = 0,
    [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
    [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]
    [FileNameComponents("happy")]
    Happy,
    [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
    [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]
    [FileNameComponents("talking")]
    Talking,
    [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
    [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]
    [FileNameComponents("thinking")]
    Thinking,
    [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
    [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]
    [FileNameComponents("surprised")]
    [FileNameComponents("suprised")]
    Surprised,
    [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
    [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]
    [FileNameComponents("asking")]
    Asking,
    [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
    [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]
    [FileNameComponents("disappointed")]
    Disappointed,
    [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
    [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]
    [FileNameComponents("stressed")]
    Stressed,
    [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
    [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]
    [FileNameComponents("worried")]
    [FileNameComponents("warried")]
    Worried,
    [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
    [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]
    [FileNameComponents("confused")]
    Confused,
    [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
    [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]
    [FileNameComponents("alarmed")]
    Alarmed,
    [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
    [NativeIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Front)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Left)]
    [RenderedIllustratedCharacterPerspective(IllustratedCharacterPerspective.Right)]
    [FileNameComponents("angry")]
    Angry
}
