/*
 * Reads a CAD document, given either a native document pointer or a file path, and exposes it to
 * the PDM framework as file description, link collection and nomenclature source. The factory
 * methods try the module's creator first and build the base reader only when that creator throws
 * TypeLoadException. Title and Collection call Load before returning, so their values are filled
 * on demand. FileName only strips the directory from the stored path.
 */
using TFlex.PdmFramework;
using TFlex.PdmFramework.Nomenclature;
using TFlex.PdmFramework.Repository;

internal partial class TFPDMFileReader : IFileReader, IFileLinkCollection, IFileType, IFileDescription, INomenclatureDataRepository
{
    protected bool m_bIs3D;

    protected bool m_bLoaded;

    protected bool m_bLoadLibrary;

    /// <summary>
    /// Comes from the factory. FileReaderFactory takes it from an AbsolutePathEx and uses false for
    /// any other path.
    /// </summary>
    protected bool m_bCheckLinkedFileExistence;

    protected string m_strName;

    /// <summary>
    /// Only the path constructor sets this. After the document-pointer constructor it stays null,
    /// and FileName then returns null.
    /// </summary>
    protected string m_strFileName;

    protected unsafe CTfw32Doc* m_pDocument;

    protected AbsolutePathCollection m_aAbsolutePaths;

    protected NomenclatureTreeNode m_assemblyTree;

    protected unsafe TFPDMFileReader(CTfw32Doc* pDocument, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool checkLinkedFileExistence)
    {
        m_bIs3D = false;
        m_bLoaded = false;
        m_bLoadLibrary = false;
        m_bCheckLinkedFileExistence = checkLinkedFileExistence;
        m_pDocument = pDocument;
        m_aAbsolutePaths = new AbsolutePathCollection();
    }

    protected unsafe TFPDMFileReader(string file, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool checkLinkedFileExistence)
    {
        m_bIs3D = false;
        m_bLoaded = false;
        m_bLoadLibrary = false;
        m_bCheckLinkedFileExistence = checkLinkedFileExistence;
        m_strFileName = file;
        m_pDocument = null;
        m_aAbsolutePaths = new AbsolutePathCollection();
    }

    public static unsafe TFPDMFileReader CreateFileReader(CTfw32Doc* pDocument, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool checkLinkedFileExistence)
    {
        TFPDMFileReader tFPDMFileReader;
        try
        {
            tFPDMFileReader = Module1.CreateFileReader(pDocument, checkLinkedFileExistence);
        }
        catch (System.TypeLoadException tE)
        {
            // Any exception other than TypeLoadException propagates to the caller.
            return new TFPDMFileReader(pDocument, checkLinkedFileExistence);
        }
        return tFPDMFileReader;
    }

    public static TFPDMFileReader CreateFileReader(string file, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool checkLinkedFileExistence)
    {
        TFPDMFileReader tFPDMFileReader;
        try
        {
            tFPDMFileReader = Module1.CreateFileReader(file, checkLinkedFileExistence);
        }
        catch (System.TypeLoadException tE)
        {
            return new TFPDMFileReader(file, checkLinkedFileExistence);
        }
        return tFPDMFileReader;
    }

    public virtual AbsolutePathCollection Collection
    {
        get
        {
            Load();
            return m_aAbsolutePaths;
        }
    }

    public virtual string Title
    {
        get
        {
            // When Load reports failure, the title is an empty string rather than the stored name.
            return Load() ? m_strName : "";
        }
    }

    public virtual string FileName
    {
        get
        {
            string fileName = System.IO.Path.GetFileName(m_strFileName);
            System.GC.KeepAlive(this);
            return fileName;
        }
    }

    public static IFileReader FileReaderFactory(AbsolutePath path)
    {
        // Example: a plain AbsolutePath gives false; an AbsolutePathEx passes on its own
        // CheckLinkedFileExistence flag.
        return CreateFileReader(path.Path, path is FileReading.AbsolutePathEx absolutePathEx && absolutePathEx.CheckLinkedFileExistence);
    }

    public bool LoadLibrary
    {
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        set
        {
            // Write-only from outside. Both constructors start it false.
            m_bLoadLibrary = value;
        }
    }
}
