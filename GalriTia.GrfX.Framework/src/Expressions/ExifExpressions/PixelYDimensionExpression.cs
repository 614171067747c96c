/*
 * Overrides the Tag property to return ExifTag.PixelYDimension; all other behavior is inherited
 * from ExifExpression.
 */
using GalriTia.GrfX.Framework.Helpers.Exif;

namespace GalriTia.GrfX.Framework.Expressions.ExifExpressions
{
  public class PixelYDimensionExpression : ExifExpression
  {
    protected override ExifTag Tag
    {
      get
      {
        return ExifTag.PixelYDimension;
      }
    }
  }
}
