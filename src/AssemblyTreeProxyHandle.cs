/// <summary>
/// Owns a native assembly-tree proxy pointer. MoveFrom hands the pointer to the target and nulls
/// the source. Release destroys the proxy only when a pointer is held, so releasing a moved-from
/// handle does nothing.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct AssemblyTreeProxyHandle
{
    private unsafe TFPDMAssemblyTreeProxy* m_pProxy;

    public static unsafe void MoveFrom(AssemblyTreeProxyHandle* target, AssemblyTreeProxyHandle* source)
    {
        if (target != null)
        {
            TFPDMAssemblyTreeProxy* proxy = source->m_pProxy;
            source->m_pProxy = null;
            target->m_pProxy = proxy;
        }
    }

    public static unsafe void Release(AssemblyTreeProxyHandle* handle)
    {
        TFPDMAssemblyTreeProxy* proxy = handle->m_pProxy;
        if (proxy != null)
        {
            Module1.DestroyProxy((TFPDMProxy*)proxy);
        }
    }
}
