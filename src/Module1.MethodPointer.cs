internal partial class Module1
{
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe delegate*<void*> GetMethodPointer(delegate*<void*> methodToken)
    {
        // Resolves a method through the module this code was loaded from.
        System.ModuleHandle moduleHandle = GetCurrentModuleHandle();
        // The pointer's numeric value is treated as a metadata method token and resolved to a
        // runtime method handle.
        System.RuntimeMethodHandle methodHandle = moduleHandle.ResolveMethodHandle((int)(nint)methodToken);
        System.IntPtr functionPointer = methodHandle.GetFunctionPointer();
        // Returns the method's entry address as a callable function pointer.
        return (delegate*<void*>)functionPointer.ToPointer();
    }
}
