/*
 * Drives the nomenclature helpers of Module1 against documents written by ReaderTests. A document
 * is opened, its assembly tree is saved into NomenclatureSaveParameters, and the result is saved
 * into a NomenclatureReference and searched. Tests that save several trees share one
 * NomenclatureReference, so a later save can see the assembly tree left by an earlier one. The
 * remaining tests build trees in memory with Node to check cloning, identifier paths, file
 * collection and profile lookup by description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ATL;
using TFlex.PdmFramework.Nomenclature;
using Xunit;

public unsafe class NomenclatureTests
{
    /// <summary>
    /// These three guids match the guid and item lines of ReaderTests.Gearbox, so the paths of the
    /// saved tree can be compared with them.
    /// </summary>
    private static readonly Guid Root = new Guid("aaaaaaaa-0000-0000-0000-000000000001");
    private static readonly Guid Shaft = new Guid("bbbbbbbb-0000-0000-0000-000000000002");
    private static readonly Guid Key = new Guid("cccccccc-0000-0000-0000-000000000003");

    private static NomenclatureSaveParameters SaveTree(string path, NomenclatureReference nomenclature)
    {
        // The document pointer is valid only between OpenDocument and CloseDocument; the returned
        // parameters still hold LastSavedTree after the close.
        CTfw32Doc* document = Module1.OpenDocument(path);
        var parameters = new NomenclatureSaveParameters { SavedTreeRepository = nomenclature };
        Module1.SaveTreeIntoParameters(parameters, document);
        Module1.CloseDocument(document);
        return parameters;
    }

    /// <summary>
    /// GuidSequence starts with the node's own guid and then lists its ancestors up to the root;
    /// for example, Key under Shaft under Root gives {Key, Shaft, Root}. The cast throws if the
    /// identifier is not a TFlexCADObjectIdentifier.
    /// </summary>
    private static Guid[] PathOf(NomenclatureTreeNode node) => ((TFlexCADObjectIdentifier)node.Identifier).GuidSequence;

    private static NomenclatureTreeNode Node(Guid guid, string file, params string[] additional)
    {
        var node = new NomenclatureTreeNode(new CADObjectIdentifier(guid));
        node.Data.FilePath = file;
        // Each additional name gets a null byte array, and a name may itself be null, which the
        // file-collection test relies on.
        node.Data.AdditionalFiles = additional.Select(name => new KeyValuePair<string, byte[]>(name, null)).ToList();
        return node;
    }

    [Fact]
    public void SavesTheDocumentTreeWithGuidPathsAndFindsItemsBack()
    {
        string path = ReaderTests.WriteDocument(ReaderTests.NewFolder(), "gearbox.grb", ReaderTests.Gearbox);
        var nomenclature = new NomenclatureReference();
        NomenclatureSaveParameters parameters = SaveTree(path, nomenclature);
        NomenclatureTreeNode tree = parameters.LastSavedTree;
        Assert.Equal(new[] { Root }, PathOf(tree));
        Assert.Equal(new[] { Shaft, Root }, PathOf(tree.Children[0]));
        Assert.Equal(new[] { Key, Shaft, Root }, PathOf(tree.Children[0].Children[0]));
        // The parent link is checked on the second child, the bolt item, and not only along the
        // shaft branch.
        Assert.Same(tree, tree.Children[1].Parent);
        Assert.True(Module1.SaveInNomenclature(nomenclature, parameters, true));
        Assert.True(Module1.IsStructureTreeChanged(parameters));
        // Gearbox gives the shaft item an amount of 2; if the item is not found the expression
        // yields 0 and the assertion fails.
        Assert.Equal(2.0, Module1.FindNomenclatureItem(nomenclature, Shaft) is NomenclatureItem item ? item.Node.Amount : 0);
        Assert.Null(Module1.FindNomenclatureItem(nomenclature, Guid.NewGuid()));
        // A null reference gives null rather than an exception.
        Assert.Null(Module1.FindNomenclatureItem(null, Shaft));
        // The pointer value 16 comes back unchanged as the managed Owner handle.
        Module1.SetSaveOwner(parameters, (WindowHandle*)16);
        Assert.Equal(new IntPtr(16), parameters.Owner);
    }

    [Fact]
    public void PreviousTreeIdentifierIsLinkedOnce()
    {
        string folder = ReaderTests.NewFolder();
        string previous = ReaderTests.WriteDocument(folder, "old.grb", "name: Old\nguid: eeeeeeee-0000-0000-0000-000000000005\n");
        string path = ReaderTests.WriteDocument(folder, "gearbox.grb", ReaderTests.Gearbox);
        var nomenclature = new NomenclatureReference();
        // Saving old.grb first makes its tree the reference's AssemblyTree before gearbox is
        // saved.
        Module1.SaveInNomenclature(nomenclature, SaveTree(previous, nomenclature), true);
        NomenclatureSaveParameters first = SaveTree(path, nomenclature);
        // The new tree is linked to two identifiers, and one of them is the previous assembly
        // tree.
        Assert.Equal(2, first.LastSavedTree.AllLinkedIdentifiers.Count);
        Assert.Contains(nomenclature.AssemblyTree.Identifier, first.LastSavedTree.AllLinkedIdentifiers);
        Module1.SaveInNomenclature(nomenclature, first, true);
        NomenclatureSaveParameters again = SaveTree(path, nomenclature);
        // Once gearbox itself has been saved, saving it again does not link the earlier tree a
        // second time, so one identifier is left.
        Assert.Single(again.LastSavedTree.AllLinkedIdentifiers);
        Module1.SaveInNomenclature(nomenclature, again, true);
        // Saving the same tree twice reports no structure change.
        Assert.False(Module1.IsStructureTreeChanged(again));
    }

    [Fact]
    public void NodeEqualToItsParentWithTheSameFilesSharesTheParentIdentifier()
    {
        // The parent has a.grb plus b.grb. Child 0 has the same guid and the same files once
        // duplicates and null are ignored, so it shares the parent's identifier. Child 1 lacks
        // b.grb, so it gets its own path {Root, Root}. Child 2 has a different guid, so its path
        // is {Shaft, Root}.
        NomenclatureTreeNode parent = Node(Root, "a.grb", "b.grb");
        Node(Root, "a.grb", "b.grb", "a.grb", null).Parent = parent;
        Node(Root, "a.grb").Parent = parent;
        Node(Shaft, "a.grb", "b.grb").Parent = parent;
        NomenclatureTreeNode clone = Module1.CloneNomenclatureNode(parent, null, null);
        Assert.Same(clone.Identifier, clone.Children[0].Identifier);
        Assert.Equal(new[] { Root, Root }, PathOf(clone.Children[1]));
        Assert.Equal(new[] { Shaft, Root }, PathOf(clone.Children[2]));
        // Cloning adds nothing to the children of the source tree's nodes.
        Assert.Empty(parent.Children[0].Children);

        // An identifier that is already a TFlexCADObjectIdentifier is returned as the same object.
        var kept = new TFlexCADObjectIdentifier(new[] { 1 }, null);
        Assert.Same(kept, Module1.ExtendIdentifierPath(new NomenclatureTreeNode(kept), clone, null));
        var foreignParent = new NomenclatureTreeNode(new CADObjectIdentifier(Root));
        // When the parent carries a plain CADObjectIdentifier, no guid path is built and the child
        // keeps a plain identifier.
        Assert.IsType<CADObjectIdentifier>(Module1.ExtendIdentifierPath(Node(Key, "k.grb"), foreignParent, null));
        Assert.Null(Module1.CloneNomenclatureNode(null, null, null));
    }

    [Fact]
    public void CollectFilePathsSkipsDuplicatesAndNulls()
    {
        // The duplicate "a" and the null entry are dropped; order is not guaranteed, hence the
        // sort.
        Assert.Equal(new[] { "a", "b" }, Module1.CollectFilePaths(Node(Root, "a", "a", "b", null)).OrderBy(path => path));
        NomenclatureTreeNode bare = Node(Root, null);
        // A null FilePath together with null AdditionalFiles gives an empty result instead of an
        // exception.
        bare.Data.AdditionalFiles = null;
        Assert.Empty(Module1.CollectFilePaths(bare));
    }

    [Fact]
    public void ProfileByDescriptionEmptyNameAndFallback()
    {
        const string Application = "T-FLEX CAD";
        var nomenclature = new NomenclatureReference();
        // Only the last two profiles carry the Application name; the "Other" profile also uses the
        // description "Alt" so that matching must look at the application too.
        nomenclature.Profiles.Add(new PDMApplicationRelationProfile { ApplicationName = "Other", Description = "Alt" });
        nomenclature.Profiles.Add(new PDMApplicationRelationProfile { ApplicationName = Application, Description = "Main" });
        nomenclature.Profiles.Add(new PDMApplicationRelationProfile { ApplicationName = Application, Description = "Alt", UseSimplifiedRepresentations = true });
        TFPDMNomenclature slot;
        *(long*)&slot = GCHandle.ToIntPtr(GCHandle.Alloc(nomenclature)).ToInt64();
        // "Alt" selects the application's own Alt profile at index 2. An empty or unknown name
        // falls back to index 1, the application's first profile.
        foreach (var (name, expected) in new[] { ("Alt", 2), ("", 1), ("Nothing", 1) })
        {
            CStringW str = default;
            Module1.SetString(&str, name);
            Assert.Same(nomenclature.Profiles[expected], Module1.FindProfileByName(&slot, &str));
        }
        Assert.True(Module1.UsesSimplifiedRepresentations(nomenclature.Profiles[2]));
        CStringW any = default;
        // The list holds only the "Other" profile, so no profile of the application exists and the
        // result is null.
        Assert.Null(Module1.FindTfProfile(nomenclature.Profiles.Take(1).ToList(), &any));
        GCHandle.FromIntPtr(new IntPtr(*(long*)&slot)).Free();
    }
}
