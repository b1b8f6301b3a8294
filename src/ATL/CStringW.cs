/*
 * Declares an eight-byte native-layout reference whose release is forwarded, by address, to the
 * module's native string release routine.
 */
namespace ATL
{
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct CStringW
    {
        private unsafe void* m_pData;

        public static unsafe void ReleaseNative(CStringW* reference)
        {
            Module1.ReleaseString(reference);
        }
    }
}
