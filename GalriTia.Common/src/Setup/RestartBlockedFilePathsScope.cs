/*
 * Stops the processes that hold the given files while the scope is built, and restarts them when
 * it is disposed, so the files can be changed in between. The Restart Manager session stays open
 * until Dispose ends it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalriTia.Common.Setup
{
  public class RestartBlockedFilePathsScope : IDisposable
  {
    private uint sessionHandle;
    private List<RestartManagerProcessInfo> processInfos = new List<RestartManagerProcessInfo>();

    public RestartBlockedFilePathsScope( params string[] filePaths )
    {
      if( !RestartManager.GetList( out sessionHandle, processInfos, filePaths ) )
      {
        // Dispose still ends the session with whatever handle GetList set.
        IsInvalid = true;
        return;
      }

      if( processInfos != null && processInfos.Any() )
      {
        if( !RestartManager.ShutdownSession( sessionHandle ) )
        {
          IsInvalid = true;
          return;
        }
      }
    }

    public bool IsInvalid { get; private set; }

    public bool CancelRestart { get; private set; }

    public void Dispose()
    {
      // Restart only if shutdown ran; an empty process list stopped nothing.
      if( !IsInvalid && !CancelRestart && processInfos != null && processInfos.Any() )
      {
        RestartManager.RestartSession( sessionHandle );
      }

      RestartManager.EndSession( sessionHandle );
    }
  }
}
