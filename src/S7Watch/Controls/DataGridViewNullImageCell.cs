/*
 * An image cell that reports null instead of the base placeholder image as its new-row value.
 */
using System.Windows.Forms;

namespace S7Watch.Controls {
	public class DataGridViewNullImageCell : DataGridViewImageCell {
		public DataGridViewNullImageCell() {
		}

		public DataGridViewNullImageCell(bool valueIsIcon) : base(valueIsIcon) {
		}

		public override object DefaultNewRowValue {
			get {
				return null;
			}
		}
	}
}
