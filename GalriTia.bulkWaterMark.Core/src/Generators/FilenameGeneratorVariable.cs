/*
 * Pairs a placeholder token and its description with a function that gives the replacement text
 * for a profile and batch image; FilenameGenerator skips entries whose Func is null.
 */
using System;
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.GrfX.Framework.Generators;

namespace GalriTia.bulkWaterMark.Core.Generators
{
  public class  FilenameGeneratorVariable
    {
        #region Public Properties

        public String Variable { get; set; }
        public String Description { get; set; }
        
        internal Func<WatermarkProfile, BatchImage, Object> Func { get; set; }

        #endregion
    }
}
