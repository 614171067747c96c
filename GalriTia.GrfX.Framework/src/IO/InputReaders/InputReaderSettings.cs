/*
 * Reader settings holding a single AutoRotate flag.
 */
namespace GalriTia.GrfX.Framework.IO.InputReaders
{
    public class InputReaderSettings : IInputReaderSettings
    {
        public bool AutoRotate { get; set; }
    }
}
