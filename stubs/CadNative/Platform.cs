/*
 * Stand-in for the platform under the module: the C runtime heap and exit list, the MFC throws and
 * resource look-ups, the Win32 icon, message and GUID calls, and ATL's time. Memory comes from the
 * platform C library's heap (msvcrt.dll is mapped to it by PdmIntegration.dll.config), the same heap
 * that the module's delete imports free into.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "calloc")]
    private static extern void* calloc(ulong count, ulong size);

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "free")]
    private static extern void free(void* p);

    private static readonly Dictionary<string, uint> registeredMessages = new Dictionary<string, uint>();

    /// <summary>The window procedures that DispatchMessageW hands messages to, by window.</summary>
    internal static readonly Dictionary<IntPtr, Func<uint, ulong, long, long>> WindowProcedures = new Dictionary<IntPtr, Func<uint, ulong, long, long>>();

    private static void* applicationObject;

    /// <summary>operator new: zeroed memory from the C heap; failure throws the memory exception.</summary>
    internal static void* New(ulong size)
    {
        void* p = calloc(1ul, size == 0ul ? 1ul : size);
        if (p == null)
        {
            AfxThrowMemoryException();
        }
        return p;
    }

    /// <summary>
    /// The big-block path: 32-byte aligned, with the block's own start kept in the 8 bytes before
    /// the pointer returned, for DeallocateBytes to find.
    /// </summary>
    internal static void* AllocateBigBlock(ulong size)
    {
        byte* block = (byte*)New(size + 39ul);
        byte* aligned = (byte*)(((ulong)block + 39ul) & ~31ul);
        ((void**)aligned)[-1] = block;
        return aligned;
    }

    /// <summary>Frees what AllocateBytes gave for the same byte count.</summary>
    internal static void DeallocateBytes(void* p, ulong size)
    {
        free(size >= 4096ul ? ((void**)p)[-1] : p);
    }

    /// <summary>Adds a function to the list that runs at process exit.</summary>
    internal static int _atexit_m(delegate*<void> function)
    {
        IntPtr pointer = (IntPtr)function;
        AppDomain.CurrentDomain.ProcessExit += (sender, args) => ((delegate*<void>)pointer)();
        return 0;
    }

    /// <summary>An exception_ptr holds a GCHandle to the exception; destroying it frees that.</summary>
    internal static void __ExceptionPtrDestroy(void* exceptionPtr)
    {
        long handle = *(long*)exceptionPtr;
        if (handle != 0L)
        {
            GCHandle.FromIntPtr(new IntPtr(handle)).Free();
        }
        ((long*)exceptionPtr)[0] = 0L;
        ((long*)exceptionPtr)[1] = 0L;
    }

    internal static void AfxThrowMemoryException()
    {
        throw new OutOfMemoryException();
    }

    internal static void AfxThrowOleException(int hr)
    {
        throw new COMException("OLE error 0x" + hr.ToString("X8"), hr);
    }

    /// <summary>The application object, made on first use.</summary>
    internal static void* GetWinApp()
    {
        if (applicationObject == null)
        {
            applicationObject = New(8ul);
        }
        return applicationObject;
    }

    /// <summary>The module that holds the application's resources.</summary>
    internal static void* AfxFindResourceHandle(ulong name, ulong type)
    {
        return GetWinApp();
    }

    internal static HICON__* LoadIconW(void* instance, ulong name)
    {
        HICON__* icon = (HICON__*)New((ulong)sizeof(HICON__));
        icon->m_resourceId = (int)name;
        icon->m_size = 32;
        return icon;
    }

    /// <summary>A copy of the icon at the size asked for; LR_COPYDELETEORG (8) frees the original.</summary>
    internal static void* CopyImage(HICON__* image, uint type, int width, int height, uint flags)
    {
        HICON__* copy = (HICON__*)New((ulong)sizeof(HICON__));
        copy->m_resourceId = image->m_resourceId;
        copy->m_size = width;
        if ((flags & 8u) != 0u)
        {
            free(image);
        }
        return copy;
    }

    /// <summary>The same name always gives the same id, from 0xC000 up.</summary>
    internal static uint RegisterWindowMessageW(string name)
    {
        lock (registeredMessages)
        {
            if (!registeredMessages.TryGetValue(name, out uint id))
            {
                id = 0xC000u + (uint)registeredMessages.Count;
                registeredMessages.Add(name, id);
            }
            return id;
        }
    }

    /// <summary>Hands the message to its window's procedure; 0 when the window has none.</summary>
    internal static long DispatchMessageW(tagMSG* message)
    {
        return WindowProcedures.TryGetValue(message->hwnd, out Func<uint, ulong, long, long> procedure)
            ? procedure(message->message, message->wParam, message->lParam)
            : 0L;
    }

    internal static int IsEqualGUID(_GUID* first, _GUID* second)
    {
        return first->m_value == second->m_value ? 1 : 0;
    }

    internal static void InitializeCTime(ATL.CTime* time, int year, int month, int day, int hour, int minute, int second, int daylightSaving)
    {
        time->m_time = new DateTimeOffset(new DateTime(year, month, day, hour, minute, second, DateTimeKind.Local)).ToUnixTimeSeconds();
    }
}

namespace ATL
{
    internal partial struct CTime
    {
        internal DateTime ToDateTime()
        {
            return DateTimeOffset.FromUnixTimeSeconds(m_time).LocalDateTime;
        }
    }
}
