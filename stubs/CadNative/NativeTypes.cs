/*
 * Stand-in for the native types of the CAD application, its libraries and the platform (C++ standard
 * library, ATL, Win32) that the module reaches through pointers. Most are opaque eight-byte slots;
 * those whose contents the stand-in functions read carry their fields.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CArchive { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CFragmentPath { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CObject { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CTFPDMWorkObject { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CVersion { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CVersionFileManager { }

/// <summary>One assembly item of a document: its GUID, amount and file.</summary>
[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
internal struct NomenclatureDataStruct
{
    internal _GUID m_guid;
    internal double m_amount;
    internal ATL.CStringW m_file;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TAppConfStatic { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct WindowHandle { }

/// <summary>A wide string: a pointer to UTF-16 characters, zero-terminated, whose length is the
/// 32-bit integer stored 8 bytes before the first character (see Module1.Strings.cs).</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NativeStringW
{
    /// <summary>
    /// In ATL, CStringW is never null: an empty string points at a shared empty buffer. Its length
    /// sits in a CStringData header that also holds the string manager, the allocated length and a
    /// reference count. In this stub, null means empty, only a 32-bit count precedes the
    /// characters, and blocks are not shared by reference counting.
    /// </summary>
    internal unsafe char* m_pData;
}

/// <summary>A path held as a wide string, laid out as NativeStringW.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SharedPathName
{
    internal unsafe char* m_pData;
}

/// <summary>An OLE container with its reference count.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct COLEContainer
{
    internal long m_dwRef;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct _GUID
{
    internal System.Guid m_value;
}

/// <summary>An icon: the resource it was loaded from and its size in pixels.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct HICON__
{
    /// <summary>
    /// In Win32, HICON__ holds a single unused int and an icon handle is opaque. This stub instead
    /// carries a resource id and a pixel size that can be read back.
    /// </summary>
    internal int m_resourceId;
    internal int m_size;
}

/// <summary>
/// The Win32 MSG also has time and pt fields after lParam. This struct ends at lParam, so it is
/// smaller than the real one.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
[NativeCppClass]
internal struct tagMSG
{
    internal System.IntPtr hwnd;
    internal uint message;
    internal ulong wParam;
    internal long lParam;
}

internal enum EForWhatOpen
{
    None,
    Read,
    Write
}

namespace ATL
{
    /// <summary>A time as seconds since 1970-01-01 in local time.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal partial struct CTime
    {
        internal long m_time;
    }
}

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct AtlStringTag { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ByteTag { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct CharValue { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct DoubleTag { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct DoubleValue { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct EntryAllocator { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct EntryVector { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct FloatValue { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct HandleVector { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct IntValue { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ItemVector { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ListEntry { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ListNode { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct LongValue { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct OwnedBuffer { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ShortValue { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct StringHolder { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct UIntTag { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct UIntValue { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ULongTag { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ULongValue { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct UShortTag { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct UShortValue { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct VariantHolder { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct VariantState { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct VariantStorage { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct VariantTag { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct VariantValue { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct VariantBase { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct _Ref_count_base { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct NomenclatureDataPointer { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct eu { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct hx { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct js { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct CommonUiControlList { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct DocumentReferenceList { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct NomenclatureStreamDataPointer { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct NomenclatureDataList { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ml { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct mm { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct mn { }

    /// <summary>
    /// In C++, std::monostate is an empty class of size 1. Here it takes 8 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct monostate { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct nf { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct nm { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct nn { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct no { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct np { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ns { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct nt { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct nu { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct nv { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ny { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct od { }
}

namespace z
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct __clr_placement_new_t { }
}

namespace tfio
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct MemoryStream { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct IReadStream { }
}

namespace TFM.SSE
{
    [StructLayout(LayoutKind.Sequential, Size = 128)]
    [NativeCppClass]
    internal struct Matrix4d { }
}

namespace TFlex
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ForWhatOpenFlag { }
}

namespace TFlex.Storage
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct DynamicBuffer { }
}

namespace TFlex.EventHandling
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct AssemblyTreeChangedArgs { }
}
