/*
 * Object that can be edited on the profile editor surface. Its name, selection, angle, bounds and
 * size can be set, Center is read-only, and changes can be reported through PropertyChanged.
 */
namespace GalriTia.GrfX.Framework.Composition.Interfaces
{
    using System.ComponentModel;
    using System.Drawing;

    using GalriTia.GrfX.Interfaces;

    public interface IProfileEditorCompositionObject : INotifyPropertyChanged
    {
        string Name { get; set; }

        Profile Profile { get; }

        bool IsSelected { get; set; }

        /// <summary>
        /// Angle is an int, so rotation moves in whole steps.
        /// </summary>
        int Angle { get; set; }

        RectangleF Rectangle { get; set; }

        float Width { get; set; }

        float Height { get; set; }

        PointF Center { get; }

        IProfileEditorCompositionObjectInfo Info { get; }

        IRenderContext RenderContext { get; }

        bool AllowTransformation { get; }

        void Invalidate();
    }
}
