/*
 * Puts review content onto the current slide, either as a picture downloaded from a URI or as a
 * new text box holding given text. Each insert first moves itself onto the main form's UI thread
 * and does nothing unless the slide or master view is showing. It then switches to slide view,
 * groups the change for undo with the current slide recorded, creates the shape under a wait
 * cursor and marks the project dirty. The undo manager provider is resolved from the container on
 * first use and then cached.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Undo;
using Zaldaren.Configuration;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.IO;
using Zaldaren.Net.Http;
using Zaldaren.Windows.Forms;
using Autofac;

namespace ElbeLia.ReviewComments;

public class ReviewContentInserter : IDisposable
{
    private readonly IHttpClientWrapper httpClient;
    private readonly IWaitCursor waitCursor;
    private IUndoManagerProvider? undoManagerProvider;

    /// <summary>
    /// Resolved on first use, not in the constructor, and kept for later inserts.
    /// </summary>
    private IUndoManagerProvider UndoManagerProvider => undoManagerProvider ??= ContainerFactoryBase.Container.Resolve<IUndoManagerProvider>();

    private IUndoManager UndoManager => UndoManagerProvider.UndoManager;

    public ReviewContentInserter(IHttpClientWrapper httpClient)
    {
        this.httpClient = httpClient;
        waitCursor = new WaitCursorWrapper();
    }

    /// <summary>
    /// Disposes the client passed to the constructor, so the caller must not use it afterwards.
    /// </summary>
    public void Dispose() => httpClient?.Dispose();

    public void InsertImage(Uri uri)
    {
        if (MainFormBase.Current.InvokeRequired)
        {
            // Invoke reruns this method on the UI thread; the return keeps the body from also
            // running on the calling thread.
            MainFormBase.Current.Invoke(InsertImage, [uri]);
            return;
        }

        if (MainFormBase.CurrentView == ElbeLia.Design.exView.Slide || MainFormBase.CurrentView == ElbeLia.Design.exView.Master)
        {
            using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.InsertImageCommandTransactionName))
            {
                // The slide is recorded before anything changes so that undoing the group restores
                // it.
                undoGroup.Add(ProjectProvider.CurrentSlide);

                MainFormBase.CurrentView = ElbeLia.Design.exView.Slide;

                using (waitCursor.Show())
                {
                    // The download runs synchronously on the UI thread while the wait cursor
                    // shows.
                    using (NativeMemoryStream ms = new NativeMemoryStream(httpClient.DownloadData(uri)))
                    {
                        // The image is disposed once Create returns, so the picture is built from
                        // it inside this scope.
                        using (System.Drawing.Image image = System.Drawing.Image.FromStream(ms))
                        {
                            ShapeFactory.Create<Picture>(shape => shape.Initialize(ProjectProvider.CurrentSlide, image));
                            ProjectProvider.Current.MakeDirty();
                        }
                    }
                }
            }
        }
    }

    public void InsertText(string text)
    {
        if (MainFormBase.Current.InvokeRequired)
        {
            MainFormBase.Current.Invoke(InsertText, [text]);
            return;
        }

        if (MainFormBase.CurrentView == ElbeLia.Design.exView.Slide || MainFormBase.CurrentView == ElbeLia.Design.exView.Master)
        {
            using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.InsertTextToolTip))
            {
                undoGroup.Add(ProjectProvider.CurrentSlide);

                MainFormBase.CurrentView = ElbeLia.Design.exView.Slide;

                using (waitCursor.Show())
                {
                    // Create returns the new text box, and its text is set after Initialize has
                    // run.
                    ShapeFactory.Create<TextBox>(shape => shape.Initialize(ProjectProvider.CurrentSlide)).Text = text;
                    ProjectProvider.Current.MakeDirty();
                }
            }
        }
    }
}
