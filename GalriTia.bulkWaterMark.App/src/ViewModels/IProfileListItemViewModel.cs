/*
 * Contract for one entry in a profile list, with read-only title, description and watermark
 * profile, plus open and edit actions.
 */
using System;
using GalriTia.bulkWaterMark.Core.Composition;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
  public interface IProfileListItemViewModel
  {
    String Title { get; }
    String Description { get; }
    WatermarkProfile Profile { get; }

    void Open ();
    void Edit ();
  }
}
