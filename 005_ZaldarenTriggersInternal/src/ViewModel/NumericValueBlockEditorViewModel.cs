/*
 * Editor view model for a numeric value block. It exposes the block's step, decimal places and
 * bounds for binding, while the block and commit action are also handed to the generic base.
 */
using System;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class NumericValueBlockEditorViewModel : ValueBlockEditorViewModelBase<double>
    {
        /// <summary>
        /// Kept as the numeric interface so the members below can be read. Each getter forwards to
        /// the block on every read, so nothing is copied.
        /// </summary>
        private readonly INumericEditorBlock valueBlock;
        
        public double Increment
        { 
            get 
            { 
                return this.valueBlock.Increment;
            } 
        }
        
        public int DecimalPlaces
        { 
            get 
            { 
                return this.valueBlock.DecimalPlaces;
            } 
        }

        public double Maximum
        { 
            get 
            { 
                return this.valueBlock.Maximum; 
            } 
        }

        public double Minimum
        { 
            get 
            { 
                return this.valueBlock.Minimum;
            } 
        }

        public NumericValueBlockEditorViewModel(INumericEditorBlock valueBlock, Action commitAction)
            : base(valueBlock, commitAction)
        {
            this.valueBlock = valueBlock;
        }		
    }
}
