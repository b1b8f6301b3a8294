internal sealed partial class TFAsyncCallbackHandler : System.IDisposable
{
    internal unsafe AsyncCallbackHandlerProxy* m_pHandler;

    private void DisposeFromFinalizer()
    {
        ((System.IDisposable)this).Dispose();
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
            ReleaseHandler();
        else
        {
            // Calls the public Dispose through the interface, which then takes the disposing
            // branch and calls ReleaseHandler.
            DisposeFromFinalizer();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        System.GC.SuppressFinalize(this);
        // Keeps the handler object alive up to this point, so its finalizer cannot run during
        // disposal.
        System.GC.KeepAlive(this);
    }
}
