/*
 * Declares the native entry points that managed code calls into (Win32, C runtime, GDI+ flat API,
 * CryptoAPI, COM, licensing, error reporting, and the library's own renderables, renderers and
 * image effects) and implements the start-up, shutdown and raw-memory helpers that sit between
 * them. Module start-up runs through InitializeNativeModule, which counts the domain in
 * ActiveDomainCount, runs the module initializers and, on failure, throws with a message kept in a
 * GC handle slot. OnAppDomainExit and HandleUnloadFailure undo that count and uninitialize native
 * state when the count reaches zero. The container helpers read and write 32-bit fields at fixed
 * byte offsets: vectors keep begin, end and capacity pointers at 12, 16 and 20, and tree maps keep
 * a head node at 24 whose nodes hold left, parent and right links at 0, 4 and 8. Pointers are
 * stored and read as 32-bit ints, and pointer-sized elements step by 4 bytes.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using CrtImplementationDetails;
using QlmLicenseLib;
using GrfX = GalriTia.GrfX;

internal partial class Module1
{
    /// <summary>
    /// Exit guard for OnAppDomainExit: it is set to 1 through Interlocked.Exchange, so the exit
    /// work runs at most once until ResetExitGuard puts it back to 0. FixedAddressValueType keeps
    /// each of these statics at a stable address that native code can hold.
    /// </summary>
    [FixedAddressValueType]
    internal static int ExitGuard;

    /// <summary>
    /// Progress marker for start-up; ResetStartupState returns it to Progress.State.None.
    /// </summary>
    [FixedAddressValueType]
    internal static Progress.State StartupState;

    /// <summary>
    /// Flag that ResetExitRequested clears to false.
    /// </summary>
    [FixedAddressValueType]
    internal static bool ExitRequested;

    /// <summary>
    /// Progress marker for shutdown; ResetShutdownState returns it to Progress.State.None.
    /// </summary>
    [FixedAddressValueType]
    internal static Progress.State ShutdownState;

    /// <summary>
    /// OnAppDomainExit does nothing while this is 0, so it must be non-zero before exit callbacks
    /// can run; ResetExitHookFlag sets it back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int ExitHookRegistered;

    /// <summary>
    /// Progress marker for thread-level set-up; ResetThreadState returns it to Progress.State.None.
    /// </summary>
    [FixedAddressValueType]
    internal static Progress.State ThreadState;

    /// <summary>
    /// Progress marker for module loading; ResetLoadState returns it to Progress.State.None.
    /// </summary>
    [FixedAddressValueType]
    internal static Progress.State LoadState;

    /// <summary>
    /// Capacity of the per-domain exit list in entries. _initatexit_app_domain sets it to 32, which
    /// is its 128-byte block divided into 4-byte entries.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;

    /// <summary>
    /// Start of the per-domain exit function list, stored in encoded form by
    /// _initatexit_app_domain; it has to go through _decode_pointer before it can be dereferenced.
    /// </summary>
    [FixedAddressValueType]
    internal unsafe static delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// End of the used part of the per-domain exit list. It starts equal to the begin pointer,
    /// which marks the list as empty.
    /// </summary>
    [FixedAddressValueType]
    internal unsafe static delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// Raw handle value that GetManagedValue turns back into a GCHandle; null means there is no
    /// handle. EnsureLockObject resets it to null when it creates a new lock object.
    /// </summary>
    [FixedAddressValueType]
    internal unsafe static void* ManagedHandle;

    /// <summary>
    /// Nesting depth of lock users. EnsureLockObject increments it, ReleaseInitDepth decrements it,
    /// and reaching 0 destroys the lock object.
    /// </summary>
    [FixedAddressValueType]
    internal static int InitDepth;

    /// <summary>
    /// Declarations that carry only MethodImpl(Unmanaged) bind to functions implemented natively in
    /// this same module rather than through a DllImport; SuppressUnmanagedCodeSecurity skips the
    /// security stack walk on each call.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _getFiberPtrId();

    /// <summary>
    /// C runtime routine that reports a runtime error code and terminates the process. The
    /// DllImport declarations use SetLastError, so Marshal.GetLastWin32Error can read the Win32
    /// error code after each call.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void _amsg_exit(int p0);

    /// <summary>
    /// C runtime routine that initializes the stack-buffer security cookie; it has to run before
    /// code compiled with buffer checks depends on it.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern void __security_init_cookie();

    /// <summary>
    /// Win32 Sleep: suspends the calling thread for p0 milliseconds.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void Sleep(uint p0);

    /// <summary>
    /// Used by InitializeNativeModule to raise the load failure, with the message from the handle
    /// slot and the caught exception as inner exception.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void ThrowModuleLoadException(string p0, Exception p1);

    /// <summary>
    /// Same load-failure raise without an inner exception.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void ThrowModuleLoadException(string p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void RaiseModuleLoadFailure();

    /// <summary>
    /// Used by HandleUnloadFailure when cleanup itself fails; it carries both the original load
    /// exception and the exception thrown during cleanup.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void ThrowNestedModuleLoadException(Exception p0, Exception p1);

    /// <summary>
    /// RegisterUnloadEvents passes OnAppDomainExit here so that it runs when the domain unloads.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void RegisterModuleUninitializer(EventHandler p0);

    /// <summary>
    /// C runtime exit cleanup that does not end the process. CleanupOnExit calls it only while
    /// NativeInitialized is set.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void _cexit();

    /// <summary>
    /// C runtime pointer encoding. A value stored with _encode_pointer must be passed through
    /// _decode_pointer before use; _encoded_null gives the encoded form of null.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encode_pointer(void* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _decode_pointer(void* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encoded_null();

    /// <summary>
    /// ThisCall declarations bind native member functions: p0 is the object acted on. Constructors
    /// and assignments return that same object, so they can be chained.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.ThisCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe StandardNative.NativeValue* ConstructNativeValue(StandardNative.NativeValue* p0, StandardNative.NativeValue* p1);

    /// <summary>
    /// Native string destructor. DestroyKeyString, DestroyMappedString and the string-map erase
    /// routines call it before a node's memory is freed.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.ThisCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyNativeValue(StandardNative.NativeValue* p0);

    /// <summary>
    /// Returns the character buffer of a native string.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.ThisCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* GetNativeValueChars(StandardNative.NativeValue* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* @new(uint p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void delete(void* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DeleteArray(void* p0);

    /// <summary>
    /// Native exception objects: copy and text constructors, a destructor, and GetExceptionMessage
    /// below, which reads back their text.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.ThisCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe StandardNative.exception* ConstructException(StandardNative.exception* p0, StandardNative.exception* p1);

    [DllImport("", CallingConvention = CallingConvention.ThisCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyException(StandardNative.exception* p0);

    /// <summary>
    /// C runtime terminate: ends the process when exception handling cannot continue.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void terminate();

    [DllImport("", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.CAtlReleaseManagedClassFactories* ConstructClassFactoryRelease(ATL.CAtlReleaseManagedClassFactories* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyClassFactoryRelease(ATL.CAtlReleaseManagedClassFactories* p0);

    /// <summary>
    /// Win32 DeleteCriticalSection: releases a critical section's resources. The section must not
    /// be owned or in use at the time.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);

    /// <summary>
    /// Raises a native C++ exception from the thrown object p0 and its throw description p1.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern void RunNativeInitializerA();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern void RunNativeInitializerB();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern void RunNativeInitializerC();

    /// <summary>
    /// Returns the message text of a native exception object as a narrow string.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.ThisCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* GetExceptionMessage(StandardNative.exception* p0);

    /// <summary>
    /// Begin and end iterators over a native string; each writes into the caller's iterator p1 and
    /// returns it.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.ThisCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe StandardNative.NativeValueIterator* GetNativeValueBegin(StandardNative.NativeValue* p0, StandardNative.NativeValueIterator* p1);

    [DllImport("", CallingConvention = CallingConvention.ThisCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe StandardNative.NativeValueIterator* GetNativeValueEnd(StandardNative.NativeValue* p0, StandardNative.NativeValueIterator* p1);

    /// <summary>
    /// Wide string construction from a null-terminated buffer, destruction, and assignment from a
    /// buffer; the iterator and character accessors follow.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.ThisCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe StandardNative.NativeWideString* ConstructWideString(StandardNative.NativeWideString* p0, char* p1);

    [DllImport("", CallingConvention = CallingConvention.ThisCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyWideString(StandardNative.NativeWideString* p0);

    [DllImport("", CallingConvention = CallingConvention.ThisCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe StandardNative.NativeWideString* AssignWideString(StandardNative.NativeWideString* p0, char* p1);

    [DllImport("", CallingConvention = CallingConvention.ThisCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe StandardNative.NativeWideStringIterator* GetWideStringBegin(StandardNative.NativeWideString* p0, StandardNative.NativeWideStringIterator* p1);

    [DllImport("", CallingConvention = CallingConvention.ThisCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe StandardNative.NativeWideStringIterator* GetWideStringEnd(StandardNative.NativeWideString* p0, StandardNative.NativeWideStringIterator* p1);

    [DllImport("", CallingConvention = CallingConvention.ThisCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* GetWideStringChars(StandardNative.NativeWideString* p0);

    /// <summary>
    /// Win32 lstrcpyW: copies the null-terminated wide string p1 into p0 and returns p0. p0 must be
    /// large enough for the whole string.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* lstrcpyW(char* p0, char* p1);

    /// <summary>
    /// Win32 local heap release. It returns null on success, or the handle when the release fails.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* LocalFree(void* p0);

    /// <summary>
    /// C++ exception runtime support: size query, rethrow detection, and registration of exception
    /// objects around catch blocks.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int __CxxQueryExceptionSize();

    [DllImport("", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxDetectRethrow(void* p0);

    /// <summary>
    /// Converts a UTC file time to local file time; FileTimeToSystemTime below splits a file time
    /// into calendar fields.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int FileTimeToLocalFileTime(_FILETIME* p0, _FILETIME* p1);

    /// <summary>
    /// Win32 local heap allocation: p0 holds allocation flags and p1 the size in bytes.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* LocalAlloc(uint p0, uint p1);

    /// <summary>
    /// CryptoAPI signed-message parameter query. Called with a null buffer, it writes the required
    /// size to p4.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CryptMsgGetParam(void* p0, uint p1, uint p2, void* p3, uint* p4);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

    /// <summary>
    /// Win32 GetLastError: the error code of the calling thread.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern uint GetLastError();

    [DllImport("", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    /// <summary>
    /// Writes the full path of module p0 into p1 (capacity p2 characters) and returns the number of
    /// characters written; passing null for p0 means the process executable.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint GetModuleFileNameW(HINSTANCE__* p0, char* p1, uint p2);

    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int FileTimeToSystemTime(_FILETIME* p0, _SYSTEMTIME* p1);

    /// <summary>
    /// CryptoAPI certificate lookup in store p0. Passing the previous result as p5 continues the
    /// search from that certificate.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe _CERT_CONTEXT* CertFindCertificateInStore(void* p0, uint p1, uint p2, uint p3, void* p4, _CERT_CONTEXT* p5);

    /// <summary>
    /// C runtime invalid-parameter report. The iterator helpers below call it when iterators belong
    /// to different containers or a range is inverted.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void _invalid_parameter_noinfo();

    /// <summary>
    /// CryptoAPI: non-zero when the two certificate infos have the same issuer and serial number
    /// under encoding type p0.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CertCompareCertificate(uint p0, _CERT_INFO* p1, _CERT_INFO* p2);

    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CertFreeCertificateContext(_CERT_CONTEXT* p0);

    /// <summary>
    /// Shell path helper: removes the trailing file name from p0 in place, leaving the folder path.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int PathRemoveFileSpecW(char* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

    /// <summary>
    /// CryptoAPI: opens a file or blob and reports its content type, format, store, message and
    /// context; with CryptDecodeObject below, it is the usual route to a signer's certificate.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CryptQueryObject(uint p0, void* p1, uint p2, uint p3, uint p4, uint* p5, uint* p6, uint* p7, void** p8, void** p9, void** p10);

    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CryptDecodeObject(uint p0, sbyte* p1, byte* p2, uint p3, uint p4, void* p5, uint* p6);

    /// <summary>
    /// Win32 ordinal comparison of narrow strings: the result is negative, zero or positive.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int lstrcmpA(sbyte* p0, sbyte* p1);

    /// <summary>
    /// Win32 trust check: verifies a file or object against the action GUID p1 with data p2, and
    /// returns 0 when trusted.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int WinVerifyTrust(HWND__* p0, _GUID* p1, void* p2);

    /// <summary>
    /// Base image effect life cycle. Each effect type below has construct, reset and destroy entry
    /// points and a bounds query that fills the caller's Rect and returns it.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ConstructImageEffect(GrfX.ImageFX.NativeImageEffect* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ResetImageEffect(GrfX.ImageFX.NativeImageEffect* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyImageEffect(GrfX.ImageFX.NativeImageEffect* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Rect* GetImageEffectBounds(GrfX.ImageFX.NativeImageEffect* p0, Gdiplus.Rect* p1);

    /// <summary>
    /// Bevel effect life cycle. The glass effect reuses the bevel destructor, through
    /// DisposeGlassEffect.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ConstructBevelEffect(GrfX.ImageFX.NativeBevelImageEffect* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ResetBevelEffect(GrfX.ImageFX.NativeBevelImageEffect* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyBevelEffect(GrfX.ImageFX.NativeBevelImageEffect* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Rect* GetBevelEffectBounds(GrfX.ImageFX.NativeBevelImageEffect* p0, Gdiplus.Rect* p1);

    /// <summary>
    /// Blur effect life cycle; DisposeBlurEffect destroys it through the base effect destructor.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ConstructBlurEffect(GrfX.ImageFX.NativeBlurImageEffect* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ResetBlurEffect(GrfX.ImageFX.NativeBlurImageEffect* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Rect* GetBlurEffectBounds(GrfX.ImageFX.NativeBlurImageEffect* p0, Gdiplus.Rect* p1);

    /// <summary>
    /// Builds a native string from a null-terminated narrow buffer.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.ThisCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe StandardNative.NativeValue* ConstructNativeValue(StandardNative.NativeValue* p0, sbyte* p1);

    /// <summary>
    /// Refreshes a renderable's cached background from a CachedBackground record.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void UpdateCachedBackground(GrfX.NativeRenderable* p0, GrfX.CachedBackground* p1);

    /// <summary>
    /// Native exception constructors: from a pointer to a message pointer, and default.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.ThisCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe StandardNative.exception* ConstructException(StandardNative.exception* p0, sbyte** p1);

    [DllImport("", CallingConvention = CallingConvention.ThisCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe StandardNative.exception* ConstructException(StandardNative.exception* p0);

    /// <summary>
    /// C runtime memmove_s: copies p3 bytes from p2 into p0, whose capacity is p1. The ranges may
    /// overlap. The Copy*Forward and Copy*Backward helpers pass the same byte count for both size
    /// parameters.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int memmove_s(void* p0, uint p1, void* p2, uint p3);

    /// <summary>
    /// Drop shadow, glass and glow effect life cycles.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ConstructDropShadowEffect(GrfX.ImageFX.NativeDropShadowImageEffect* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ResetDropShadowEffect(GrfX.ImageFX.NativeDropShadowImageEffect* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Rect* GetDropShadowEffectBounds(GrfX.ImageFX.NativeDropShadowImageEffect* p0, Gdiplus.Rect* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ConstructGlassEffect(GrfX.ImageFX.NativeGlassImageEffect* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ConstructGlowEffect(GrfX.ImageFX.NativeGlowImageEffect* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ResetGlowEffect(GrfX.ImageFX.NativeGlowImageEffect* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyGlowEffect(GrfX.ImageFX.NativeGlowImageEffect* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Rect* GetGlowEffectBounds(GrfX.ImageFX.NativeGlowImageEffect* p0, Gdiplus.Rect* p1);

    /// <summary>
    /// Further native string members: default construction, assignment, indexed access, reserving
    /// capacity.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.ThisCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe StandardNative.NativeValue* ConstructNativeValue(StandardNative.NativeValue* p0);

    [DllImport("", CallingConvention = CallingConvention.ThisCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe StandardNative.NativeValue* AssignNativeValue(StandardNative.NativeValue* p0, StandardNative.NativeValue* p1);

    [DllImport("", CallingConvention = CallingConvention.ThisCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* GetNativeValueCharAt(StandardNative.NativeValue* p0, uint p1);

    [DllImport("", CallingConvention = CallingConvention.ThisCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ReserveNativeValue(StandardNative.NativeValue* p0, uint p1);

    /// <summary>
    /// Win32 conversion from wide to multibyte text in code page p0. With p5 = 0 it returns the
    /// buffer size needed instead of converting.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int WideCharToMultiByte(uint p0, uint p1, char* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

    /// <summary>
    /// Native allocation routine of this module, used for the library's own objects.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* AllocateNative(uint p0);

    /// <summary>
    /// GDI+ memory allocation and release; AllocGdiplusMemory and FreeGdiplusMemory wrap them.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* GdipAlloc(uint p0);

    /// <summary>
    /// GDI+ flat-API brush creation, cloning and deletion. Each returns a Status and writes the new
    /// handle through the last parameter.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipCreateSolidFill(uint p0, Gdiplus.GpSolidFill** p1);

    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipCreateTexture(Gdiplus.GpImage* p0, Gdiplus.WrapMode p1, Gdiplus.GpTexture** p2);

    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipCloneBrush(Gdiplus.GpBrush* p0, Gdiplus.GpBrush** p1);

    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void GdipFree(void* p0);

    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipDeleteBrush(Gdiplus.GpBrush* p0);

    /// <summary>
    /// Fills a NativeLicenseInfo record and returns it.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe GrfX.Helpers.NativeLicenseInfo* GetLicenseInfo(GrfX.Helpers.NativeLicenseInfo* p0);

    /// <summary>
    /// True when the native string has no characters.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.ThisCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool IsNativeValueEmpty(StandardNative.NativeValue* p0);

    /// <summary>
    /// Native licensing calls. Keys travel as native strings (NativeValue), and ActivateLicense
    /// also takes a NativeLicenseInfo record.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern void InitializeLicensing();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern void ShutdownLicensing();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool IsLicenseActivated();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool ValidateLicenseKey(StandardNative.NativeValue* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool ActivateLicense(StandardNative.NativeValue* p0, StandardNative.NativeValue* p1, GrfX.Helpers.NativeLicenseInfo* p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool StoreLicenseKey(StandardNative.NativeValue* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool IsTrialExpired();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe GrfX.Helpers.NativeLicenseType GetLicenseType(StandardNative.NativeValue* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool IsLicenseServerReachable();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe GrfX.Helpers.NativeLicenseInfo* CopyLicenseInfo(GrfX.Helpers.NativeLicenseInfo* p0);

    /// <summary>
    /// Error-report library: crInstallW installs reporting from its info record, the crAdd calls
    /// attach a screenshot, a named property or a file, crGenerateErrorReport builds a report from
    /// exception info, and crGetLastErrorMsgW copies the last error text into a buffer of p1
    /// characters.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int crAddScreenshot2(uint p0, int p1);

    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int crAddPropertyW(char* p0, char* p1);

    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int crAddFile2W(char* p0, char* p1, char* p2, uint p3);

    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int crInstallW(tagCR_INSTALL_INFOW* p0);

    /// <summary>
    /// Win32 message box. The result identifies the button that closed it.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int MessageBoxW(HWND__* p0, char* p1, char* p2, uint p3);

    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int crGetLastErrorMsgW(char* p0, uint p1);

    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int crGenerateErrorReport(tagCR_EXCEPTION_INFO* p0);

    /// <summary>
    /// Mirror effect life cycle; DisposeMirrorEffect destroys it through the base effect
    /// destructor.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ConstructMirrorEffect(GrfX.ImageFX.NativeMirrorImageEffect* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ResetMirrorEffect(GrfX.ImageFX.NativeMirrorImageEffect* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Rect* GetMirrorEffectBounds(GrfX.ImageFX.NativeMirrorImageEffect* p0, Gdiplus.Rect* p1);

    /// <summary>
    /// Copies a renderable's id GUID into p1 and returns p1.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe _GUID* GetRenderableId(GrfX.NativeRenderable* p0, _GUID* p1);

    /// <summary>
    /// Base effect property access: id, owning renderable, enabled flag, order and bounds. Each
    /// takes the effect first.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void SetEffectId(GrfX.ImageFX.NativeImageEffect* p0, _GUID p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe GrfX.NativeRenderable* GetEffectOwner(GrfX.ImageFX.NativeImageEffect* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void SetEffectOwner(GrfX.ImageFX.NativeImageEffect* p0, GrfX.NativeRenderable* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void SetEffectEnabled(GrfX.ImageFX.NativeImageEffect* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void SetEffectOrder(GrfX.ImageFX.NativeImageEffect* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void SetEffectBounds(GrfX.ImageFX.NativeImageEffect* p0, Gdiplus.RectF p1);

    /// <summary>
    /// More wide string members: default construction, construction from a buffer and a length, and
    /// copy.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.ThisCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe StandardNative.NativeWideString* ConstructWideString(StandardNative.NativeWideString* p0);

    [DllImport("", CallingConvention = CallingConvention.ThisCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe StandardNative.NativeWideString* ConstructWideString(StandardNative.NativeWideString* p0, char* p1, uint p2);

    [DllImport("", CallingConvention = CallingConvention.ThisCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe StandardNative.NativeWideString* CopyWideString(StandardNative.NativeWideString* p0, StandardNative.NativeWideString* p1);

    /// <summary>
    /// Registry and plug-in teardown and built-in registration routines.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyEffectRegistry(StandardNative.NativeEffectRegistry* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyRenderableRegistry(StandardNative.NativeRenderableRegistry* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern void RegisterBuiltInEffects();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern void RegisterBuiltInRenderables();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyPlugInInfo(GrfX.Helpers.RenderablePlugInInfo* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyEffectEntry(StandardNative.NativeEffectEntry* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyRenderableEntry(StandardNative.NativeRenderableEntry* p0);

    /// <summary>
    /// Appends one character to a native string and returns the string.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.ThisCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe StandardNative.NativeValue* AppendToNativeValue(StandardNative.NativeValue* p0, sbyte p1);

    /// <summary>
    /// Indexed access to a native string's characters and its length.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.ThisCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* GetNativeValueElement(StandardNative.NativeValue* p0, uint p1);

    [DllImport("", CallingConvention = CallingConvention.ThisCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint GetNativeValueLength(StandardNative.NativeValue* p0);

    /// <summary>
    /// Tree teardown and the iterator constructors used by GetEffectMapEnd and GetRenderableMapEnd.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyEffectTree(StandardNative.NativeEffectTree* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyRenderableTree(StandardNative.NativeRenderableTree* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe StandardNative.NativeEffectTreeIterator* ConstructEffectTreeIterator(StandardNative.NativeEffectTreeIterator* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe StandardNative.NativeRenderableTreeIterator* ConstructRenderableTreeIterator(StandardNative.NativeRenderableTreeIterator* p0);

    /// <summary>
    /// Copy constructors for registry entries: p0 is the target and p1 the source.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe StandardNative.NativeEffectEntry* CopyEffectEntry(StandardNative.NativeEffectEntry* p0, StandardNative.NativeEffectEntry* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe StandardNative.NativeRenderableEntry* CopyRenderableEntry(StandardNative.NativeRenderableEntry* p0, StandardNative.NativeRenderableEntry* p1);

    /// <summary>
    /// Node value destructors. The erase routines call them with flag 0 and then free the node
    /// themselves with delete.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* DestroyEffectNode(StandardNative.NativeEffectNodes._Node* p0, uint p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* DestroyRenderableNode(StandardNative.NativeRenderableNodes._Node* p0, uint p1);

    /// <summary>
    /// CryptoAPI key use: CryptAcquireContextW gets a provider handle, CryptImportKey loads a key
    /// blob, CryptEncrypt encrypts in place with p5 holding the data length in and the output
    /// length out and p6 the buffer size, and CryptDestroyKey and CryptReleaseContext release the
    /// handles.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int CryptDestroyKey(uint p0);

    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CryptEncrypt(uint p0, uint p1, int p2, uint p3, byte* p4, uint* p5, uint p6);

    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CryptImportKey(uint p0, byte* p1, uint p2, uint p3, uint p4, uint* p5);

    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int CryptReleaseContext(uint p0, uint p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern void InitializeCryptoProvider();

    /// <summary>
    /// C runtime heap allocation and release. Memory from malloc must go back through free, not
    /// delete.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* malloc(uint p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void free(void* p0);

    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CryptAcquireContextW(uint* p0, char* p1, char* p2, uint p3, uint p4);

    /// <summary>
    /// Message box with a language identifier p4 for the button text.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int MessageBoxExW(HWND__* p0, char* p1, char* p2, uint p3, ushort p4);

    /// <summary>
    /// Native string comparisons for equality and ordering, used where native strings are map keys.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool NativeValueEquals(StandardNative.NativeValue* p0, StandardNative.NativeValue* p1);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool NativeValueLess(StandardNative.NativeValue* p0, StandardNative.NativeValue* p1);

    /// <summary>
    /// Win32 ExitProcess: ends the process with exit code p0 without returning.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void ExitProcess(uint p0);

    /// <summary>
    /// Overlay effect construction and destruction.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ConstructOverlayEffect(GrfX.ImageFX.NativeOverlayImageEffect* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyOverlayEffect(GrfX.ImageFX.NativeOverlayImageEffect* p0);

    /// <summary>
    /// C runtime time in seconds since the epoch, written to p0 as well when p0 is non-null.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe long _time64(long* p0);

    /// <summary>
    /// Seeds the C runtime random generator; the same seed repeats the same sequence.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void srand(uint p0);

    /// <summary>
    /// Randomize effect life cycle; DisposeRandomizeEffect destroys it through the base effect
    /// destructor.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ConstructRandomizeEffect(GrfX.ImageFX.NativeRandomizeImageEffect* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ResetRandomizeEffect(GrfX.ImageFX.NativeRandomizeImageEffect* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Rect* GetRandomizeEffectBounds(GrfX.ImageFX.NativeRandomizeImageEffect* p0, Gdiplus.Rect* p1);

    /// <summary>
    /// Renderable constructors: a full one with id, name, flags, position, size and source bitmap,
    /// and a short one with position, size and an int setting.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe GrfX.NativeRenderable* ConstructRenderable(GrfX.NativeRenderable* p0, _GUID p1, StandardNative.NativeValue* p2, [MarshalAs(UnmanagedType.U1)] bool p3, float p4, float p5, float p6, float p7, int p8, int p9, Gdiplus.Bitmap* p10);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe GrfX.NativeRenderable* ConstructRenderable(GrfX.NativeRenderable* p0, float p1, float p2, float p3, float p4, int p5);

    /// <summary>
    /// Renderable destructor; DeleteRenderable calls it before it may free the memory.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyRenderable(GrfX.NativeRenderable* p0);

    /// <summary>
    /// Render overloads, with exception info, with a target bitmap, or with integer parameters
    /// only.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void RenderRenderable(GrfX.NativeRenderable* p0, [MarshalAs(UnmanagedType.U1)] bool p1, float p2, float p3, float p4, float p5, GrfX.NativeRenderableExceptionInfo* p6);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void RenderRenderable(GrfX.NativeRenderable* p0, [MarshalAs(UnmanagedType.U1)] bool p1, [MarshalAs(UnmanagedType.U1)] bool p2, float p3, float p4, float p5, float p6, int p7, int p8, Gdiplus.Bitmap* p9);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void RenderRenderable(GrfX.NativeRenderable* p0, [MarshalAs(UnmanagedType.U1)] bool p1, [MarshalAs(UnmanagedType.U1)] bool p2, float p3, float p4, float p5, float p6, int p7, int p8);

    /// <summary>
    /// Renderable state access: visibility, size, position, bounds, dirty flag, bitmaps, effect
    /// list and cache switch.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool IsRenderableVisible(GrfX.NativeRenderable* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe float GetRenderableWidth(GrfX.NativeRenderable* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe float GetRenderableHeight(GrfX.NativeRenderable* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void SetRenderablePosition(GrfX.NativeRenderable* p0, float p1, float p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void SetRenderableVisible(GrfX.NativeRenderable* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.RectF* GetRenderableBounds(GrfX.NativeRenderable* p0, Gdiplus.RectF* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool IsRenderableDirty(GrfX.NativeRenderable* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void SetRenderableDirty(GrfX.NativeRenderable* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Bitmap* GetRenderableBitmap(GrfX.NativeRenderable* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void SetRenderableBitmap(GrfX.NativeRenderable* p0, Gdiplus.Bitmap* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Bitmap* GetRenderableCacheBitmap(GrfX.NativeRenderable* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe StandardNative.NativeEffectList* GetRenderableEffects(GrfX.NativeRenderable* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void SetRenderableCacheEnabled(GrfX.NativeRenderable* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    /// <summary>
    /// Marks a renderable for redraw.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void InvalidateRenderable(GrfX.NativeRenderable* p0);

    /// <summary>
    /// Renderer constructors: for a device context with texture brush, region list, background
    /// brush and interpolation mode, or for a pixel size.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe GrfX.NativeRenderer* ConstructRenderer(GrfX.NativeRenderer* p0, HDC__* p1, Gdiplus.TextureBrush* p2, StandardNative.NativeRegionList* p3, Gdiplus.Brush* p4, Gdiplus.InterpolationMode p5);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe GrfX.NativeRenderer* ConstructRenderer(GrfX.NativeRenderer* p0, int p1, int p2);

    /// <summary>
    /// Renderer destructor.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyRenderer(GrfX.NativeRenderer* p0);

    /// <summary>
    /// Frame rendering overloads, one with a timestamp and a cached bitmap slot. The other renders
    /// a renderable list into a bounds rectangle.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void RenderFrame(GrfX.NativeRenderer* p0, _LARGE_INTEGER* p1, StandardNative.NativeRenderableList* p2, Gdiplus.CachedBitmap** p3, Gdiplus.RectF* p4);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void RenderFrame(GrfX.NativeRenderer* p0, StandardNative.NativeRenderableList* p1, Gdiplus.RectF* p2);

    /// <summary>
    /// Returns the renderer's output bitmap.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Bitmap* GetRendererBitmap(GrfX.NativeRenderer* p0);

    /// <summary>
    /// Writes into p0 the union of the bounds of the renderables in list p1, and returns p0.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.RectF* GetCombinedBounds(Gdiplus.RectF* p0, StandardNative.NativeRenderableList* p1);

    /// <summary>
    /// Copies an effect's id GUID into p1 and returns p1.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe _GUID* GetEffectId(GrfX.ImageFX.NativeImageEffect* p0, _GUID* p1);

    /// <summary>
    /// GDI+ image access. A GdipBitmapLockBits call must be matched by GdipBitmapUnlockBits with
    /// the same BitmapData before the bitmap is used again.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipGetImageWidth(Gdiplus.GpImage* p0, uint* p1);

    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipCloneImage(Gdiplus.GpImage* p0, Gdiplus.GpImage** p1);

    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipBitmapLockBits(Gdiplus.GpBitmap* p0, Gdiplus.Rect* p1, uint p2, int p3, Gdiplus.BitmapData* p4);

    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipDisposeImage(Gdiplus.GpImage* p0);

    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipBitmapUnlockBits(Gdiplus.GpBitmap* p0, Gdiplus.BitmapData* p1);

    /// <summary>
    /// Builds a GDI+ region from RGNDATA bytes p0 of length p1.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipCreateRegionRgnData(byte* p0, int p1, Gdiplus.GpRegion** p2);

    /// <summary>
    /// Creates a bitmap from width p0, height p1, stride p2, pixel format p3 and pixel memory p4.
    /// With p4 null, GDI+ allocates the pixels itself.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipCreateBitmapFromScan0(int p0, int p1, int p2, int p3, byte* p4, Gdiplus.GpBitmap** p5);

    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipGetImageHeight(Gdiplus.GpImage* p0, uint* p1);

    /// <summary>
    /// Removes error-report handling installed by crInstallW.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int crUninstall();

    /// <summary>
    /// COM initialization for the calling thread. Each successful CoInitialize needs a matching
    /// CoUninitialize on the same thread.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CoInitialize(void* p0);

    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void CoUninitialize();

    /// <summary>
    /// Releases the cached drawing resources of a renderable.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ReleaseRenderableResources(GrfX.NativeRenderable* p0);

    /// <summary>
    /// Sets or clears an effect's dirty flag.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void SetEffectDirty(GrfX.ImageFX.NativeImageEffect* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    /// <summary>
    /// Stroke effect life cycle.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ConstructStrokeEffect(GrfX.ImageFX.NativeStrokeImageEffect* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ResetStrokeEffect(GrfX.ImageFX.NativeStrokeImageEffect* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyStrokeEffect(GrfX.ImageFX.NativeStrokeImageEffect* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Rect* GetStrokeEffectBounds(GrfX.ImageFX.NativeStrokeImageEffect* p0, Gdiplus.Rect* p1);

    /// <summary>
    /// Brush wrapper life cycle: from a GDI+ brush with a size, or from a solid colour.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyXBrush(GrfX.NativeXBrush* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ConstructXBrush(GrfX.NativeXBrush* p0, Gdiplus.Brush* p1, Gdiplus.SizeF* p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ConstructXBrush(GrfX.NativeXBrush* p0, Gdiplus.Color p1);

    /// <summary>
    /// GDI+ path and gradient creation and set-up. The preset blend calls take p3 ARGB colours
    /// together with p3 positions.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipSetPathGradientCenterPoint(Gdiplus.GpPathGradient* p0, Gdiplus.PointF* p1);

    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipCreatePath(Gdiplus.FillMode p0, Gdiplus.GpPath** p1);

    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipDeletePath(Gdiplus.GpPath* p0);

    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipAddPathEllipse(Gdiplus.GpPath* p0, float p1, float p2, float p3, float p4);

    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipSetLinePresetBlend(Gdiplus.GpLineGradient* p0, uint* p1, float* p2, int p3);

    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipCreatePathGradientFromPath(Gdiplus.GpPath* p0, Gdiplus.GpPathGradient** p1);

    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipSetPathGradientPresetBlend(Gdiplus.GpPathGradient* p0, uint* p1, float* p2, int p3);

    [DllImport("", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.None, EntryPoint = "", ExactSpelling = false, PreserveSig = true, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern unsafe Gdiplus.Status GdipCreateLineBrushFromRectWithAngle(Gdiplus.RectF* p0, uint p1, uint p2, float p3, int p4, Gdiplus.WrapMode p5, Gdiplus.GpLineGradient** p6);

    /// <summary>
    /// Returns true when __native_dllmain_reason is uint.MaxValue, when __native_vcclrit_reason
    /// holds anything other than uint.MaxValue, or when the DllMain reason is neither 0 nor 1. Only
    /// reason 0 or 1, with the vcclrit reason still uint.MaxValue, gives false. Example: reason 1
    /// with no vcclrit reason gives false; reason 2 gives true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldSkipNativeInit()
    {
        if (__native_dllmain_reason == uint.MaxValue)
        {
            return true;
        }
        if (__native_vcclrit_reason != uint.MaxValue)
        {
            return true;
        }
        return __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
    }

    /// <summary>
    /// Ignores cookie and returns 0.
    /// </summary>
    internal unsafe static int KeepAliveCookie(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// Decides whether exit callbacks are due. It returns true when the app domain has started but
    /// is not yet marked initialized, or when the process has started, is not marked initialized
    /// and __native_startup_state is 0. Every other combination returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldRunExitCallbacks()
    {
        if (IsAppDomainStarted() && !AppDomainInitialized)
        {
            return true;
        }
        if (IsProcessStarted())
        {
            if (!ProcessInitialized)
            {
                return (int)__native_startup_state == 0;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// After this, OnAppDomainExit skips its work until the flag is set non-zero again.
    /// </summary>
    internal static void ResetExitHookFlag()
    {
        ExitHookRegistered = 0;
    }

    /// <summary>
    /// Clearing the guard lets the next OnAppDomainExit call win the Interlocked.Exchange and run
    /// the exit work again.
    /// </summary>
    internal static void ResetExitGuard()
    {
        ExitGuard = 0;
    }

    /// <summary>
    /// Clears the exit-request flag.
    /// </summary>
    internal static void ResetExitRequested()
    {
        ExitRequested = false;
    }

    /// <summary>
    /// Returns the thread progress marker to None.
    /// </summary>
    internal static void ResetThreadState()
    {
        ThreadState = Progress.State.None;
    }

    /// <summary>
    /// Returns the shutdown progress marker to None.
    /// </summary>
    internal static void ResetShutdownState()
    {
        ShutdownState = Progress.State.None;
    }

    /// <summary>
    /// Returns the load progress marker to None.
    /// </summary>
    internal static void ResetLoadState()
    {
        LoadState = Progress.State.None;
    }

    /// <summary>
    /// Returns the start-up progress marker to None.
    /// </summary>
    internal static void ResetStartupState()
    {
        StartupState = Progress.State.None;
    }

    /// <summary>
    /// Stores a stage-specific message in the handle slot before calling InitializeDefaultDomain,
    /// so a failure there reports text naming this stage. The cast treats the first 4 bytes of the
    /// LanguageSupport object as a GcHandleSlot, so AllocateHandleSlot must have run on it first.
    /// </summary>
    internal unsafe static void ReportAppDomainInitFailure(LanguageSupport* self)
    {
        SetErrorMessage((GcHandleSlot*)self, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        InitializeDefaultDomain();
    }

    /// <summary>
    /// Records the stage message first, then registers OnAppDomainExit for unload. A failure in
    /// registration is reported with the message that names this step.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static void RegisterUnloadEvents(LanguageSupport* self)
    {
        SetErrorMessage((GcHandleSlot*)self, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(OnAppDomainExit);
    }

    /// <summary>
    /// Runs the application-level exit callback. HandleUnloadFailure goes through here, while
    /// OnAppDomainExit calls the callback directly.
    /// </summary>
    internal static void InvokeAppExitCallback()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Runs the exit callback, then clears the domain flag. C runtime cleanup and the reset of
    /// __native_startup_state run only if native code was initialized, so they happen at most once
    /// and a later start sees the native side as uninitialized. ProcessInitialized is cleared in
    /// every case. The cookie is ignored and the result is always 0.
    /// </summary>
    internal unsafe static int CleanupOnExit(void* cookie)
    {
        _exit_callback();
        AppDomainInitialized = false;
        if (NativeInitialized)
        {
            _cexit();
            __native_startup_state = __enative_startup_state.__uninitialized;
            NativeInitialized = false;
        }
        ProcessInitialized = false;
        return 0;
    }

    /// <summary>
    /// Unload handler: requires ExitHookRegistered to be non-zero and the guard to be clear. It
    /// decrements ActiveDomainCount and runs the application exit callback. UninitializeNative runs
    /// only when the decrement reaches 0. Example: a count of 1 falls to 0, so both the callback
    /// and native uninitialization run.
    /// </summary>
    [PrePrepareMethod]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void OnAppDomainExit(object source, EventArgs arguments)
    {
        // Interlocked.Exchange returns the previous value, so only the caller that sees 0
        // proceeds. Later calls see 1 and do nothing until ResetExitGuard.
        if (ExitHookRegistered != 0 && Interlocked.Exchange(ref ExitGuard, 1) == 0)
        {
            bool lastDomain = Interlocked.Decrement(ref ActiveDomainCount) == 0;
            _app_exit_callback();
            if (lastDomain)
            {
                UninitializeNative();
            }
        }
    }

    /// <summary>
    /// Undoes the ActiveDomainCount increment made by InitializeNativeModule after a failed load.
    /// Any exception thrown during this cleanup is raised together with the original one through
    /// ThrowNestedModuleLoadException. The untyped catch covers throws that are not Exception
    /// objects, such as those from native code.
    /// </summary>
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal unsafe static void HandleUnloadFailure(LanguageSupport* self, Exception innerException)
    {
        try
        {
            // The domain that takes the count to 0 is the one that also has to uninitialize native
            // state.
            bool flag = Interlocked.Decrement(ref ActiveDomainCount) == 0;
            InvokeAppExitCallback();
            if (flag)
            {
                UninitializeNative();
            }
        }
        catch (Exception inner)
        {
            ThrowNestedModuleLoadException(innerException, inner);
        }
        catch
        {
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    /// <summary>
    /// Loads the module: it sets the generic failure message, counts the domain, then runs the
    /// module initializers. On any failure it undoes the count if it was taken and throws a
    /// module-load exception carrying the message currently in the handle slot, which a later stage
    /// may have replaced.
    /// </summary>
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal unsafe static void InitializeNativeModule(LanguageSupport* self)
    {
        bool flag = false;
        // Prepares the constrained regions so that the finally block below runs to completion
        // without being interrupted by a thread abort.
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetErrorMessage((GcHandleSlot*)self, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            // The empty try with the work in finally makes the increment and the flag set happen
            // together. Without it, an abort between them could leave the count raised with flag
            // false, and the catch blocks would not undo it.
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref ActiveDomainCount);
                flag = true;
            }
            RunModuleInitializers(self);
        }
        catch (Exception innerException)
        {
            // The count is only undone if it was actually taken; if the failure came before the
            // increment, HandleUnloadFailure is skipped.
            if (flag)
            {
                HandleUnloadFailure(self, innerException);
            }
            // HandleUnloadFailure returns normally only when its cleanup succeeded. The load
            // failure is then raised with the stage message and the original exception.
            ThrowModuleLoadException(GetErrorMessage((GcHandleSlot*)self), innerException);
        }
        catch
        {
            if (flag)
            {
                HandleUnloadFailure(self, null);
            }
            ThrowModuleLoadException(GetErrorMessage((GcHandleSlot*)self), null);
        }
    }

    /// <summary>
    /// Allocates the GC handle stored in the object's first 4 bytes and returns the object, for
    /// constructor-style chaining.
    /// </summary>
    internal unsafe static LanguageSupport* AllocateHandleSlot(LanguageSupport* self)
    {
        AllocGcHandle((GcHandleSlot*)self);
        return self;
    }

    /// <summary>
    /// Frees the GC handle stored in the object's first 4 bytes; pairs with AllocateHandleSlot.
    /// </summary>
    internal unsafe static void ReleaseHandleSlot(LanguageSupport* self)
    {
        FreeGcHandle((GcHandleSlot*)self);
    }

    /// <summary>
    /// Allocates a normal GC handle with no target and stores its value, cast to a 32-bit int, in
    /// the first 4 bytes of the slot. SetErrorMessage later fills in the target.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static GcHandleSlot* AllocGcHandle(GcHandleSlot* self)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(null);
        *(int*)self = (int)handle;
        return self;
    }

    /// <summary>
    /// Rebuilds the handle from the stored int, frees it and zeroes the slot. A second call on the
    /// same slot reads 0, and converting 0 to a GCHandle throws InvalidOperationException.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static void FreeGcHandle(GcHandleSlot* self)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Free();
        *(int*)self = 0;
    }

    /// <summary>
    /// Replaces the slot's target with message, so each stage overwrites the previous text. The
    /// object keeps its handle, and the slot is returned for chaining.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static GcHandleSlot* SetErrorMessage(GcHandleSlot* self, string message)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Target = message;
        return self;
    }

    /// <summary>
    /// Reads the slot's current target as a string; it is null when no message has been set since
    /// the handle was allocated.
    /// </summary>
    internal unsafe static string GetErrorMessage(GcHandleSlot* self)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(int*)self);
        return (string)handle.Target;
    }

    /// <summary>
    /// Returns the GCHandle itself, boxed as a ValueType, not the handle's target. It returns null
    /// when ManagedHandle is null.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static ValueType GetManagedValue()
    {
        if (ManagedHandle != null)
        {
            IntPtr pAssembly = new IntPtr(ManagedHandle);
            return (ValueType)GCHandle.FromIntPtr(pAssembly);
        }
        return null;
    }

    /// <summary>
    /// True when GetLockObject yields an object; TryEnterLock and TryExitLock use it to decide
    /// whether there is anything to lock.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasManagedTarget()
    {
        if (GetLockObject() != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// On the first use it creates a fresh lock object, clears ManagedHandle, installs the object
    /// through SetLockObject and restarts InitDepth at 0. Every call then adds one to InitDepth.
    /// Example: the first call leaves depth 1, and two more calls leave depth 3.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static void EnsureLockObject()
    {
        if (!HasManagedTarget())
        {
            object obj = new object();
            ManagedHandle = null;
            SetLockObject(obj);
            InitDepth = 0;
        }
        InitDepth++;
    }

    /// <summary>
    /// Enters the monitor of the lock object if one exists and returns whether it did. TryExitLock
    /// should follow only after a true result, because Monitor.Exit throws
    /// SynchronizationLockException on a lock the thread does not hold.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterLock()
    {
        bool result = false;
        if (HasManagedTarget())
        {
            Monitor.Enter(GetLockObject());
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Leaves the lock object's monitor if one exists and returns whether it did.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitLock()
    {
        bool result = false;
        if (HasManagedTarget())
        {
            Monitor.Exit(GetLockObject());
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Ensures the lock object exists, which also raises InitDepth, and reports whether
    /// GetLockObject now yields it.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool EnsureLockReady()
    {
        EnsureLockObject();
        return HasManagedTarget();
    }

    /// <summary>
    /// Pairs with EnsureLockObject. When the depth falls to 0 the lock object is destroyed, and the
    /// next EnsureLockObject starts over. Example: depth 2 goes to 1 and the object is kept; depth
    /// 1 goes to 0 and the object is destroyed.
    /// </summary>
    [DebuggerStepThrough]
    internal static void ReleaseInitDepth()
    {
        InitDepth--;
        if (InitDepth == 0)
        {
            DestroyLockObject();
        }
    }

    /// <summary>
    /// Sets up the process-wide exit list: 128 bytes from the global heap, stored in encoded form
    /// as both begin and end (an empty list), with room for 32 entries of 4 bytes. It returns 1 on
    /// success, and 0 without allocating when the lock object is unavailable. Each call raises
    /// InitDepth through EnsureLockReady.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static int _initatexit_m()
    {
        bool expected = true;
        int result = 0;
        if (EnsureLockReady() == expected)
        {
            IntPtr iD = Marshal.AllocHGlobal(128);
            ExitListBegin = (delegate*<void>*)_encode_pointer(iD.ToPointer());
            ExitListEnd = ExitListBegin;
            ExitListSize = 32u;
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Same set-up for the per-domain exit list. It returns 1 even when the lock object is
    /// unavailable, in which case the list fields are left as they were.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static int _initatexit_app_domain()
    {
        bool expected = true;
        if (EnsureLockReady() == expected)
        {
            IntPtr iD = Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(iD.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32u;
        }
        return 1;
    }

    /// <summary>
    /// Handle of the module that defines ThisModule, used to resolve metadata tokens.
    /// </summary>
    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        return typeof(ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// Treats the value of methodToken as a metadata method token, resolves it in this module and
    /// returns the native entry point of that method as a function pointer.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
    {
        ModuleHandle moduleHandle = GetThisModuleHandle();
        RuntimeMethodHandle handle = moduleHandle.ResolveMethodHandle((int)methodToken);
        IntPtr functionPointer = handle.GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }

    /// <summary>
    /// Zeroes the four floats of a GDI+ RectF (X, Y, Width, Height at byte offsets 0, 4, 8 and 12)
    /// and returns the rectangle for constructor-style chaining.
    /// </summary>
    internal unsafe static Gdiplus.RectF* ZeroRectF(Gdiplus.RectF* self)
    {
        *(float*)((byte*)self + 12) = 0f;
        *(float*)((byte*)self + 8) = 0f;
        *(float*)((byte*)self + 4) = 0f;
        *(float*)((byte*)self + 0) = 0f;
        return self;
    }

    /// <summary>
    /// Destroys a blur effect through the base effect destructor, which relies on the blur effect
    /// starting with the base effect's layout.
    /// </summary>
    internal unsafe static void DisposeBlurEffect(GrfX.ImageFX.NativeBlurImageEffect* self)
    {
        DestroyImageEffect((GrfX.ImageFX.NativeImageEffect*)self);
    }

    /// <summary>
    /// Deallocation counterpart for placement allocation. The memory belongs to the caller, so
    /// nothing is freed.
    /// </summary>
    internal unsafe static void delete(void* self, void* place)
    {
    }

    /// <summary>
    /// The CachedBackground's first 4 bytes hold the cached bitmap pointer.
    /// </summary>
    internal unsafe static Gdiplus.CachedBitmap* GetCachedBitmapPtr(GrfX.CachedBackground* self)
    {
        return (Gdiplus.CachedBitmap*)(*(int*)self);
    }

    /// <summary>
    /// A vector embedded at offset 12 of the background has its begin at byte 24 and its end at
    /// byte 28. The byte difference &amp; -4 drops the low two bits, counting whole 4-byte
    /// elements. Example: begin 0x1000 and end 0x1008 give 8, so the cache is not empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsBackgroundCacheEmpty(GrfX.CachedBackground* self)
    {
        return (*(int*)((byte*)self + 12 + 16) - *(int*)((byte*)self + 12 + 12) & -4) == 0;
    }

    /// <summary>
    /// Empty when the end pointer (offset 16) equals the begin pointer (offset 12) to the nearest
    /// 4-byte element.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsVectorEmpty(StandardNative.NativeRenderableList* self)
    {
        return (*(int*)((byte*)self + 16) - *(int*)((byte*)self + 12) & -4) == 0;
    }

    /// <summary>
    /// Frees the block whose pointer is in the buffer's first 4 bytes.
    /// </summary>
    internal unsafe static void FreeBuffer(StandardNative.NativeRenderableBuffer* self)
    {
        delete((void*)(*(int*)self));
    }

    /// <summary>
    /// Builds a begin iterator: the first word gets the list's owner word (offset 0) and the second
    /// the begin pointer. A begin pointer past the end pointer triggers the invalid-parameter
    /// handler. The owner word is cleared first.
    /// </summary>
    internal unsafe static StandardNative.NativeRenderableListIterator* CreateBeginIterator(StandardNative.NativeRenderableList* self, StandardNative.NativeRenderableListIterator* result)
    {
        GrfX.NativeRenderable** ptr = (GrfX.NativeRenderable**)(*(int*)((byte*)self + 12));
        *(int*)result = 0;
        if (!((uint)ptr <= (uint)(*(int*)((byte*)self + 16))))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = *(int*)self;
        *(int*)((byte*)result + 4) = (int)ptr;
        return result;
    }

    /// <summary>
    /// Builds an end iterator in the same way, with the end pointer. A begin pointer past the end
    /// pointer triggers the invalid-parameter handler.
    /// </summary>
    internal unsafe static StandardNative.NativeRenderableListIterator* CreateEndIterator(StandardNative.NativeRenderableList* self, StandardNative.NativeRenderableListIterator* result)
    {
        GrfX.NativeRenderable** ptr = (GrfX.NativeRenderable**)(*(int*)((byte*)self + 16));
        *(int*)result = 0;
        if (!((uint)(*(int*)((byte*)self + 12)) <= (uint)ptr))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = *(int*)self;
        *(int*)((byte*)result + 4) = (int)ptr;
        return result;
    }

    /// <summary>
    /// Clears begin, end and capacity to 0, then allocates room for _Capacity pointers. Zero
    /// returns false and leaves the list empty. The old pointers are overwritten, so any earlier
    /// buffer must already be released. On success begin = end = buffer and capacity end = buffer +
    /// 4 × _Capacity; for example, 3 at 0x2000 gives 0x200C.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ReserveCapacity(StandardNative.NativeRenderableList* self, uint _Capacity)
    {
        *(int*)((byte*)self + 12) = 0;
        *(int*)((byte*)self + 16) = 0;
        *(int*)((byte*)self + 20) = 0;
        if (_Capacity == 0)
        {
            return false;
        }
        // 1073741823 is 2^30 - 1, the largest count whose size in 4-byte pointers still fits in 32
        // bits; 2^30 × 4 would wrap to 0.
        if (1073741823u < _Capacity)
        {
            ThrowLengthError();
        }
        // Allocation goes through the helper at offset 8 of the list.
        GrfX.NativeRenderable** ptr = AllocateRenderables((StandardNative.NativeCopyHelper*)((byte*)self + 8), _Capacity);
        *(int*)((byte*)self + 12) = (int)ptr;
        *(int*)((byte*)self + 16) = (int)ptr;
        *(int*)((byte*)self + 20) = (int)(_Capacity * 4 + (uint)ptr);
        return true;
    }

    /// <summary>
    /// Frees the pointer array if there is one, then zeroes all three pointers. The renderables the
    /// array points to are not destroyed.
    /// </summary>
    internal unsafe static void ClearBuffer(StandardNative.NativeRenderableList* self)
    {
        uint num = (uint)(*(int*)((byte*)self + 12));
        if (num != 0)
        {
            delete((void*)num);
        }
        *(int*)((byte*)self + 12) = 0;
        *(int*)((byte*)self + 16) = 0;
        *(int*)((byte*)self + 20) = 0;
    }

    /// <summary>
    /// Writes the single pointer value *_Val into _Count consecutive slots and returns the address
    /// just past them. Example: 3 slots at 0x3000 return 0x300C. A count of 0 writes nothing and
    /// returns _Ptr.
    /// </summary>
    internal unsafe static GrfX.NativeRenderable** FillRange(StandardNative.NativeRenderableList* self, GrfX.NativeRenderable** _Ptr, uint _Count, GrfX.NativeRenderable** _Val)
    {
        GrfX.NativeRenderable** ptr = _Ptr;
        uint i = _Count;
        if (_Count > 0)
        {
            do
            {
                *(int*)ptr = *(int*)_Val;
                i--;
                ptr++;
            }
            while (i > 0);
        }
        return (GrfX.NativeRenderable**)((byte*)_Ptr + _Count * 4);
    }

    /// <summary>
    /// Frees the array; count is not used.
    /// </summary>
    internal unsafe static void FreeNodeArray(StandardNative.NativeCopyHelper* self, GrfX.NativeRenderable** _Ptr, uint count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Copies the pointers in [_First, _Last) to _Ptr and returns the address past the copied
    /// block. The count is the byte distance &gt;&gt; 2. Example: _First 0x100 and _Last 0x10C give
    /// 3 pointers, 12 bytes, and return _Ptr + 12. memmove_s gets the same byte count as both
    /// capacity and length.
    /// </summary>
    internal unsafe static GrfX.NativeRenderable** CopyRangeForward(StandardNative.NativeRenderableList* self, GrfX.NativeRenderable** _First, GrfX.NativeRenderable** _Last, GrfX.NativeRenderable** _Ptr)
    {
        uint num = (uint)(int)((byte*)_Last - (byte*)_First >> 2);
        int num2 = (int)num * 4;
        GrfX.NativeRenderable** result = (GrfX.NativeRenderable**)((byte*)_Ptr + num2);
        if (num > 0)
        {
            memmove_s(_Ptr, (uint)num2, _First, (uint)num2);
        }
        return result;
    }

    /// <summary>
    /// Copies [_First, _Last) so that it ends at _Dest, and returns the start of the destination
    /// block (_Dest minus the byte count). memmove_s allows overlap, so the source and destination
    /// may share memory.
    /// </summary>
    internal unsafe static GrfX.NativeRenderable** CopyRangeBackward(GrfX.NativeRenderable** _First, GrfX.NativeRenderable** _Last, GrfX.NativeRenderable** _Dest)
    {
        int num = (int)((byte*)_Last - (byte*)_First >> 2);
        int num2 = num * 4;
        GrfX.NativeRenderable** ptr = (GrfX.NativeRenderable**)((byte*)_Dest - num2);
        if (num > 0)
        {
            memmove_s(ptr, (uint)num2, _First, (uint)num2);
        }
        return ptr;
    }

    /// <summary>
    /// Destroys a glass effect through the bevel destructor, so the glass effect must start with
    /// the bevel effect's layout.
    /// </summary>
    internal unsafe static void DisposeGlassEffect(GrfX.ImageFX.NativeGlassImageEffect* self)
    {
        DisposeBevelEffect((GrfX.ImageFX.NativeBevelImageEffect*)self);
    }

    /// <summary>
    /// Returns memory to the GDI+ allocator. It must have come from AllocGdiplusMemory, not from
    /// new or malloc.
    /// </summary>
    internal unsafe static void FreeGdiplusMemory(void* in_pVoid)
    {
        GdipFree(in_pVoid);
    }

    /// <summary>
    /// Allocates in_size bytes through GDI+; release them only with FreeGdiplusMemory.
    /// </summary>
    internal unsafe static void* AllocGdiplusMemory(uint in_size)
    {
        return GdipAlloc(in_size);
    }

    /// <summary>
    /// Frees the block whose pointer is in the owner's first 4 bytes.
    /// </summary>
    internal unsafe static void FreeBufferOwner(StandardNative.NativeBufferOwner* self)
    {
        delete((void*)(*(int*)self));
    }

    /// <summary>
    /// Destroys a mirror effect through the base effect destructor.
    /// </summary>
    internal unsafe static void DisposeMirrorEffect(GrfX.ImageFX.NativeMirrorImageEffect* self)
    {
        DestroyImageEffect((GrfX.ImageFX.NativeImageEffect*)self);
    }

    /// <summary>
    /// Compares the two GUIDs byte by byte. It returns 0 at the first mismatch and 1 when all 16
    /// bytes match.
    /// </summary>
    internal unsafe static int IsEqualGUID(_GUID* rguid1, _GUID* rguid2)
    {
        byte* first = (byte*)rguid1;
        byte* second = (byte*)rguid2;
        for (int i = 0; i < 16; i++)
        {
            if (first[i] != second[i])
            {
                return 0;
            }
        }
        return 1;
    }

    /// <summary>
    /// Forwards to IsEqualGUID: 1 for equal, 0 otherwise.
    /// </summary>
    internal unsafe static int AreGuidsEqual(_GUID* guidOne, _GUID* guidOther)
    {
        return IsEqualGUID(guidOne, guidOther);
    }

    /// <summary>
    /// The wrapper stores a GC handle, as a 32-bit int at byte offset 36, whose target is the
    /// managed license object. Ping is called against the fixed service address and its result is
    /// returned; the error text and server time it reports are discarded. A target of another type
    /// throws InvalidCastException.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool PingLicenseServer(GrfX.Helpers.QLMWebserviceWrapper* self)
    {
        IntPtr intPtr = new IntPtr(*(int*)((byte*)self + 36));
        GCHandle gCHandle = GCHandle.FromIntPtr(intPtr);
        QlmLicense qlmLicense = (QlmLicense)gCHandle.Target;
        string lastError = null;
        DateTime serverTime = default(DateTime);
        return qlmLicense.Ping("https://licenses.example/qlmwebservice/qlmservice.asmx", ref lastError, ref serverTime);
    }

    /// <summary>
    /// The end of a tree map is its head node (offset 24). The iterator is constructed first, then
    /// given the head node and the map's owner word.
    /// </summary>
    internal unsafe static StandardNative.NativeEffectMap.iterator* GetEffectMapEnd(StandardNative.NativeEffectMap* self, StandardNative.NativeEffectMap.iterator* result)
    {
        StandardNative.NativeEffectNodes._Node* ptr = (StandardNative.NativeEffectNodes._Node*)(*(int*)((byte*)self + 24));
        ConstructEffectTreeIterator((StandardNative.NativeEffectTreeIterator*)result);
        *(int*)((byte*)result + 4) = (int)ptr;
        *(int*)result = *(int*)self;
        return result;
    }

    /// <summary>
    /// Same end iterator for the renderable map: the head node at offset 24 plus the owner word.
    /// </summary>
    internal unsafe static StandardNative.NativeRenderableMap.iterator* GetRenderableMapEnd(StandardNative.NativeRenderableMap* self, StandardNative.NativeRenderableMap.iterator* result)
    {
        StandardNative.NativeRenderableNodes._Node* ptr = (StandardNative.NativeRenderableNodes._Node*)(*(int*)((byte*)self + 24));
        ConstructRenderableTreeIterator((StandardNative.NativeRenderableTreeIterator*)result);
        *(int*)((byte*)result + 4) = (int)ptr;
        *(int*)result = *(int*)self;
        return result;
    }

    /// <summary>
    /// Both iterators must carry the same non-zero owner word; otherwise the invalid-parameter
    /// handler runs. The result then compares the node pointers.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool EffectMapIteratorEquals(StandardNative.NativeEffectMap.const_iterator* self, StandardNative.NativeEffectMap.const_iterator* _Right)
    {
        uint num = (uint)(*(int*)self);
        if (num == 0 || (int)num != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((byte*)self + 4) == *(int*)((byte*)_Right + 4);
    }

    /// <summary>
    /// Same owner check as the equality test; true when the node pointers differ.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool EffectMapIteratorNotEquals(StandardNative.NativeEffectMap.const_iterator* self, StandardNative.NativeEffectMap.const_iterator* _Right)
    {
        uint num = (uint)(*(int*)self);
        if (num == 0 || (int)num != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return (*(int*)((byte*)self + 4) == *(int*)((byte*)_Right + 4)) ? false : true;
    }

    /// <summary>
    /// Same owner check for renderable map iterators; true when the node pointers differ.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool RenderableMapIteratorNotEquals(StandardNative.NativeRenderableMap.const_iterator* self, StandardNative.NativeRenderableMap.const_iterator* _Right)
    {
        uint num = (uint)(*(int*)self);
        if (num == 0 || (int)num != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return (*(int*)((byte*)self + 4) == *(int*)((byte*)_Right + 4)) ? false : true;
    }

    /// <summary>
    /// Effect map nodes hold their left, parent and right links at 0, 4 and 8, a colour byte at 128
    /// and the nil flag at 129. A non-zero nil byte marks the head sentinel.
    /// </summary>
    internal unsafe static sbyte* GetEffectNodeIsNil(StandardNative.NativeEffectNodes._Node* _Pnode)
    {
        return (sbyte*)((byte*)_Pnode + 129);
    }

    /// <summary>
    /// The left link is the node's first word.
    /// </summary>
    internal unsafe static StandardNative.NativeEffectNodes._Node** GetEffectNodeLeft(StandardNative.NativeEffectNodes._Node* _Pnode)
    {
        return (StandardNative.NativeEffectNodes._Node**)_Pnode;
    }

    /// <summary>
    /// The right link is at byte 8.
    /// </summary>
    internal unsafe static StandardNative.NativeEffectNodes._Node** GetEffectNodeRight(StandardNative.NativeEffectNodes._Node* _Pnode)
    {
        return (StandardNative.NativeEffectNodes._Node**)((byte*)_Pnode + 8);
    }

    /// <summary>
    /// The head node's parent link (byte 4) holds the root, and this returns the address of that
    /// slot so the caller can replace it.
    /// </summary>
    internal unsafe static StandardNative.NativeEffectNodes._Node** GetEffectMapRoot(StandardNative.NativeEffectMap* self)
    {
        return (StandardNative.NativeEffectNodes._Node**)(*(int*)((byte*)self + 24) + 4);
    }

    /// <summary>
    /// Frees the node held in the owner's first 4 bytes.
    /// </summary>
    internal unsafe static void FreeEffectNodeOwner(StandardNative.NativeEffectNodeOwner* self)
    {
        delete((void*)(*(int*)self));
    }

    /// <summary>
    /// Renderable map nodes keep the colour byte at 68 and the nil flag at 69, with links at 0, 4
    /// and 8.
    /// </summary>
    internal unsafe static sbyte* GetRenderableNodeIsNil(StandardNative.NativeRenderableNodes._Node* _Pnode)
    {
        return (sbyte*)((byte*)_Pnode + 69);
    }

    /// <summary>
    /// Left link at byte 0.
    /// </summary>
    internal unsafe static StandardNative.NativeRenderableNodes._Node** GetRenderableNodeLeft(StandardNative.NativeRenderableNodes._Node* _Pnode)
    {
        return (StandardNative.NativeRenderableNodes._Node**)_Pnode;
    }

    /// <summary>
    /// Right link at byte 8.
    /// </summary>
    internal unsafe static StandardNative.NativeRenderableNodes._Node** GetRenderableNodeRight(StandardNative.NativeRenderableNodes._Node* _Pnode)
    {
        return (StandardNative.NativeRenderableNodes._Node**)((byte*)_Pnode + 8);
    }

    /// <summary>
    /// Address of the root slot, which is the parent link of the head node at offset 24.
    /// </summary>
    internal unsafe static StandardNative.NativeRenderableNodes._Node** GetRenderableMapRoot(StandardNative.NativeRenderableMap* self)
    {
        return (StandardNative.NativeRenderableNodes._Node**)(*(int*)((byte*)self + 24) + 4);
    }

    /// <summary>
    /// Frees the node held in the owner's first 4 bytes.
    /// </summary>
    internal unsafe static void FreeRenderableNodeOwner(StandardNative.NativeRenderableNodeOwner* self)
    {
        delete((void*)(*(int*)self));
    }

    /// <summary>
    /// Same owner check as the other iterator tests; true when both point at the same node.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool RenderableMapIteratorEquals(StandardNative.NativeRenderableMap.const_iterator* self, StandardNative.NativeRenderableMap.const_iterator* _Right)
    {
        uint num = (uint)(*(int*)self);
        if (num == 0 || (int)num != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((byte*)self + 4) == *(int*)((byte*)_Right + 4);
    }

    /// <summary>
    /// Colour byte of an effect node, just before its nil flag.
    /// </summary>
    internal unsafe static sbyte* GetEffectNodeColor(StandardNative.NativeEffectNodes._Node* _Pnode)
    {
        return (sbyte*)((byte*)_Pnode + 128);
    }

    /// <summary>
    /// Parent link at byte 4.
    /// </summary>
    internal unsafe static StandardNative.NativeEffectNodes._Node** GetEffectNodeParent(StandardNative.NativeEffectNodes._Node* _Pnode)
    {
        return (StandardNative.NativeEffectNodes._Node**)((byte*)_Pnode + 4);
    }

    /// <summary>
    /// Frees the node; count is not used.
    /// </summary>
    internal unsafe static void DeallocateEffectNode(StandardNative.NativeEffectNodeAllocator* self, StandardNative.NativeEffectNodes._Node* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Colour byte of a renderable node, just before its nil flag.
    /// </summary>
    internal unsafe static sbyte* GetRenderableNodeColor(StandardNative.NativeRenderableNodes._Node* _Pnode)
    {
        return (sbyte*)((byte*)_Pnode + 68);
    }

    /// <summary>
    /// Parent link at byte 4.
    /// </summary>
    internal unsafe static StandardNative.NativeRenderableNodes._Node** GetRenderableNodeParent(StandardNative.NativeRenderableNodes._Node* _Pnode)
    {
        return (StandardNative.NativeRenderableNodes._Node**)((byte*)_Pnode + 4);
    }

    /// <summary>
    /// Frees the node; count is not used.
    /// </summary>
    internal unsafe static void DeallocateRenderableNode(StandardNative.NativeRenderableNodeAllocator* self, StandardNative.NativeRenderableNodes._Node* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Frees a whole subtree. For each node it erases the right subtree recursively, steps to the
    /// left child, destroys and frees the current node, and repeats until it reaches the nil
    /// sentinel. Recursion only follows right links, so stack depth stays within the tree height.
    /// Example: root R with left L and right X erases X, frees R, then handles L. A nil root does
    /// nothing.
    /// </summary>
    internal unsafe static void EraseEffectSubtree(StandardNative.NativeEffectMap* self, StandardNative.NativeEffectNodes._Node* _Rootnode)
    {
        StandardNative.NativeEffectNodes._Node* node = _Rootnode;
        if (*(sbyte*)((byte*)_Rootnode + 129) == 0)
        {
            do
            {
                EraseEffectSubtree(self, (StandardNative.NativeEffectNodes._Node*)(*(int*)((byte*)node + 8)));
                // The left child is read before the node is freed, because the node's memory is
                // gone after delete.
                node = (StandardNative.NativeEffectNodes._Node*)(*(int*)node);
                DestroyEffectNode(_Rootnode, 0u);
                delete(_Rootnode);
                _Rootnode = node;
            }
            while (*(sbyte*)((byte*)node + 129) == 0);
        }
    }

    /// <summary>
    /// Destroys the node's value without freeing the node itself.
    /// </summary>
    internal unsafe static void DestroyEffectNodeValue(StandardNative.NativeEffectNodeAllocator* self, StandardNative.NativeEffectNodes._Node* _Ptr)
    {
        DestroyEffectNode(_Ptr, 0u);
    }

    /// <summary>
    /// Same right-recursive, left-iterative erase for renderable map nodes, using the nil flag at
    /// byte 69.
    /// </summary>
    internal unsafe static void EraseRenderableSubtree(StandardNative.NativeRenderableMap* self, StandardNative.NativeRenderableNodes._Node* _Rootnode)
    {
        StandardNative.NativeRenderableNodes._Node* node = _Rootnode;
        if (*(sbyte*)((byte*)_Rootnode + 69) == 0)
        {
            do
            {
                EraseRenderableSubtree(self, (StandardNative.NativeRenderableNodes._Node*)(*(int*)((byte*)node + 8)));
                // The left link is saved before the node is destroyed and freed.
                node = (StandardNative.NativeRenderableNodes._Node*)(*(int*)node);
                DestroyRenderableNode(_Rootnode, 0u);
                delete(_Rootnode);
                _Rootnode = node;
            }
            while (*(sbyte*)((byte*)node + 69) == 0);
        }
    }

    /// <summary>
    /// Destroys the node's value without freeing the node.
    /// </summary>
    internal unsafe static void DestroyRenderableNodeValue(StandardNative.NativeRenderableNodeAllocator* self, StandardNative.NativeRenderableNodes._Node* _Ptr)
    {
        DestroyRenderableNode(_Ptr, 0u);
    }

    /// <summary>
    /// Exchanges two bytes; the same address on both sides is a no-op.
    /// </summary>
    internal unsafe static void SwapChars(sbyte* _Left, sbyte* _Right)
    {
        if (_Left != _Right)
        {
            sbyte b = *_Left;
            *_Left = *_Right;
            *_Right = b;
        }
    }

    /// <summary>
    /// Destroys a randomize effect through the base effect destructor.
    /// </summary>
    internal unsafe static void DisposeRandomizeEffect(GrfX.ImageFX.NativeRandomizeImageEffect* self)
    {
        DestroyImageEffect((GrfX.ImageFX.NativeImageEffect*)self);
    }

    /// <summary>
    /// Compares the GUIDs byte by byte from the first byte. The first differing byte decides: the
    /// result is true when left's byte is the larger one and false when it is the smaller. Equal
    /// GUIDs give false. Example: first bytes 0x20 and 0x10 give true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsGuidLess(GrfX.GUIDComparer* self, _GUID* left, _GUID* right)
    {
        byte* leftBytes = (byte*)left;
        byte* rightBytes = (byte*)right;
        for (int i = 0; i < 16; i++)
        {
            if (leftBytes[i] > rightBytes[i])
            {
                return true;
            }
            if (leftBytes[i] < rightBytes[i])
            {
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Runs the renderable destructor, then frees the memory only when bit 0 of flags is set, and
    /// returns self either way. Example: flags 1 destroys and frees; flags 0 only destroys in
    /// place.
    /// </summary>
    internal unsafe static void* DeleteRenderable(GrfX.NativeRenderable* self, uint flags)
    {
        DestroyRenderable(self);
        if ((flags & 1) != 0)
        {
            delete(self);
        }
        return (void*)self;
    }

    /// <summary>
    /// Drops the last pointer by moving the end pointer back 4 bytes. An empty list is left
    /// unchanged, and the renderable that was removed is not destroyed.
    /// </summary>
    internal unsafe static void PopBackRenderable(StandardNative.NativeRenderableList* self)
    {
        int num = *(int*)((byte*)self + 16);
        if ((num - *(int*)((byte*)self + 12) & -4) != 0)
        {
            *(int*)((byte*)self + 16) = num - 4;
        }
    }

    /// <summary>
    /// Begin iterator over the effect list: owner word plus the begin pointer, with the same range
    /// check as the renderable list.
    /// </summary>
    internal unsafe static StandardNative.NativeEffectListIterator* GetEffectListBegin(StandardNative.NativeEffectList* self, StandardNative.NativeEffectListIterator* result)
    {
        GrfX.ImageFX.NativeImageEffect** ptr = (GrfX.ImageFX.NativeImageEffect**)(*(int*)((byte*)self + 12));
        *(int*)result = 0;
        if (!((uint)ptr <= (uint)(*(int*)((byte*)self + 16))))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = *(int*)self;
        *(int*)((byte*)result + 4) = (int)ptr;
        return result;
    }

    /// <summary>
    /// End iterator over the effect list, with the end pointer; begin past end triggers the
    /// invalid-parameter handler.
    /// </summary>
    internal unsafe static StandardNative.NativeEffectListIterator* GetEffectListEnd(StandardNative.NativeEffectList* self, StandardNative.NativeEffectListIterator* result)
    {
        GrfX.ImageFX.NativeImageEffect** ptr = (GrfX.ImageFX.NativeImageEffect**)(*(int*)((byte*)self + 16));
        *(int*)result = 0;
        if (!((uint)(*(int*)((byte*)self + 12)) <= (uint)ptr))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = *(int*)self;
        *(int*)((byte*)result + 4) = (int)ptr;
        return result;
    }

    /// <summary>
    /// True when the effect list's begin and end pointers match, to the nearest 4-byte element.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsEffectListEmpty(StandardNative.NativeEffectList* self)
    {
        return (*(int*)((byte*)self + 16) - *(int*)((byte*)self + 12) & -4) == 0;
    }

    /// <summary>
    /// True when the region list's begin and end pointers match, to the nearest 4-byte element.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsRegionListEmpty(StandardNative.NativeRegionList* self)
    {
        return (*(int*)((byte*)self + 16) - *(int*)((byte*)self + 12) & -4) == 0;
    }

    /// <summary>
    /// Begin iterator over a GUID list: owner word plus begin pointer, checked against the end
    /// pointer.
    /// </summary>
    internal unsafe static StandardNative.NativeGuidListIterator* GetGuidListBegin(StandardNative.NativeGuidList* self, StandardNative.NativeGuidListIterator* result)
    {
        _GUID* ptr = (_GUID*)(*(int*)((byte*)self + 12));
        *(int*)result = 0;
        if (!((uint)ptr <= (uint)(*(int*)((byte*)self + 16))))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = *(int*)self;
        *(int*)((byte*)result + 4) = (int)ptr;
        return result;
    }

    /// <summary>
    /// End iterator over a GUID list, with the same check.
    /// </summary>
    internal unsafe static StandardNative.NativeGuidListIterator* GetGuidListEnd(StandardNative.NativeGuidList* self, StandardNative.NativeGuidListIterator* result)
    {
        _GUID* ptr = (_GUID*)(*(int*)((byte*)self + 16));
        *(int*)result = 0;
        if (!((uint)(*(int*)((byte*)self + 12)) <= (uint)ptr))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = *(int*)self;
        *(int*)((byte*)result + 4) = (int)ptr;
        return result;
    }

    /// <summary>
    /// Writes the head node (offset 24) and the owner word straight into the iterator, without
    /// constructing it first.
    /// </summary>
    internal unsafe static StandardNative.NativeIdMap.iterator* GetIdMapEnd(StandardNative.NativeIdMap* self, StandardNative.NativeIdMap.iterator* result)
    {
        *(int*)((byte*)result + 4) = *(int*)((byte*)self + 24);
        *(int*)result = *(int*)self;
        return result;
    }

    /// <summary>
    /// Initializes the iterator through its constant form and returns it.
    /// </summary>
    internal unsafe static StandardNative.NativeIdMap.iterator* InitIdMapIterator(StandardNative.NativeIdMap.iterator* self)
    {
        InitIdMapConstIterator((StandardNative.NativeIdMap.const_iterator*)self);
        return self;
    }

    /// <summary>
    /// Same owner check; true when both iterators point at the same id node.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IdMapIteratorEquals(StandardNative.NativeIdMap.const_iterator* self, StandardNative.NativeIdMap.const_iterator* _Right)
    {
        uint num = (uint)(*(int*)self);
        if (num == 0 || (int)num != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((byte*)self + 4) == *(int*)((byte*)_Right + 4);
    }

    /// <summary>
    /// Same owner check; true when the node pointers differ.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IdMapIteratorNotEquals(StandardNative.NativeIdMap.const_iterator* self, StandardNative.NativeIdMap.const_iterator* _Right)
    {
        uint num = (uint)(*(int*)self);
        if (num == 0 || (int)num != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return (*(int*)((byte*)self + 4) == *(int*)((byte*)_Right + 4)) ? false : true;
    }

    /// <summary>
    /// Same owner check for GUID list iterators; true when the element pointers differ.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool GuidListIteratorNotEquals(StandardNative.NativeGuidListConstIterator* self, StandardNative.NativeGuidListConstIterator* _Right)
    {
        uint num = (uint)(*(int*)self);
        if (num == 0 || (int)num != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return (*(int*)((byte*)self + 4) == *(int*)((byte*)_Right + 4)) ? false : true;
    }

    /// <summary>
    /// Same owner check for effect list iterators; true when both point at the same element.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool EffectListIteratorEquals(StandardNative.NativeEffectListConstIterator* self, StandardNative.NativeEffectListConstIterator* _Right)
    {
        uint num = (uint)(*(int*)self);
        if (num == 0 || (int)num != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((byte*)self + 4) == *(int*)((byte*)_Right + 4);
    }

    /// <summary>
    /// Frees the block whose pointer is in the buffer's first 4 bytes.
    /// </summary>
    internal unsafe static void FreeRegionBuffer(StandardNative.NativeRegionBuffer* self)
    {
        delete((void*)(*(int*)self));
    }

    /// <summary>
    /// Frees the block whose pointer is in the buffer's first 4 bytes.
    /// </summary>
    internal unsafe static void FreeGuidBuffer(StandardNative.NativeGuidBuffer* self)
    {
        delete((void*)(*(int*)self));
    }

    /// <summary>
    /// Writes the effect pointer *_Val into _Count slots and returns the address past them; a count
    /// of 0 returns _Ptr.
    /// </summary>
    internal unsafe static GrfX.ImageFX.NativeImageEffect** FillEffectRange(StandardNative.NativeEffectList* self, GrfX.ImageFX.NativeImageEffect** _Ptr, uint _Count, GrfX.ImageFX.NativeImageEffect** _Val)
    {
        GrfX.ImageFX.NativeImageEffect** ptr = _Ptr;
        uint i = _Count;
        if (_Count > 0)
        {
            do
            {
                *(int*)ptr = *(int*)_Val;
                i--;
                ptr++;
            }
            while (i > 0);
        }
        return (GrfX.ImageFX.NativeImageEffect**)((byte*)_Ptr + _Count * 4);
    }

    /// <summary>
    /// Writes the region pointer *_Val into _Count slots and returns the address past them; a count
    /// of 0 returns _Ptr.
    /// </summary>
    internal unsafe static Gdiplus.Region** FillRegionRange(StandardNative.NativeRegionList* self, Gdiplus.Region** _Ptr, uint _Count, Gdiplus.Region** _Val)
    {
        Gdiplus.Region** ptr = _Ptr;
        uint i = _Count;
        if (_Count > 0)
        {
            do
            {
                *(int*)ptr = *(int*)_Val;
                i--;
                ptr++;
            }
            while (i > 0);
        }
        return (Gdiplus.Region**)((byte*)_Ptr + _Count * 4);
    }

    /// <summary>
    /// Id map nodes keep the colour byte at 32 and the nil flag at 33, with links at 0, 4 and 8.
    /// </summary>
    internal unsafe static sbyte* GetIdNodeColor(StandardNative.NativeIdNodes._Node* _Pnode)
    {
        return (sbyte*)((byte*)_Pnode + 32);
    }

    internal unsafe static sbyte* GetIdNodeIsNil(StandardNative.NativeIdNodes._Node* _Pnode)
    {
        return (sbyte*)((byte*)_Pnode + 33);
    }

    /// <summary>
    /// Left link at byte 0.
    /// </summary>
    internal unsafe static StandardNative.NativeIdNodes._Node** GetIdNodeLeft(StandardNative.NativeIdNodes._Node* _Pnode)
    {
        return (StandardNative.NativeIdNodes._Node**)_Pnode;
    }

    /// <summary>
    /// Parent link at byte 4.
    /// </summary>
    internal unsafe static StandardNative.NativeIdNodes._Node** GetIdNodeParent(StandardNative.NativeIdNodes._Node* _Pnode)
    {
        return (StandardNative.NativeIdNodes._Node**)((byte*)_Pnode + 4);
    }

    /// <summary>
    /// Right link at byte 8.
    /// </summary>
    internal unsafe static StandardNative.NativeIdNodes._Node** GetIdNodeRight(StandardNative.NativeIdNodes._Node* _Pnode)
    {
        return (StandardNative.NativeIdNodes._Node**)((byte*)_Pnode + 8);
    }

    /// <summary>
    /// Address of the root slot in the head node at offset 24.
    /// </summary>
    internal unsafe static StandardNative.NativeIdNodes._Node** GetIdMapRoot(StandardNative.NativeIdMap* self)
    {
        return (StandardNative.NativeIdNodes._Node**)(*(int*)((byte*)self + 24) + 4);
    }

    /// <summary>
    /// Frees the node; count is not used.
    /// </summary>
    internal unsafe static void DeallocateIdNode(StandardNative.NativeIdNodeAllocator* self, StandardNative.NativeIdNodes._Node* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Frees the region pointer array; count is not used.
    /// </summary>
    internal unsafe static void DeallocateRegions(StandardNative.NativeValueHelperA* self, Gdiplus.Region** _Ptr, uint count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Frees the GUID array; count is not used.
    /// </summary>
    internal unsafe static void DeallocateGuids(StandardNative.NativeValueHelperB* self, _GUID* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Frees the effect pointer array; count is not used.
    /// </summary>
    internal unsafe static void DeallocateEffects(StandardNative.NativeEffectAllocator* self, GrfX.ImageFX.NativeImageEffect** _Ptr, uint count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Copies [_First, _Last) to _Ptr and returns _Ptr plus the byte count; it copies nothing when
    /// the range is empty.
    /// </summary>
    internal unsafe static GrfX.ImageFX.NativeImageEffect** CopyEffectsForward(StandardNative.NativeEffectList* self, GrfX.ImageFX.NativeImageEffect** _First, GrfX.ImageFX.NativeImageEffect** _Last, GrfX.ImageFX.NativeImageEffect** _Ptr)
    {
        uint num = (uint)(int)((byte*)_Last - (byte*)_First >> 2);
        int num2 = (int)num * 4;
        GrfX.ImageFX.NativeImageEffect** result = (GrfX.ImageFX.NativeImageEffect**)((byte*)_Ptr + num2);
        if (num > 0)
        {
            memmove_s(_Ptr, (uint)num2, _First, (uint)num2);
        }
        return result;
    }

    /// <summary>
    /// Copies [_First, _Last) to end at _Dest and returns the start of the copied block;
    /// overlapping ranges are allowed.
    /// </summary>
    internal unsafe static GrfX.ImageFX.NativeImageEffect** CopyEffectsBackward(GrfX.ImageFX.NativeImageEffect** _First, GrfX.ImageFX.NativeImageEffect** _Last, GrfX.ImageFX.NativeImageEffect** _Dest)
    {
        int num = (int)((byte*)_Last - (byte*)_First >> 2);
        int num2 = num * 4;
        GrfX.ImageFX.NativeImageEffect** ptr = (GrfX.ImageFX.NativeImageEffect**)((byte*)_Dest - num2);
        if (num > 0)
        {
            memmove_s(ptr, (uint)num2, _First, (uint)num2);
        }
        return ptr;
    }

    /// <summary>
    /// Copies region pointers forward and returns the address past the copy.
    /// </summary>
    internal unsafe static Gdiplus.Region** CopyRegionsForward(StandardNative.NativeRegionList* self, Gdiplus.Region** _First, Gdiplus.Region** _Last, Gdiplus.Region** _Ptr)
    {
        uint num = (uint)(int)((byte*)_Last - (byte*)_First >> 2);
        int num2 = (int)num * 4;
        Gdiplus.Region** result = (Gdiplus.Region**)((byte*)_Ptr + num2);
        if (num > 0)
        {
            memmove_s(_Ptr, (uint)num2, _First, (uint)num2);
        }
        return result;
    }

    /// <summary>
    /// Copies region pointers to end at _Dest and returns the start of the copied block.
    /// </summary>
    internal unsafe static Gdiplus.Region** CopyRegionsBackward(Gdiplus.Region** _First, Gdiplus.Region** _Last, Gdiplus.Region** _Dest)
    {
        int num = (int)((byte*)_Last - (byte*)_First >> 2);
        int num2 = num * 4;
        Gdiplus.Region** ptr = (Gdiplus.Region**)((byte*)_Dest - num2);
        if (num > 0)
        {
            memmove_s(ptr, (uint)num2, _First, (uint)num2);
        }
        return ptr;
    }

    /// <summary>
    /// Frees the node held in the owner's first 4 bytes.
    /// </summary>
    internal unsafe static void FreeIdNodeOwner(StandardNative.NativeIdNodeOwner* self)
    {
        delete((void*)(*(int*)self));
    }

    /// <summary>
    /// Same right-recursive, left-iterative erase as the other maps, using the nil flag at byte 33.
    /// These nodes are freed with no value destructor called.
    /// </summary>
    internal unsafe static void EraseIdSubtree(StandardNative.NativeIdMap* self, StandardNative.NativeIdNodes._Node* _Rootnode)
    {
        StandardNative.NativeIdNodes._Node* node = _Rootnode;
        if (*(sbyte*)((byte*)_Rootnode + 33) == 0)
        {
            do
            {
                EraseIdSubtree(self, (StandardNative.NativeIdNodes._Node*)(*(int*)((byte*)node + 8)));
                node = (StandardNative.NativeIdNodes._Node*)(*(int*)node);
                delete(_Rootnode);
                _Rootnode = node;
            }
            while (*(sbyte*)((byte*)node + 33) == 0);
        }
    }

    /// <summary>
    /// Destroys a key string as a native string.
    /// </summary>
    internal unsafe static void DestroyKeyString(StandardNative.NativeKeyString* self)
    {
        DestroyNativeValue((StandardNative.NativeValue*)self);
    }

    /// <summary>
    /// Destroys a mapped string as a native string.
    /// </summary>
    internal unsafe static void DestroyMappedString(StandardNative.NativeMappedString* self)
    {
        DestroyNativeValue((StandardNative.NativeValue*)self);
    }

    /// <summary>
    /// Frees the node held in the owner's first 4 bytes.
    /// </summary>
    internal unsafe static void FreeStringNodeOwner(StandardNative.NativeStringNodeOwner* self)
    {
        delete((void*)(*(int*)self));
    }

    /// <summary>
    /// String map nodes keep the colour byte at 44 and the nil flag at 45, with links at 0, 4 and 8
    /// and a mapped string at byte 12.
    /// </summary>
    internal unsafe static sbyte* GetStringNodeIsNil(StandardNative.NativeStringNodes._Node* _Pnode)
    {
        return (sbyte*)((byte*)_Pnode + 45);
    }

    /// <summary>
    /// Left link at byte 0.
    /// </summary>
    internal unsafe static StandardNative.NativeStringNodes._Node** GetStringNodeLeft(StandardNative.NativeStringNodes._Node* _Pnode)
    {
        return (StandardNative.NativeStringNodes._Node**)_Pnode;
    }

    /// <summary>
    /// Right link at byte 8.
    /// </summary>
    internal unsafe static StandardNative.NativeStringNodes._Node** GetStringNodeRight(StandardNative.NativeStringNodes._Node* _Pnode)
    {
        return (StandardNative.NativeStringNodes._Node**)((byte*)_Pnode + 8);
    }

    /// <summary>
    /// Address of the root slot in the head node at offset 24.
    /// </summary>
    internal unsafe static StandardNative.NativeStringNodes._Node** GetStringMapRoot(StandardNative.NativeStringMap* self)
    {
        return (StandardNative.NativeStringNodes._Node**)(*(int*)((byte*)self + 24) + 4);
    }

    /// <summary>
    /// Same owner check; true when both iterators point at the same string node.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool StringMapIteratorEquals(StandardNative.NativeStringMap.const_iterator* self, StandardNative.NativeStringMap.const_iterator* _Right)
    {
        uint num = (uint)(*(int*)self);
        if (num == 0 || (int)num != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((byte*)self + 4) == *(int*)((byte*)_Right + 4);
    }

    /// <summary>
    /// Colour byte of a string node.
    /// </summary>
    internal unsafe static sbyte* GetStringNodeColor(StandardNative.NativeStringNodes._Node* _Pnode)
    {
        return (sbyte*)((byte*)_Pnode + 44);
    }

    /// <summary>
    /// Parent link at byte 4.
    /// </summary>
    internal unsafe static StandardNative.NativeStringNodes._Node** GetStringNodeParent(StandardNative.NativeStringNodes._Node* _Pnode)
    {
        return (StandardNative.NativeStringNodes._Node**)((byte*)_Pnode + 4);
    }

    /// <summary>
    /// Frees the node; count is not used.
    /// </summary>
    internal unsafe static void DeallocateStringNode(StandardNative.NativeStringNodeAllocator* self, StandardNative.NativeStringNodes._Node* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Erases a string map subtree in the same way as the other maps, but destroys the native
    /// string at byte 12 of each node before freeing it. Without that step the string's own buffer
    /// would not be released.
    /// </summary>
    internal unsafe static void EraseStringSubtree(StandardNative.NativeStringMap* self, StandardNative.NativeStringNodes._Node* _Rootnode)
    {
        StandardNative.NativeStringNodes._Node* node = _Rootnode;
        if (*(sbyte*)((byte*)_Rootnode + 45) == 0)
        {
            do
            {
                EraseStringSubtree(self, (StandardNative.NativeStringNodes._Node*)(*(int*)((byte*)node + 8)));
                node = (StandardNative.NativeStringNodes._Node*)(*(int*)node);
                StandardNative.NativeMappedString* p = (StandardNative.NativeMappedString*)((byte*)_Rootnode + 12);
                DestroyNativeValue((StandardNative.NativeValue*)p);
                delete(_Rootnode);
                _Rootnode = node;
            }
            while (*(sbyte*)((byte*)node + 45) == 0);
        }
    }

    /// <summary>
    /// Destroys the string at byte 12 of the node without freeing the node.
    /// </summary>
    internal unsafe static void DestroyStringNodeValue(StandardNative.NativeStringNodeAllocator* self, StandardNative.NativeStringNodes._Node* _Ptr)
    {
        StandardNative.NativeMappedString* p = (StandardNative.NativeMappedString*)((byte*)_Ptr + 12);
        DestroyNativeValue((StandardNative.NativeValue*)p);
    }

    /// <summary>
    /// Copies the colours as ARGB values into a temporary buffer of count × 4 bytes, applies them
    /// with blendPositions to the native brush (offset 4), then frees the buffer. A count of zero
    /// or less, or null colours, returns InvalidParameter; a failed allocation returns OutOfMemory.
    /// Any non-Ok result is also stored in the brush's last-status field (offset 8). Example: 3
    /// colours need 12 bytes.
    /// </summary>
    internal unsafe static Gdiplus.Status SetLinearPresetColors(Gdiplus.LinearGradientBrush* self, Gdiplus.Color* presetColors, float* blendPositions, int count)
    {
        if (count > 0 && presetColors != null)
        {
            uint* ptr = (uint*)@new((uint)(count << 2));
            if (ptr != null)
            {
                uint* source = (uint*)presetColors;
                for (int i = 0; i < count; i++)
                {
                    ptr[i] = source[i];
                }
                Gdiplus.Status status = GdipSetLinePresetBlend((Gdiplus.GpLineGradient*)(*(int*)((byte*)self + 4)), ptr, blendPositions, count);
                Gdiplus.Status result;
                // The status field is written only on failure, so an earlier error stays recorded
                // after a later success.
                if (status != Gdiplus.Status.Ok)
                {
                    *(int*)((byte*)self + 8) = (int)status;
                    result = status;
                }
                else
                {
                    result = Gdiplus.Status.Ok;
                }
                delete(ptr);
                return result;
            }
            *(int*)((byte*)self + 8) = (int)Gdiplus.Status.OutOfMemory;
            return Gdiplus.Status.OutOfMemory;
        }
        *(int*)((byte*)self + 8) = (int)Gdiplus.Status.InvalidParameter;
        return Gdiplus.Status.InvalidParameter;
    }

    /// <summary>
    /// Deletes the native path held in the wrapper's first 4 bytes.
    /// </summary>
    internal unsafe static void DeleteGraphicsPath(Gdiplus.GraphicsPath* self)
    {
        GdipDeletePath((Gdiplus.GpPath*)(*(int*)self));
    }

    /// <summary>
    /// Same as SetLinearPresetColors, but for path gradients. Counts above 1073741823 request
    /// uint.MaxValue bytes, so the allocation fails instead of the size wrapping. Example: a count
    /// of 2^30 would need 2^32 bytes, which does not fit in 32 bits.
    /// </summary>
    internal unsafe static Gdiplus.Status SetPathPresetColors(Gdiplus.PathGradientBrush* self, Gdiplus.Color* presetColors, float* blendPositions, int count)
    {
        if (count > 0 && presetColors != null)
        {
            uint num;
            if ((uint)count <= 1073741823u)
            {
                num = (uint)(count << 2);
            }
            else
            {
                num = uint.MaxValue;
            }
            uint* ptr = (uint*)@new(num);
            if (ptr != null)
            {
                uint* source = (uint*)presetColors;
                for (int i = 0; i < count; i++)
                {
                    ptr[i] = source[i];
                }
                Gdiplus.Status status = GdipSetPathGradientPresetBlend((Gdiplus.GpPathGradient*)(*(int*)((byte*)self + 4)), ptr, blendPositions, count);
                Gdiplus.Status result;
                if (status != Gdiplus.Status.Ok)
                {
                    *(int*)((byte*)self + 8) = (int)status;
                    result = status;
                }
                else
                {
                    result = Gdiplus.Status.Ok;
                }
                delete(ptr);
                return result;
            }
            *(int*)((byte*)self + 8) = (int)Gdiplus.Status.OutOfMemory;
            return Gdiplus.Status.OutOfMemory;
        }
        *(int*)((byte*)self + 8) = (int)Gdiplus.Status.InvalidParameter;
        return Gdiplus.Status.InvalidParameter;
    }

    /// <summary>
    /// Frees the block whose pointer is in the buffer's first 4 bytes.
    /// </summary>
    internal unsafe static void FreeFloatBuffer(StandardNative.NativeFloatBuffer* self)
    {
        delete((void*)(*(int*)self));
    }

    /// <summary>
    /// Frees the block whose pointer is in the buffer's first 4 bytes.
    /// </summary>
    internal unsafe static void FreeColorBuffer(StandardNative.NativeColorBuffer* self)
    {
        delete((void*)(*(int*)self));
    }

    /// <summary>
    /// Writes the float *_Val into _Count slots and returns the address past them; a count of 0
    /// returns _Ptr.
    /// </summary>
    internal unsafe static float* FillFloatRange(StandardNative.NativeFloatList* self, float* _Ptr, uint _Count, float* _Val)
    {
        float* ptr = _Ptr;
        uint i = _Count;
        if (_Count > 0)
        {
            do
            {
                *ptr = *_Val;
                i--;
                ptr++;
            }
            while (i > 0);
        }
        return (float*)((byte*)_Ptr + _Count * 4);
    }

    /// <summary>
    /// Frees the float array; count is not used.
    /// </summary>
    internal unsafe static void DeallocateFloats(StandardNative.NativeValueHelperC* self, float* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Frees the colour array; count is not used.
    /// </summary>
    internal unsafe static void DeallocateColors(StandardNative.NativeValueHelperD* self, Gdiplus.Color* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Copies the floats in [_First, _Last) to _Ptr and returns the address past the copy; for
    /// example, 2 floats copy 8 bytes.
    /// </summary>
    internal unsafe static float* CopyFloatsForward(StandardNative.NativeFloatList* self, float* _First, float* _Last, float* _Ptr)
    {
        uint num = (uint)(int)((byte*)_Last - (byte*)_First >> 2);
        int num2 = (int)num * 4;
        float* result = (float*)((byte*)_Ptr + num2);
        if (num > 0)
        {
            memmove_s(_Ptr, (uint)num2, _First, (uint)num2);
        }
        return result;
    }

    /// <summary>
    /// Copies the floats to end at _Dest and returns the start of the copied block; overlapping
    /// ranges are allowed.
    /// </summary>
    internal unsafe static float* CopyFloatsBackward(float* _First, float* _Last, float* _Dest)
    {
        int num = (int)((byte*)_Last - (byte*)_First >> 2);
        int num2 = num * 4;
        float* ptr = (float*)((byte*)_Dest - num2);
        if (num > 0)
        {
            memmove_s(ptr, (uint)num2, _First, (uint)num2);
        }
        return ptr;
    }
}
