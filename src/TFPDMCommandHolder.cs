/*
 * Wraps a native command pointer as a framework IPdmCommand whose Update does nothing. Explicit
 * disposal calls ReleaseCommand. The non-disposing path calls the public Dispose again, which then
 * takes the disposing branch.
 */
using TFlex.PdmFramework.Commands;

internal sealed partial class TFPDMCommandHolder : IPdmCommand, System.IDisposable
{
    internal unsafe TFPDMCommand* m_pCommand;

    /// <summary>
    /// Stores the pointer exactly as given, with no check for null.
    /// </summary>
    internal unsafe TFPDMCommandHolder(TFPDMCommand* pCommand)
    {
        m_pCommand = pCommand;
    }

    private void DisposeFromFinalizer()
    {
        ((System.IDisposable)this).Dispose();
    }

    public void Update(IPdmCommandsRepository sender, PdmCommandEventArgs args)
    {
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
            ReleaseCommand();
        else
        {
            DisposeFromFinalizer();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        System.GC.SuppressFinalize(this);
        // Keeps the holder reachable until disposal has run, so finalization cannot begin partway
        // through the call.
        System.GC.KeepAlive(this);
    }
}
