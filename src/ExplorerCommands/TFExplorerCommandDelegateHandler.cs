/*
 * Disposable wrapper over a native handler pointer and a control pointer. The disposing and
 * non-disposing paths both call ReleaseHandler in the same way.
 */
namespace ExplorerCommands
{
    internal sealed partial class TFExplorerCommandDelegateHandler : System.IDisposable
    {
        internal unsafe ExplorerCommandHandlerProxy* m_pHandler;

        internal unsafe ExplorerControlProxy* m_pControl;

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
                ReleaseHandler();
            else
            {
                ReleaseHandler();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
            // Holds the wrapper reachable until disposal completes.
            System.GC.KeepAlive(this);
        }
    }
}
