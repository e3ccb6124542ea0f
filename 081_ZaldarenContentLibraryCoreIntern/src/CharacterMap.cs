/*
 * Base for mapping character identifiers. It holds a shared static table of MappedCharacter
 * entries, each pairing a label-style string with a package-style id string, which subclasses use
 * when implementing Map. The table lists twenty numbered illustrated female entries, then twenty
 * illustrated male entries, then seventeen photographic entries, 57 in all.
 */
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    internal abstract class CharacterMap : ICharacterMap
    {
        /// <summary>
        /// The base class supplies only the table. The direction of lookup, and what is returned
        /// for an id missing from the table, are left to each subclass.
        /// </summary>
        public abstract string Map(string characterId);
        
        protected CharacterMap() { }
        
        /// <summary>
        /// Being static and readonly, this single list is shared by every subclass and instance,
        /// and the field cannot be reassigned. It is exposed only as IEnumerable, so callers see no
        /// add or remove methods, though the object behind it is still a List. Illustrated ids pad
        /// the number to five digits: for example, "Female 12" pairs with
        /// "illustrated-female-00012", and the 21st entry, "Male 1", pairs with
        /// "illustrated-male-00001". The photographic entries are sorted by their first string.
        /// Their id numbers are not in order and skip values; for example, male 00009 is followed
        /// by male 00040.
        /// </summary>
        protected static readonly IEnumerable<MappedCharacter> MappedCharacters = new List<MappedCharacter>
        {
            new MappedCharacter("Female 1", "illustrated-female-00001"),
            new MappedCharacter("Female 2", "illustrated-female-00002"), 
            new MappedCharacter("Female 3", "illustrated-female-00003"),
            new MappedCharacter("Female 4", "illustrated-female-00004"), 
            new MappedCharacter("Female 5", "illustrated-female-00005"), 
            new MappedCharacter("Female 6", "illustrated-female-00006"), 
            new MappedCharacter("Female 7", "illustrated-female-00007"), 
            new MappedCharacter("Female 8", "illustrated-female-00008"),
            new MappedCharacter("Female 9", "illustrated-female-00009"), 
            new MappedCharacter("Female 10", "illustrated-female-00010"),
            new MappedCharacter("Female 11", "illustrated-female-00011"),
            new MappedCharacter("Female 12", "illustrated-female-00012"),
            new MappedCharacter("Female 13", "illustrated-female-00013"),
            new MappedCharacter("Female 14", "illustrated-female-00014"),
            new MappedCharacter("Female 15", "illustrated-female-00015"),
            new MappedCharacter("Female 16", "illustrated-female-00016"),
            new MappedCharacter("Female 17", "illustrated-female-00017"),
            new MappedCharacter("Female 18", "illustrated-female-00018"),
            new MappedCharacter("Female 19", "illustrated-female-00019"),
            new MappedCharacter("Female 20", "illustrated-female-00020"),
            new MappedCharacter("Male 1","illustrated-male-00001"),
            new MappedCharacter("Male 2","illustrated-male-00002"),
            new MappedCharacter("Male 3","illustrated-male-00003"),
            new MappedCharacter("Male 4","illustrated-male-00004"),
            new MappedCharacter("Male 5","illustrated-male-00005"),
            new MappedCharacter("Male 6","illustrated-male-00006"),
            new MappedCharacter("Male 7","illustrated-male-00007"), 
            new MappedCharacter("Male 8","illustrated-male-00008"),
            new MappedCharacter("Male 9","illustrated-male-00009"),
            new MappedCharacter("Male 10","illustrated-male-00010"),
            new MappedCharacter("Male 11","illustrated-male-00011"),
            new MappedCharacter("Male 12","illustrated-male-00012"),
            new MappedCharacter("Male 13","illustrated-male-00013"),
            new MappedCharacter("Male 14","illustrated-male-00014"),
            new MappedCharacter("Male 15","illustrated-male-00015"),
            new MappedCharacter("Male 16","illustrated-male-00016"), 
            new MappedCharacter("Male 17","illustrated-male-00017"),
            new MappedCharacter("Male 18","illustrated-male-00018"), 
            new MappedCharacter("Male 19","illustrated-male-00019"),
            new MappedCharacter("Male 20","illustrated-male-00020"), 
            new MappedCharacter("Anton", "photo-male-00005"), 
            new MappedCharacter("atsumi", "photo-female-00005"), 
            new MappedCharacter("Brian", "photo-male-00009"),
            new MappedCharacter("Chris (Business)","photo-male-00040"),
            new MappedCharacter("Christian", "photo-male-00041"),
            new MappedCharacter("Christine", "photo-female-00008"),
            new MappedCharacter("Christy","photo-female-00009"),
            new MappedCharacter("Dave", "photo-male-00017"),
            new MappedCharacter("Edwin", "photo-male-00020"),
            new MappedCharacter("Jeremy", "photo-male-00024"),
            new MappedCharacter("Nicky", "photo-female-00027"),
            new MappedCharacter("Nicole", "photo-female-00028"),
            new MappedCharacter("Paul", "photo-male-00033"),
            new MappedCharacter("Rhonda", "photo-female-00033"),
            new MappedCharacter("Ron", "photo-male-00037"),
            new MappedCharacter("Rosie", "photo-female-00034"),
            new MappedCharacter("Sonee", "photo-female-00037")
        };
    }
}
