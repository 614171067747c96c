// Stand-in for the FreeImage .NET wrapper (FreeImageAPI.FreeImage): the calls GalriTia.GrfX.Framework.IO.FreeImage
// makes, done by P/Invoke into the native FreeImage library ("FreeImage": FreeImage.dll on Windows; under Mono
// FreeImageAPI.dll.config maps it to Debian's libfreeimage.so.3). Images pass through memory streams of the library.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace FreeImageAPI
{
	public static class FreeImage
	{
		private const string Lib = "FreeImage";

		// FREE_IMAGE_TYPE values of the native library.
		private const int FIT_BITMAP = 1, FIT_FLOAT = 6, FIT_RGB16 = 9, FIT_RGBA16 = 10, FIT_RGBF = 11, FIT_RGBAF = 12;
		private const int FITMO_DRAGO03 = 0, FIQ_WUQUANT = 0;
		private const uint RedMask = 0x00FF0000, GreenMask = 0x0000FF00, BlueMask = 0x000000FF;

		/// <summary>Every metadata model, for searching a bitmap's tags model by model.</summary>
		public static readonly FREE_IMAGE_MDMODEL[] FREE_IMAGE_MDMODELS = (FREE_IMAGE_MDMODEL[]) Enum.GetValues(typeof(FREE_IMAGE_MDMODEL));

		/// <summary>True when the native library can be loaded and called.</summary>
		public static bool IsAvailable()
		{
			try
			{
				return FreeImage_GetVersion() != IntPtr.Zero;
			}
			catch (DllNotFoundException)
			{
				return false;
			}
			catch (EntryPointNotFoundException)
			{
				return false;
			}
		}

		/// <summary>
		/// Reads an image from the stream's current position. A format of FIF_UNKNOWN is detected from the data and
		/// handed back through <paramref name="format"/>. Returns a null handle when the data cannot be read.
		/// </summary>
		public static unsafe FIBITMAP LoadFromStream(Stream stream, FREE_IMAGE_LOAD_FLAGS flags, ref FREE_IMAGE_FORMAT format)
		{
			var buffer = new MemoryStream();
			stream.CopyTo(buffer);
			byte[] data = buffer.ToArray();
			var result = new FIBITMAP();
			fixed (byte* bytes = data)
			{
				IntPtr memory = FreeImage_OpenMemory((IntPtr) bytes, (uint) data.Length);
				try
				{
					if (format == FREE_IMAGE_FORMAT.FIF_UNKNOWN)
						format = FreeImage_GetFileTypeFromMemory(memory, 0);
					if (format != FREE_IMAGE_FORMAT.FIF_UNKNOWN && FreeImage_FIFSupportsReading(format))
						result.Data = FreeImage_LoadFromMemory(format, memory, (int) flags);
				}
				finally
				{
					FreeImage_CloseMemory(memory);
				}
			}
			return result;
		}

		/// <summary>
		/// Copies the image into a new 32 bpp ARGB Bitmap with its resolution. Floating point images are tone mapped
		/// when they go beyond 1.0 and scaled to 8 bits otherwise; other non-standard types are scaled to 8 bits.
		/// </summary>
		public static Bitmap GetBitmap(FIBITMAP dib)
		{
			if (dib.IsNull)
				throw new ArgumentNullException("dib", "The image could not be read.");

			IntPtr standard = IntPtr.Zero, converted;
			int type = FreeImage_GetImageType(dib.Data);
			if (type == FIT_FLOAT || type == FIT_RGBF || type == FIT_RGBAF)
			{
				IntPtr rgbf = FreeImage_ConvertToRGBF(dib.Data);
				standard = FromFloat(rgbf);
				FreeImage_Unload(rgbf);
			}
			else if (type != FIT_BITMAP && type != FIT_RGB16 && type != FIT_RGBA16)
			{
				standard = FreeImage_ConvertToStandardType(dib.Data, true);
			}
			converted = FreeImage_ConvertTo32Bits(standard != IntPtr.Zero ? standard : dib.Data);
			if (standard != IntPtr.Zero)
				FreeImage_Unload(standard);
			if (converted == IntPtr.Zero)
				throw new NotSupportedException("The image type cannot be converted to a bitmap.");

			try
			{
				int width = (int) FreeImage_GetWidth(converted), height = (int) FreeImage_GetHeight(converted);
				var bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
				BitmapData bits = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
				FreeImage_ConvertToRawBits(bits.Scan0, converted, bits.Stride, 32, RedMask, GreenMask, BlueMask, true);
				bitmap.UnlockBits(bits);

				uint dpmX = FreeImage_GetDotsPerMeterX(dib.Data), dpmY = FreeImage_GetDotsPerMeterY(dib.Data);
				if (dpmX > 0 && dpmY > 0)
					bitmap.SetResolution((float) Math.Round(dpmX * 0.0254), (float) Math.Round(dpmY * 0.0254));
				return bitmap;
			}
			finally
			{
				FreeImage_Unload(converted);
			}
		}

		// 24 bpp image of a floating point RGB one: tone mapped when a value exceeds 1.0, otherwise 0..1 scaled to 0..255.
		private static unsafe IntPtr FromFloat(IntPtr rgbf)
		{
			int width = (int) FreeImage_GetWidth(rgbf), height = (int) FreeImage_GetHeight(rgbf);
			for (int y = 0; y < height; y++)
			{
				float* source = (float*) FreeImage_GetScanLine(rgbf, y);
				for (int i = 0; i < width * 3; i++)
				{
					if (source[i] > 1)
						return FreeImage_ToneMapping(rgbf, FITMO_DRAGO03, 0, 0);
				}
			}
			IntPtr result = FreeImage_Allocate(width, height, 24, RedMask, GreenMask, BlueMask);
			for (int y = 0; y < height; y++)
			{
				float* source = (float*) FreeImage_GetScanLine(rgbf, y);
				byte* target = (byte*) FreeImage_GetScanLine(result, y);
				for (int x = 0; x < width; x++, source += 3, target += 3)
				{
					// Floating point pixels are red, green, blue; 24 bpp ones blue, green, red.
					target[0] = (byte) (Math.Max(source[2], 0) * 255 + 0.5);
					target[1] = (byte) (Math.Max(source[1], 0) * 255 + 0.5);
					target[2] = (byte) (Math.Max(source[0], 0) * 255 + 0.5);
				}
			}
			return result;
		}

		/// <summary>Copies the Bitmap into a new 32 bpp native image (with alpha).</summary>
		public static FIBITMAP CreateFromBitmap(Bitmap bitmap)
		{
			var rectangle = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
			BitmapData bits = bitmap.LockBits(rectangle, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			try
			{
				var result = new FIBITMAP();
				result.Data = FreeImage_ConvertFromRawBits(bits.Scan0, bits.Width, bits.Height, bits.Stride, 32, RedMask, GreenMask, BlueMask, true);
				return result;
			}
			finally
			{
				bitmap.UnlockBits(bits);
			}
		}

		public static void SetResolutionX(FIBITMAP dib, uint res)
		{
			FreeImage_SetDotsPerMeterX(dib.Data, (uint) (res / 0.0254 + 0.5));
		}

		public static void SetResolutionY(FIBITMAP dib, uint res)
		{
			FreeImage_SetDotsPerMeterY(dib.Data, (uint) (res / 0.0254 + 0.5));
		}

		/// <summary>Frees the native image and clears the handle.</summary>
		public static void UnloadEx(ref FIBITMAP dib)
		{
			if (!dib.IsNull)
			{
				FreeImage_Unload(dib.Data);
				dib.Data = IntPtr.Zero;
			}
		}

		/// <summary>Saves with default options, then frees the image when <paramref name="unloadSource"/> is set.</summary>
		public static bool SaveToStream(ref FIBITMAP dib, Stream stream, FREE_IMAGE_FORMAT format, bool unloadSource)
		{
			bool saved = SaveToStream(dib, stream, format, FREE_IMAGE_SAVE_FLAGS.DEFAULT);
			if (unloadSource)
				UnloadEx(ref dib);
			return saved;
		}

		/// <summary>
		/// Encodes the image in the given format and writes it to the stream. The image is first brought to a
		/// depth the format takes (24 bpp for JPEG, 256 colours for GIF with transparent pixels kept, floating
		/// point RGB for HDR). Returns false, writing nothing, when the library refuses the image.
		/// </summary>
		public static bool SaveToStream(FIBITMAP dib, Stream stream, FREE_IMAGE_FORMAT format, FREE_IMAGE_SAVE_FLAGS flags)
		{
			if (dib.IsNull || !FreeImage_FIFSupportsWriting(format))
				return false;

			IntPtr prepared = Prepare(dib.Data, format, flags);
			if (prepared == IntPtr.Zero)
				return false;
			IntPtr memory = FreeImage_OpenMemory(IntPtr.Zero, 0);
			try
			{
				IntPtr data;
				uint size;
				if (!FreeImage_SaveToMemory(format, prepared, memory, (int) flags)
					|| !FreeImage_AcquireMemory(memory, out data, out size) || size == 0)
					return false;
				var bytes = new byte[size];
				Marshal.Copy(data, bytes, 0, (int) size);
				stream.Write(bytes, 0, bytes.Length);
				return true;
			}
			finally
			{
				FreeImage_CloseMemory(memory);
				if (prepared != dib.Data)
					FreeImage_Unload(prepared);
			}
		}

		// Returns dib itself or a converted copy the format can store; zero when no conversion works.
		private static IntPtr Prepare(IntPtr dib, FREE_IMAGE_FORMAT format, FREE_IMAGE_SAVE_FLAGS flags)
		{
			int type = FreeImage_GetImageType(dib);
			int bpp = (int) FreeImage_GetBPP(dib);
			switch (format)
			{
				case FREE_IMAGE_FORMAT.FIF_HDR:
					return type == FIT_RGBF ? dib : FreeImage_ConvertToRGBF(dib);
				case FREE_IMAGE_FORMAT.FIF_GIF:
					return type == FIT_BITMAP && bpp <= 8 ? dib : Quantize(dib);
				case FREE_IMAGE_FORMAT.FIF_JPEG:
					return type == FIT_BITMAP && (bpp == 24 || bpp == 8) ? dib : FreeImage_ConvertTo24Bits(dib);
				case FREE_IMAGE_FORMAT.FIF_TIFF:
					if ((flags & FREE_IMAGE_SAVE_FLAGS.TIFF_CMYK) != 0)
						return ToCmyk(dib);
					break;
			}
			if (FreeImage_FIFSupportsExportType(format, type) && FreeImage_FIFSupportsExportBPP(format, bpp))
				return dib;
			return FreeImage_ConvertTo24Bits(dib);
		}

		// 32 bpp copy holding cyan, magenta, yellow and black in byte order, as the TIFF encoder stores them when
		// asked for CMYK.
		private static unsafe IntPtr ToCmyk(IntPtr dib)
		{
			IntPtr result = FreeImage_ConvertTo32Bits(dib);
			if (result == IntPtr.Zero || result == dib)
				return result;
			int width = (int) FreeImage_GetWidth(result), height = (int) FreeImage_GetHeight(result);
			for (int y = 0; y < height; y++)
			{
				byte* pixel = (byte*) FreeImage_GetScanLine(result, y);
				for (int x = 0; x < width; x++, pixel += 4)
				{
					int blue = pixel[0], green = pixel[1], red = pixel[2];
					int black = 255 - Math.Max(red, Math.Max(green, blue)), rest = 255 - black;
					pixel[0] = (byte) (rest == 0 ? 0 : (rest - red) * 255 / rest);
					pixel[1] = (byte) (rest == 0 ? 0 : (rest - green) * 255 / rest);
					pixel[2] = (byte) (rest == 0 ? 0 : (rest - blue) * 255 / rest);
					pixel[3] = (byte) black;
				}
			}
			return result;
		}

		// 8 bpp palette image of at most 255 colours; pixels under half opacity take the last entry, made transparent.
		private static unsafe IntPtr Quantize(IntPtr dib)
		{
			IntPtr rgb = FreeImage_ConvertTo24Bits(dib);
			IntPtr result = FreeImage_ColorQuantizeEx(rgb, FIQ_WUQUANT, 255, 0, IntPtr.Zero);
			FreeImage_Unload(rgb);
			if (result == IntPtr.Zero || FreeImage_GetBPP(dib) != 32)
				return result;

			bool transparent = false;
			int width = (int) FreeImage_GetWidth(dib), height = (int) FreeImage_GetHeight(dib);
			for (int y = 0; y < height; y++)
			{
				byte* source = (byte*) FreeImage_GetScanLine(dib, y);
				byte* target = (byte*) FreeImage_GetScanLine(result, y);
				for (int x = 0; x < width; x++)
				{
					if (source[x * 4 + 3] < 128)
					{
						target[x] = 255;
						transparent = true;
					}
				}
			}
			if (transparent)
			{
				var table = new byte[256];
				for (int i = 0; i < 255; i++)
					table[i] = 255;
				fixed (byte* entries = table)
					FreeImage_SetTransparencyTable(result, (IntPtr) entries, 256);
			}
			return result;
		}

		public static FIMETADATA FindFirstMetadata(FREE_IMAGE_MDMODEL model, FIBITMAP dib, out FITAG tag)
		{
			tag = new FITAG();
			var result = new FIMETADATA();
			result.Data = FreeImage_FindFirstMetadata(model, dib.Data, out tag.Data);
			return result;
		}

		public static bool FindNextMetadata(FIMETADATA mdhandle, out FITAG tag)
		{
			tag = new FITAG();
			return FreeImage_FindNextMetadata(mdhandle.Data, out tag.Data);
		}

		public static void FindCloseMetadata(FIMETADATA mdhandle)
		{
			FreeImage_FindCloseMetadata(mdhandle.Data);
		}

		public static ushort GetTagID(FITAG tag)
		{
			return FreeImage_GetTagID(tag.Data);
		}

		public static FITAG CloneTag(FITAG tag)
		{
			var result = new FITAG();
			result.Data = FreeImage_CloneTag(tag.Data);
			return result;
		}

		#region Native library

		[DllImport(Lib)] private static extern IntPtr FreeImage_GetVersion();
		[DllImport(Lib)] private static extern IntPtr FreeImage_OpenMemory(IntPtr data, uint size);
		[DllImport(Lib)] private static extern void FreeImage_CloseMemory(IntPtr stream);
		[DllImport(Lib)] private static extern bool FreeImage_AcquireMemory(IntPtr stream, out IntPtr data, out uint size);
		[DllImport(Lib)] private static extern FREE_IMAGE_FORMAT FreeImage_GetFileTypeFromMemory(IntPtr stream, int size);
		[DllImport(Lib)] private static extern bool FreeImage_FIFSupportsReading(FREE_IMAGE_FORMAT fif);
		[DllImport(Lib)] private static extern bool FreeImage_FIFSupportsWriting(FREE_IMAGE_FORMAT fif);
		[DllImport(Lib)] private static extern bool FreeImage_FIFSupportsExportType(FREE_IMAGE_FORMAT fif, int type);
		[DllImport(Lib)] private static extern bool FreeImage_FIFSupportsExportBPP(FREE_IMAGE_FORMAT fif, int bpp);
		[DllImport(Lib)] private static extern IntPtr FreeImage_LoadFromMemory(FREE_IMAGE_FORMAT fif, IntPtr stream, int flags);
		[DllImport(Lib)] private static extern bool FreeImage_SaveToMemory(FREE_IMAGE_FORMAT fif, IntPtr dib, IntPtr stream, int flags);
		[DllImport(Lib)] private static extern IntPtr FreeImage_Allocate(int width, int height, int bpp, uint redMask, uint greenMask, uint blueMask);
		[DllImport(Lib)] private static extern void FreeImage_Unload(IntPtr dib);
		[DllImport(Lib)] private static extern int FreeImage_GetImageType(IntPtr dib);
		[DllImport(Lib)] private static extern uint FreeImage_GetBPP(IntPtr dib);
		[DllImport(Lib)] private static extern uint FreeImage_GetWidth(IntPtr dib);
		[DllImport(Lib)] private static extern uint FreeImage_GetHeight(IntPtr dib);
		[DllImport(Lib)] private static extern IntPtr FreeImage_GetScanLine(IntPtr dib, int scanline);
		[DllImport(Lib)] private static extern uint FreeImage_GetDotsPerMeterX(IntPtr dib);
		[DllImport(Lib)] private static extern uint FreeImage_GetDotsPerMeterY(IntPtr dib);
		[DllImport(Lib)] private static extern void FreeImage_SetDotsPerMeterX(IntPtr dib, uint res);
		[DllImport(Lib)] private static extern void FreeImage_SetDotsPerMeterY(IntPtr dib, uint res);
		[DllImport(Lib)] private static extern void FreeImage_SetTransparencyTable(IntPtr dib, IntPtr table, int count);
		[DllImport(Lib)] private static extern IntPtr FreeImage_ConvertTo24Bits(IntPtr dib);
		[DllImport(Lib)] private static extern IntPtr FreeImage_ConvertTo32Bits(IntPtr dib);
		[DllImport(Lib)] private static extern IntPtr FreeImage_ConvertToRGBF(IntPtr dib);
		[DllImport(Lib)] private static extern IntPtr FreeImage_ConvertToStandardType(IntPtr src, bool scaleLinear);
		[DllImport(Lib)] private static extern IntPtr FreeImage_ToneMapping(IntPtr dib, int tmo, double first, double second);
		[DllImport(Lib)] private static extern IntPtr FreeImage_ColorQuantizeEx(IntPtr dib, int quantize, int paletteSize, int reserveSize, IntPtr reservePalette);
		[DllImport(Lib)] private static extern IntPtr FreeImage_ConvertFromRawBits(IntPtr bits, int width, int height, int pitch, uint bpp, uint redMask, uint greenMask, uint blueMask, bool topdown);
		[DllImport(Lib)] private static extern void FreeImage_ConvertToRawBits(IntPtr bits, IntPtr dib, int pitch, uint bpp, uint redMask, uint greenMask, uint blueMask, bool topdown);
		[DllImport(Lib)] private static extern IntPtr FreeImage_FindFirstMetadata(FREE_IMAGE_MDMODEL model, IntPtr dib, out IntPtr tag);
		[DllImport(Lib)] private static extern bool FreeImage_FindNextMetadata(IntPtr mdhandle, out IntPtr tag);
		[DllImport(Lib)] private static extern void FreeImage_FindCloseMetadata(IntPtr mdhandle);
		[DllImport(Lib)] private static extern ushort FreeImage_GetTagID(IntPtr tag);
		[DllImport(Lib)] private static extern IntPtr FreeImage_CloneTag(IntPtr tag);

		#endregion
	}
}
