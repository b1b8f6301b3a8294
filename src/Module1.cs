/*
 * Static helpers that connect managed code to native memory and to the PDM framework. Most of them
 * keep a GCHandle in a native slot, stored as a 64-bit integer, so native structures can reach
 * managed objects: one method allocates an empty handle, others read or replace its target, and
 * one frees it and zeroes the slot. Other helpers read the first eight bytes of a native structure
 * as a proxy pointer and destroy or share it. Some open a PDM service set, trying several
 * connection methods in turn. The rest allocate memory, keep a module reference count, and copy or
 * box the raw bytes of variant-like values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;

using TFlex.PdmFramework;
using TFlex.PdmFramework.Login;

internal unsafe partial class Module1
{
    /// <summary>
    /// Turns a failing HRESULT into an exception from the framework's helpers.
    /// </summary>
    internal static void ThrowOnHResult(int hr)
    {
        // This one HRESULT value is sent to the memory exception; every other value of hr,
        // whatever it is, goes to AfxThrowOleException.
        if (hr == -2147024882)
        {
            AfxThrowMemoryException();
        }
        AfxThrowOleException(hr);
    }

    /// <summary>
    /// Passes the address of DestroyStaticState as an unmanaged function pointer to _atexit_m,
    /// which registers it to run at exit.
    /// </summary>
    internal static void RegisterExitHandler()
    {
        _atexit_m((delegate*<void>)&DestroyStaticState);
    }

    internal static void DestroyExceptionPtr(std.exception_ptr* exception)
    {
        __ExceptionPtrDestroy((void*)exception);
    }

    /// <summary>
    /// Picks the allocator by size. A request of 0 bytes returns null without allocating. For
    /// example, 4095 bytes go to New, while 4096 or more go to AllocateBigBlock.
    /// </summary>
    internal static void* AllocateBytes(ulong _Bytes)
    {
        if (_Bytes == 0ul)
        {
            return null;
        }
        // The threshold is inclusive, so a request of exactly 4096 bytes already takes the
        // big-block path.
        if (_Bytes >= 4096ul)
        {
            return AllocateBigBlock(_Bytes);
        }
        return New(_Bytes);
    }

    /// <summary>
    /// Both this method and CopyDefaultToInitialState take defaultState as their source, so call
    /// them after defaultState holds the wanted values.
    /// </summary>
    internal static void CopyDefaultToCurrentState()
    {
        currentState = defaultState;
    }

    /// <summary>
    /// The manager argument is not used; the result always comes from the shared TFPDMAPIContainer
    /// instance.
    /// </summary>
    internal static TFPdmApi* GetPdmApi(PdmConnection.TFPdmApiManager* manager)
    {
        return PdmConnection.TFPDMAPIContainer.Instance.API;
    }

    /// <summary>
    /// The record's first eight bytes hold a proxy pointer, and zero means it holds none. The other
    /// ReleaseNativeHandle overloads for proxy-holding types follow the same pattern.
    /// </summary>
    internal static void ReleaseNativeHandle(PdmRecord16* record)
    {
        ulong pointer = (ulong)(*(long*)record);
        // A null pointer is skipped, so releasing an empty record has no effect. The slot keeps
        // its old value after the proxy is destroyed.
        if (pointer != 0ul)
        {
            DestroyProxy((TFPDMProxy*)pointer);
        }
    }

    /// <summary>
    /// Tries three ways to connect, in order: the connection-data overload, the license-only
    /// overload, then the legacy LoginGateway.Connect. Only MemberAccessException moves the code on
    /// to the next way; any other exception reaches the caller. oldConnectionMethod reports whether
    /// the legacy way was reached, and the result is null if that way fails too.
    /// </summary>
    internal static IServiceSet ConnectWithFallback(TFPdmApi* api, string license, string connectionData, ref bool oldConnectionMethod)
    {
        // Reset first, so the flag is false on every return except the legacy one.
        oldConnectionMethod = false;
        // Null or empty connection data skips the first way entirely and goes straight to the
        // license-only overload.
        if (!string.IsNullOrEmpty(connectionData))
        {
            try
            {
                return OpenServiceSet(api, license, connectionData);
            }
            catch (MemberAccessException)
            {
            }
        }
        // Also reached when the first way returned normally but was never tried, or when it threw
        // MemberAccessException.
        try
        {
            return OpenServiceSet(api, license);
        }
        catch (MemberAccessException)
        {
        }
        TFLog(TFLogSeverity.Warning, "Falling back to old connection method");
        // The flag is set before Connect, so it stays true even when the legacy connection fails
        // and null is returned.
        oldConnectionMethod = true;
        // Connect is called with false and the license; on success the service set is read back
        // from LoginGateway.ServiceSet.
        if (LoginGateway.Connect(false, license))
        {
            return LoginGateway.ServiceSet;
        }
        return null;
    }

    /// <summary>
    /// The api argument is not used. A non-null file-preview connection wins, and the license is
    /// then ignored.
    /// </summary>
    internal static IServiceSet OpenServiceSet(TFPdmApi* api, string license)
    {
        IServiceSet serviceSet = LoginGateway.OpenFilePreviewConnection();
        if (serviceSet == null)
        {
            // Used only when no preview connection is open; the false argument matches the one the
            // legacy path passes to Connect.
            serviceSet = LoginGateway.OpenConnection(false, license);
        }
        return serviceSet;
    }

    /// <summary>
    /// Works like the license-only overload, but the fallback connection is opened from
    /// connectionData instead of the false flag.
    /// </summary>
    internal static IServiceSet OpenServiceSet(TFPdmApi* api, string license, string connectionData)
    {
        IServiceSet serviceSet = LoginGateway.OpenFilePreviewConnection();
        if (serviceSet == null)
        {
            serviceSet = LoginGateway.OpenConnection(connectionData, license);
        }
        return serviceSet;
    }

    /// <summary>
    /// Reads the slot's first eight bytes as a services-proxy pointer. No reference is added and no
    /// null check is made, so a zero slot gives a null pointer.
    /// </summary>
    internal static TFPDMServicesProxy* GetServicesProxy(ServicesProxyPointer* record)
    {
        return (TFPDMServicesProxy*)(*(long*)record);
    }

    /// <summary>
    /// Every FreeGcHandle overload frees the GCHandle stored in the slot, then zeroes the slot.
    /// Each handle may be freed once. Reading a zeroed slot afterwards goes through
    /// GCHandle.FromIntPtr with a zero pointer, which throws InvalidOperationException.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeGcHandle(ExceptionHandle* handleSlot)
    {
        // The slot stores the handle's IntPtr widened to a long, so it is turned back into an
        // IntPtr before the GCHandle is rebuilt.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        handle.Free();
        *(long*)handleSlot = 0L;
    }

    /// <summary>
    /// Returns the handle's current target cast to the dictionary type. The target is null if
    /// nothing was set after AllocGcHandle. A target of another type makes the cast throw
    /// InvalidCastException.
    /// </summary>
    [SecuritySafeCritical]
    internal static IDictionary<byte[], int> GetDictionaryTarget(DictionaryHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        return (IDictionary<byte[], int>)handle.Target;
    }

    /// <summary>
    /// Replaces the target of the existing handle in place, without allocating a new one. The slot
    /// must already hold a live handle from AllocGcHandle.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static DictionaryHandle* SetDictionaryTarget(DictionaryHandle* handleSlot, IDictionary<byte[], int> target)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        handle.Target = target;
        return handleSlot;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeGcHandle(DictionaryHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        handle.Free();
        *(long*)handleSlot = 0L;
    }

    /// <summary>
    /// Every AllocGcHandle overload creates a normal GCHandle with a null target and stores it in
    /// the slot, overwriting whatever was there. A Set call then fills in the target, and
    /// FreeGcHandle releases it.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static DictionaryHandle* AllocGcHandle(DictionaryHandle* handleSlot)
    {
        *(long*)handleSlot = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt64();
        return handleSlot;
    }

    /// <summary>
    /// Same pattern as GetDictionaryTarget, with the target cast to HashAlgorithm.
    /// </summary>
    [SecuritySafeCritical]
    internal static HashAlgorithm GetHashAlgorithmTarget(HashAlgorithmHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        return (HashAlgorithm)handle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static HashAlgorithmHandle* SetHashAlgorithmTarget(HashAlgorithmHandle* handleSlot, HashAlgorithm target)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        handle.Target = target;
        return handleSlot;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeGcHandle(HashAlgorithmHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        handle.Free();
        *(long*)handleSlot = 0L;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static HashAlgorithmHandle* AllocGcHandle(HashAlgorithmHandle* handleSlot)
    {
        *(long*)handleSlot = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt64();
        return handleSlot;
    }

    /// <summary>
    /// Copies the raw eight-byte node pointer. The two overloads after it have identical bodies.
    /// </summary>
    internal static void CopyListNodePointerFirst(std.ListNode** destination, std.ListNode** source)
    {
        *(long*)destination = *(long*)source;
    }

    internal static void CopyListNodePointerSecond(std.ListNode** destination, std.ListNode** source)
    {
        *(long*)destination = *(long*)source;
    }

    internal static void CopyListNodePointerThird(std.ListNode** destination, std.ListNode** source)
    {
        *(long*)destination = *(long*)source;
    }

    internal static void DeletePointer(void* p)
    {
        delete(p);
    }

    /// <summary>
    /// Unlike AllocateBytes, every size goes straight to New, including 0 and sizes of 4096 or
    /// more.
    /// </summary>
    internal static void* AllocateSized(ulong nSize)
    {
        return New(nSize);
    }

    /// <summary>
    /// A plain pointer cast: the result points at the same memory as identifier, and nothing is
    /// copied.
    /// </summary>
    internal static _GUID* ToGuidPointer(UniqueIdentifier* identifier)
    {
        return (_GUID*)identifier;
    }

    internal static void CopyDefaultToInitialState()
    {
        initialState = defaultState;
    }

    /// <summary>
    /// Copies a native wide string into a managed string, using the length the native side reports.
    /// </summary>
    internal static string ReadAtlString(CStringW* str)
    {
        // When the length is 0, the buffer is never read and string.Empty is returned.
        int length = GetStringLength((NativeStringW*)str);
        if (length != 0)
        {
            // For example, a length of 5 copies five UTF-16 code units, starting at buffer offset
            // 0.
            return new string(GetStringBuffer((NativeStringW*)str), 0, length);
        }
        return string.Empty;
    }

    /// <summary>
    /// RegisterWindowMessageW returns the same message id for the same name across processes, or 0
    /// if it fails.
    /// </summary>
    internal static void RegisterModuleMessage()
    {
        registeredMessageId = RegisterWindowMessageW(messageName);
    }

    /// <summary>
    /// Pairs with ReleaseModuleReference; the counter is unsigned and not synchronized.
    /// </summary>
    internal static void AddModuleReference()
    {
        referenceCount = referenceCount + 1u;
    }

    /// <summary>
    /// Only the step from 1 to 0 calls OnLastReferenceReleased. A call when the count is already 0
    /// wraps to uint.MaxValue and does not trigger it.
    /// </summary>
    internal static void ReleaseModuleReference()
    {
        referenceCount = referenceCount - 1u;
        if (referenceCount == 0u)
        {
            OnLastReferenceReleased();
        }
    }

    internal static void ReleaseNativeHandle(FeatureSet* featureSet)
    {
        ulong pointer = (ulong)(*(long*)featureSet);
        if (pointer != 0ul)
        {
            DestroyProxy((TFPDMProxy*)pointer);
        }
    }

    /// <summary>
    /// Both slots end up holding the same proxy pointer, which gains one reference; a null source is
    /// copied without any proxy call.
    /// </summary>
    internal static AssemblyTreeProxyHandle* CopyRetained(AssemblyTreeProxyHandle* handleSlot, AssemblyTreeProxyHandle* other)
    {
        // The pointer is copied into handleSlot before the reference is added, so the check and
        // the AddProxyReference call both use the value read from other.
        long pointer = *(long*)other;
        *(long*)handleSlot = pointer;
        if (pointer != 0L)
        {
            AddProxyReference((TFPDMProxy*)pointer);
        }
        return handleSlot;
    }

    internal static void ReleaseNativeHandle(AssemblyTreeProxyHandle* handleSlot)
    {
        ulong pointer = (ulong)(*(long*)handleSlot);
        if (pointer != 0ul)
        {
            DestroyProxy((TFPDMProxy*)pointer);
        }
    }

    internal static void ReleaseNativeHandle(FeatureTree* featureTree)
    {
        ulong pointer = (ulong)(*(long*)featureTree);
        if (pointer != 0ul)
        {
            DestroyProxy((TFPDMProxy*)pointer);
        }
    }

    /// <summary>
    /// Tests only whether the first eight bytes are zero; the proxy is not inspected.
    /// </summary>
    internal static bool IsNullHandle(FeatureTree* featureTree)
    {
        return *(long*)featureTree == 0L;
    }

    internal static void ReleaseNativeHandle(FileWatcher* fileWatcher)
    {
        ulong pointer = (ulong)(*(long*)fileWatcher);
        if (pointer != 0ul)
        {
            DestroyProxy((TFPDMProxy*)pointer);
        }
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeGcHandle(ObjectHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        handle.Free();
        *(long*)handleSlot = 0L;
    }

    /// <summary>
    /// Every AssignGcHandle overload gives handleSlot a new GCHandle to the same target as other.
    /// The two slots then own separate handles, each needing its own FreeGcHandle. The handle
    /// previously in handleSlot is overwritten, not freed.
    /// </summary>
    internal static ObjectHandle* AssignGcHandle(ObjectHandle* handleSlot, ObjectHandle* other)
    {
        // other must hold a live handle; a zero slot makes FromIntPtr throw
        // InvalidOperationException.
        GCHandle source = GCHandle.FromIntPtr(new IntPtr(*(long*)other));
        *(long*)handleSlot = GCHandle.ToIntPtr(GCHandle.Alloc(source.Target)).ToInt64();
        return handleSlot;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeGcHandle(IconIdCacheHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        handle.Free();
        *(long*)handleSlot = 0L;
    }

    internal static IconIdCacheHandle* AssignGcHandle(IconIdCacheHandle* handleSlot, IconIdCacheHandle* other)
    {
        GCHandle source = GCHandle.FromIntPtr(new IntPtr(*(long*)other));
        *(long*)handleSlot = GCHandle.ToIntPtr(GCHandle.Alloc(source.Target)).ToInt64();
        return handleSlot;
    }

    [SecuritySafeCritical]
    internal static TFlex.PdmFramework.WorkSession.IWorkObjectItem GetWorkObjectItem(WorkObjectItemHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        return (TFlex.PdmFramework.WorkSession.IWorkObjectItem)handle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeGcHandle(WorkObjectItemHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        handle.Free();
        *(long*)handleSlot = 0L;
    }

    internal static WorkObjectItemHandle* AssignGcHandle(WorkObjectItemHandle* handleSlot, WorkObjectItemHandle* other)
    {
        GCHandle source = GCHandle.FromIntPtr(new IntPtr(*(long*)other));
        *(long*)handleSlot = GCHandle.ToIntPtr(GCHandle.Alloc(source.Target)).ToInt64();
        return handleSlot;
    }

    [SecuritySafeCritical]
    internal static TFlex.PdmFramework.Nomenclature.NomenclatureTreeNode GetNomenclatureNode(NomenclatureNodeHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        return (TFlex.PdmFramework.Nomenclature.NomenclatureTreeNode)handle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeGcHandle(NomenclatureNodeHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        handle.Free();
        *(long*)handleSlot = 0L;
    }

    [SecuritySafeCritical]
    internal static TFlex.PdmFramework.Nomenclature.INomenclatureReference GetNomenclatureReference(ReferenceHandle2* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        return (TFlex.PdmFramework.Nomenclature.INomenclatureReference)handle.Target;
    }

    /// <summary>
    /// Hands the vector to DestroyItemVector; the pointer must not be used afterwards.
    /// </summary>
    internal static void ReleaseItemVector(std.ItemVector* vector)
    {
        DestroyItemVector(vector);
    }

    [SecuritySafeCritical]
    internal static TFlex.ConvertAssemblyItemDelegate GetConvertAssemblyItemDelegate(ConvertAssemblyItemHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        return (TFlex.ConvertAssemblyItemDelegate)handle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static ConvertAssemblyItemHandle* SetConvertAssemblyItemDelegate(ConvertAssemblyItemHandle* handleSlot, TFlex.ConvertAssemblyItemDelegate target)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        handle.Target = target;
        return handleSlot;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeGcHandle(ConvertAssemblyItemHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        handle.Free();
        *(long*)handleSlot = 0L;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static ConvertAssemblyItemHandle* AllocGcHandle(ConvertAssemblyItemHandle* handleSlot)
    {
        *(long*)handleSlot = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt64();
        return handleSlot;
    }

    [SecuritySafeCritical]
    internal static TFlex.AddAssemblyItemDelegate GetAddAssemblyItemDelegate(AddAssemblyItemHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        return (TFlex.AddAssemblyItemDelegate)handle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static AddAssemblyItemHandle* SetAddAssemblyItemDelegate(AddAssemblyItemHandle* handleSlot, TFlex.AddAssemblyItemDelegate target)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        handle.Target = target;
        return handleSlot;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeGcHandle(AddAssemblyItemHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        handle.Free();
        *(long*)handleSlot = 0L;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static AddAssemblyItemHandle* AllocGcHandle(AddAssemblyItemHandle* handleSlot)
    {
        *(long*)handleSlot = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt64();
        return handleSlot;
    }

    [SecuritySafeCritical]
    internal static TFlex.PdmFramework.CadPresenter.Events.AssemblyTreeChangedEventHandler GetAssemblyTreeChangedHandler(AssemblyTreeChangedHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        return (TFlex.PdmFramework.CadPresenter.Events.AssemblyTreeChangedEventHandler)handle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static AssemblyTreeChangedHandle* SetAssemblyTreeChangedHandler(AssemblyTreeChangedHandle* handleSlot, TFlex.PdmFramework.CadPresenter.Events.AssemblyTreeChangedEventHandler target)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        handle.Target = target;
        return handleSlot;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeGcHandle(AssemblyTreeChangedHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        handle.Free();
        *(long*)handleSlot = 0L;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static AssemblyTreeChangedHandle* AllocGcHandle(AssemblyTreeChangedHandle* handleSlot)
    {
        *(long*)handleSlot = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt64();
        return handleSlot;
    }

    [SecuritySafeCritical]
    internal static EventHandler<TFlex.PdmFramework.CadPresenter.StateControlArgs> GetStateControlHandler(StateControlHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        return (EventHandler<TFlex.PdmFramework.CadPresenter.StateControlArgs>)handle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static StateControlHandle* SetStateControlHandler(StateControlHandle* handleSlot, EventHandler<TFlex.PdmFramework.CadPresenter.StateControlArgs> target)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        handle.Target = target;
        return handleSlot;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeGcHandle(StateControlHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        handle.Free();
        *(long*)handleSlot = 0L;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static StateControlHandle* AllocGcHandle(StateControlHandle* handleSlot)
    {
        *(long*)handleSlot = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt64();
        return handleSlot;
    }

    [SecuritySafeCritical]
    internal static object GetObjectTarget(ObjectTargetHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        return handle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static ObjectTargetHandle* SetObjectTarget(ObjectTargetHandle* handleSlot, object target)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        handle.Target = target;
        return handleSlot;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeGcHandle(ObjectTargetHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        handle.Free();
        *(long*)handleSlot = 0L;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static ObjectTargetHandle* AllocGcHandle(ObjectTargetHandle* handleSlot)
    {
        *(long*)handleSlot = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt64();
        return handleSlot;
    }

    [SecuritySafeCritical]
    internal static TFlex.PdmFramework.CadPresenter.ICadControlPresenter GetCadControlPresenter(CadControlPresenterHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        return (TFlex.PdmFramework.CadPresenter.ICadControlPresenter)handle.Target;
    }

    /// <summary>
    /// Same body as GetCadControlPresenter; both return the current target of the same slot.
    /// </summary>
    [SecuritySafeCritical]
    internal static TFlex.PdmFramework.CadPresenter.ICadControlPresenter ReadCadControlPresenter(CadControlPresenterHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        return (TFlex.PdmFramework.CadPresenter.ICadControlPresenter)handle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeGcHandle(CadControlPresenterHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        handle.Free();
        *(long*)handleSlot = 0L;
    }

    /// <summary>
    /// Same copy rule as the other AssignGcHandle overloads, here for presenter handles.
    /// </summary>
    internal static CadControlPresenterHandle* AssignGcHandle(CadControlPresenterHandle* handleSlot, CadControlPresenterHandle* other)
    {
        GCHandle source = GCHandle.FromIntPtr(new IntPtr(*(long*)other));
        *(long*)handleSlot = GCHandle.ToIntPtr(GCHandle.Alloc(source.Target)).ToInt64();
        return handleSlot;
    }

    /// <summary>
    /// Releases the vector's storage through DestroyBuffer, the same routine the OwnedBuffer
    /// overload of ReleaseNativeHandle uses.
    /// </summary>
    internal static void ReleaseHandleVector(std.HandleVector* vector)
    {
        DestroyBuffer(vector);
    }

    internal static void CopyAssemblyTreeChangedArgs(TFlex.EventHandling.AssemblyTreeChangedArgs* destination, TFlex.EventHandling.AssemblyTreeChangedArgs* source)
    {
        CopyAssemblyTreeChangedArgsCore(destination, source);
    }

    internal static ulong GetItemVectorMaxElementCount(std.ItemVector* vector)
    {
        // Like GetHandleVectorMaxElementCount, a constant bound for this vector type.
        return 768614336404564650ul;
    }

    /// <summary>
    /// The argument is not read; the same constant is returned for any vector.
    /// </summary>
    internal static ulong GetHandleVectorMaxElementCount(std.HandleVector* vector)
    {
        return 230584300921369395ul;
    }

    /// <summary>
    /// Reads the buffer pointer from the first eight bytes and destroys it only if it is nonzero;
    /// the slot is left unchanged.
    /// </summary>
    internal static void ReleaseNativeHandle(std.OwnedBuffer* buffer)
    {
        ulong pointer = (ulong)(*(long*)buffer);
        if (pointer != 0ul)
        {
            DestroyBuffer(pointer);
        }
    }

    /// <summary>
    /// The body is empty, so obj and ar are left untouched.
    /// </summary>
    internal static void SerializeObject(CObject* obj, CArchive* ar)
    {
    }

    [SecuritySafeCritical]
    internal static ICertificate GetCertificate(CertificateHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        return (ICertificate)handle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeGcHandle(CertificateHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        handle.Free();
        *(long*)handleSlot = 0L;
    }

    /// <summary>
    /// The body is empty; the state is not modified.
    /// </summary>
    internal static void ClearVariantState(std.VariantState* state)
    {
    }

    /// <summary>
    /// Like the other getters, this returns whatever target the handle holds now, which may be
    /// null.
    /// </summary>
    [SecuritySafeCritical]
    internal static TFlex.PdmFramework.Macros.ICodeMacroProxy GetCodeMacroProxy(CodeMacroProxyHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        return (TFlex.PdmFramework.Macros.ICodeMacroProxy)handle.Target;
    }

    [SecuritySafeCritical]
    internal static TFlex.PdmFramework.Macros.ICodeMacroProxy ReadCodeMacroProxy(CodeMacroProxyHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        return (TFlex.PdmFramework.Macros.ICodeMacroProxy)handle.Target;
    }

    /// <summary>
    /// The body is empty; the storage is not modified.
    /// </summary>
    internal static void ClearVariantStorage(std.VariantStorage* storage)
    {
    }

    /// <summary>
    /// The holder is initialized through its base part with the given tag, and the same pointer is
    /// returned for chaining.
    /// </summary>
    internal static std.VariantHolder* InitializeVariantHolder(std.VariantHolder* holder, std.VariantTag tag)
    {
        InitializeVariantBase((std.VariantBase*)holder, tag);
        return holder;
    }

    /// <summary>
    /// Only zeroes the first eight bytes of target; source is not read.
    /// </summary>
    internal static void MoveVariantStorageValue(std.VariantStorage* target, StringValue* source)
    {
        *(long*)target = 0L;
    }

    internal static void InitializeVariantStorageFromAtlString(std.VariantStorage* target, std.AtlStringTag* tag, CStringW* value)
    {
        ConstructVariantStorageFromAtlString(target, *tag, value);
    }

    /// <summary>
    /// Writes the sbyte directly into the first byte of target; the tag is not used. The sibling
    /// overloads below instead delegate to their Construct helpers.
    /// </summary>
    internal static void InitializeVariantStorageSByte(std.VariantStorage* target, DescriptionSource* tag, sbyte* value)
    {
        *(sbyte*)target = *value;
    }

    /// <summary>
    /// Dereferences the tag and passes it by value; ConstructVariantStorageByte ignores it and
    /// copies one byte.
    /// </summary>
    internal static void InitializeVariantStorageByte(std.VariantStorage* target, std.ByteTag* tag, byte* value)
    {
        ConstructVariantStorageByte(target, *tag, value);
    }

    internal static void InitializeVariantStorageUShort(std.VariantStorage* target, std.UShortTag* tag, ushort* value)
    {
        ConstructVariantStorageUShort(target, *tag, value);
    }

    internal static void InitializeVariantStorageUInt(std.VariantStorage* target, std.UIntTag* tag, uint* value)
    {
        ConstructVariantStorageUInt(target, *tag, value);
    }

    internal static void InitializeVariantStorageULong(std.VariantStorage* target, std.ULongTag* tag, ulong* value)
    {
        ConstructVariantStorageULong(target, *tag, value);
    }

    internal static void InitializeVariantStorageDouble(std.VariantStorage* target, std.DoubleTag* tag, double* value)
    {
        ConstructVariantStorageDouble(target, *tag, value);
    }

    /// <summary>
    /// The tag only selects this overload. The first byte of target is overwritten and the rest of
    /// the storage is left as it was.
    /// </summary>
    internal static std.VariantStorage* ConstructVariantStorageByte(std.VariantStorage* target, std.ByteTag tag, byte* value)
    {
        *(byte*)target = *value;
        return target;
    }

    /// <summary>
    /// Every Box helper reinterprets the leading bytes of value as one primitive type and boxes it;
    /// the boxer argument is never read.
    /// </summary>
    internal static object BoxInt64(ValueBoxer* boxer, std.VariantValue* value)
    {
        return *(long*)value;
    }

    /// <summary>
    /// Reads the bits as signed and then reinterprets them as unsigned, so the bit pattern is kept.
    /// For example, stored bits equal to -1 box as 18446744073709551615.
    /// </summary>
    internal static object BoxUInt64(ValueBoxer* boxer, std.VariantValue* value)
    {
        return (ulong)(*(long*)value);
    }

    internal static object BoxFloat(ValueBoxer* boxer, std.VariantValue* value)
    {
        return *(float*)value;
    }

    internal static object BoxDouble(ValueBoxer* boxer, std.VariantValue* value)
    {
        return *(double*)value;
    }

    /// <summary>
    /// Reads 16 bits and converts them to char, so any code unit, including a lone surrogate,
    /// passes through unchanged.
    /// </summary>
    internal static object BoxChar(ValueBoxer* boxer, std.VariantValue* value)
    {
        return (char)(*(ushort*)value);
    }

    /// <summary>
    /// Uses ReadAtlString, so an empty native string boxes as string.Empty rather than null.
    /// </summary>
    internal static object BoxString(ValueBoxer* boxer, std.VariantValue* value)
    {
        return ReadAtlString((CStringW*)value);
    }

    /// <summary>
    /// Like the other Construct helpers below, this copies the value into the leading bytes of
    /// target and ignores the tag.
    /// </summary>
    internal static std.ShortValue* ConstructShortValue(std.ShortValue* target, std.ByteTag tag, short* value)
    {
        *(short*)target = *value;
        return target;
    }

    internal static std.UShortValue* ConstructUShortValue(std.UShortValue* target, std.ByteTag tag, ushort* value)
    {
        *(ushort*)target = *value;
        return target;
    }

    internal static std.IntValue* ConstructIntValue(std.IntValue* target, std.ByteTag tag, int* value)
    {
        *(int*)target = *value;
        return target;
    }

    internal static std.UIntValue* ConstructUIntValue(std.UIntValue* target, std.ByteTag tag, uint* value)
    {
        *(uint*)target = *value;
        return target;
    }

    internal static std.LongValue* ConstructLongValue(std.LongValue* target, std.ByteTag tag, long* value)
    {
        *(long*)target = *value;
        return target;
    }

    internal static std.ULongValue* ConstructULongValue(std.ULongValue* target, std.ByteTag tag, ulong* value)
    {
        *(ulong*)target = *value;
        return target;
    }

    internal static std.FloatValue* ConstructFloatValue(std.FloatValue* target, std.ByteTag tag, float* value)
    {
        *(float*)target = *value;
        return target;
    }

    internal static std.DoubleValue* ConstructDoubleValue(std.DoubleValue* target, std.ByteTag tag, double* value)
    {
        *(double*)target = *value;
        return target;
    }

    /// <summary>
    /// Copies the char as a raw 16-bit value.
    /// </summary>
    internal static std.CharValue* ConstructCharValue(std.CharValue* target, std.ByteTag tag, char* value)
    {
        *(ushort*)target = *(ushort*)value;
        return target;
    }

    /// <summary>
    /// Builds the holder by passing target, viewed as a wide string, and value to ConcatStrings;
    /// the tag is not used.
    /// </summary>
    internal static std.StringHolder* ConstructStringHolder(std.StringHolder* target, DescriptionSource tag, CStringW* value)
    {
        ConcatStrings((CStringW*)target, value);
        return target;
    }

    /// <summary>
    /// The target is cast to the concrete proxy class, so any other stored type throws
    /// InvalidCastException.
    /// </summary>
    [SecuritySafeCritical]
    internal static TFPDMCommandsRepositoryProxy GetCommandsRepositoryProxy(CommandsRepositoryHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        return (TFPDMCommandsRepositoryProxy)handle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static CommandsRepositoryHandle* SetCommandsRepositoryProxy(CommandsRepositoryHandle* handleSlot, TFPDMCommandsRepositoryProxy target)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        handle.Target = target;
        return handleSlot;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeGcHandle(CommandsRepositoryHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        handle.Free();
        *(long*)handleSlot = 0L;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static CommandsRepositoryHandle* AllocGcHandle(CommandsRepositoryHandle* handleSlot)
    {
        *(long*)handleSlot = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt64();
        return handleSlot;
    }

    /// <summary>
    /// Same null-checked proxy release as the other ReleaseNativeHandle overloads.
    /// </summary>
    internal static void ReleaseNativeHandle(TFPDMSelectedObjectInfo* info)
    {
        ulong pointer = (ulong)(*(long*)info);
        if (pointer != 0ul)
        {
            DestroyProxy((TFPDMProxy*)pointer);
        }
    }

    internal static void ReleaseCommandList(CommandList* list)
    {
        DestroyCommandList(list);
    }

    /// <summary>
    /// Copies the eight-byte entry pointer; the entry itself is not touched.
    /// </summary>
    internal static void CopyListEntryPointer(std.ListEntry** destination, std.ListEntry** source)
    {
        *(long*)destination = *(long*)source;
    }

    /// <summary>
    /// The allocator argument is not used, and the size passed to DeallocateBytes is fixed at 24
    /// bytes for every entry.
    /// </summary>
    internal static void DeallocateListEntry(std.EntryAllocator* allocator, std.ListEntry* pointer)
    {
        DeallocateBytes((void*)pointer, 24ul);
    }

    /// <summary>
    /// A constant bound; the vector argument is not read.
    /// </summary>
    internal static ulong GetEntryVectorMaxElementCount(std.EntryVector* vector)
    {
        return 576460752303423487ul;
    }

    internal static void ReleaseNativeHandle(CommonUiControlInfoPointerTarget* binding)
    {
        ulong pointer = (ulong)(*(long*)binding);
        if (pointer != 0ul)
        {
            DestroyProxy((TFPDMProxy*)pointer);
        }
    }

    internal static void ReleaseNativeHandle(KeyDescriptor* descriptor)
    {
        ulong pointer = (ulong)(*(long*)descriptor);
        if (pointer != 0ul)
        {
            DestroyProxy((TFPDMProxy*)pointer);
        }
    }

    internal static void ReleaseNativeHandle(CommonUiControlInfoPointer* entry)
    {
        ulong pointer = (ulong)(*(long*)entry);
        if (pointer != 0ul)
        {
            DestroyProxy((TFPDMProxy*)pointer);
        }
    }

    internal static void ReleaseNativeHandle(KeyFrame* frame)
    {
        ulong pointer = (ulong)(*(long*)frame);
        if (pointer != 0ul)
        {
            DestroyProxy((TFPDMProxy*)pointer);
        }
    }

    [SecuritySafeCritical]
    internal static TFlex.PdmFramework.UiControls.ICommonUiProvider GetCommonUiProvider(CommonUiProviderHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        return (TFlex.PdmFramework.UiControls.ICommonUiProvider)handle.Target;
    }

    /// <summary>
    /// Same body as GetCommonUiProvider.
    /// </summary>
    [SecuritySafeCritical]
    internal static TFlex.PdmFramework.UiControls.ICommonUiProvider ReadCommonUiProvider(CommonUiProviderHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        return (TFlex.PdmFramework.UiControls.ICommonUiProvider)handle.Target;
    }

    /// <summary>
    /// Returns the control held by the slot's handle. The slot must hold a live handle, otherwise
    /// FromIntPtr throws.
    /// </summary>
    [SecuritySafeCritical]
    internal static TFlex.PdmFramework.UiControls.ICommonUiControl GetCommonUiControl(CommonUiControlHandle* handleSlot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)handleSlot));
        return (TFlex.PdmFramework.UiControls.ICommonUiControl)handle.Target;
    }
}
