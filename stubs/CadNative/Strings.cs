/*
 * Stand-in for ATL's wide strings. One layout serves CStringW, NativeStringW and SharedPathName: an
 * eight-byte slot holding a pointer to zero-terminated UTF-16 characters, or null for the empty
 * string. The characters sit in a block from the C heap that starts 8 bytes before them with the
 * 32-bit character count.
 */
using System;

internal unsafe partial class Module1
{
    private static readonly char* emptyString = (char*)New(2ul);

    internal static int GetStringLength(NativeStringW* str)
    {
        return str->m_pData == null ? 0 : *(int*)((byte*)str->m_pData - 8);
    }

    internal static char* GetStringBuffer(NativeStringW* str)
    {
        return str->m_pData;
    }

    /// <summary>The characters, zero-terminated; never null.</summary>
    internal static char* GetStringPointer(NativeStringW* str)
    {
        return str->m_pData == null ? emptyString : str->m_pData;
    }

    /// <summary>Sets the slot to a copy of value, releasing what it held.</summary>
    internal static void SetString(CStringW* str, string value)
    {
        ReleaseString(str);
        if (!string.IsNullOrEmpty(value))
        {
            byte* block = (byte*)New(8ul + 2ul * (ulong)(value.Length + 1));
            *(int*)block = value.Length;
            char* chars = (char*)(block + 8);
            for (int i = 0; i < value.Length; i++)
            {
                chars[i] = value[i];
            }
            ((NativeStringW*)str)->m_pData = chars;
        }
    }

    internal static void ConcatStrings(CStringW* target, CStringW* value)
    {
        SetString(target, ReadAtlString(target) + ReadAtlString(value));
    }

    /// <summary>Ordinal comparison of the string with zero-terminated characters.</summary>
    internal static int CompareNativeStrings(CStringW* str, char* other)
    {
        return string.CompareOrdinal(ReadAtlString(str), new string(other));
    }

    internal static void ReleaseString(CStringW* str)
    {
        NativeStringW* native = (NativeStringW*)str;
        if (native->m_pData != null)
        {
            DeletePointer((byte*)native->m_pData - 8);
            native->m_pData = null;
        }
    }

    internal static void AssignSharedPath(SharedPathName* target, SharedPathName* source)
    {
        SetString((CStringW*)target, ReadAtlString((CStringW*)source));
    }

    /// <summary>The target path becomes the source path taken relative to it.</summary>
    internal static void CombineSharedPaths(SharedPathName* target, SharedPathName* path)
    {
        SetString((CStringW*)target, System.IO.Path.Combine(ReadAtlString((CStringW*)target), ReadAtlString((CStringW*)path)));
    }
}
