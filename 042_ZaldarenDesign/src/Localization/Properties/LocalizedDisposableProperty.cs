using System;
using System.Linq;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;

namespace Zaldaren.Design.Localization.Properties;

/// <summary>
/// A per-language property whose values are owned: a value that is replaced, cleared or left when the
/// property is disposed is disposed with it.
/// </summary>
/// <typeparam name="T">The disposable value type.</typeparam>
public abstract class LocalizedDisposableProperty<T> : LocalizedProperty<T>, IDisposable
    where T : class, IDisposable
{
    protected LocalizedDisposableProperty()
    {
    }

    protected LocalizedDisposableProperty(LocalizedDisposableProperty<T> other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public override T this[string name]
    {
        get => base[name];
        set
        {
            var old = base[name];
            base[name] = value;
            if (!ReferenceEquals(old, value))
            {
                old?.Dispose();
            }
        }
    }

    public override void ClearAll()
    {
        var old = this.Values.Select(pair => pair.Value).ToList();
        base.ClearAll();
        old.ForEach(value => value?.Dispose());
    }

    public override void Clear(ILanguage language)
    {
        this[language.Name] = null;
    }

    public void Dispose()
    {
        this.ClearAll();
    }
}
