/*
 * Holds a track's title and an extra free-form string, both settable through constructors or
 * properties.
 */
namespace Dalretro.Audio {
	public class TrackInfo {
		private string _title;
		private string _extendedData;

		public string ExtendedData {
			get { return _extendedData; }
			set { _extendedData = value; }
		}

		public string Title {
			get { return _title; }
			set { _title = value; }
		}

		public TrackInfo() {
		}
		public TrackInfo(string title) : this() {
			_title = title;
		}
		public TrackInfo(string title, string extendedData) : this(title) {
			_extendedData = extendedData;
		}
	}
}
