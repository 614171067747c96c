using System;
using System.Collections.Generic;
using System.Drawing;

namespace GalriTia.GrfX
{
    /// <summary>
    /// Renderings kept between renders, one cache per owner (a profile, a view model): the
    /// constructor registers it, TryGetRendererCache finds it, Dispose removes it. It holds the
    /// last bitmap of every renderable, which a renderable with DisableReRender reuses.
    /// </summary>
    public class RendererCache : IDisposable
    {
        #region Fields

        private static readonly Dictionary<object, RendererCache> _rendererCaches = new Dictionary<object, RendererCache>();

        private object _owner;
        private Dictionary<Guid, Bitmap> _cachedBitmaps = new Dictionary<Guid, Bitmap>();

        #endregion

        #region Constructors

        public RendererCache(object owner)
        {
            _owner = owner;
            lock (_rendererCaches)
                _rendererCaches[owner] = this;
        }

        #endregion

        #region Methods

        public static bool TryGetRendererCache(object owner, out RendererCache rendererCache)
        {
            lock (_rendererCaches)
                return _rendererCaches.TryGetValue(owner, out rendererCache);
        }

        public void ClearCachedBitmap()
        {
            lock (_cachedBitmaps)
            {
                foreach (Bitmap bitmap in _cachedBitmaps.Values)
                    bitmap.Dispose();
                _cachedBitmaps.Clear();
            }
        }

        /// <summary>
        /// A copy of the renderable's last bitmap, or null.
        /// </summary>
        internal Bitmap GetCachedBitmap(Guid renderableId)
        {
            Bitmap bitmap;
            lock (_cachedBitmaps)
                return _cachedBitmaps.TryGetValue(renderableId, out bitmap) ? new Bitmap(bitmap) : null;
        }

        internal void SetCachedBitmap(Guid renderableId, Bitmap bitmap)
        {
            lock (_cachedBitmaps)
            {
                Bitmap previous;
                if (_cachedBitmaps.TryGetValue(renderableId, out previous))
                    previous.Dispose();
                _cachedBitmaps[renderableId] = new Bitmap(bitmap);
            }
        }

        public void Dispose()
        {
            lock (_rendererCaches)
            {
                RendererCache registered;
                if (_rendererCaches.TryGetValue(_owner, out registered) && registered == this)
                    _rendererCaches.Remove(_owner);
            }
            ClearCachedBitmap();
        }

        #endregion
    }
}
