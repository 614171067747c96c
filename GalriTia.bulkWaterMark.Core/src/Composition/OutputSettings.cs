/*
 * Holds the settings for how processed images are written: target size and scaling limits,
 * resolution, output writer and its settings, destination path, file mode, EXIF handling and
 * rename mask. Each value lives in the base class's named property store, gets a default in the
 * constructor and is checked by validation rules registered there. The output writer is chosen by
 * name: OutputWriter resolves that name to a plug-in singleton, and changing the name replaces
 * OutputWriterSettings with a new settings object from that writer. Setting SizeMode or FileMode
 * has side effects on other properties, and the XmlSerializer attributes define how the settings
 * are saved.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using GalriTia.Common.Base;
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.GrfX.Framework.IO.OutputWriters;
using GalriTia.GrfX.Framework.PlugIns.Interfaces;

namespace GalriTia.bulkWaterMark.Core.Composition
{
    public partial class OutputSettings : ValidatablePropertyObject<OutputSettings>
    {
        /// <summary>
        /// Bound used by the Width and Height rules; together those rules accept 1 through
        /// MaxGdiSize - 1.
        /// </summary>
        private const int MaxGdiSize = 32767;

        /// <summary>
        /// Defaults are stored by name through InitializeProperty rather than assigned through the
        /// property setters. Each validation rule then pairs a property, a predicate on its value,
        /// a localized message and a severity.
        /// </summary>
        public OutputSettings()
        {
            InitializeProperty("SizeMode", OutputSizeMode.Original);
            InitializeProperty("Width", 800);
            InitializeProperty("Height", 600);
            InitializeProperty("Resolution", (int?) null);
            InitializeProperty("IsOutputSizeProportional", true);
            InitializeProperty("OutputWriterName",
                PlugInHelper.Instance.GetDefaultPlugInOfType<IOutputWriterPlugIn>().SingletonInstance.GetType().Name);
            // Must follow the OutputWriterName default, because OutputWriter looks up the plug-in
            // by that name, so the default writer starts with its own new settings object.
            InitializeProperty("OutputWriterSettings", OutputWriter.CreateSettingsInstance());
            InitializeProperty("OutputPath", string.Empty);
            InitializeProperty("FileMode", OutputFileMode.Prompt);
            InitializeProperty("KeepExifData", false);
            InitializeProperty("AutoRotateOnExifData", true);
            InitializeProperty("DoNotEnlargeSmallerImages", true);
            InitializeProperty("DoNotShrinkBiggerImages", false);
            InitializeProperty("RenameMask", string.Empty);
            InitializeProperty("RenameStartIndex", 1);

            // The output path is required only when FileMode is NewFolder. In every other
            // mode an empty path passes this rule.
            AddValidationRule(o => o.OutputPath, o => !(FileMode == OutputFileMode.NewFolder) || !string.IsNullOrEmpty(o),
                LocalizationHelper.Instance.ResolveLocalization("bulkWaterMarkApp","OutputSettings.OutputPath.Validation.IsEmpty"), ValidationSeverity.Error);
            // Reported as a Warning, whereas the empty-path rule above is an Error.
            AddValidationRule(o => o.OutputPath, IsOutputPathValid, LocalizationHelper.Instance.ResolveLocalization("bulkWaterMarkApp", "OutputSettings.OutputPath.Validation.PathInvalid"), ValidationSeverity.Warning);

            AddValidationRule(o => o.RenameMask, IsRenameMaskValid, LocalizationHelper.Instance.ResolveLocalization("bulkWaterMarkApp", "OutputSettings.RenamePattern.Validation.FilenameInvalid"),
                ValidationSeverity.Warning);
            // A non-empty mask must contain $F or #. Example: holiday fails with a warning, while
            // holiday_# and $F_small pass.
            AddValidationRule(o => o.RenameMask, r => string.IsNullOrEmpty(r) || r.Contains("$F") || r.Contains("#"),
                LocalizationHelper.Instance.ResolveLocalization("bulkWaterMarkApp","OutputSettings.RenamePattern.Validation.MaskInvalid"), ValidationSeverity.Warning);
            
            // Width and Height each get two rules that share one message, so either bound failing
            // shows the same range text. Example: 0 fails the first rule, 32767 fails the second,
            // and 1 and 32766 pass both.
            AddValidationRule(o => o.Width, w => w > 0,
                LocalizationHelper.Instance.ResolveLocalization("GrfX","Validation.ValueOutOfRange", 1,MaxGdiSize), ValidationSeverity.Warning);
            AddValidationRule(o => o.Width, w => w < MaxGdiSize,
                LocalizationHelper.Instance.ResolveLocalization("GrfX","Validation.ValueOutOfRange", 1, MaxGdiSize), ValidationSeverity.Warning);

            AddValidationRule(o => o.Height, h => h > 0,
                LocalizationHelper.Instance.ResolveLocalization("GrfX", "Validation.ValueOutOfRange", 1, MaxGdiSize), ValidationSeverity.Warning);
            AddValidationRule(o => o.Height, h => h < MaxGdiSize,
                LocalizationHelper.Instance.ResolveLocalization("GrfX", "Validation.ValueOutOfRange", 1, MaxGdiSize), ValidationSeverity.Warning);

        }

        [XmlAttribute("SizeMode")]
        public OutputSizeMode SizeMode
        {
            get { return GetProperty<OutputSizeMode>("SizeMode"); }
            set
            {
                SetProperty(value, "SizeMode");
                // Runs after the new mode is stored, because OnSizeModeChanged reads SizeMode
                // back.
                OnSizeModeChanged();
            }
        }

        [XmlAttribute("DoNotEnlargeSmallerImages")]
        public bool DoNotEnlargeSmallerImages
        {
            get { return GetProperty<bool>("DoNotEnlargeSmallerImages"); }
            set { SetProperty(value, "DoNotEnlargeSmallerImages"); }
        }

        [XmlAttribute("DoNotShrinkBiggerImages")]
        public bool DoNotShrinkBiggerImages
        {
            get { return GetProperty<bool>("DoNotShrinkBiggerImages"); }
            set { SetProperty(value, "DoNotShrinkBiggerImages"); }
        }

        [XmlAttribute("Width")]
        public int Width
        {
            get { return GetProperty<int>("Width"); }
            set { SetProperty(value, "Width"); }
        }

        [XmlAttribute("Height")]
        public int Height
        {
            get { return GetProperty<int>("Height"); }
            set { SetProperty(value, "Height"); }
        }

        /// <summary>
        /// Written as an element rather than an attribute because XmlSerializer cannot write a
        /// nullable value type as an attribute; IsNullable writes a nil element when no resolution
        /// is set.
        /// </summary>
        [XmlElement("Resolution", IsNullable = true)]
        public int? Resolution
        {
            get { return GetProperty<int?>("Resolution"); }
            set { SetProperty(value, "Resolution"); }
        }

        [XmlAttribute("IsOutputSizeProportional")]
        public bool IsOutputSizeProportional
        {
            get { return GetProperty<bool>("IsOutputSizeProportional"); }
            set { SetProperty(value, "IsOutputSizeProportional"); }
        }

        /// <summary>
        /// Saved under the attribute name OutputWriter; it holds a type name, not a writer
        /// instance.
        /// </summary>
        [XmlAttribute("OutputWriter")]
        public string OutputWriterName
        {
            get { return GetProperty<string>("OutputWriterName"); }
            set
            {
                SetProperty(value, "OutputWriterName");
                // OutputWriter is computed from this name, so its listeners are notified as well.
                OnNotifyPropertyChanged("OutputWriter");

                var selectedWriter = OutputWriter;
                if (selectedWriter != null)
                {
                    // Any existing writer settings are replaced by a new instance from the
                    // selected writer, and earlier values are dropped. If the name matches no
                    // plug-in, the old settings stay.
                    OutputWriterSettings = selectedWriter.CreateSettingsInstance();
                }
            }
        }

        [XmlIgnore]
        public OutputWriterBase OutputWriter
        {
            get
            {
                // Plug-ins are matched by the simple type name of their FactoryType.
                // SingleOrDefault yields null when none matches and throws when more than one
                // does.
                var selectedPlugIn = PlugInHelper.Instance.PlugIns.OfType<IOutputWriterPlugIn>().SingleOrDefault(
                    o => o.FactoryType.Name == OutputWriterName);

                if (selectedPlugIn == null)
                {
                    return null;
                }

                return (OutputWriterBase) selectedPlugIn.SingletonInstance;
            }
            set
            {
                var outputWriterName = value == null ? null : value.GetType().Name;
                // Compared by type name, so assigning another instance of the current writer's
                // type returns here and keeps the current settings. Null clears the name, after
                // which the getter returns null.
                if (OutputWriterName == outputWriterName)
                {
                    return;
                }

                OutputWriterName = outputWriterName;

                if (value != null)
                {
                    OutputWriterSettings = value.CreateSettingsInstance();
                }    
            }
        }

        [XmlElement]
        public OutputWriterSettings OutputWriterSettings
        {
            get { return GetProperty<OutputWriterSettings>("OutputWriterSettings"); }
            set { SetProperty(value, "OutputWriterSettings"); }
        }

        [XmlAttribute("OutputPath")]
        public string OutputPath
        {
            get { return GetProperty<string>("OutputPath"); }
            set { SetProperty(value, "OutputPath"); }
        }

        [XmlAttribute("FileMode")]
        public OutputFileMode FileMode
        {
            get { return GetProperty<OutputFileMode>("FileMode"); }
            set
            {
                SetProperty(value, "FileMode");
                // The required rule on OutputPath reads FileMode, so OutputPath is announced as
                // changed as well.
                OnNotifyPropertyChanged("OutputPath");
            }
        }

        [XmlAttribute("AutoRotateOnExifData")]
        public bool AutoRotateOnExifData
        {
            get { return GetProperty<bool>("AutoRotateOnExifData"); }
            set { SetProperty(value, "AutoRotateOnExifData"); }
        }

        [XmlAttribute("RenameMask")]
        public string RenameMask
        {
            get { return GetProperty<string>("RenameMask"); }
            set { SetProperty(value, "RenameMask"); }
        }

        [XmlAttribute("RenameStartIndex")]
        public int RenameStartIndex
        {
            get { return GetProperty<int>("RenameStartIndex"); }
            set { SetProperty(value, "RenameStartIndex"); }
        }

        [XmlAttribute("KeepExifData")]
        public bool KeepExifData
        {
            get { return GetProperty<bool>("KeepExifData"); }
            set { SetProperty(value, "KeepExifData"); }
        }

        /// <summary>
        /// Switching to Percent resets Width and Height to 100 each, and any earlier
        /// values are lost. Other modes leave the size unchanged.
        /// </summary>
        private void OnSizeModeChanged()
        {
            if (SizeMode == OutputSizeMode.Percent)
            {
                Width = 100;
                Height = 100;
            }
        }

        /// <summary>
        /// An empty path passes; the rule above decides whether one is required. Otherwise every
        /// folder name in the path must be a valid file name.
        /// </summary>
        internal static bool IsOutputPathValid(string path)
        {
            if (string.IsNullOrEmpty(path)) return true;
            try
            {
                // The root is cut off before splitting, so the colon in a root such as C:\ is not
                // tested as a file-name character. Example: C:\out\img splits into out and img,
                // both valid, so the result is true; C:\a|b has '|' in a segment, so it is false.
                // A path that GetFullPath rejects by throwing ends in the catch and counts as
                // invalid.
                return Path.GetFullPath(path) != null && path.Substring(Path.GetPathRoot(path).Length)
                    .Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                    .All(s => s.IndexOfAny(Path.GetInvalidFileNameChars()) < 0);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The variables and '#' are valid file name characters, so the mask is checked as typed.
        /// </summary>
        internal static bool IsRenameMaskValid(string mask)
        {
            // Example: Photo_$F_## passes, while Photo?# fails because '?' is an invalid file-name
            // character.
            return string.IsNullOrEmpty(mask) || mask.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }
    }
}
