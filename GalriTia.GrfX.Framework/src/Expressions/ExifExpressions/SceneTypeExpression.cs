/*
 * Overrides the Tag property to return ExifTag.SceneType; all other behavior is inherited from
 * ExifExpression.
 */
using GalriTia.GrfX.Framework.Helpers.Exif;

namespace GalriTia.GrfX.Framework.Expressions.ExifExpressions
{
  public class SceneTypeExpression : ExifExpression
  {
    protected override ExifTag Tag
    {
      get
      {
        return ExifTag.SceneType;
      }
    }
  }
}
