/*
 * Scans a SWF file and fills an SWFInfo with its header fields and with flags for whether it
 * contains actions, references the root timeline, or is ActionScript 3. The constructor registers
 * eight tag types, hooks the header and tag events, and then reads the file. Both handlers write
 * into a private copy of the info, which is handed back through the ref parameter at the end. The
 * tag handler sends every action list it finds, including those nested inside sprites, through
 * CheckActions, and sets Done once a root reference turns up.
 */
using System;
using System.IO;
using System.Linq;
using Zaldaren.SwfSource;
using Zaldaren.SwfSource.Tags;
using Zaldaren.SwfSource.Tags.Actions;
using Zaldaren.SwfSource.Tags.Buttons;
using Zaldaren.SwfSource.Tags.Control;
using Zaldaren.SwfSource.Tags.Display;
using Zaldaren.SwfSource.Tags.Movie;
using FileAttributes = Zaldaren.SwfSource.Tags.Control.FileAttributes;

namespace Zaldaren.AxInterop.ShockwaveFlashObjects
{
    internal sealed class SWFReader : SwfReader
    {
        private readonly SWFInfo swfInfo;

        public SWFReader()
        {
            // Clearing first leaves the map holding only the eight tag types registered below.
            typeMap.Clear();

            RegisterTag(((ushort)0), typeof(End));
            RegisterTag(((ushort)26), typeof(PlaceObject2));
            RegisterTag(((ushort)12), typeof(DoAction));
            RegisterTag(((ushort)59), typeof(DoActionInit));
            RegisterTag(((ushort)39), typeof(DefineSprite));
            RegisterTag(((ushort)7), typeof(DefineButton));
            RegisterTag(((ushort)34), typeof(DefineButton2));
            RegisterTag(((ushort)69), typeof(FileAttributes));
        }

        internal SWFReader(ref SWFInfo info) : this()
        {
            swfInfo = info;
            // An IOException is swallowed, so the caller still gets whatever the handlers filled
            // in before the failure, or the unchanged input if the open itself failed.
            try
            {
                using (var s = File.Open(info.Filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    var rdr = new BitStreamReader(s);

                    // These must be attached before Read, since every result arrives through the
                    // two handlers.
                    HeaderRead += Swf_HeaderRead;
                    TagRead += Swf_TagRead;

                    Read(rdr, false, info.HeaderOnly);
                }
            }
            catch (IOException)
            { }

            // Copy the field the handlers changed back into the caller's variable.
            info = swfInfo;
        }

        void Swf_HeaderRead(object sender, SwfHeaderReadEventArgs e)
        {
            swfInfo.Compressed = e.Header.Compressed;
            swfInfo.Version = e.Header.Version;
            swfInfo.FrameCount = e.Header.FrameCount;
            swfInfo.FrameRate = e.Header.FrameRate;
            swfInfo.FrameSize = e.Header.FrameSize;
            swfInfo.FileLength = e.Header.FileLength;
            // Reset here, because a later FileAttributes tag may set it to true.
            swfInfo.AS3 = false;
        }

        /// <summary>
        /// Returns true at the first complex action with a string parameter that equals "_root",
        /// ignoring case, or "/" when the action is ActionSetTarget2. For example, SetTarget2 with
        /// "/" matches, but SetTarget2 with "_root" does not. Any single action sets HasActions
        /// even when no match follows, and an empty collection leaves both flags untouched.
        /// </summary>
        private bool CheckActions(ActionRecordCollection actions)
        {
            foreach (ActionRecord action in actions)
            {
                swfInfo.HasActions = true;
                if (action is not ComplexActionRecord caction)
                {
                    continue;
                }

                var str = "_root";

                if (caction.Code == ActionCode.ActionSetTarget2)
                {
                    str = "/";
                }

                if (caction.Parameters.Any(o => o is string && o.ToString().Equals(str, StringComparison.OrdinalIgnoreCase)))
                {
                    swfInfo.ReferencesRoot = true;
                    return true;
                }
            }

            return false;
        }
        void Swf_TagRead(object sender, TagReadEventArgs e)
        {
            // Each case passes its action lists to CheckActions and sets Done on a match; tags of
            // any other type reach the default and change nothing.
            switch (e.Tag)
            {
                case DefineButton2 button:
                    {
                        foreach (ButtonConditionAction cond in button.Actions)
                        {
                            if (CheckActions(cond.Actions))
                            {
                                e.Done = true;
                                // This leaves only the foreach loop, so the remaining condition
                                // actions are skipped.
                                break;
                            }
                        }
                    }
                    break;
                case DefineButton button:
                    {
                        if (CheckActions(button.Actions))
                        {
                            e.Done = true;
                        }
                    }
                    break;
                case PlaceObject2 p2:
                    {
                        foreach (ClipActionRecord clip in p2.ClipActions)
                        {
                            if (CheckActions(clip.Actions))
                            {
                                e.Done = true;
                                break;
                            }
                        }
                    }
                    break;
                case DoAction action:
                    {
                        if (CheckActions(action.Actions))
                        {
                            e.Done = true;
                        }
                    }
                    break;

                case DefineSprite sprite:
                    {
                        foreach (TagBase at in sprite.Tags)
                        {
                            // Child tags get fresh args, so the nested Done can be tested apart
                            // from the outer one. Sprites inside sprites recurse again through
                            // this same method.
                            var e2 = new TagReadEventArgs
                            {
                                Tag = at,
                                Length = at.Length,
                                Done = false,
                            };

                            Swf_TagRead(e.Tag, e2);

                            if (e2.Done)
                            {
                                e.Done = true;
                                break;
                            }
                        }
                    }
                    break;
                case FileAttributes fa:
                    {
                        // This overrides the false set when the header was read.
                        swfInfo.AS3 = fa.AS3;
                    }
                    break;

                default:
                    return;
            }
        }
    }
}
