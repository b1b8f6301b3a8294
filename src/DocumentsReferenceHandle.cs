/// <summary>
/// Eight-byte native-layout handle around a configuration interface pointer. Destroy passes the
/// handle's address to the module's release routine.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct DocumentsReferenceHandle
{
    private unsafe TAppConfStatic* m_pInterface;

    public static unsafe void Destroy(DocumentsReferenceHandle* handle)
    {
        Module1.FreeDocumentsReferenceHandle(handle);
    }
}
