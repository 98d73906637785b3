/*
 * Grid image cell that reports null as its new-row value, so the row for new records starts with
 * no image.
 */
using System.Windows.Forms;

/// <summary>Represents an image cell that supplies no value for the row for new records.</summary>
public sealed class ImageCellWithoutNewRow: DataGridViewImageCell {
  /// <summary>
  /// Gets initialization information for an empty row.
  /// </summary>
  /// <returns>Always null.</returns>
  public override object DefaultNewRowValue {
    get { return null; }
  }
} // class ImageCellWithoutNewRow
