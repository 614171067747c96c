using System;
using System.Drawing;
using System.IO;

namespace GalriTia.GrfX.Framework.IO.OutputWriters
{
    /// <summary>
    /// Generic output writer plug-in.
    /// </summary>
    public interface IOutputWriter : IInputOutput
    {
        /// <summary>
        /// Gets the type of settings used for this output writer.
        /// </summary>
        Type SettingsType { get; }

        /// <summary>
        /// Writes a image to a specific target output using default settings.
        /// </summary>
        /// <param name="image">Image to write.</param>
        /// <param name="outputStream">Stream to write to.</param>
        void Write(Image image, Stream outputStream);

        /// <summary>
        /// Writes a image to a specific target output using specific settings.
        /// </summary>
        /// <param name="image">Image to write.</param>
        /// <param name="outputStream">Stream to write to.</param>
        /// <param name="outputWriterSettings">The configured settings to write with.</param>
        void Write(Image image, Stream outputStream, OutputWriterSettings outputWriterSettings);

        /// <summary>
        /// Creates a new settings instance for this output writer.
        /// </summary>
        /// <returns>The newly created settings instance.</returns>
        OutputWriterSettings CreateSettingsInstance();
    }
}
