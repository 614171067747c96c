// Stand-in for the FreeImage .NET wrapper (FreeImageAPI): the handle types and enumerations that
// GalriTia.GrfX.Framework.IO.FreeImage uses. The numeric values are those of the native FreeImage library.
using System;

namespace FreeImageAPI
{
	/// <summary>Handle of a native FreeImage bitmap.</summary>
	public struct FIBITMAP
	{
		internal IntPtr Data;

		public bool IsNull
		{
			get { return Data == IntPtr.Zero; }
		}
	}

	/// <summary>Handle of a native FreeImage metadata tag.</summary>
	public struct FITAG
	{
		internal IntPtr Data;

		public bool IsNull
		{
			get { return Data == IntPtr.Zero; }
		}
	}

	/// <summary>Handle of a native FreeImage metadata search.</summary>
	public struct FIMETADATA
	{
		internal IntPtr Data;

		public bool IsNull
		{
			get { return Data == IntPtr.Zero; }
		}
	}

	public enum FREE_IMAGE_FORMAT
	{
		FIF_UNKNOWN = -1,
		FIF_BMP = 0,
		FIF_JPEG = 2,
		FIF_PNG = 13,
		FIF_TARGA = 17,
		FIF_TIFF = 18,
		FIF_GIF = 25,
		FIF_HDR = 26,
		FIF_JP2 = 31,
		FIF_WEBP = 35
	}

	[Flags]
	public enum FREE_IMAGE_LOAD_FLAGS
	{
		DEFAULT = 0,
		RAW_DISPLAY = 0x2,
		JPEG_EXIFROTATE = 0x8
	}

	/// <summary>Save options; a plain number (JPEG/WebP quality, JPEG 2000 rate) may be cast into it as well.</summary>
	[Flags]
	public enum FREE_IMAGE_SAVE_FLAGS
	{
		DEFAULT = 0,
		JPEG_QUALITYNORMAL = 0x200,
		PNG_Z_BEST_SPEED = 0x1,
		PNG_Z_DEFAULT_COMPRESSION = 0x6,
		PNG_Z_BEST_COMPRESSION = 0x9,
		PNG_Z_NO_COMPRESSION = 0x100,
		PNG_INTERLACED = 0x200,
		TARGA_SAVE_RLE = 0x2,
		TIFF_CMYK = 0x1,
		TIFF_PACKBITS = 0x100,
		TIFF_DEFLATE = 0x200,
		TIFF_ADOBE_DEFLATE = 0x400,
		TIFF_NONE = 0x800,
		TIFF_LZW = 0x4000,
		TIFF_JPEG = 0x8000
	}

	public enum FREE_IMAGE_MDMODEL
	{
		FIMD_COMMENTS = 0,
		FIMD_EXIF_MAIN = 1,
		FIMD_EXIF_EXIF = 2,
		FIMD_EXIF_GPS = 3,
		FIMD_EXIF_MAKERNOTE = 4,
		FIMD_EXIF_INTEROP = 5,
		FIMD_IPTC = 6,
		FIMD_XMP = 7,
		FIMD_GEOTIFF = 8,
		FIMD_ANIMATION = 9,
		FIMD_CUSTOM = 10,
		FIMD_EXIF_RAW = 11
	}
}
