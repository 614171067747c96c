/*
 * Overrides the Tag property to return ExifTag.FocalLengthIn35mmFilm; all other behavior is
 * inherited from ExifExpression.
 */
using GalriTia.GrfX.Framework.Helpers.Exif;

namespace GalriTia.GrfX.Framework.Expressions.ExifExpressions
{
  public class FocalLengthIn35mmFilmExpression : ExifExpression
  {
    protected override ExifTag Tag
    {
      get
      {
        return ExifTag.FocalLengthIn35mmFilm;
      }
    }
  }
}
