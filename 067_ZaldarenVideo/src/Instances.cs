/*
 * Keeps a single static video editor form factory that can be set once; any later assignment
 * throws, unless the earlier value was null.
 */
using System;

namespace Zaldaren.Video
  {
  public static class Instances
    {
    private static Design.Interfaces.IVideoEditorFormFactory videoEditorFormFactory;

    public static Design.Interfaces.IVideoEditorFormFactory VideoEditorFormFactory
      {
      get => videoEditorFormFactory;
      set
        {
        if (videoEditorFormFactory != null)
          {
          throw new InvalidOperationException("VideoEditorFormFactory has already been set.");
          }

        videoEditorFormFactory = value;
        }
      }
    }
  }
