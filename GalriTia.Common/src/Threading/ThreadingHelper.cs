/*
 * Runs work on a thread-pool thread and posts the results, errors and follow-up actions to the WPF
 * application's dispatcher at the given priority. Exceptions from the work are caught on the
 * worker and handed to a handler on the UI thread. Without a handler, they are rethrown there
 * wrapped in InvalidOperationException. Every callback is queued with BeginInvoke, so the worker
 * never waits for the UI.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace GalriTia.Common.Threading
{
  public static class ThreadingHelper
  {
    public static void Invoke( Action asyncAction, Action postUiAction = null, Action<Exception> exceptionHandlingAction = null, DispatcherPriority priority = DispatcherPriority.Background )
    {
      ThreadPool.QueueUserWorkItem( state =>
      {
        Exception ex = null;
        try
        {
          asyncAction();
        }
        catch( Exception e )
        {
          ex = e;
        }

        // postUiAction is queued even when asyncAction threw, and ahead of the error callback at
        // the same priority.
        if( postUiAction != null )
        {
          Application.Current.Dispatcher.BeginInvoke( priority, postUiAction );
        }

        if( ex != null )
        {
          Application.Current.Dispatcher.BeginInvoke( priority, new Action( () =>
          {
            if( exceptionHandlingAction != null )
            {
              exceptionHandlingAction( ex );
            }
            else
            {
              // Throwing inside the dispatcher callback raises the error on the UI thread rather
              // than the pool thread.
              throw new InvalidOperationException( "Error while running async operation.", ex );
            }
          } ) );
        }
      } );
    }

    /// <summary>
    /// This overload catches nothing, so postUiAction runs only after asyncFunc returns normally.
    /// </summary>
    public static void Invoke<T>( Func<T> asyncFunc, Action<T> postUiAction, DispatcherPriority priority = DispatcherPriority.Background )
    {
      ThreadPool.QueueUserWorkItem( state =>
      {
        var result = asyncFunc();
        Application.Current.Dispatcher.BeginInvoke( priority, new Action( () => postUiAction( result ) ) );
      } );
    }

    public static void Invoke<T>( Func<T> asyncFunc, Action<Exception> exceptionHandlingAction, Action finallyAction = null, DispatcherPriority priority = DispatcherPriority.Background )
    {
      // Passes no postUiAction, so the result is dropped and only errors and finallyAction reach
      // the UI thread.
      Invoke( asyncFunc, null, exceptionHandlingAction, finallyAction, priority );
    }

    public static void Invoke<T>( Func<T> asyncFunc, Action<T> postUiAction, Action<Exception> exceptionHandlingAction, Action finallyAction = null, DispatcherPriority priority = DispatcherPriority.Background )
    {
      ThreadPool.QueueUserWorkItem( state =>
      {
        var result = default( T );
        Exception ex = null;

        try
        {
          result = asyncFunc();
        }
        catch( Exception e )
        {
          ex = e;
        }

        // One callback handles both outcomes, so finallyAction follows either the result or the
        // handled error.
        Application.Current.Dispatcher.BeginInvoke( priority, new Action( () =>
        {
          if( ex == null && postUiAction != null )
          {
            postUiAction( result );
          }
          else if( ex != null )
          {
            if( exceptionHandlingAction != null )
            {
              exceptionHandlingAction( ex );
            }
            else
            {
              // Throwing here leaves the lambda, so finallyAction below is skipped.
              throw new InvalidOperationException( "Error while running async operation.", ex );
            }
          }

          if( finallyAction != null )
          {
            finallyAction();
          }
        } ) );
      } );
    }

    /// <summary>
    /// Execute supplied action in UI thread.
    /// If no Application.Current is available, or ignoreCheckAccess is false and we are
    /// already in UI thread - then executes action straight away.
    /// </summary>
    /// <param name="uiAction">Action to execute.</param>
    /// <param name="priority">Dispatch priority of the job, defaults to DispatcherPriority.Background.</param>
    /// <param name="ignoreCheckAccess">When true - always dispatches the job asynchronously to the UI thread.</param>
    public static void InvokeInUi( Action uiAction, DispatcherPriority priority = DispatcherPriority.Background, bool ignoreCheckAccess = false )
    {
      if( Application.Current == null || ( !ignoreCheckAccess && Application.Current.CheckAccess() ) )
      {
        uiAction();
        return;
      }

      // BeginInvoke returns at once, and uiAction runs later on the UI thread.
      Application.Current.Dispatcher.BeginInvoke( priority, uiAction );
    }
  }
}
