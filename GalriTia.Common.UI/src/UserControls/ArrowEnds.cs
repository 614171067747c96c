using System;
using System.Windows.Controls;
using System.Windows;

namespace GalriTia.Common.UI.UserControls
{
    /// <summary>
    /// Optional decoration of a polyline indicating direction.
    /// </summary>
    [Flags]
    public enum ArrowEnds
    {
        /// <summary>
        /// No arrow.
        /// </summary>
        None = 0,

        /// <summary>
        /// Arrow at start of polyline.
        /// </summary>
        Start = 1,

        /// <summary>
        /// Arrow at end of polyline.
        /// </summary>
        End = 2,

        /// <summary>
        /// Arrow at start and end of polyline.
        /// </summary>
        Both = 3,
    }
}
