/// <summary>
/// Holds a native nomenclature object proxy pointer and moves ownership in MoveFrom: the target
/// takes the pointer and the source is nulled, unless the target is null.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct NomenclatureObjectProxyHandle
{
    private unsafe TFPDMNomenclatureObjectProxy* m_pProxy;

    public static unsafe void MoveFrom(NomenclatureObjectProxyHandle* target, NomenclatureObjectProxyHandle* source)
    {
        if (target != null)
        {
            TFPDMNomenclatureObjectProxy* proxy = source->m_pProxy;
            source->m_pProxy = null;
            target->m_pProxy = proxy;
        }
    }
}
