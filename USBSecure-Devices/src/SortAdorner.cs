using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

// Sort arrow of a GridViewColumnHeader, used by USBSecure-Devices (004) and USBSecure-Admin (003, linked in
// USBSecure-Admin.csproj). In the global namespace so that both MainWindows (USBSecure_Devices, USBSecureAdmin) find it.
public class SortAdorner : Adorner
{
  /// <summary>
  /// Ascending draws a downward-pointing triangle (tip at y=3) and descending an upward one (tip at
  /// y=0). Both are 6 wide and 3 high, measured from the pushed origin.
  /// </summary>
  private static readonly Geometry _AscGeometry = Geometry.Parse("M 0,0 L 6,0 L 3,3 Z");
  private static readonly Geometry _DescGeometry = Geometry.Parse("M 0,3 L 6,3 L 3,0 Z");

  public ListSortDirection Direction { get; private set; }

  public SortAdorner(UIElement element, ListSortDirection dir) : base(element)
  {
    this.Direction = dir;
  }
  protected override void OnRender(DrawingContext drawingContext)
  {
    base.OnRender(drawingContext);

    // Headers narrower than 20 pixels get no arrow, so the 6-pixel triangle never crowds a nearly
    // collapsed column.
    if (this.AdornedElement.RenderSize.Width < 20)
      return;

    // Origin is the horizontal centre of the header and (height - 5) / 2 - 6 from the top. For a
    // 25-pixel-high header that is (25 - 5) / 2 - 6 = 4.
    TranslateTransform transform = new TranslateTransform(this.AdornedElement.RenderSize.Width / 2, (this.AdornedElement.RenderSize.Height - 5) / 2 - 6);
    drawingContext.PushTransform(transform);

    Geometry geometry = Direction == ListSortDirection.Ascending ? _AscGeometry : _DescGeometry;
    drawingContext.DrawGeometry(Brushes.Transparent, null, geometry);

    // Pairs with PushTransform above. Without it, the offset would leak into anything drawn after
    // this adorner.
    drawingContext.Pop();
  }
}
