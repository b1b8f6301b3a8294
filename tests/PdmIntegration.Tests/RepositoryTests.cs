/*
 * Exercises the Module1 helpers around FileRepository, which pairs a repository folder "pdm" with
 * a working folder "work". NewRepository builds a gearbox that links to a shaft, with a tfr file
 * beside the gearbox. The tests cover synchronisation, tfr listing, detection of changed and
 * removed items, and lookup of file types. They also check that the reader flag is raised only
 * during a copy, drive the console-based selection dialogs, and set add-dialog options.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using TFlex.PdmFramework.Repository;
using Xunit;

public unsafe class RepositoryTests
{
    private static FileRepository NewRepository()
    {
        string folder = ReaderTests.NewFolder();
        Directory.CreateDirectory(Path.Combine(folder, "work"));
        // The link is relative, so it resolves to pdm/asm/parts/shaft.grb.
        ReaderTests.WriteDocument(folder, "pdm/asm/gearbox.grb", "name: Gearbox\nlink: parts/shaft.grb\n");
        ReaderTests.WriteDocument(folder, "pdm/asm/parts/shaft.grb", "name: Shaft\n");
        ReaderTests.WriteDocument(folder, "pdm/asm/gearbox.tfr", "");
        // Passing the factory makes the repository's working copies read their files with
        // TFPDMFileReader.
        return new FileRepository(Path.Combine(folder, "pdm"), Path.Combine(folder, "work"), TFPDMFileReader.FileReaderFactory);
    }

    private static string[] WorkFiles(FileRepository repository)
    {
        // The work folder prefix and one separator are cut off, and the names are sorted so that
        // arrays can be compared.
        return Directory.GetFiles(repository.WorkFolder, "*", SearchOption.AllDirectories).Select(file => file.Substring(repository.WorkFolder.Length + 1)).OrderBy(file => file).ToArray();
    }

    [Fact]
    public void SynchronizesAFileWithItsLinksAndListsItsTfrFiles()
    {
        FileRepository repository = NewRepository();
        WorkingCopy gearbox = repository.GetWorkingCopy("asm/gearbox.grb");
        // A recursive sync copies the linked shaft as well. The tfr file is not linked, so it is
        // not copied. The call returns true on the first run and false once nothing is left to
        // copy.
        Assert.True(Module1.SynchronizeWorkingCopyFile(gearbox, true, false));
        Assert.Equal(new[] { "asm/gearbox.grb", "asm/parts/shaft.grb" }, WorkFiles(repository));
        Assert.False(Module1.SynchronizeWorkingCopyFile(gearbox, true, false));
        File.WriteAllText(Path.Combine(repository.WorkFolder, "asm/gearbox.tfr"), "");
        // Only tfr files present in the working folder next to the copy are listed.
        Assert.Equal(new[] { Path.Combine(repository.WorkFolder, "asm/gearbox.tfr") }, Module1.GetTfrFilesForWorkingCopy(gearbox));

        TFPDMWorkingCopy slot;
        *(long*)&slot = GCHandle.ToIntPtr(GCHandle.Alloc(gearbox)).ToInt64();
        Module1.AddWorkingCopyPathToMix(&slot);
        // CreateWorkMix returns a pointer to a CStringW holding the path added just before.
        Assert.Equal(gearbox.FullFilePath, Module1.ReadAtlString((ATL.CStringW*)Module1.CreateWorkMix()));
    }

    [Fact]
    public void FolderSyncRecursiveOrNot()
    {
        FileRepository repository = NewRepository();
        // A non-recursive folder sync copies the asm folder's own files, including the tfr, but
        // not parts; a recursive sync then adds the shaft, giving three files.
        Module1.SynchronizeFolder(repository.GetFolder("asm"), false, false);
        Assert.Equal(new[] { "asm/gearbox.grb", "asm/gearbox.tfr" }, WorkFiles(repository));
        Module1.SynchronizeFolder(repository.GetFolder("asm"), true, false);
        Assert.Equal(3, WorkFiles(repository).Length);
        // An unknown folder raises RepositoryException.
        Assert.Throws<RepositoryException>(() => Module1.SynchronizeFolder(repository.GetFolder("none"), true, false));
    }

    [Fact]
    public void ChangedItemsWithRemovedPaths()
    {
        FileRepository repository = NewRepository();
        // Going back one minute makes every file written by NewRepository count as changed.
        DateTime timestamp = DateTime.UtcNow.AddMinutes(-1);
        var managed = new List<IRepositoryItem> { repository.GetWorkingCopy("asm/gearbox.grb"), repository.GetWorkingCopy("asm/gone.grb") };
        ICollection<IRepositoryItem> changed = Module1.GetChangedItems(repository, managed, ref timestamp, out ICollection<IFileSystemPath> removed);
        // gone.grb has no file, so it is reported among the removed paths under its working-folder
        // location.
        Assert.Equal(3, changed.Count);
        Assert.Equal(Path.Combine(repository.WorkFolder, "asm/gone.grb"), Assert.Single(removed).Path);
        // The call moves the timestamp forward, so a second call with it finds nothing changed.
        Assert.True(timestamp > DateTime.UtcNow.AddMinutes(-1));
        Assert.Empty(Module1.GetChangedItems(repository, managed, ref timestamp));
    }

    [Fact]
    public void FindFileTypeBySuffix()
    {
        FileRepository repository = NewRepository();
        var document = new RepositoryFileType { Name = "Document" };
        document.Extensions.AddRange(new[] { "grb", "tfr" });
        var other = new RepositoryFileType { Name = "Other" };
        other.Extensions.Add("grb");
        repository.SupportFileType.FileTypeCollection.Add(document);
        repository.SupportFileType.FileTypeCollection.Add(other);
        // Matching ignores case and needs the leading dot. When two types share "grb", the type
        // registered first wins.
        Assert.Same(document, Module1.FindFileType(repository, ".GRB"));
        Assert.Same(document, Module1.FindFileType(repository, ".tfr"));
        Assert.Null(Module1.FindFileType(repository, "grb"));
        Assert.Null(Module1.FindFileType(repository, ".step"));
        Assert.Null(Module1.FindFileType(repository, null));
        Assert.Null(Module1.FindFileType(null, ".grb"));
    }

    /// <summary>
    /// Exposes the protected m_bLoadLibrary field so a test can see it.
    /// </summary>
    private sealed class FlagReader : TFPDMFileReaderEx
    {
        public FlagReader() : base("none.grb", false) { }

        public bool Flag => m_bLoadLibrary;
    }

    /// <summary>
    /// Records the flag each copy observes and can be set to throw.
    /// </summary>
    private sealed class CopyProbe : IWorkingCopy
    {
        public readonly FlagReader FlagReader = new FlagReader();
        public readonly List<string> Calls = new List<string>();
        public bool Throws;

        public string FullFilePath => "/work/a.grb";
        public IFileReader Reader => FlagReader;
        public ICollection<string> GetTfrFiles() => new List<string>();

        public void Copy(bool recursive, bool update) => CopyIfNeed(recursive, update);

        public bool CopyIfNeed(bool recursive, bool update)
        {
            Calls.Add("copy with flag " + FlagReader.Flag);
            if (Throws)
            {
                throw new RepositoryException("copy failed");
            }
            return false;
        }
    }

    [Fact]
    public void ReaderFlagIsRaisedOnlyDuringTheCopy()
    {
        var probe = new CopyProbe();
        // The false result from CopyIfNeed passes through. The flag is true during the copy and
        // false afterwards, also when the copy throws.
        Assert.False(Module1.SynchronizeWorkingCopyFile(probe, false, false));
        Assert.False(probe.FlagReader.Flag);
        probe.Throws = true;
        Assert.Throws<RepositoryException>(() => Module1.SynchronizeWorkingCopyFile(probe, false, false));
        Assert.False(probe.FlagReader.Flag);
        Assert.Equal(new[] { "copy with flag True", "copy with flag True" }, probe.Calls);

        // With CanCopyIfNeed off, the call returns true even though this probe's CopyIfNeed
        // returns false. The finally block restores the default flags for the other tests.
        Module1.CanCopyIfNeed = false;
        probe.Throws = false;
        try
        {
            Assert.True(Module1.SynchronizeWorkingCopyFile(probe, false, false));
        }
        finally
        {
            Module1.InitializeCapabilityFlags();
        }
        Assert.True(Module1.CanCopyIfNeed);
    }

    [Fact]
    public void SelectsWorkingCopiesAndFolders()
    {
        FileRepository repository = NewRepository();
        // The selection dialogs read choices from Console.In and write lists to Console.Out, so
        // both are redirected and restored.
        TextReader savedIn = Console.In;
        TextWriter savedOut = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            // "1 2" picks both working copies and "2" picks the second folder. The grb-only filter
            // keeps the tfr file out of the printed list, and the owner is printed in hex.
            Console.SetIn(new StringReader("1 2\n2\n"));
            bool openForPreview = false;
            WorkingCopyCollection copies = Module1.SelectWorkingCopies(repository, (nint)0x10, new List<string> { "grb" }, true, false, ref openForPreview);
            ICollection<IRepositoryFolder> folders = Module1.SelectRepositoryFolders(repository, null, false);
            Assert.Equal(new[] { "asm/gearbox.grb", "asm/parts/shaft.grb" }, copies.Select(copy => copy.ToString()));
            Assert.Equal(Path.Combine(repository.WorkFolder, "asm/parts"), Assert.Single(folders).GetLocation().Path);
        }
        finally
        {
            Console.SetIn(savedIn);
            Console.SetOut(savedOut);
        }
        Assert.DoesNotContain("gearbox.tfr", output.ToString());
        Assert.Contains("owner window 0x10", output.ToString());
    }

    [Fact]
    public void AddDialogOptions()
    {
        var parameters = new AddDialogParameters();
        Module1.TrySetExtension(parameters, "grb");
        Module1.TrySetSelectRuleName(parameters, () => "Documents");
        Assert.Equal("grb", parameters.Extension);
        Assert.Equal("Documents", parameters.SelectRuleName());
        // NativePath is filled through a CStringW cast, and CreateAbsolutePath reads the same text
        // back.
        Assert.Equal("/w/x", Module1.CreateAbsolutePath(NativePathOf("/w/x")).Path);
    }

    private static NativePath NativePathOf(string text)
    {
        NativePath path = default;
        Module1.SetString((ATL.CStringW*)&path, text);
        return path;
    }
}
