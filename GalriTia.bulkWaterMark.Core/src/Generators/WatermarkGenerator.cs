/*
 * Renders either all of a profile's layers or the flattened layers of one layer group to a bitmap
 * through a Renderer. A RendererCache can be passed in. When UseRendererCache is set and no cache
 * is held, one is looked up at render time. RenderContext and RenderExceptions are copied onto
 * each new Renderer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalriTia.GrfX;
using GalriTia.GrfX.Framework;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.GrfX.Interfaces;
using System.Drawing;
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.Common.Extensions;
using GalriTia.Common;

namespace GalriTia.bulkWaterMark.Core.Generators
{
    public class WatermarkGenerator
    {
        private readonly Profile _profile;
        private RendererCache _cache;
        private bool _renderExceptions = true;

        public WatermarkGenerator(Profile profile)
        {
            _profile = profile;
        }

        public WatermarkGenerator(Profile profile, bool useRendererCache)
            : this(profile)
        {
            UseRendererCache = useRendererCache;
        }

        /// <summary>
        /// Passing a cache also turns on UseRendererCache; if the cache passed is null, one is
        /// looked up at render time.
        /// </summary>
        public WatermarkGenerator(Profile profile, RendererCache cache)
            : this(profile)
        {
            UseRendererCache = true;
            _cache = cache;
        }

        public bool UseRendererCache { get; set; }

        public IRenderContext RenderContext { get; set; }

        public bool RenderExceptions
        {
            get { return _renderExceptions; }
            set { _renderExceptions = value; }
        }

        public Bitmap Render()
        {
            // A null layer group means every layer of the profile is rendered.
            return Render(null);
        }

        public Bitmap Render(LayerGroup layerGroup)
        {
            // The lookup repeats on each render until a cache is found; once _cache is set, it is
            // used even if UseRendererCache is later switched off.
            if (UseRendererCache && _cache == null)
            {
                RendererCache.TryGetRendererCache(_profile, out _cache);
            }

            // Layers are reversed, so the last layer in the list is the first one handed to the
            // renderer.
            IEnumerable<IRenderable> renderables = 
                layerGroup != null ? 
                layerGroup.FlattedLayers.Cast<IRenderable>().Reverse() :
                _profile.Layers.Cast<IRenderable>().Reverse();

            Renderer renderer = _cache != null ? new Renderer(RenderContext, renderables, _cache) : new Renderer(RenderContext, renderables);

            renderer.RenderExceptions = RenderExceptions;
            renderer.TrimTransparentPixels = true;

            var image = renderer.RenderToBitmap();
            renderer.Dispose();
            return image;
        }
    }
}
