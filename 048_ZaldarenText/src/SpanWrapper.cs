/*
 * Base for decorator spans that forward length, text, text appending and style to a required inner
 * span, so a subclass overrides only the member it changes.
 */
using System.Text;

namespace Zaldaren.Text {
    public abstract class SpanWrapper : SpanBase {
        private readonly ISpan inner;

        protected SpanWrapper( ISpan inner ) {
            // Rejecting null here lets every forwarding member use Inner without its own check.
            if( inner == null ) throw new System.ArgumentNullException( "inner" );

            this.inner = inner;
        }

        protected ISpan Inner { get { return inner; } }

        public override int Length { get { return Inner.Length; } }
        public override string Text { get { return Inner.Text; } }

        public override void AppendTextTo( StringBuilder stringBuilder ) { Inner.AppendTextTo( stringBuilder ); }

        public override ISpanStyle Style { get { return Inner.Style; } }
    }
}
