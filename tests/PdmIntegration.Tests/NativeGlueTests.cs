/*
 * Checks the managed glue the module uses for its native slots. The facts cover GC handle slots,
 * reference-counted pointer slots, the two allocator sizes, wide strings and boxed variant values,
 * HRESULT mapping, GUID and time conversion, disposable wrappers, window messages, method tokens,
 * module reference counting and reflection probes. Each fact builds raw eight-byte slots on the
 * stack or with AllocateSized, then reads them back through long casts, so the assertions check
 * slot contents directly. Proxies from NewProxy expose m_extraReferences, which shows what copies
 * and releases did to the count. Parallel runs are turned off for the assembly, and several facts
 * write Module1 statics such as defaultState, afy and registeredMessageId.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ATL;
using TFlex.PdmFramework.Materials;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public unsafe class NativeGlueTests
{
    /// <summary>
    /// Gives the handle facts an object whose identity Assert.Same can check after a slot has been
    /// copied and its original destroyed.
    /// </summary>
    private sealed class Source : IMaterialSource { }

    /// <summary>
    /// Allocates 8 bytes with AllocateSized and sets the counter the release assertions read.
    /// Callers pass 2 where the object must still have one reference left after a wrapper's
    /// release.
    /// </summary>
    private static TFPDMProxy* NewProxy(long extraReferences = 0)
    {
        var proxy = (TFPDMProxy*)Module1.AllocateSized(8ul);
        proxy->m_extraReferences = extraReferences;
        return proxy;
    }

    /// <summary>
    /// Starts from a zeroed slot, so SetString has nothing to release first. The returned struct
    /// copies the slot, so it points at the same character block.
    /// </summary>
    private static CStringW Str(string value)
    {
        CStringW str = default;
        Module1.SetString(&str, value);
        return str;
    }

    [Fact]
    public void ManagedObjectSlotsAllocCopyAndFree()
    {
        var source = new Source();
        MaterialSourceHandle slot, copy;
        Module1.AllocMaterialSourceHandle(&slot, source);
        // The copy must hold a different slot value than the original. After the original is
        // destroyed and zeroed, the copy still resolves to the same Source object.
        Module1.CopyMaterialSourceHandle(&copy, &slot);
        Assert.NotEqual(*(long*)&slot, *(long*)&copy);
        MaterialSourceHandle.Destroy(&slot);
        Assert.Equal(0L, *(long*)&slot);
        Assert.Same(source, Module1.GetMaterialSourceFromHandle(&copy));
        Module1.FreeMaterialSourceHandle(&copy);

        DictionaryHandle dictionary;
        // A new GC handle has no target, so GetDictionaryTarget gives null until
        // SetDictionaryTarget is called. Freeing the handle zeroes the slot.
        Module1.AllocGcHandle(&dictionary);
        Assert.Null(Module1.GetDictionaryTarget(&dictionary));
        var target = new Dictionary<byte[], int>();
        Module1.SetDictionaryTarget(&dictionary, target);
        Assert.Same(target, Module1.GetDictionaryTarget(&dictionary));
        Module1.FreeGcHandle(&dictionary);
        Assert.Equal(0L, *(long*)&dictionary);

        DocumentsReferenceHandle documents, documentsCopy;
        *(long*)&documents = GCHandle.ToIntPtr(GCHandle.Alloc(source)).ToInt64();
        // The original slot is filled by hand from a GCHandle. After the copy is made and the
        // original destroyed, the copy's value must still resolve through GCHandle.FromIntPtr to
        // the same object.
        Module1.CopyDocumentsReferenceHandle(&documentsCopy, &documents);
        DocumentsReferenceHandle.Destroy(&documents);
        Assert.Equal(0L, *(long*)&documents);
        Assert.Same(source, GCHandle.FromIntPtr(new IntPtr(*(long*)&documentsCopy)).Target);
        DocumentsReferenceHandle.Destroy(&documentsCopy);

        NativeResourceRef resource;
        *(long*)&resource = GCHandle.ToIntPtr(GCHandle.Alloc(source)).ToInt64();
        NativeResourceRef.Release(&resource);
        Assert.Equal(0L, *(long*)&resource);
    }

    [Fact]
    public void PointerSlotsMoveCopyAndReleaseOnce()
    {
        TFPDMProxy* proxy = NewProxy();
        AssemblyTreeProxyHandle first, second, moved = default;
        *(TFPDMProxy**)&first = proxy;
        // Copying shares the pointer and raises the extra count from 0 to 1. Releasing the first
        // slot brings it back to 0. MoveFrom then empties second, so releasing it afterwards must
        // do nothing.
        Module1.CopyRetained(&second, &first);
        Assert.Equal((long)proxy, *(long*)&second);
        Assert.Equal(1L, proxy->m_extraReferences);
        Module1.ReleaseNativeHandle(&first);
        Assert.Equal(0L, proxy->m_extraReferences);
        AssemblyTreeProxyHandle.MoveFrom(&moved, &second);
        Assert.Equal(0L, *(long*)&second);
        AssemblyTreeProxyHandle.Release(&second);
        AssemblyTreeProxyHandle.Release(&moved);

        TechReqObjectPointerTarget record, other, empty = default;
        *(TFPDMProxy**)&record = proxy = NewProxy();
        Module1.CopyNativeReference(&other, &record);
        Assert.Equal(1L, proxy->m_extraReferences);
        Module1.ReleaseNativeBuffer(&record);
        Module1.ReleaseNativeBuffer(&other);
        // Copying an empty slot gives an empty slot without touching any count, and releasing that
        // empty slot must be accepted.
        Module1.CopyNativeReference(&other, &empty);
        Assert.Equal(0L, *(long*)&other);
        Module1.ReleaseNativeBuffer(&other);

        FeatureTree tree = default;
        Assert.True(Module1.IsNullHandle(&tree));
        *(TFPDMProxy**)&tree = NewProxy();
        Assert.False(Module1.IsNullHandle(&tree));
        Module1.ReleaseNativeHandle(&tree);

        NomenclatureObjectProxyHandle fx;
        *(long*)&fx = 8L;
        // With a null target, MoveFrom must leave the source slot as it was, here still holding 8.
        NomenclatureObjectProxyHandle.MoveFrom(null, &fx);
        Assert.Equal(8L, *(long*)&fx);

        StorageRef storage, copy;
        *(TFPDMProxy**)&storage = proxy = NewProxy();
        // Assign adds a reference, so releasing the original zeroes its slot and leaves the count
        // at 0 rather than freeing the shared proxy.
        StorageRef.Assign(&copy, &storage);
        StorageRef.Release(&storage);
        Assert.Equal(0L, *(long*)&storage);
        Assert.Equal(0L, proxy->m_extraReferences);
        StorageRef.Release(&copy);

        std.exception_ptr exception;
        ((long*)&exception)[0] = GCHandle.ToIntPtr(GCHandle.Alloc(new Exception())).ToInt64();
        ((long*)&exception)[1] = 1L;
        // exception_ptr spans two eight-byte words: a GC handle and a second word set to 1. The OR
        // of the two is 0 only if Destroy cleared both.
        std.exception_ptr.Destroy(&exception);
        Assert.Equal(0L, ((long*)&exception)[0] | ((long*)&exception)[1]);
    }

    [Fact]
    public void MemoryTakesTwoPathsOnOneHeap()
    {
        // A zero-byte request gives null instead of a block.
        Assert.True(Module1.AllocateBytes(0ul) == null);
        void* small = Module1.AllocateBytes(100ul);
        // At 5000 bytes the result must be 32-byte aligned, the word stored just before it must
        // not equal the result, and the last byte at index 4999 must be writable. Each block is
        // then freed with the same size it was requested with.
        void* big = Module1.AllocateBytes(5000ul);
        Assert.Equal(0ul, (ulong)big % 32ul);
        Assert.NotEqual((long)big, *((long*)big - 1));
        ((byte*)big)[4999] = 1;
        Module1.DeallocateBytes(small, 100ul);
        Module1.DeallocateBytes(big, 5000ul);
        // Blocks from AllocateSized go back through DeletePointer.
        Module1.DeletePointer(Module1.AllocateSized(64ul));
    }

    [Fact]
    public void WideStringsAndValues()
    {
        CStringW a = Str("Bolt"), b = Str("Bolt"), c = Str("M8"), empty = default;
        Assert.Equal("Bolt", Module1.ReadAtlString(&a));
        Assert.Equal("", Module1.ReadAtlString(&empty));
        Assert.True(Module1.AreNativeStringsEqual(&a, &b));
        Assert.False(Module1.AreNativeStringsEqual(&a, &c));
        // CopyDescription appends c to a, so reading a through BoxString gives "Bolt" followed by
        // "M8".
        Module1.CopyDescription(&a, &c);
        Assert.Equal("BoltM8", Module1.BoxString(null, (std.VariantValue*)&a));
        Module1.ConstructStringHolder((std.StringHolder*)&empty, default, &c);
        Assert.Equal("M8", Module1.ReadAtlString(&empty));
        Module1.ReleaseString(&a);
        Assert.Equal("", Module1.ReadAtlString(&a));

        long value = -1L;
        // Viewing all 64 bits of -1 as unsigned gives 2^64 − 1, which is ulong.MaxValue.
        Assert.Equal(ulong.MaxValue, Module1.BoxUInt64(null, (std.VariantValue*)&value));
        int number = 42;
        std.IntValue slot = default;
        // The slot is zeroed first, so reading it as a 64-bit value gives 42 however many bytes
        // ConstructIntValue writes.
        Module1.ConstructIntValue(&slot, default, &number);
        Assert.Equal(42L, Module1.BoxInt64(null, (std.VariantValue*)&slot));
        char letter = 'Ж';
        std.CharValue charSlot;
        // A Cyrillic letter checks that a UTF-16 unit outside ASCII survives the round trip.
        Module1.ConstructCharValue(&charSlot, default, &letter);
        Assert.Equal('Ж', Module1.BoxChar(null, (std.VariantValue*)&charSlot));
    }

    [Fact]
    public void HResultsGuidsAndTimes()
    {
        // E_OUTOFMEMORY maps to OutOfMemoryException, and the other failure code comes back as a
        // COMException with the same ErrorCode. Even 0, the HRESULT success value, throws, so
        // callers must test the code before calling.
        Assert.Throws<OutOfMemoryException>(() => Module1.ThrowOnHResult(unchecked((int)0x8007000E)));
        Assert.Equal(unchecked((int)0x80004005), Assert.Throws<COMException>(() => Module1.ThrowOnHResult(unchecked((int)0x80004005))).ErrorCode);
        Assert.Equal(0, Assert.Throws<COMException>(() => Module1.ThrowOnHResult(0)).ErrorCode);

        Guid guid = Guid.NewGuid();
        Guid same = guid, other = Guid.NewGuid();
        // These casts work because _GUID is 16 bytes holding a System.Guid.
        Assert.True(Module1.AreGuidsEqual((_GUID*)&guid, (_GUID*)&same));
        Assert.False(Module1.AreGuidsEqual((_GUID*)&guid, (_GUID*)&other));

        var time = new DateTime(2026, 3, 4, 5, 6, 7, 800);
        ATL.CTime ctime;
        Module1.FillCTimeFromDateTime(&ctime, time);
        // The 800 milliseconds are lost, since CTime keeps whole seconds.
        Assert.Equal(new DateTime(2026, 3, 4, 5, 6, 7), ctime.ToDateTime());
    }

    [Fact]
    public void WrappersReleaseTheirNativePartsOnce()
    {
        TFPDMProxy* command = NewProxy(2);
        var holder = new TFPDMCommandHolder((TFPDMCommand*)command);
        // The proxy starts at 2. After two Dispose calls it is at 1 and the field is null, so the
        // second call released nothing.
        holder.Dispose();
        holder.Dispose();
        Assert.True(holder.m_pCommand == null);
        Assert.Equal(1L, command->m_extraReferences);

        TFPDMProxy* handlerProxy = NewProxy(2);
        var callback = new TFAsyncCallbackHandler { m_pHandler = (AsyncCallbackHandlerProxy*)handlerProxy };
        callback.Dispose();
        callback.Dispose();
        Assert.True(callback.m_pHandler == null);
        Assert.Equal(1L, handlerProxy->m_extraReferences);

        TFPDMProxy* queue = NewProxy(2), control = NewProxy(2);
        var explorer = new ExplorerCommands.TFExplorerCommandDelegateHandler { m_pHandler = (ExplorerCommandHandlerProxy*)queue, m_pControl = (ExplorerControlProxy*)control };
        explorer.Dispose();
        explorer.Dispose();
        Assert.True(explorer.m_pHandler == null && explorer.m_pControl == null);
        Assert.Equal(1L, queue->m_extraReferences);
        Assert.Equal(1L, control->m_extraReferences);

        Action bound = explorer.Dispose;
        // The helper returns the delegate's target only when that target is an explorer command
        // handler. A delegate bound to another type, or no delegate at all, gives null.
        Assert.Same(explorer, Module1.AsTFExplorerCommandHandler(bound));
        Assert.Null(Module1.AsTFExplorerCommandHandler(new Action(holder.Dispose)));
        Assert.Null(Module1.AsTFExplorerCommandHandler(null));
    }

    [Fact]
    public void WindowGlue()
    {
        Module1.RegisterModuleMessage();
        // Registering stores the id that the same message name yields, and another name must yield
        // a different id.
        Assert.Equal(Module1.RegisterWindowMessageW(Module1.messageName), Module1.registeredMessageId);
        Assert.NotEqual(Module1.registeredMessageId, Module1.RegisterWindowMessageW("another message"));

        // Command type 2 gives a 16-pixel icon and type 1 gives none.
        HICON__* icon = Module1.GetExplorerCommandIcon((TFPDMExplorerCommandTFlex.TFlexPDMCommandType)2);
        Assert.Equal(16, icon->m_size);
        Assert.True(Module1.GetExplorerCommandIcon((TFPDMExplorerCommandTFlex.TFlexPDMCommandType)1) == null);

        var message = new tagMSG { hwnd = new IntPtr(77), message = 0x10u, wParam = 3ul };
        // DispatchMessage looks up the procedure by hwnd and passes message, wParam and lParam.
        // For handle 77 that is 0x10 + 3 = 0x13. Handle 78 has no entry and gives 0.
        Module1.WindowProcedures[message.hwnd] = (id, wParam, lParam) => id + (long)wParam;
        Assert.Equal(0x13L, Module1.DispatchMessage(&message));
        message.hwnd = new IntPtr(78);
        Assert.Equal(0L, Module1.DispatchMessage(&message));
    }

    [Fact]
    public void MethodPointerFromToken()
    {
        System.Reflection.MethodInfo method = typeof(Module1).GetMethod("AddModuleReference", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
        // The method's metadata token is passed in as the pointer value and must come back as the
        // method's real function pointer.
        delegate*<void*> pointer = Module1.GetMethodPointer((delegate*<void*>)(nint)method.MetadataToken);
        Assert.Equal(method.MethodHandle.GetFunctionPointer(), (IntPtr)pointer);
    }

    [Fact]
    public void ReferenceCountAndStaticState()
    {
        long saved = Module1.defaultState;
        Module1.defaultState = 5L;
        // Both copies take defaultState's value, 5. The saved default is written back afterwards.
        Module1.CopyDefaultToCurrentState();
        Module1.CopyDefaultToInitialState();
        Assert.Equal(5L, Module1.currentState);
        Assert.Equal(5L, Module1.initialState);
        Module1.defaultState = saved;

        Module1.afy = 9;
        // After the sync and the initialization, bgy and bve both hold afy's 9.
        Module1.SyncBgyWithAfy();
        Module1.InitializeBve();
        Assert.Equal(9, Module1.bgy);
        Assert.Equal(9, Module1.bve);
        Module1.afy = 1;

        Module1.RegisterModuleMessage();
        // Two adds and one release leave one reference, so the message id stays registered. The
        // next release brings the count to 0, which clears the id and resets currentState from 7
        // to initialState. The final registration sets the id up again for later facts.
        Module1.AddModuleReference();
        Module1.AddModuleReference();
        Module1.ReleaseModuleReference();
        Assert.NotEqual(0u, Module1.registeredMessageId);
        Module1.currentState = 7L;
        Module1.ReleaseModuleReference();
        Assert.Equal(0u, Module1.registeredMessageId);
        Assert.Equal(Module1.initialState, Module1.currentState);
        Module1.RegisterModuleMessage();
    }

    /// <summary>
    /// Two indexers and two Name overloads force lookups to choose by parameter types, not by name
    /// alone.
    /// </summary>
    public class Probe
    {
        public int Size { get; set; }
        public int this[int index] => index;
        public int this[string key] => 0;
        public string Name(int value) => "";
        public string Name(int value, int other) => "";
    }

    /// <summary>
    /// Hiding Size with a string property leaves two properties named Size on this type.
    /// </summary>
    public class HidingProbe : Probe
    {
        public new string Size { get; set; }
    }

    [Fact]
    public void ReflectionProbes()
    {
        var probe = new Probe();
        // PropertyExists matches name, property type and index types. A null type accepts any
        // type, even where two Size properties exist, and a null object gives false.
        Assert.True(Module1.PropertyExists(probe, "Size", typeof(int), Type.EmptyTypes));
        Assert.False(Module1.PropertyExists(probe, "Size", typeof(string), Type.EmptyTypes));
        Assert.True(Module1.PropertyExists(probe, "Item", typeof(int), new[] { typeof(int) }));
        Assert.True(Module1.PropertyExists(new HidingProbe(), "Size", null, Type.EmptyTypes));
        Assert.False(Module1.PropertyExists(null, "Size", typeof(int), Type.EmptyTypes));
        // HasMethod matches parameter types exactly. A null return type accepts any return, while
        // object does not match a method that returns string.
        Assert.True(Module1.HasMethod(probe, "Name", new[] { typeof(int) }, typeof(string)));
        Assert.True(Module1.HasMethod(probe, "Name", new[] { typeof(int) }, null));
        Assert.False(Module1.HasMethod(probe, "Name", new[] { typeof(int) }, typeof(object)));
        Assert.False(Module1.HasMethod(probe, "Name", new[] { typeof(string) }, null));
        Assert.True(Module1.IsAssemblyVersionAtLeast17());
    }

    [Fact]
    public void ParameterNotFoundExceptionIsFoundInsideAndBelow()
    {
        // Matches the exception itself, or one of it or a derived type held as InnerException. An
        // unrelated inner exception and null both give false.
        Assert.True(Module1.IsParameterNotFoundException(new TFlex.DOCs.Model.Parameters.ParameterNotFoundException()));
        Assert.True(Module1.IsParameterNotFoundException(new InvalidOperationException("wrapper", new DerivedNotFound())));
        Assert.False(Module1.IsParameterNotFoundException(new InvalidOperationException("wrapper", new ArgumentException())));
        Assert.False(Module1.IsParameterNotFoundException(null));
    }

    private sealed class DerivedNotFound : TFlex.DOCs.Model.Parameters.ParameterNotFoundException { }
}

namespace TFlex.DOCs.Model.Parameters
{
    public class ParameterNotFoundException : Exception { }
}
