namespace GalriTia.Common.Extensions
{
  /// <summary>
  /// None leaves the size unchanged, KeepRatio preserves the aspect ratio, and Fill stretches to
  /// the target size.
  /// </summary>
  public enum BitmapResizeMode
  {
    None,
    KeepRatio,
    Fill
  }
}
