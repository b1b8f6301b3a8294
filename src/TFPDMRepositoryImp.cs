/*
 * Declares three eight-byte native-layout handles, for material sources, folder nodes and material
 * nodes. Each has a Destroy that passes its address to the matching native release routine in
 * Module1.
 */
using System.Runtime.InteropServices;

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct MaterialSourceHandle
{
    /// <summary>
    /// Untyped pointer, read only by the native release routine.
    /// </summary>
    private unsafe void* m_pProxy;

    public static unsafe void Destroy(MaterialSourceHandle* handle)
    {
        Module1.FreeMaterialSourceHandle(handle);
    }
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct FolderNodeHandle
{
    private unsafe TFPDMCopyObjectProxy* m_pProxy;

    public static unsafe void Destroy(FolderNodeHandle* handle)
    {
        Module1.FreeMaterialFolderNodeHandle(handle);
    }
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct MaterialNodeHandle
{
    /// <summary>
    /// Untyped accessor pointer, likewise freed only through the native routine.
    /// </summary>
    private unsafe void* pAccessor;

    public static unsafe void Destroy(MaterialNodeHandle* handle)
    {
        Module1.FreeMaterialNodeHandle(handle);
    }
}
