/*
 * Writes character thumbnails into a writable stream container and exposes a Progressed event.
 */
using System;

namespace ElbeLia.Packaging.Characters.Model;

internal interface ICharacterThumbnails
{
    event EventHandler Progressed;

    void Save(Zaldaren.IO.IWriteableStreamContainer destinationStreamContainer);
}
