using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using GalriTia.Common.Base;
using GalriTia.Common.Extensions;

namespace GalriTia.Common.Setup
{
  /// <summary>
  /// This is a utility class to detect and restart processes that are using specific files or directories,
  /// and processes that depend on the latter.
  /// </summary>
  public static class RestartManager
  {
    #region Win32 types

    /// <summary>
    /// Win32 return codes; every Rm* call reports success as zero, and 234 means the supplied
    /// buffer was too small.
    /// </summary>
    private const uint ERROR_SUCCESS = 0;
    private const uint ERROR_MORE_DATA = 234;

    [DllImport("Rstrtmgr.dll", CharSet = CharSet.Unicode)]
    private static extern uint RmStartSession(out uint pSessionHandle, uint dwSessionFlags, string strSessionKey);

    [DllImport("Rstrtmgr.dll")]
    private static extern uint RmEndSession(uint dwSessionHandle);

    [DllImport("Rstrtmgr.dll", CharSet = CharSet.Unicode)]
    private static extern uint RmRegisterResources(uint dwSessionHandle, uint nFiles, string[] rgsFilenames,
      uint nApplications, RM_UNIQUE_PROCESS[] rgApplications, uint nServices, string[] rgsServiceNames);

    [DllImport("Rstrtmgr.dll")]
    private static extern uint RmGetList(uint dwSessionHandle, out uint pnProcInfoNeeded, ref uint pnProcInfo,
      [In, Out] RM_PROCESS_INFO[] rgAffectedApps, out uint lpdwRebootReasons);

    /// <summary>
    /// Declared with the default platform calling convention; the callback is always passed as null
    /// here, so no delegate lifetime has to be managed.
    /// </summary>
    [DllImport("Rstrtmgr.dll")]
    private static extern uint RmShutdown(uint dwSessionHandle, uint lActionFlags, RM_WRITE_STATUS_CALLBACK fnStatus);

    [DllImport("Rstrtmgr.dll")]
    private static extern uint RmRestart(uint dwSessionHandle, uint dwRestartFlags, RM_WRITE_STATUS_CALLBACK fnStatus);

    private enum RM_APP_TYPE
    {
      RmUnknownApp = 0,
      RmMainWindow = 1,
      RmOtherWindow = 2,
      RmService = 3,
      RmExplorer = 4,
      RmConsole = 5,
      RmCritical = 1000,
    }

    private delegate void RM_WRITE_STATUS_CALLBACK(uint nPercentComplete);

    [StructLayout(LayoutKind.Sequential)]
    private struct RM_UNIQUE_PROCESS
    {
      public uint dwProcessId;
      public System.Runtime.InteropServices.ComTypes.FILETIME ProcessStartTime;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct RM_PROCESS_INFO
    {
      public RM_UNIQUE_PROCESS Process;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
      public string strAppName;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
      public string strServiceShortName;
      public RM_APP_TYPE ApplicationType;
      public uint AppStatus;
      public uint TSSessionId;
      [MarshalAs(UnmanagedType.Bool)]
      public bool bRestartable;
    }

    #endregion

    /// <summary>
    /// True when at least one running process holds the file; every process found is disposed, so
    /// none leaks to the caller.
    /// </summary>
    public static bool IsProcessesUsingFile( string filePath )
    {
      bool isUsing = false;
      foreach( Process process in EnumerateProcessesUsingFiles( filePath ) )
      {
        if( process != null )
        {
          isUsing = true;
          process.Dispose();
        }
      }
      return isUsing;
    }

    /// <summary>
    /// Enumerates processes that are using the supplied file paths.
    /// </summary>
    /// <param name="filePaths">An enumeration of file paths.</param>
    /// <returns>An enumeration of processes.</returns>
    public static IEnumerable<Process> EnumerateProcessesUsingFiles( params string[] filePaths )
    {
      // Lazy iterator: nothing runs until enumeration starts, and the session stays open until
      // enumeration finishes or the enumerator is disposed.
      if( filePaths == null || !filePaths.Any() || !IsCompatible() )
      {
        yield break;
      }

      // Register the file stream with the Restart Manager.
      uint sessionHandle = 0;
      List<RestartManagerProcessInfo> processInfos = new List<RestartManagerProcessInfo>();

      try
      {
        if( !GetList( out sessionHandle, processInfos, filePaths ) )
        {
          // yield break inside try still runs the finally, so a session opened before GetList
          // failed is ended.
          yield break;
        }

        // Find the application that is locking the file.
        foreach( RestartManagerProcessInfo processInfo in processInfos )
        {
          Process process = null;
          try
          {
            // The process may have exited since RmGetList ran; GetProcessById then throws
            // ArgumentException and that entry is skipped.
            process = Process.GetProcessById( (int)processInfo.ProcessId );
          }
          catch( ArgumentException )
          {
          }

          if( process != null )
          {
            // The caller owns each yielded Process and must dispose it.
            yield return process;
          }
        }
      }
      finally
      {
        // End the Restart Manager session.
        EndSession( sessionHandle );
      }
    }

    /// <summary>
    /// Restarts all processes specified by the file paths, using the Restart Manager API.
    /// </summary>
    /// <param name="filePaths">One or more file paths to restart processes.</param>
    /// <returns>True if restart was successful; otherwise false</returns>
    public static bool RestartBlockedFilePaths( params string[] filePaths )
    {
      // Returns true when nothing holds the files, because shutdown and restart are skipped for an
      // empty list.
      if( !IsCompatible() )
      {
        return false;
      }

      // Register the file stream with the Restart Manager.
      uint sessionHandle = 0;

      List<RestartManagerProcessInfo> processInfos = new List<RestartManagerProcessInfo>();
      try
      {
        if( !GetList( out sessionHandle, processInfos, filePaths ) )
        {
          return false;
        }

        if( processInfos != null && processInfos.Any() )
        {
          if( !ShutdownSession( sessionHandle ) )
          {
            return false;
          }
        }

        // The restart result is ignored; once shutdown succeeded the method reports true even if
        // restart failed.
        if( processInfos != null && processInfos.Any() )
        {
          RestartSession( sessionHandle );
        }
      }
      finally
      {
        EndSession( sessionHandle );
      }

      return true;
    }

    /// <summary>
    /// Opens a session and fills processInfos. The handle is returned even on failure, so callers
    /// must always call EndSession on it.
    /// </summary>
    internal static bool GetList( out uint sessionHandle, IList<RestartManagerProcessInfo> processInfos, params string[] filePaths )
    {
      sessionHandle = 0;
      if( !IsCompatible() )
      {
        return false;
      }

      // Each call uses a fresh random key, so concurrent sessions never collide.
      uint result = RmStartSession( out sessionHandle, 0, Guid.NewGuid().ToString( "N" ) );
      if( result != ERROR_SUCCESS )
      {
        return false;
      }

      // Register the file stream with the Restart Manager.
      result = RmRegisterResources( sessionHandle, (uint)( filePaths != null ? filePaths.Length : 0 ), filePaths, 0, null, 0, null );
      if( result != ERROR_SUCCESS )
      {
        return false;
      }

      uint pnProcInfoNeeded = 0, pnProcInfo = 0;
      RM_PROCESS_INFO[] rgAffectedApps = null;

      // Loops until the buffer is large enough: the first call with a null buffer and a zero count
      // returns 234 with the needed size, and the array is then sized to it. If the count grows
      // between calls, 234 repeats and the array is resized again.
      do
      {
        result = RmGetList( sessionHandle, out pnProcInfoNeeded, ref pnProcInfo, rgAffectedApps, out _ );

        switch( result )
        {
          case ERROR_SUCCESS:
            break;

          case ERROR_MORE_DATA:
            // Create an array to store the process results
            rgAffectedApps = new RM_PROCESS_INFO[pnProcInfoNeeded];
            pnProcInfo = (uint)rgAffectedApps.Length;
            break;

          default:
            return false;
        }
      } while( result != ERROR_SUCCESS );

      // The array keeps its allocated length, so this assumes RmGetList filled every slot. It
      // stays null when nothing is locked.
      if( rgAffectedApps != null )
      {
        foreach( RM_PROCESS_INFO processInfo in rgAffectedApps )
        {
          processInfos.Add(
            new RestartManagerProcessInfo(
              processInfo.Process.dwProcessId,
              processInfo.strAppName,
              processInfo.strServiceShortName,
              processInfo.AppStatus,
              processInfo.TSSessionId,
              processInfo.bRestartable ) );
        }
      }

      return true;
    }

    internal static bool ShutdownSession( uint sessionHandle )
    {
      // Flag 1 forces shutdown of applications that do not respond to the shutdown request.
      var result = RmShutdown( sessionHandle, 1, null );
      return result == ERROR_SUCCESS;
    }

    internal static bool RestartSession( uint sessionHandle )
    {
      var result = RmRestart( sessionHandle, 0, null );
      return result == ERROR_SUCCESS;
    }

    internal static bool EndSession( uint sessionHandle )
    {
      var result = RmEndSession( sessionHandle );
      return result == ERROR_SUCCESS;
    }

    /// <summary>
    /// Check for compatibility.
    /// </summary>
    public static bool IsCompatible()
    {
      // The Restart Manager API exists only on Vista and later.
      return OSVersion.IsVistaOrHigher;
    }
  }
}
