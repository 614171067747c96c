/*
 * Reads the listed camera raw extensions through the FreeImage base reader. The load flags are
 * fixed to FreeImage's display-oriented raw decode.
 */
using System.Xml.Serialization;
using FreeImageAPI;
using GalriTia.GrfX.Framework.IO.InputReaders;

namespace GalriTia.GrfX.Framework.IO.FreeImage.InputReaders
{
	[IOFileExtensions("3fr", "arw", "bay", "bmq", "cap", "cine", "cr2", "crw", "cs1", "dc2", "dcr", "dng", "drf", "dsc", "erf", "fff", "ia", "iiq", "k25", "kc25", "kc2", "kdc", "mdc", "mef", "mos", "mrw", "nef", "nrw", "orf", "pef", "ptx", "raw")]
	[XmlType(TypeName = "RawInputReader")]
	public class RawInputReader : FreeImageInputReader
	{
		#region Methods (1)

		// Protected Methods (1) 

		protected override FREE_IMAGE_LOAD_FLAGS OnGetLoadFlags(IInputReaderSettings inputReaderSettings)
		{
			// The settings argument is ignored, so null is accepted and auto-rotation never
			// applies here, unlike in the jp2 reader.
			return FREE_IMAGE_LOAD_FLAGS.RAW_DISPLAY;
		}

		#endregion Methods
	}
}
