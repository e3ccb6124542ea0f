/*
 * Handles serialization for ResultScene. It tags XML output with the qm-result-scene element name
 * and keeps a binary-serialization constructor. Field restoration is left entirely to the base
 * class.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Document;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Runtime.Remoting;
using Zaldaren.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Undo;

namespace ElbeLia.Quizmaker.Project
{
    public sealed partial class ResultScene
    {                          
        private ResultScene(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }               

        protected override XName XName
        {
            // The string converts implicitly to an XName with no namespace, giving the element
            // name qm-result-scene.
            get { return LocalName; }
        }

        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // The scene has no entries of its own, so the result is whatever the base reports as
            // handled.
            if(base.SetObjectData(entry, c, context))
            {
                return true;
            }

            return false;
        }                               

        public override void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.SetObjectData(info, context);
        }
    }
}
