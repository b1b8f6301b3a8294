/*
 * Mirrors a sixteen-byte native exception pointer record and forwards its destruction, by raw
 * address, to the module's native destroy routine.
 */
namespace std
{
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct exception_ptr
    {
        private unsafe void* ptr;

        public static unsafe void Destroy(exception_ptr* exceptionPtr)
        {
            Module1.__ExceptionPtrDestroy((void*)exceptionPtr);
        }
    }
}
