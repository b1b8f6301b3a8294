/*
 * Loading of the file reader: reads the CAD document once, from the document pointer or from the
 * path, into the name, the 3D flag, the linked files as absolute paths and the assembly tree.
 */
using System.Collections.Generic;
using System.IO;
using TFlex.PdmFramework.Nomenclature;
using TFlex.PdmFramework.Repository;

internal partial class TFPDMFileReader
{
    public virtual NomenclatureTreeNode AssemblyTree
    {
        get
        {
            Load();
            return m_assemblyTree;
        }
    }

    /// <summary>
    /// False when the document cannot be read. Linked files resolve against the document's folder;
    /// with m_bCheckLinkedFileExistence only existing ones are kept, except while the reader loads
    /// for a copy (m_bLoadLibrary), when the linked files are the ones still to be fetched.
    /// </summary>
    protected unsafe bool Load()
    {
        if (m_bLoaded)
        {
            return true;
        }
        CTfw32Doc* pDocument = m_pDocument != null ? m_pDocument : Module1.OpenDocument(m_strFileName);
        if (pDocument == null)
        {
            return false;
        }
        try
        {
            CadDocument document = Module1.GetDocument(pDocument);
            m_strName = document.Name;
            m_bIs3D = document.Is3D;
            string folder = Path.GetDirectoryName(document.Path);
            foreach (string link in document.Links)
            {
                string path = Path.GetFullPath(Path.Combine(folder, link));
                if (!m_bCheckLinkedFileExistence || m_bLoadLibrary || File.Exists(path))
                {
                    m_aAbsolutePaths.Add(new AbsolutePath(path));
                }
            }
            m_assemblyTree = CreateTreeNode(document.Guid, 1.0, document.Path, null);
            AddItems(document.Items, m_assemblyTree, folder);
            m_bLoaded = true;
            return true;
        }
        finally
        {
            if (pDocument != m_pDocument)
            {
                Module1.CloseDocument(pDocument);
            }
        }
    }

    private void AddItems(List<CadDocument.AssemblyItem> items, NomenclatureTreeNode parent, string folder)
    {
        foreach (CadDocument.AssemblyItem item in items)
        {
            NomenclatureTreeNode node = CreateTreeNode(item.Guid, item.Amount, Path.GetFullPath(Path.Combine(folder, item.File)), parent);
            AddItems(item.Children, node, folder);
        }
    }

    private static unsafe NomenclatureTreeNode CreateTreeNode(System.Guid guid, double amount, string file, NomenclatureTreeNode parent)
    {
        NomenclatureDataStruct data = default;
        Module1.GetNomenclatureData(guid, amount, file, &data);
        try
        {
            return Module1.CreateNomenclatureTreeNode(&data, parent);
        }
        finally
        {
            Module1.ClearNomenclatureData(&data);
        }
    }
}

internal class TFPDMFileReaderEx : TFPDMFileReader
{
    internal unsafe TFPDMFileReaderEx(CTfw32Doc* pDocument, bool checkLinkedFileExistence) : base(pDocument, checkLinkedFileExistence)
    {
    }

    internal TFPDMFileReaderEx(string file, bool checkLinkedFileExistence) : base(file, checkLinkedFileExistence)
    {
    }
}
