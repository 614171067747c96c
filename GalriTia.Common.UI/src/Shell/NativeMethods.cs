/*
 * Splits a command line into arguments with the Windows shell's CommandLineToArgvW, copies each
 * argument into a managed string, and frees the native array afterwards with LocalFree. The
 * message handler delegate type is declared here for use elsewhere.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;

namespace GalriTia.Common.UI.Shell
{
    [SuppressUnmanagedCodeSecurity]
    internal static class NativeMethods
    {
        public delegate IntPtr MessageHandler(WM uMsg, IntPtr wParam, IntPtr lParam, out bool handled);

        [DllImport("shell32.dll", EntryPoint = "CommandLineToArgvW", CharSet = CharSet.Unicode)]
        private static extern IntPtr _CommandLineToArgvW([MarshalAs(UnmanagedType.LPWStr)] string cmdLine, out int numArgs);

        [DllImport("kernel32.dll", EntryPoint = "LocalFree", SetLastError = true)]
        private static extern IntPtr _LocalFree(IntPtr hMem);

        public static string[] CommandLineToArgvW(string cmdLine)
        {
            IntPtr argv = IntPtr.Zero;
            try
            {
                int numArgs = 0;
                argv = _CommandLineToArgvW(cmdLine, out numArgs);
                // A null array means the call failed, which is reported as a Win32Exception.
                if (argv == IntPtr.Zero)
                {
                    throw new Win32Exception();
                }
                string[] result = new string[numArgs];

                for (int i = 0; i < numArgs; i++)
                {
                    // The result is an array of pointers to UTF-16 strings. Each slot is
                    // pointer-sized, so argument i sits at offset i × 8 in a 64-bit process and i
                    // × 4 in a 32-bit one.
                    IntPtr currArg = Marshal.ReadIntPtr(argv, i * Marshal.SizeOf(typeof(IntPtr)));
                    result[i] = Marshal.PtrToStringUni(currArg);
                }

                return result;
            }
            finally
            {
                // Runs after success and failure alike; the array and its strings form one block,
                // released by this single call.
                _LocalFree(argv);
            }
        }
    }
}
