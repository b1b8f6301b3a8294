/*
 * OlderFramework implements the framework interfaces with each overload given a rank: ranks below
 * the `missing` count throw the chosen exception, and the others return an Item named after the
 * form. The tests check that Module1's wrappers try the owner form first and move down a chain on
 * missing-member kinds of exception while rethrowing others. They also cover console dialogs,
 * reference helpers, the read-only flag of an opening context and the remarks of a working copy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ATL;
using TFlex.PdmFramework;
using TFlex.PdmFramework.Materials;
using TFlex.PdmFramework.Nomenclature;
using TFlex.PdmFramework.Remarks;
using TFlex.PdmFramework.Repository;
using TFlex.PdmFramework.Structure;
using Xunit;

public unsafe class SelectionTests
{
    private static readonly WindowHandle* Owner = (WindowHandle*)0x1234;

    /// <summary>
    /// A framework whose richest forms are missing: the first `missing` forms of each chain throw
    /// the exception given; the others answer with the form they are.
    /// </summary>
    private sealed class OlderFramework : IMaterials, IReference, IReferenceItem, IServiceSet
    {
        private readonly int _missing;
        private readonly Func<Exception> _exception;

        public OlderFramework(int missing, Func<Exception> exception)
        {
            _missing = missing;
            _exception = exception;
        }

        public List<string> Calls { get; } = new List<string>();

        /// <summary>
        /// Rank 0 is the richest form. With missing set to 1, every rank-0 form throws and the
        /// rank-1 forms answer.
        /// </summary>
        private Item Form(int rank, string name)
        {
            if (rank < _missing)
            {
                throw _exception();
            }
            Calls.Add(name);
            return new Item(name);
        }

        public IMaterial SelectMaterial() => Form(1, "material");
        /// <summary>
        /// The owner is printed in hex, so a result of "material 0x1234" shows the owner overload
        /// ran.
        /// </summary>
        public IMaterial SelectMaterial(IntPtr owner) => Form(0, "material 0x" + owner.ToString("X"));
        public IMaterialMark SelectMaterialMark() => Form(1, "mark");
        public IMaterialMark SelectMaterialMark(IntPtr owner) => Form(0, "mark 0x" + owner.ToString("X"));
        public IMaterialSource SelectMaterialSource() => Form(1, "source");
        public IMaterialSource SelectMaterialSource(IntPtr owner) => Form(0, "source 0x" + owner.ToString("X"));

        public bool SelectWorkingCopyMaterial(IWorkingCopy workingCopy, INomenclatureItem item, ref IMaterialData data)
        {
            data = Form(1, "data");
            return true;
        }

        public bool SelectWorkingCopyMaterial(IntPtr owner, IWorkingCopy workingCopy, INomenclatureItem item, ref IMaterialData data)
        {
            data = Form(0, "data 0x" + owner.ToString("X"));
            return true;
        }

        public IReferenceInfo ReferenceInfo => null;
        public bool CanDelete => false;
        public void UndoRevisionCreation() { }
        public IParameterInfo SelectParameterInfo(IntPtr owner) => Form(0, "info");
        /// <summary>
        /// The four description forms make a chain of ranks 0 to 3: owner with description,
        /// description only, owner only, and bare.
        /// </summary>
        public IParameterDescription SelectParameterDescription(IntPtr owner, string description) => Form(0, "owner+" + description);
        public IParameterDescription SelectParameterDescription(string description) => Form(1, description);
        public IParameterDescription SelectParameterDescription(IntPtr owner) => Form(2, "owner");
        public IParameterDescription SelectParameterDescription() => Form(3, "bare");

        public OpenningContext GetOpenningContext(Guid guid) => null;
        public OpenningContext GetOpenningContext(string fileName) => null;
        public IPDMTable SelectDataTable(IntPtr owner, string description) => Form(0, "table 0x" + owner.ToString("X"));
        public IPDMTable SelectDataTable(string description) => Form(1, "table");
        public void ShowReferenceInNewWindow(IntPtr owner, string description) => Form(0, "window 0x" + owner.ToString("X"));
        public void ShowReferenceInNewWindow(string description) => Form(1, "window");
    }

    private static string Materials(OlderFramework framework)
    {
        IMaterialData data = null;
        Module1.SelectWorkingCopyMaterialSafe(framework, null, null, Owner, ref data);
        // The results are joined through ToString, with the working-copy material delivered
        // through the ref argument.
        return string.Join(", ", Module1.SelectMaterialSafe(framework, Owner), Module1.SelectMaterialMarkSafe(framework, Owner), Module1.SelectMaterialSourceSafe(framework, Owner), data);
    }

    [Fact]
    public void MaterialsUseTheOwnerFormElseTheOwnerless()
    {
        Assert.Equal("material 0x1234, mark 0x1234, source 0x1234, data 0x1234", Materials(new OlderFramework(0, null)));
        // MissingMethodException moves every call to its ownerless form, while
        // InvalidOperationException propagates.
        Assert.Equal("material, mark, source, data", Materials(new OlderFramework(1, () => new MissingMethodException())));
        Assert.Throws<InvalidOperationException>(() => Materials(new OlderFramework(1, () => new InvalidOperationException())));
    }

    [Fact]
    public void ParameterChainsFallBackStepByStep()
    {
        // Eight bytes are allocated for the CStringW before SetString fills it.
        var description = (CStringW*)Module1.New(8ul);
        Module1.SetString(description, "Bolt");
        var expected = new[] { "owner+Bolt", "Bolt", "owner", "bare" };
        for (int missing = 0; missing < 4; missing++)
        {
            // Alternating TypeLoadException and MissingMemberException shows that both trigger the
            // fallback; with missing set to n, the answer is expected[n].
            Func<Exception> exception = missing % 2 == 0 ? (Func<Exception>)(() => new TypeLoadException()) : () => new MissingMemberException();
            Assert.Equal(expected[missing], Module1.ResolveParameterDescription(new OlderFramework(missing, exception), Owner, description).ToString());
            Assert.Equal(expected[missing], Module1.SelectParameterDescriptionWithFallback(new OlderFramework(missing, exception), Owner, description).ToString());
        }
        // With all four forms missing, both wrappers return null. MemberAccessException also
        // counts as missing, but IOException is rethrown.
        Assert.Null(Module1.ResolveParameterDescription(new OlderFramework(4, () => new TypeLoadException()), Owner, description));
        Assert.Null(Module1.SelectParameterDescriptionWithFallback(new OlderFramework(4, () => new MemberAccessException()), Owner, description));
        Assert.Throws<IOException>(() => Module1.SelectParameterDescriptionWithFallback(new OlderFramework(1, () => new IOException()), Owner, description));
    }

    [Fact]
    public void ServicesUseTheOwnerFormElseTheOwnerless()
    {
        var current = new OlderFramework(0, null);
        Assert.Equal("table 0x1234", Module1.SelectDataTableOrFallback(current, Owner, "Tables").ToString());
        Module1.ShowReferenceWindowOrFallback(current, Owner, "Bolts");
        var older = new OlderFramework(1, () => new MissingMethodException());
        Assert.Equal("table", Module1.SelectDataTableOrFallback(older, Owner, "Tables").ToString());
        Module1.ShowReferenceWindowOrFallback(older, Owner, "Bolts");
        // Calls records only the forms that answered, so each wrapper made exactly one successful
        // call.
        Assert.Equal(new[] { "table 0x1234", "window 0x1234", "table", "window" }, current.Calls.Concat(older.Calls));
    }

    [Fact]
    public void DialogsChooseFromTheListOrCancel()
    {
        var reference = new Reference { ReferenceInfo = new Item("info"), CanDelete = true };
        reference.Descriptions.AddRange(new[] { new Item("Length"), new Item("Mass") });
        var item = new NomenclatureItem(null) { IsVersion = true };
        item.ConfigurationParameters.Add(new Item("Variant"));
        TextReader savedIn = Console.In;
        TextWriter savedOut = Console.Out;
        Console.SetOut(new StringWriter());
        try
        {
            // "2" picks Mass, the blank line cancels the info dialog and gives null, and "1" picks
            // Variant.
            Console.SetIn(new StringReader("2\n\n1\n"));
            Assert.Equal("Mass", Module1.SelectParameterDescription(reference, Owner).ToString());
            Assert.Null(Module1.SelectParameterInfo(reference, Owner));
            Assert.Equal("Variant", Module1.SelectConfigurationParameterWithOwner(item, Owner).ToString());
        }
        finally
        {
            Console.SetIn(savedIn);
            Console.SetOut(savedOut);
        }
        Assert.Same(reference.ReferenceInfo, Module1.GetReferenceInfo(reference));
        Assert.Null(Module1.GetReferenceInfo(null));
        Assert.True(Module1.CanDeleteReference(reference));
        Module1.UndoReferenceCreation(reference);
        Assert.True(reference.RevisionCreationUndone);
        Assert.True(Module1.IsVersionItem(item));
        // The item is a version but not the base version.
        Assert.False(Module1.IsBaseVersionItem(item));
    }

    [Fact]
    public void OpeningContextCarriesReadOnly()
    {
        var services = new ServiceSet();
        Guid guid = Guid.NewGuid();
        // Read-only contexts are keyed by the guid's string. The context found by guid sets
        // m_readOnly to 1, and the one found by file name sets it to 0.
        services.ReadOnlyContexts.Add(guid.ToString());
        TFPDMOpenningContext native = default;
        Module1.SetOpenningContextReadOnly(&native, Module1.OpenContextByGuid(services, guid));
        Assert.Equal(1, native.m_readOnly);
        Module1.SetOpenningContextReadOnly(&native, Module1.OpenContextByFileName(services, "a.grb"));
        Assert.Equal(0, native.m_readOnly);
    }

    [Fact]
    public void RemarksOfAWorkingCopy()
    {
        var repository = new FileRepository("/pdm", "/work", null);
        var reference = new RemarksReference();
        // Remarks are keyed by the working copy's full path, so a.grb maps to /work/a.grb and
        // b.grb has none.
        reference.Remarks["/work/a.grb"] = new List<ICadRemark> { new Item("check the bolt") };
        Assert.Equal("check the bolt", Assert.Single(Module1.GetCadRemarks(reference, repository.GetWorkingCopy("a.grb"))).ToString());
        Assert.Empty(Module1.GetCadRemarks(reference, repository.GetWorkingCopy("b.grb")));
    }
}
