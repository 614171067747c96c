namespace GalriTia.Common.Extensions
{
  /// <summary>
  /// How BitmapExtensions.Resize fits a bitmap into the requested width and height. None leaves the
  /// size unchanged. Fill, Stretch, Exact and FillExact stretch to exactly the target size.
  /// KeepRatio, Fit and DrawToFit keep the aspect ratio and fit inside the target, so one side can
  /// be shorter. Cut keeps the aspect ratio, fills the whole target and crops what sticks out.
  /// </summary>
  public enum BitmapResizeMode
  {
    None,
    KeepRatio,
    Fill,
    Stretch,
    Exact,
    FillExact,
    Fit,
    Cut,
    DrawToFit
  }
}
