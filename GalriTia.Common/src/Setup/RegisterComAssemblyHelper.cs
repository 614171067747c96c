using System.Reflection;
using System.Runtime.InteropServices;

namespace GalriTia.Common.Setup {
    public static class RegisterComAssemblyHelper {
        /// <summary>
        /// Registers all COM exposed types of the given assembly.
        /// </summary>
        public static bool Register(string assemblyFileName) {
            // LoadFile loads the exact file given, even when an assembly of the same identity is
            // already loaded from elsewhere.
            var assembly = Assembly.LoadFile(assemblyFileName);

            var registrationServices = new RegistrationServices();
            // SetCodeBase records the file location so COM clients can load the assembly from
            // outside the GAC.
            return registrationServices.RegisterAssembly(assembly, AssemblyRegistrationFlags.SetCodeBase);
        }

        /// <summary>
        /// UnRegisters all COM exposed types of the given assembly.
        /// </summary>
        public static bool UnRegister(string assemblyFileName) {
            var assembly = Assembly.LoadFile(assemblyFileName);

            var registrationServices = new RegistrationServices();
            return registrationServices.UnregisterAssembly(assembly);
        }
    }
}
