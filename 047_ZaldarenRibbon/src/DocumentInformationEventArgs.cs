using System;

namespace Zaldaren.Ribbon;

/// <summary>
/// Provides data for a document information event.
/// </summary>
public class DocumentInformationEventArgs : EventArgs {
        private DocumentInformation document;

        internal DocumentInformationEventArgs(DocumentInformation document) {
            this.document = document;
        }

        /// <summary>
        /// Gets the <see cref="Zaldaren.Ribbon.DocumentInformation"/> to present.
        /// </summary>
        public DocumentInformation Document {
            get {
                return document;
            }
        }
}
