/*
 * Four result levels a batch image outcome can have, from success to error.
 */
namespace GalriTia.bulkWaterMark.App.ViewModels
{
  public enum BatchImageResultType
  {
    Success,
    Information,
    Warning,
    Error
  }
}
