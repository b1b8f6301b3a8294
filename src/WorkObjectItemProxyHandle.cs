/// <summary>
/// Wraps a native work-object item proxy pointer with move semantics: MoveFrom gives the pointer to
/// the target and nulls the source, so only the target holds it. A null target leaves the source
/// unchanged.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct WorkObjectItemProxyHandle
{
    private unsafe TFPDMWorkObjectItemProxy* m_pProxy;

    public static unsafe void MoveFrom(WorkObjectItemProxyHandle* target, WorkObjectItemProxyHandle* source)
    {
        if (target != null)
        {
            TFPDMWorkObjectItemProxy* proxy = source->m_pProxy;
            source->m_pProxy = null;
            target->m_pProxy = proxy;
        }
    }
}
