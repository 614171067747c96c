/*
 * Exposes image metadata to the expression framework, one expression class per EXIF tag plus one
 * that reports whether metadata exists at all. Each tag class only names its ExifTag, and the
 * shared ExifExpression base does the work: it asks ExifExpressionContext.TryGetExifTagValue for
 * that tag and keeps the string result until the context raises DataReset. None of these classes
 * declares ExpressionParameterAttribute, so each is used without arguments. Its expression name is
 * its class name minus the "Expression" suffix, which Expression.InitializeExpression derives.
 */
namespace GalriTia.GrfX.Framework.Expressions.ExifExpressions
{
    using System;
    using Helpers.Exif;

    /// <summary>
    /// Answers whether the current context carries any metadata; unlike the tag expressions it
    /// keeps no cache and reads Context.HasMetadata on every resolve, so it follows the context's
    /// state directly.
    /// </summary>
    public class HasMetadataExpression : Expression<ExifExpressionContext, bool>
    {
        protected override bool OnResolve()
        {
            return Context.HasMetadata;
        }
    }

    /// <summary>
    /// Base for every single-tag expression; a subclass supplies only Tag, and the value is
    /// returned as the string the context yields, with no numeric or date conversion here.
    /// </summary>
    public abstract class ExifExpression : Expression<ExifExpressionContext, string>
    {
        /// <summary>
        /// Per-instance cache of the tag's value; null means "not looked up yet", so the same field
        /// serves as both the flag and the value.
        /// </summary>
        private string _value;
        protected override string OnResolve()
        {
            // Cache hit: a value already read for this instance is returned without asking the
            // context again, even though Resolve has just cleared the parameter values, because
            // parameters play no part in the result.
            if (_value != null)
            {
                return _value;
            }
            // The out argument writes straight into the cache field, so a successful lookup fills
            // the cache in the same step; a failed lookup returns null, and if the field was left
            // null the next resolve repeats the lookup.
            if (Context.TryGetExifTagValue(Tag, out _value) == false)
            {
                return null;
            }
            return _value;
        }

        /// <summary>
        /// Chosen by each concrete subclass; it is the only thing that differs between them, so
        /// adding support for another tag means adding a subclass with a new override.
        /// </summary>
        protected abstract ExifTag Tag { get; }
        /// <summary>
        /// Runs when the context raises DataReset, which Expression subscribes to during
        /// initialization; clearing the cache here makes the next resolve read the tag from the new
        /// data instead of returning a value from earlier data.
        /// </summary>
        protected override void OnDataReset()
        {
            _value = null;
        }
    }

    /// <summary>
    /// With the suffix removed the expression name is "ImageWidth", and because no parameter
    /// attributes exist, Usage renders it as "{ContextName.ImageWidth}" with no parentheses.
    /// </summary>
    public class ImageWidthExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.ImageWidth;
            }
        }
    }

    public class ImageLengthExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.ImageLength;
            }
        }
    }

    public class BitsPerSampleExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.BitsPerSample;
            }
        }
    }

    public class CompressionExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.Compression;
            }
        }
    }

    public class PhotometricInterpretationExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.PhotometricInterpretation;
            }
        }
    }

    public class ImageDescriptionExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.ImageDescription;
            }
        }
    }

    public class MakeExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.Make;
            }
        }
    }

    public class ModelExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.Model;
            }
        }
    }

    /// <summary>
    /// The result is whatever single string the context produces for this tag; nothing here splits
    /// it into separate entries.
    /// </summary>
    public class StripOffsetsExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.StripOffsets;
            }
        }
    }

    public class OrientationExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.Orientation;
            }
        }
    }

    public class SamplesPerPixelExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.SamplesPerPixel;
            }
        }
    }

    public class RowsPerStripExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.RowsPerStrip;
            }
        }
    }

    public class StripByteCountsExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.StripByteCounts;
            }
        }
    }

    public class XResolutionExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.XResolution;
            }
        }
    }

    public class YResolutionExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.YResolution;
            }
        }
    }

    public class PlanarConfigurationExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.PlanarConfiguration;
            }
        }
    }

    public class ResolutionUnitExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.ResolutionUnit;
            }
        }
    }

    public class TransferFunctionExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.TransferFunction;
            }
        }
    }

    public class SoftwareExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.Software;
            }
        }
    }

    /// <summary>
    /// Returns the tag's text as is; nothing here parses it into a System.DateTime, which is what
    /// the name DateTime would mean in code outside this namespace.
    /// </summary>
    public class DateTimeExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.DateTime;
            }
        }
    }

    public class ArtistExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.Artist;
            }
        }
    }

    public class WhitePointExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.WhitePoint;
            }
        }
    }

    public class PrimaryChromaticitiesExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.PrimaryChromaticities;
            }
        }
    }

    /// <summary>
    /// The expression name keeps the class name's casing, so it is "JPEGInterchangeFormat", and its
    /// length sibling below becomes "JPEGInterchangeFormatLength".
    /// </summary>
    public class JPEGInterchangeFormatExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.JPEGInterchangeFormat;
            }
        }
    }

    public class JPEGInterchangeFormatLengthExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.JPEGInterchangeFormatLength;
            }
        }
    }

    public class YCbCrCoefficientsExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.YCbCrCoefficients;
            }
        }
    }

    public class YCbCrSubSamplingExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.YCbCrSubSampling;
            }
        }
    }

    public class YCbCrPositioningExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.YCbCrPositioning;
            }
        }
    }

    public class ReferenceBlackWhiteExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.ReferenceBlackWhite;
            }
        }
    }

    public class CopyrightExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.Copyright;
            }
        }
    }

    public class ExposureTimeExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.ExposureTime;
            }
        }
    }

    public class FNumberExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.FNumber;
            }
        }
    }

    public class ExposureProgramExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.ExposureProgram;
            }
        }
    }

    public class SpectralSensitivityExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.SpectralSensitivity;
            }
        }
    }

    public class ISOSpeedRatingsExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.ISOSpeedRatings;
            }
        }
    }

    public class OECFExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.OECF;
            }
        }
    }

    /// <summary>
    /// Whatever form the context gives this tag's value is passed through as the same string; no
    /// version parsing is done here.
    /// </summary>
    public class ExifVersionExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.ExifVersion;
            }
        }
    }

    public class DateTimeOriginalExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.DateTimeOriginal;
            }
        }
    }

    public class DateTimeDigitizedExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.DateTimeDigitized;
            }
        }
    }

    public class ComponentsConfigurationExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.ComponentsConfiguration;
            }
        }
    }

    public class CompressedBitsPerPixelExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.CompressedBitsPerPixel;
            }
        }
    }

    public class ShutterSpeedValueExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.ShutterSpeedValue;
            }
        }
    }

    public class ApertureValueExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.ApertureValue;
            }
        }
    }

    public class BrightnessValueExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.BrightnessValue;
            }
        }
    }

    public class ExposureBiasValueExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.ExposureBiasValue;
            }
        }
    }

    public class MaxApertureValueExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.MaxApertureValue;
            }
        }
    }

    public class SubjectDistanceExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.SubjectDistance;
            }
        }
    }

    public class MeteringModeExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.MeteringMode;
            }
        }
    }

    public class LightSourceExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.LightSource;
            }
        }
    }

    public class FlashExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.Flash;
            }
        }
    }

    public class FocalLengthExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.FocalLength;
            }
        }
    }

    public class SubjectAreaExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.SubjectArea;
            }
        }
    }

    /// <summary>
    /// Returned as the context's string form, cached like the rest, and cleared only on a data
    /// reset.
    /// </summary>
    public class MakerNoteExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.MakerNote;
            }
        }
    }

    public class UserCommentExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.UserComment;
            }
        }
    }

    /// <summary>
    /// The expression name comes from the class name, so it is "SubsecTime" even though the tag it
    /// reads is ExifTag.SubSecTime; the same holds for the two SubsecTime classes that follow.
    /// </summary>
    public class SubsecTimeExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.SubSecTime;
            }
        }
    }

    public class SubsecTimeOriginalExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.SubSecTimeOriginal;
            }
        }
    }

    public class SubsecTimeDigitizedExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.SubSecTimeDigitized;
            }
        }
    }

    public class FlashpixVersionExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.FlashpixVersion;
            }
        }
    }

    public class ColorSpaceExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.ColorSpace;
            }
        }
    }

    /// <summary>
    /// The last tag expression in this set; further tags need their own subclass, because
    /// ExifExpression supplies no tag of its own.
    /// </summary>
    public class PixelXDimensionExpression : ExifExpression
    {
        protected override ExifTag Tag
        {
            get
            {
                return ExifTag.PixelXDimension;
            }
        }
    }
}
