/// <summary>
/// Pairs a native commands repository pointer with its framework repository object and implements
/// disposal over them. Both the disposing path and the non-disposing path only set the two fields
/// to null. GC.KeepAlive keeps the object reachable until Dispose has finished.
/// </summary>
internal sealed class TFPDMCommandsRepositoryProxy : System.IDisposable
{
    protected unsafe TFPDMCommandsRepository* m_pTFRepository;

    protected TFlex.PdmFramework.Commands.IPdmCommandsRepository m_Repository;

    private unsafe void Destroy()
    {
        m_pTFRepository = null;
        m_Repository = null;
    }

    private unsafe void Cleanup()
    {
        m_pTFRepository = null;
        m_Repository = null;
    }

    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
            Destroy();
        else
        {
            Cleanup();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        System.GC.SuppressFinalize(this);
        System.GC.KeepAlive(this);
    }
}
