/*
 * Stand-in for the CAD application's document. It reads one plain text format of its own, a line
 * each, '#' starting a comment:
 *   name: Gearbox                     the document's name
 *   3d: yes                           whether it is a 3D document (yes or no)
 *   guid: <GUID>                      the document's own assembly GUID
 *   link: parts/shaft.grb             a linked file, relative to the document's folder or absolute
 *   item: <GUID> <amount> <file>      an assembly item; two more spaces of indent than the item
 *                                     before it make it that item's child
 * A CTfw32Doc slot holds a GCHandle to the CadDocument read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CTfw32Doc
{
    internal IntPtr m_hDocument;
}

internal sealed class CadDocument
{
    internal sealed class AssemblyItem
    {
        internal Guid Guid;
        internal double Amount;
        internal string File;
        internal readonly List<AssemblyItem> Children = new List<AssemblyItem>();
    }

    internal string Path;
    internal string Name;
    internal bool Is3D;
    internal Guid Guid;
    internal readonly List<string> Links = new List<string>();
    internal readonly List<AssemblyItem> Items = new List<AssemblyItem>();

    /// <summary>The document in the file, or null when it is missing or not a document.</summary>
    internal static CadDocument Read(string path)
    {
        if (string.IsNullOrEmpty(path) || !System.IO.File.Exists(path))
        {
            return null;
        }
        var document = new CadDocument { Path = System.IO.Path.GetFullPath(path) };
        var parents = new List<List<AssemblyItem>> { document.Items };
        bool named = false;
        foreach (string line in System.IO.File.ReadAllLines(path))
        {
            string text = line.Trim();
            int colon = text.IndexOf(':');
            if (text.Length == 0 || text[0] == '#')
            {
                continue;
            }
            if (colon < 0)
            {
                return null;
            }
            string key = text.Substring(0, colon).Trim();
            string value = text.Substring(colon + 1).Trim();
            switch (key)
            {
                case "name":
                    document.Name = value;
                    named = true;
                    break;
                case "3d":
                    document.Is3D = value == "yes";
                    break;
                case "guid":
                    if (!Guid.TryParse(value, out document.Guid))
                    {
                        return null;
                    }
                    break;
                case "link":
                    document.Links.Add(value);
                    break;
                case "item":
                    string[] parts = value.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                    var item = new AssemblyItem();
                    int level = (line.Length - line.TrimStart().Length) / 2;
                    if (parts.Length < 3 || level >= parents.Count || !Guid.TryParse(parts[0], out item.Guid)
                        || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out item.Amount))
                    {
                        return null;
                    }
                    item.File = parts[2];
                    parents[level].Add(item);
                    parents.RemoveRange(level + 1, parents.Count - level - 1);
                    parents.Add(item.Children);
                    break;
                default:
                    return null;
            }
        }
        return named ? document : null;
    }
}

internal unsafe partial class Module1
{
    /// <summary>Opens the document in a file; null when it cannot be read.</summary>
    internal static CTfw32Doc* OpenDocument(string path)
    {
        CadDocument document = CadDocument.Read(path);
        if (document == null)
        {
            return null;
        }
        CTfw32Doc* pDocument = (CTfw32Doc*)New((ulong)sizeof(CTfw32Doc));
        pDocument->m_hDocument = GCHandle.ToIntPtr(GCHandle.Alloc(document));
        return pDocument;
    }

    internal static CadDocument GetDocument(CTfw32Doc* pDocument)
    {
        return (CadDocument)GCHandle.FromIntPtr(pDocument->m_hDocument).Target;
    }

    internal static void CloseDocument(CTfw32Doc* pDocument)
    {
        GCHandle.FromIntPtr(pDocument->m_hDocument).Free();
        DeletePointer(pDocument);
    }

    /// <summary>Fills an item's native data; ClearNomenclatureData releases it.</summary>
    internal static void GetNomenclatureData(Guid guid, double amount, string file, NomenclatureDataStruct* data)
    {
        data->m_guid.m_value = guid;
        data->m_amount = amount;
        SetString(&data->m_file, file);
    }
}
