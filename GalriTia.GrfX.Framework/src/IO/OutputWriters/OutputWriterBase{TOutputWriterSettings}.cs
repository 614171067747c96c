/*
 * Writer base bound to a concrete settings type T. It reports T as SettingsType and creates a
 * default T for the settings-less Write. It also redirects the untyped OnWrite and finalize hooks
 * to typed overloads by casting the settings. Subclasses implement the typed OnWrite and may
 * override the typed finalize hook.
 */
using System;
using System.Drawing;
using System.IO;

namespace GalriTia.GrfX.Framework.IO.OutputWriters
{
    public abstract class OutputWriterBase<TOutputWriterSettings> : OutputWriterBase, IOutputWriter<TOutputWriterSettings>
        where TOutputWriterSettings : OutputWriterSettings
    {
        protected abstract void OnWrite(Image image, Stream outputStream, TOutputWriterSettings outputWriterSettings);

        public override Type SettingsType
        {
            get { return typeof(TOutputWriterSettings); }
        }

        /// <summary>
        /// T equal to the abstract OutputWriterSettings cannot be instantiated, so null is
        /// returned. Otherwise T needs a public parameterless constructor, or Activator throws.
        /// </summary>
        public override OutputWriterSettings CreateSettingsInstance()
        {
            if (typeof(TOutputWriterSettings) == typeof(OutputWriterSettings))
                return null;
            return Activator.CreateInstance<TOutputWriterSettings>();
        }

        /// <summary>
        /// Calls the typed OnWrite directly, so exceptions here are not wrapped in
        /// OutputWriterException.
        /// </summary>
        public void Write(Image image, Stream outputStream, TOutputWriterSettings outputWriterSettings)
        {
            OnWrite(image, outputStream, outputWriterSettings);
        }

        /// <summary>
        /// Null settings pass the cast. Settings of another type cause an InvalidCastException,
        /// which InternalOnWrite wraps.
        /// </summary>
        protected sealed override void OnWrite(Image image, Stream outputStream,
                                               OutputWriterSettings outputWriterSettings)
        {
            OnWrite(image, outputStream, (TOutputWriterSettings) outputWriterSettings);
        }

        /// <summary>
        /// The same cast as in OnWrite, so finalize receives null or a T, and any other settings
        /// type throws.
        /// </summary>
        protected sealed override void OnFinalizeTemporaryStream(Stream outputStream,
                                                                 OutputWriterSettings outputWriterSettings)
        {
            OnFinalizeTemporaryStream(outputStream, (TOutputWriterSettings) outputWriterSettings);
        }

        protected virtual void OnFinalizeTemporaryStream(Stream outputStream,
                                                         TOutputWriterSettings outputWriterSettings)
        {
        }
    }
}
