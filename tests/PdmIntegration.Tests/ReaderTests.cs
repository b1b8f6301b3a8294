/*
 * Provides the helpers every test class uses to write small text documents into fresh temporary
 * folders, with Gearbox as the shared sample. The tests read documents through
 * TFPDMFileReader.FileReaderFactory and cast the reader to the interfaces it implements to check
 * title, file name, links and the assembly tree. They also cover link checking, unreadable input,
 * loading once per reader and reading an already open document through its pointer.
 */
using System;
using System.IO;
using System.Linq;
using TFlex.PdmFramework.Nomenclature;
using TFlex.PdmFramework.Repository;
using Xunit;

public class ReaderTests
{
    internal static string WriteDocument(string folder, string name, string text)
    {
        string path = Path.Combine(folder, name);
        // This creates subfolders named inside the file name, such as "parts" in
        // "parts/shaft.grb".
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
        return path;
    }

    internal static string NewFolder()
    {
        // The "N" format gives 32 hex digits with no hyphens, so each call gets its own new folder
        // under pdm-tests.
        string folder = Path.Combine(Path.GetTempPath(), "pdm-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>
    /// Gearbox has one relative link and one absolute link to a file that never exists. Each item
    /// line gives a guid, an amount and a path, and a two-space indent nests the key item under the
    /// shaft.
    /// </summary>
    internal const string Gearbox = "# gearbox\nname: Gearbox\n3d: yes\nguid: aaaaaaaa-0000-0000-0000-000000000001\nlink: parts/shaft.grb\nlink: /missing/nut.grb\n"
        + "item: bbbbbbbb-0000-0000-0000-000000000002 2 parts/shaft.grb\n  item: cccccccc-0000-0000-0000-000000000003 1.5 parts/key.grb\n"
        + "item: dddddddd-0000-0000-0000-000000000004 4 parts/bolt.grb\n";

    private static IFileReader Read(string path, bool checkLinks)
    {
        // AbsolutePathEx with true makes the reader keep only links to existing files, while a
        // plain AbsolutePath keeps all links, as LinkCheckKeepsOnlyExistingFiles shows.
        return TFPDMFileReader.FileReaderFactory(checkLinks ? new FileReading.AbsolutePathEx(path, true) : new AbsolutePath(path));
    }

    [Fact]
    public void ReadsTitleLinksAndAssemblyTreeThroughTheFactory()
    {
        string folder = NewFolder();
        string path = WriteDocument(folder, "gearbox.grb", Gearbox);
        IFileReader reader = Read(path, false);
        Assert.IsType<TFPDMFileReaderEx>(reader);
        Assert.Equal("Gearbox", ((IFileDescription)reader).Title);
        Assert.Equal("gearbox.grb", ((IFileDescription)reader).FileName);
        // The relative link is resolved against the document's folder, while the absolute link is
        // kept as written.
        Assert.Equal(new[] { Path.Combine(folder, "parts", "shaft.grb"), "/missing/nut.grb" }, ((IFileLinkCollection)reader).Collection.Select(link => link.Path));
        NomenclatureTreeNode tree = ((INomenclatureDataRepository)reader).AssemblyTree;
        Assert.Equal(path, tree.Data.FilePath);
        Assert.Equal(new[] { 2.0, 4.0 }, tree.Children.Select(child => child.Amount));
        NomenclatureTreeNode key = tree.Children[0].Children.Single();
        Assert.Equal(new Guid("cccccccc-0000-0000-0000-000000000003"), key.Guid);
        // The identifier prints as the bare hyphenated guid.
        Assert.Equal("cccccccc-0000-0000-0000-000000000003", key.Identifier.ToString());
        Assert.Equal(1.5, key.Amount);
        Assert.Same(tree.Children[0], key.Parent);
        // Item paths are also resolved against the document's folder.
        Assert.Equal(Path.Combine(folder, "parts", "key.grb"), key.Data.FilePath);
    }

    [Fact]
    public void LinkCheckKeepsOnlyExistingFiles()
    {
        string folder = NewFolder();
        string path = WriteDocument(folder, "gearbox.grb", Gearbox);
        WriteDocument(folder, "parts/shaft.grb", "name: Shaft\n");
        // Only shaft.grb exists, so the check drops the missing nut link and one link is left.
        Assert.Equal(2, ((IFileLinkCollection)Read(path, false)).Collection.Count);
        Assert.Equal(new[] { Path.Combine(folder, "parts", "shaft.grb") }, ((IFileLinkCollection)Read(path, true)).Collection.Select(link => link.Path));
        var copying = (TFPDMFileReader)Read(path, true);
        // With LoadLibrary set, both links come back even though link checking was requested.
        copying.LoadLibrary = true;
        Assert.Equal(2, ((IFileLinkCollection)copying).Collection.Count);
    }

    [Fact]
    public void UnreadableDocumentGivesAnEmptyTitle()
    {
        string folder = NewFolder();
        // A missing file, a file with no recognised lines, and a file with a bad item guid all
        // give an empty title, no links and a null tree. The bad guid therefore discards the name
        // line as well.
        foreach (string path in new[] { Path.Combine(folder, "absent.grb"), WriteDocument(folder, "text.grb", "just some text\n"), WriteDocument(folder, "bad.grb", "name: X\nitem: not-a-guid 1 a.grb\n") })
        {
            IFileReader reader = Read(path, false);
            Assert.Equal("", ((IFileDescription)reader).Title);
            Assert.Empty(((IFileLinkCollection)reader).Collection);
            Assert.Null(((INomenclatureDataRepository)reader).AssemblyTree);
        }
    }

    [Fact]
    public void LoadsOnce()
    {
        string folder = NewFolder();
        string path = WriteDocument(folder, "gearbox.grb", Gearbox);
        IFileReader reader = Read(path, false);
        Assert.Equal("Gearbox", ((IFileDescription)reader).Title);
        // The file is rewritten after the first read, but the reader keeps its first results, so
        // content is loaded once per reader.
        File.WriteAllText(path, "name: Changed\nlink: other.grb\n");
        Assert.Equal("Gearbox", ((IFileDescription)reader).Title);
        Assert.Equal(2, ((IFileLinkCollection)reader).Collection.Count);
    }

    [Fact]
    public unsafe void ReadsAnOpenDocumentThroughItsPointer()
    {
        string path = WriteDocument(NewFolder(), "gearbox.grb", Gearbox);
        CTfw32Doc* document = Module1.OpenDocument(path);
        TFPDMFileReader reader = TFPDMFileReader.CreateFileReader(document, false);
        Assert.Equal("Gearbox", reader.Title);
        // A reader made from a document pointer has no file name but still gives the title and the
        // tree.
        Assert.Null(reader.FileName);
        Assert.Equal(2, reader.AssemblyTree.Children.Count);
        Module1.CloseDocument(document);
    }
}
