/*
 * Two delegate types: a completion handler taking an AsyncCompleteContext, and a handler given the
 * sender and a new ProgressType.
 */
using Zaldaren.Capture.Recording;
using Zaldaren.Design;
using Zaldaren.Enums;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.Capture.Actions.Model.ActionTypes;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Slides;
using Zaldaren.Threading;

namespace ElbeLia.Capture.Recording;

public delegate void CreateScreenRecordingCompleteHandler(AsyncCompleteContext context);

public delegate void ProgressTypeChangedHandler(object sender, ProgressType progressType);
