/*
 * The native parts of the disposable wrappers: each holds native proxies that it releases once, and
 * a finalizer that takes the non-disposing branch of Dispose.
 */
internal sealed partial class TFPDMCommandHolder
{
    ~TFPDMCommandHolder()
    {
        Dispose(false);
    }

    /// <summary>
    /// Nulling the field right after DestroyProxy makes any later call a no-op, so the command
    /// proxy is destroyed at most once, however many times this method runs.
    /// </summary>
    private unsafe void ReleaseCommand()
    {
        if (m_pCommand != null)
        {
            Module1.DestroyProxy((TFPDMProxy*)m_pCommand);
            m_pCommand = null;
        }
    }
}

internal sealed partial class TFAsyncCallbackHandler
{
    ~TFAsyncCallbackHandler()
    {
        Dispose(false);
    }

    /// <summary>
    /// The callback handler proxy is released once in the same way as in ReleaseCommand.
    /// </summary>
    private unsafe void ReleaseHandler()
    {
        if (m_pHandler != null)
        {
            Module1.DestroyProxy((TFPDMProxy*)m_pHandler);
            m_pHandler = null;
        }
    }
}

namespace ExplorerCommands
{
    internal sealed partial class TFExplorerCommandDelegateHandler
    {
        ~TFExplorerCommandDelegateHandler()
        {
            Dispose(false);
        }

        /// <summary>
        /// The handler and control proxies are checked and nulled separately, so either one may
        /// already be null, and a repeat call destroys neither of them again.
        /// </summary>
        private unsafe void ReleaseHandler()
        {
            if (m_pHandler != null)
            {
                Module1.DestroyProxy((TFPDMProxy*)m_pHandler);
                m_pHandler = null;
            }
            if (m_pControl != null)
            {
                Module1.DestroyProxy((TFPDMProxy*)m_pControl);
                m_pControl = null;
            }
        }
    }
}
