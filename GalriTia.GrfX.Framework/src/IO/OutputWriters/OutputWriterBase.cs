/*
 * Base for image writers. Both Write overloads funnel into the subclass's OnWrite through
 * InternalOnWrite, which wraps any exception in OutputWriterException naming the concrete class.
 * Writers that write to a temporary stream override OnUsingTemporaryStream and
 * OnFinalizeTemporaryStream. Callers then invoke FinalizeTemporaryStream after writing. Settings
 * default to none: SettingsType and CreateSettingsInstance return null unless overridden.
 */
using System;
using System.Drawing;
using System.IO;

namespace GalriTia.GrfX.Framework.IO.OutputWriters
{
    public abstract class OutputWriterBase : InputOutputBase, IOutputWriter
    {
        protected abstract void OnWrite(Image image, Stream outputStream, OutputWriterSettings outputWriterSettings);

        /// <summary>
        /// Read on each access through the overridable hook, which returns false in this base
        /// class.
        /// </summary>
        public bool UsingTemporaryStream
        {
            get { return OnUsingTemporaryStream(); }
        }

        public virtual Type SettingsType
        {
            get { return null; }
        }

        public virtual OutputWriterSettings CreateSettingsInstance()
        {
            return null;
        }

        public void Write(Image image, Stream outputStream)
        {
            // Uses CreateSettingsInstance, so in this base class OnWrite receives null settings.
            InternalOnWrite(image, outputStream, CreateSettingsInstance());
        }

        public void Write(Image image, Stream outputStream, OutputWriterSettings outputWriterSettings)
        {
            InternalOnWrite(image, outputStream, outputWriterSettings);
        }

        /// <summary>
        /// Does nothing unless the writer reports using a temporary stream.
        /// </summary>
        public void FinalizeTemporaryStream(Stream outputStream, OutputWriterSettings outputWriterSettings)
        {
            if (OnUsingTemporaryStream())
                OnFinalizeTemporaryStream(outputStream, outputWriterSettings);
        }

        /// <summary>
        /// The concrete type's name goes into the message, and the original exception is kept as
        /// the inner exception.
        /// </summary>
        private void InternalOnWrite(Image image, Stream outputStream, OutputWriterSettings outputWriterSettings)
        {
            try
            {
                OnWrite(image, outputStream, outputWriterSettings);
            }
            catch (Exception ex)
            {
                throw new OutputWriterException(
                    string.Format("Error while writing output stream with {0}.", GetType().Name), ex);
            }
        }

        protected virtual bool OnUsingTemporaryStream()
        {
            return false;
        }

        protected virtual void OnFinalizeTemporaryStream(Stream outputStream, OutputWriterSettings outputWriterSettings)
        {
        }

        protected OutputWriterBase()
        {
        }
    }
}
