/// <summary>
/// Native-layout reference to a work object. Release passes its address to the module's
/// FreeGcHandle routine.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct NativeResourceRef
{
    private unsafe CTFPDMWorkObject* m_pTFObject;

    public static unsafe void Release(NativeResourceRef* reference)
    {
        Module1.FreeGcHandle(reference);
    }
}
