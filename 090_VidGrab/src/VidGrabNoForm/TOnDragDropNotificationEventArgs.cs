/*
 * Declares a second set of input and notification payload classes in the VidGrabNoForm namespace,
 * with the same names and fields as the VidGrab ones. Code that imports both namespaces must
 * qualify these names. The two sets are distinct types, so an instance of one can't be passed
 * where the other is expected.
 */
using System;

namespace VidGrabNoForm
{    
    public class TOnDragDropNotificationEventArgs : EventArgs { 
            public int sender;
            public int source;
            public int x;
            public int y;
        }
        public class TOnDragOverNotificationEventArgs : EventArgs { 
            public int sender;
            public int source;
            public int x;
            public int y;
            /// <summary>
            /// The enums are fully qualified with VidGrab, so this file needs no using for that
            /// namespace.
            /// </summary>
            public VidGrab.TDragAction state;
            public bool accept;
        }
        public class TOnVideoKeyPressEventArgs : EventArgs { 
            public int sender;
            public int videoWindow;
            public char key;
            public int physicalKey;
        }
        public class TOnVideoMouseUpDownEventArgs : EventArgs { 
            public int sender;
            public int videoWindow;
            public VidGrab.TMouseButton button;
            public int x;
            public int y;
        }
        public class TOnVideoMouseMoveEventArgs : EventArgs { 
            public int sender;
            public int videoWindow;
            public int x;
            public int y;
        }
        /// <summary>
        /// Holds only the int sender, like the VidGrab class of the same name.
        /// </summary>
        public class TOnEventNotificationEventArgs : EventArgs { 
            public int sender; 
        }
}
