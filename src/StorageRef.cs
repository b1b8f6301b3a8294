/// <summary>
/// Wraps an eight-byte native storage handle. Assign copies one reference into another through a
/// native routine and skips a null target, and Release frees the handle natively.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct StorageRef
{
    private unsafe void* hStorage;

    public static unsafe void Assign(StorageRef* target, StorageRef* source)
    {
        if (target != null)
        {
            Module1.CopyStorageRef(target, source);
        }
    }

    public static unsafe void Release(StorageRef* storageRef)
    {
        Module1.ReleaseStorageRef(storageRef);
    }
}
