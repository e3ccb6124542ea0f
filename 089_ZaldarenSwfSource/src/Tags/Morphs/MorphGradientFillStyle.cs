/*
 * Stores a morphing gradient fill: a gradient type, start and end matrices, and a collection of
 * gradient records. Write emits the type byte, both matrices and then the records, while Read
 * starts at the matrices.
 */
using Zaldaren.IO;
using Zaldaren.SwfSource.Tags.Shapes;

namespace Zaldaren.SwfSource.Tags.Morphs
{
	/// <summary>
	/// Summary description for MorphGradientFillStyle.
	/// </summary>
	public sealed class MorphGradientFillStyle : MorphFillStyle
	{
		public MorphGradientFillStyle()
		{
		}

		public MorphGradientFillStyle(GradientType type)
		{
			_gradientType = type;
		}

		public MorphGradientFillStyle(GradientType type, MorphGradientRecord[] record)
		{
			_gradientType = type;
			// Each record goes through MorphGradientRecordCollection.Add, which throws
			// OverflowException once 255 records are held.
			foreach(MorphGradientRecord r in record)
				_gradientRecords.Add(r);
		}

		

		private GradientType _gradientType;

		public GradientType GradientType
		{
			get{return _gradientType;}
			set{_gradientType = value;}
		}

		private Matrix _startMatrix = new Matrix();
		public Matrix StartMatrix
		{
			get{return _startMatrix;}
			set{_startMatrix = value;}
		}

		private Matrix _endMatrix = new Matrix();
		public Matrix EndMatrix
		{
			get{return _endMatrix;}
			set{_endMatrix = value;}
		}

		private MorphGradientRecordCollection _gradientRecords = new MorphGradientRecordCollection();
		public MorphGradientRecordCollection GradientRecords
		{
			get{return _gradientRecords;}
		}

		#region IBitStreamWriteable Members

		
		public override void Write(BitStreamWriter writer)
		{
			// Read does not read this byte back, because MorphFillStyleCollection.Read consumes it
			// to pick this class and passes it to the GradientType constructor.
			writer.Write((byte)_gradientType);

			writer.Write((IBitStreamWriteable)_startMatrix);
			writer.Write((IBitStreamWriteable)_endMatrix);

			writer.Write((IBitStreamWriteable)_gradientRecords);
		}

		public override void Read(BitStreamReader reader)
		{
			_startMatrix = new Matrix();
			reader.Read(_startMatrix);
			
			_endMatrix = new Matrix();
			reader.Read(_endMatrix);

			// Records are appended to the existing collection, while both matrices are replaced
			// with fresh instances.
			reader.Read(_gradientRecords);
		}

		#endregion
	}
}
