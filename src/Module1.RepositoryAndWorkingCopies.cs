/*
 * Links native slots to managed PDM framework objects. A managed object such as a search, a
 * working copy, a service or a table is kept reachable through a GCHandle whose integer value sits
 * in the first eight bytes of a native slot. The read, alloc, copy and free helpers turn that
 * value back into a handle to fetch, duplicate or release the target. Native proxy pointers follow
 * their own ownership rules: moves hand a pointer over and zero the source, copies share it with
 * an added reference, and non-zero pointers are released through DestroyProxy. The remaining
 * helpers synchronize repository folders and working copies, log before copying, and try
 * window-owner service overloads before falling back to ownerless ones.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using TFlex.PdmFramework;
using TFlex.PdmFramework.Repository;
using TFlex.PdmFramework.Search;
using TFlex.PdmFramework.Structure;
using TFlex.PdmFramework.TechnicalRequirements;
using TFlex.PdmFramework.WorkSession;

internal partial class Module1
{
  /// <summary>
  /// Frees the GCHandle stored in the slot and writes zero back, so the slot reads as empty
  /// afterwards and the freed handle value cannot be read again through it.
  /// </summary>
  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeGcHandle(FileRepositoryHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    ((GCHandle) zero).Free();
    *(long*) a = 0L;
  }

  /// <summary>
  /// Rebuilds the GCHandle from the eight-byte value in the slot and returns its target cast to
  /// AddDialogResult; the handle stays allocated, so the slot keeps the object reachable until
  /// FreeGcHandle is called.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe AddDialogResult ReadAddDialogResult(AddDialogResultHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    return (AddDialogResult) ((GCHandle) zero).Target;
  }

  /// <summary>
  /// Has the same body as ReadAddDialogResult and returns the same object for the same slot.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe AddDialogResult ReadAddDialogResultValue(AddDialogResultHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    return (AddDialogResult) ((GCHandle) zero).Target;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeGcHandle(AddDialogResultHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    ((GCHandle) zero).Free();
    *(long*) a = 0L;
  }

  /// <summary>
  /// These three destroy helpers forward the buffer to the matching Release*Storage routine
  /// unchanged.
  /// </summary>
  internal static unsafe void DestroyTuStorage(NativeTuBuffer* a)
  {
    ReleaseTuStorage(a);
  }

  internal static unsafe void DestroyToStorage(NativeToBuffer* a)
  {
    ReleaseToStorage(a);
  }

  internal static unsafe void DestroyTrStorage(NativeTrBuffer* a)
  {
    ReleaseTrStorage(a);
  }

  internal static unsafe ulong TuMaxSize(NativeTuBuffer* a)
  {
    return 1152921504606846975UL;
  }

  internal static unsafe ulong ToMaxSize(NativeToBuffer* a)
  {
    return 2305843009213693951UL;
  }

  internal static unsafe ulong TrMaxSize(NativeTrBuffer* a)
  {
    return 2305843009213693951UL;
  }

  /// <summary>
  /// Hands ownership of the folder pointer from a to _Obj: the source is zeroed before the
  /// destination is written, so only the destination releases it later.
  /// </summary>
  internal static unsafe void MoveRepositoryFolderPointer(RepositoryFolderPointerTarget* _Obj, RepositoryFolderPointer* a)
  {
    TFPDMRepositoryFolder* tfpdmRepositoryFolderPtr = *(TFPDMRepositoryFolder**) a;
    *(long*) a = 0L;
    *(TFPDMRepositoryFolder**) _Obj = tfpdmRepositoryFolderPtr;
  }

  /// <summary>
  /// Same transfer as MoveRepositoryFolderPointer, applied to an item proxy pointer held in two
  /// PdmRecord37 slots.
  /// </summary>
  internal static unsafe void MoveRepositoryItemProxyPointer(PdmRecord37* _Obj, PdmRecord37* a)
  {
    TFPDMRepositoryItemProxy* itemProxyPtr = *(TFPDMRepositoryItemProxy**) a;
    *(long*) a = 0L;
    *(TFPDMRepositoryItemProxy**) _Obj = itemProxyPtr;
  }

  /// <summary>
  /// Tests the severity first, so nothing is formatted when the level is off. The written text is
  /// the formatted message, a colon and the full exception text; for example, format "Item {0}"
  /// with arg 5 gives "Item 5: " followed by e.ToString().
  /// </summary>
  internal static void TFLogF(TFLogSeverity severity, Exception e, string format, object arg)
  {
    if (!TFLog_IsSeverityEnabled(severity))
      return;
    TFLog_ForceWrite(severity, string.Format(format, arg) + ": " + e.ToString());
  }

  /// <summary>
  /// Logs any exception from a PDM call at Error level with a fixed message.
  /// </summary>
  internal static void LogPdmInteractionException(Exception Exception)
  {
    TFLog(TFLogSeverity.Error, Exception, "Caught an exception during interaction with PDM");
  }

  /// <summary>
  /// Error-level variant for failures that come from the PDM file repository.
  /// </summary>
  internal static void LogPdmFileRepositoryException(RepositoryException Exception)
  {
    TFLog(TFLogSeverity.Error, Exception, "Caught an exception during interaction with PDM file repository");
  }

  [SecuritySafeCritical]
  internal static unsafe RepositoryException ReadRepositoryException(RepositoryExceptionHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    return (RepositoryException) ((GCHandle) zero).Target;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeGcHandle(RepositoryExceptionHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    ((GCHandle) zero).Free();
    *(long*) a = 0L;
  }

  [SecuritySafeCritical]
  internal static unsafe Exception ReadException(ExceptionHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    return (Exception) ((GCHandle) zero).Target;
  }

  /// <summary>
  /// Logs the folder path at Trace level when that level is on, then copies the folder with the
  /// given recursive and update flags.
  /// </summary>
  internal static void SynchronizeFolder(IRepositoryFolder folder, [MarshalAs(UnmanagedType.U1)] bool recursive, [MarshalAs(UnmanagedType.U1)] bool update)
  {
    if (TFLog_IsSeverityEnabled(TFLogSeverity.Trace))
    {
      // Reading the location is wrapped so that any failure while building the log line is
      // swallowed and the copy still runs.
      try
      {
        string path = folder.GetLocation().Path;
        // The message mentions descendants only when recursive is true.
        string format = recursive ? "Synchronizing PDM folder \"{0}\" and its descendants..." : "Synchronizing PDM folder \"{0}\"...";
        TFLogF(TFLogSeverity.Trace, format, path);
      }
      catch (Exception)
      {
      }
    }
    // Runs whether or not logging was on or failed.
    folder.Copy(recursive, update);
  }

  internal static unsafe void CopyFolderCallback(TFPDMRepositoryFolder* a, [MarshalAs(UnmanagedType.U1)] bool recursive, [MarshalAs(UnmanagedType.U1)] bool update, AsyncCallbackHandlerProxy* callback)
  {
  }

  /// <summary>
  /// Returns the folder object held by the handle in the slot without freeing the handle.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe IRepositoryFolder ReadRepositoryFolder(RepositoryFolderHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    return (IRepositoryFolder) ((GCHandle) zero).Target;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeGcHandle(RepositoryFolderHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    ((GCHandle) zero).Free();
    *(long*) a = 0L;
  }

  /// <summary>
  /// Same transfer as MoveRepositoryFolderPointer, except the destination slot is a PdmRecord37.
  /// </summary>
  internal static unsafe void MoveRepositoryFolderHandle(PdmRecord37* _Obj, RepositoryFolderPointer* a)
  {
    TFPDMRepositoryFolder* tfpdmRepositoryFolderPtr = *(TFPDMRepositoryFolder**) a;
    *(long*) a = 0L;
    *(TFPDMRepositoryFolder**) _Obj = tfpdmRepositoryFolderPtr;
  }

  [SecuritySafeCritical]
  internal static unsafe IRevisionLevelItem ReadRevisionLevelItem(RevisionHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    return (IRevisionLevelItem) ((GCHandle) zero).Target;
  }

  [SecuritySafeCritical]
  internal static unsafe ISearchControl ReadSearchControl(SearchControlHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    return (ISearchControl) ((GCHandle) zero).Target;
  }

  /// <summary>
  /// Same body as ReadSearchControl; both return the handle's current target.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe ISearchControl ReadSearchControlCopy(SearchControlHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    return (ISearchControl) ((GCHandle) zero).Target;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeGcHandle(SearchControlHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    ((GCHandle) zero).Free();
    *(long*) a = 0L;
  }

  /// <summary>
  /// Allocates a second GCHandle to the same target as r and stores it in a. Source and copy are
  /// independent handles, so each must be passed to FreeGcHandle on its own.
  /// </summary>
  [SpecialName]
  internal static unsafe SearchControlHandle* CopyGcHandle(SearchControlHandle* a, SearchControlHandle* r)
  {
    IntPtr zero1 = new IntPtr(*(long*) r);
    IntPtr zero2;
    GCHandle gcHandle = (GCHandle) zero1;
    zero2 = (IntPtr) GCHandle.Alloc(gcHandle.Target);
    *(long*) a = (long) zero2.ToPointer();
    return a;
  }

  /// <summary>
  /// Wraps t in a new GCHandle and stores its value in a, overwriting whatever the slot held
  /// before.
  /// </summary>
  internal static unsafe SearchControlHandle* AllocSearchControlHandle(SearchControlHandle* a, ISearchControl t)
  {
    IntPtr zero = (IntPtr) GCHandle.Alloc((object) t);
    *(long*) a = (long) zero.ToPointer();
    return a;
  }

  /// <summary>
  /// Creates a live handle whose target is null, so later reads return null instead of using an
  /// empty slot.
  /// </summary>
  [SecuritySafeCritical]
  [DebuggerStepThrough]
  internal static unsafe SearchControlHandle* AllocNullHandle(SearchControlHandle* a)
  {
    IntPtr zero = (IntPtr) GCHandle.Alloc((object) null);
    *(long*) a = (long) zero.ToPointer();
    return a;
  }

  [SecuritySafeCritical]
  internal static unsafe ISearch ReadSearch(SearchHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    return (ISearch) ((GCHandle) zero).Target;
  }

  /// <summary>
  /// Same body as ReadSearch.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe ISearch ReadSearchValue(SearchHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    return (ISearch) ((GCHandle) zero).Target;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeGcHandle(SearchHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    ((GCHandle) zero).Free();
    *(long*) a = 0L;
  }

  /// <summary>
  /// Null-target handle for a search slot, built the same way as the search-control variant.
  /// </summary>
  [DebuggerStepThrough]
  [SecuritySafeCritical]
  internal static unsafe SearchHandle* AllocNullHandle(SearchHandle* a)
  {
    IntPtr zero = (IntPtr) GCHandle.Alloc((object) null);
    *(long*) a = (long) zero.ToPointer();
    return a;
  }

  /// <summary>
  /// Stores the shared value in CrsValue; InitializeCya and InitializeDbc do the same for their own
  /// fields.
  /// </summary>
  internal static unsafe void InitializeCrs()
  {
    CrsValue = SharedValue;
  }

  internal static OpenningContext OpenContextByGuid(IServiceSet services, Guid guid) => services.GetOpenningContext(guid);

  internal static OpenningContext OpenContextByFileName(IServiceSet services, string fileName) => services.GetOpenningContext(fileName);

  /// <summary>
  /// The owner window pointer is passed as an IntPtr to the overload that parents the selection
  /// dialog.
  /// </summary>
  internal static unsafe IPDMTable SelectDataTableWithOwner(
    IServiceSet services,
    WindowHandle* hwndParent,
    string description)
  {
    return services.SelectDataTable(new IntPtr(hwndParent), description);
  }

  /// <summary>
  /// Calls the owner overload from a separate method, so a missing member in the loaded framework
  /// surfaces as a MemberAccessException inside this try. Such an exception is caught and the
  /// ownerless overload is used.
  /// </summary>
  internal static unsafe IPDMTable SelectDataTableOrFallback(
    IServiceSet services,
    WindowHandle* hwndParent,
    string description)
  {
    try
    {
      return SelectDataTableWithOwner(services, hwndParent, description);
    }
    catch (MemberAccessException)
    {
    }
    // Reached only after the owner overload failed with MemberAccessException; other exceptions
    // propagate.
    return services.SelectDataTable(description);
  }

  /// <summary>
  /// Opens the reference window with the given window as its owner.
  /// </summary>
  internal static unsafe void ShowReferenceWindow(IServiceSet services, WindowHandle* hwndParent, string description)
  {
    services.ShowReferenceInNewWindow(new IntPtr(hwndParent), description);
  }

  /// <summary>
  /// Same fallback pattern as SelectDataTableOrFallback: the owner overload runs first, and the
  /// ownerless call happens only after a MemberAccessException.
  /// </summary>
  internal static unsafe void ShowReferenceWindowOrFallback(IServiceSet services, WindowHandle* hwndParent, string description)
  {
    try
    {
      ShowReferenceWindow(services, hwndParent, description);
      return;
    }
    catch (MemberAccessException)
    {
    }
    services.ShowReferenceInNewWindow(description);
  }

  /// <summary>
  /// Each ReleaseNativeBuffer overload reads the pointer in the slot's first eight bytes, does
  /// nothing when it is zero, and otherwise passes it to DestroyProxy.
  /// </summary>
  internal static unsafe void ReleaseNativeBuffer(UtilityTag* a)
  {
    ulong pointer = (ulong) *(long*) a;
    if (pointer == 0UL)
      return;
    DestroyProxy((TFPDMProxy*) pointer);
  }

  internal static unsafe void ReleaseNativeBuffer(PdmRecord31* a)
  {
    ulong pointer = (ulong) *(long*) a;
    if (pointer == 0UL)
      return;
    DestroyProxy((TFPDMProxy*) pointer);
  }

  internal static unsafe void ReleaseNativeBuffer(UniqueQuery* a)
  {
    ulong pointer = (ulong) *(long*) a;
    if (pointer == 0UL)
      return;
    DestroyProxy((TFPDMProxy*) pointer);
  }

  internal static unsafe void ReleaseNativeBuffer(PdmRecord51* a)
  {
    ulong pointer = (ulong) *(long*) a;
    if (pointer == 0UL)
      return;
    DestroyProxy((TFPDMProxy*) pointer);
  }

  internal static unsafe void ReleaseNativeBuffer(PdmRecord30* a)
  {
    ulong pointer = (ulong) *(long*) a;
    if (pointer == 0UL)
      return;
    DestroyProxy((TFPDMProxy*) pointer);
  }

  internal static unsafe void ReleaseNativeBuffer(VertexGroup* a)
  {
    ulong pointer = (ulong) *(long*) a;
    if (pointer == 0UL)
      return;
    DestroyProxy((TFPDMProxy*) pointer);
  }

  internal static unsafe void ReleaseNativeBuffer(VectorJoint* a)
  {
    ulong pointer = (ulong) *(long*) a;
    if (pointer == 0UL)
      return;
    DestroyProxy((TFPDMProxy*) pointer);
  }

  internal static unsafe void ReleaseNativeBuffer(PdmRecord50* a)
  {
    ulong pointer = (ulong) *(long*) a;
    if (pointer == 0UL)
      return;
    DestroyProxy((TFPDMProxy*) pointer);
  }

  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe void FreeGcHandle(CommonUiProviderHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    ((GCHandle) zero).Free();
    *(long*) a = 0L;
  }

  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe void FreeGcHandle(RemarksReferenceHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    ((GCHandle) zero).Free();
    *(long*) a = 0L;
  }

  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe void FreeGcHandle(PublicationServiceHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    ((GCHandle) zero).Free();
    *(long*) a = 0L;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeGcHandle(CodeMacroProxyHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    ((GCHandle) zero).Free();
    *(long*) a = 0L;
  }

  /// <summary>
  /// Returns the service set held by the slot's handle; the handle stays allocated.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe IServiceSet ReadServiceSet(ServiceSetHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    return (IServiceSet) ((GCHandle) zero).Target;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeGcHandle(ServiceSetHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    ((GCHandle) zero).Free();
    *(long*) a = 0L;
  }

  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe void FreeGcHandle(PdmTableHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    ((GCHandle) zero).Free();
    *(long*) a = 0L;
  }

  /// <summary>
  /// Duplicates the table handle the same way the search-control copy does, giving a separate
  /// handle that must be freed separately.
  /// </summary>
  [SpecialName]
  internal static unsafe PdmTableHandle* CopyGcHandle(PdmTableHandle* a, PdmTableHandle* r)
  {
    IntPtr zero1 = new IntPtr(*(long*) r);
    IntPtr zero2;
    GCHandle gcHandle = (GCHandle) zero1;
    zero2 = (IntPtr) GCHandle.Alloc(gcHandle.Target);
    *(long*) a = (long) zero2.ToPointer();
    return a;
  }

  [SpecialName]
  internal static unsafe SearchHandle* CopyGcHandle(SearchHandle* a, SearchHandle* r)
  {
    IntPtr zero1 = new IntPtr(*(long*) r);
    IntPtr zero2;
    GCHandle gcHandle = (GCHandle) zero1;
    zero2 = (IntPtr) GCHandle.Alloc(gcHandle.Target);
    *(long*) a = (long) zero2.ToPointer();
    return a;
  }

  [SecuritySafeCritical]
  internal static unsafe IPDMTable ReadPdmTable(PdmTableHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    return (IPDMTable) ((GCHandle) zero).Target;
  }

  /// <summary>
  /// Destroys any proxy already held by a before taking over the pointer from other. The source is
  /// then zeroed, so ownership ends up only in a.
  /// </summary>
  internal static unsafe TechReqObjectPointerTarget* MoveTechReqPointer(TechReqObjectPointerTarget* a, TechReqObjectPointer* other)
  {
    ulong pointer = (ulong) *(long*) a;
    if (pointer != 0UL)
      DestroyProxy((TFPDMProxy*) pointer);
    TFPDMTechReqObject* tfpdmTechReqObjectPtr = *(TFPDMTechReqObject**) other;
    *(long*) other = 0L;
    *(TFPDMTechReqObject**) a = tfpdmTechReqObjectPtr;
    return a;
  }

  /// <summary>
  /// Returns the raw pointer stored in the slot with no zero check.
  /// </summary>
  internal static unsafe TFPDMWorkObjectItemProxy* ReadWorkObjectItemProxy(WorkObjectItemProxyHandle* a) => *(TFPDMWorkObjectItemProxy**) a;

  [SpecialName]
  internal static unsafe TechReqObjectPointerTarget* CopyNativeReference(TechReqObjectPointerTarget* a, TechReqObjectPointerTarget* other)
  {
    // The destination gets the same pointer as the source, and AddProxyReference is then called on
    // that pointer. A zero pointer is copied through without any call.
    long pointer = *(long*) other;
    *(long*) a = pointer;
    if (pointer != 0L)
      AddProxyReference((TFPDMProxy*) pointer);
    return a;
  }

  /// <summary>
  /// Handles the target slot of a tech-requirement pointer; the next overload handles the pointer
  /// slot itself. Both skip zero.
  /// </summary>
  internal static unsafe void ReleaseNativeBuffer(TechReqObjectPointerTarget* a)
  {
    ulong pointer = (ulong) *(long*) a;
    if (pointer == 0UL)
      return;
    DestroyProxy((TFPDMProxy*) pointer);
  }

  internal static unsafe void ReleaseNativeBuffer(TechReqObjectPointer* a)
  {
    ulong pointer = (ulong) *(long*) a;
    if (pointer == 0UL)
      return;
    DestroyProxy((TFPDMProxy*) pointer);
  }

  [SecuritySafeCritical]
  internal static unsafe ITechnicalRequirementService ReadTechnicalRequirementService(TechnicalRequirementServiceHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    return (ITechnicalRequirementService) ((GCHandle) zero).Target;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeGcHandle(TechnicalRequirementServiceHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    ((GCHandle) zero).Free();
    *(long*) a = 0L;
  }

  /// <summary>
  /// The object-returning and value-returning variants below have the same body and give back the
  /// same target.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe TechnicalRequirementObject ReadTechnicalRequirementObject(TechnicalRequirementObjectHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    return (TechnicalRequirementObject) ((GCHandle) zero).Target;
  }

  [SecuritySafeCritical]
  internal static unsafe TechnicalRequirementObject ReadTechnicalRequirementObjectValue(TechnicalRequirementObjectHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    return (TechnicalRequirementObject) ((GCHandle) zero).Target;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeGcHandle(TechnicalRequirementObjectHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    ((GCHandle) zero).Free();
    *(long*) a = 0L;
  }

  internal static unsafe void DestroyVyStorage(NativeVyBuffer* a)
  {
    ReleaseVyStorage(a);
  }

  internal static unsafe ulong VyMaxSize(NativeVyBuffer* a)
  {
    return 2305843009213693951UL;
  }

  /// <summary>
  /// Moves the tech-requirement pointer without releasing anything already in _Obj; compare
  /// MoveTechReqPointer, which destroys the old proxy first.
  /// </summary>
  internal static unsafe void MoveTechReqHandle(TechReqObjectPointerTarget* _Obj, TechReqObjectPointer* a)
  {
    TFPDMTechReqObject* tfpdmTechReqObjectPtr = *(TFPDMTechReqObject**) a;
    *(long*) a = 0L;
    *(TFPDMTechReqObject**) _Obj = tfpdmTechReqObjectPtr;
  }

  internal static unsafe void InitializeCya()
  {
    CyaValue = SharedValue;
  }

  /// <summary>
  /// Copies the managed ReadOnly flag onto the native opening context.
  /// </summary>
  internal static unsafe void SetOpenningContextReadOnly(TFPDMOpenningContext* native, OpenningContext @managed)
  {
    SetOpeningContextFlag(native, @managed.ReadOnly);
  }

  /// <summary>
  /// Kept as its own method so the CopyIfNeed call is compiled only when SynchronizeWorkingCopyFile
  /// reaches it, which it does only when CanCopyIfNeed is set.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool CopyWorkingCopyIfNeeded(
    IWorkingCopy workingCopy,
    [MarshalAs(UnmanagedType.U1)] bool recursive,
    [MarshalAs(UnmanagedType.U1)] bool update)
  {
    return workingCopy.CopyIfNeed(recursive, update);
  }

  /// <summary>
  /// Stores the owner window pointer as an IntPtr in the save parameters.
  /// </summary>
  internal static unsafe void SetSaveOwner(WorkingCopySaveParameters parameters, WindowHandle* dialogOwner)
  {
    parameters.Owner = new IntPtr(dialogOwner);
  }

  /// <summary>
  /// Logs the file path at Information level when enabled, then returns the framework's TFR file
  /// collection; it does not check CanGetTfrFiles itself.
  /// </summary>
  internal static ICollection<string> GetTfrFilesForWorkingCopy(IWorkingCopy workingCopy)
  {
    string fullFilePath = workingCopy.FullFilePath;
    if (TFLog_IsSeverityEnabled(TFLogSeverity.Information))
      TFLog_ForceWrite(TFLogSeverity.Information, string.Format("Retrieving TFR files for PDM file \"{0}\"...",
        fullFilePath));
    return workingCopy.GetTfrFiles();
  }

  /// <summary>
  /// Uses reflection to record whether the loaded IWorkingCopy has CopyIfNeed(bool, bool) returning
  /// bool and a parameterless GetTfrFiles returning ICollection&lt;string&gt;. A flag is true only
  /// when both the name and the return type match.
  /// </summary>
  internal static void InitializeCapabilityFlags()
  {
    MethodInfo method1 = typeof (IWorkingCopy).GetMethod("CopyIfNeed", new[] { typeof (bool), typeof (bool) });
    CanCopyIfNeed = method1 != null && method1.ReturnType == typeof (bool);
    MethodInfo method2 = typeof (IWorkingCopy).GetMethod("GetTfrFiles", Type.EmptyTypes);
    CanGetTfrFiles = method2 != null && method2.ReturnType == typeof (ICollection<string>);
  }

  /// <summary>
  /// Needs InitializeCapabilityFlags to have run beforehand so that CanCopyIfNeed matches the
  /// loaded framework. Returns the CopyIfNeed result, or true after a plain Copy.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool SynchronizeWorkingCopyFile(
    IWorkingCopy workingCopy,
    [MarshalAs(UnmanagedType.U1)] bool recursive,
    [MarshalAs(UnmanagedType.U1)] bool update)
  {
    string fullFilePath = workingCopy.FullFilePath;
    string format = recursive ? "Synchronizing PDM file \"{0}\" and its descendants..." : "Synchronizing PDM file \"{0}\"...";
    if (TFLog_IsSeverityEnabled(TFLogSeverity.Trace))
      TFLog_ForceWrite(TFLogSeverity.Trace, string.Format(format, fullFilePath));
    // Only a reader of type TFPDMFileReader gets LoadLibrary switched on for the copy; any other
    // reader, or none, is left untouched.
    TFPDMFileReader tfpdmFileReader = workingCopy.Reader as TFPDMFileReader;
    if (tfpdmFileReader != null)
      tfpdmFileReader.LoadLibrary = true;
    bool flag;
    try
    {
      // CopyIfNeed can report false when it decides no copy is needed; the older Copy gives no
      // result, so its path always reports true.
      if (CanCopyIfNeed)
      {
        flag = CopyWorkingCopyIfNeeded(workingCopy, recursive, update);
      }
      else
      {
        workingCopy.Copy(recursive, update);
        flag = true;
      }
    }
    finally
    {
      // Resets LoadLibrary even if the copy throws, so the reader does not stay in loading mode.
      if (tfpdmFileReader != null)
        tfpdmFileReader.LoadLibrary = false;
    }
    return flag;
  }

  internal static unsafe void CopyWorkingCopyCallback(TFPDMWorkingCopy* a, [MarshalAs(UnmanagedType.U1)] bool recursive, [MarshalAs(UnmanagedType.U1)] bool update, AsyncCallbackHandlerProxy* callback)
  {
  }

  /// <summary>
  /// Creates a new work mix and sets its shared path to the working copy's file name.
  /// </summary>
  internal static unsafe void AddWorkingCopyPathToMix(TFPDMWorkingCopy* a)
  {
    TFPDMWorkMix* workMix = CreateWorkMix();
    SetWorkMixSharedPath(workMix, GetWorkingCopyFileName(a));
  }

  internal static unsafe void ReleaseNativeBuffer(FileRepresentationPointer* a)
  {
    ulong pointer = (ulong) *(long*) a;
    if (pointer == 0UL)
      return;
    DestroyProxy((TFPDMProxy*) pointer);
  }

  /// <summary>
  /// Stores a live null-target handle in an icon-cache slot so later reads return null.
  /// </summary>
  [DebuggerStepThrough]
  [SecuritySafeCritical]
  internal static unsafe IconIdCacheHandle* AllocNullHandleAt(IconIdCacheHandle* a)
  {
    IntPtr zero = (IntPtr) GCHandle.Alloc((object) null);
    *(long*) a = (long) zero.ToPointer();
    return a;
  }

  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe void FreeGcHandle(NativeHandleWm* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    ((GCHandle) zero).Free();
    *(long*) a = 0L;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeGcHandle(FileRepresentationHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    ((GCHandle) zero).Free();
    *(long*) a = 0L;
  }

  [SecuritySafeCritical]
  internal static unsafe IWorkingCopy ReadWorkingCopy(WorkingCopyHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    return (IWorkingCopy) ((GCHandle) zero).Target;
  }

  [SecurityCritical]
  [DebuggerStepThrough]
  internal static unsafe void FreeGcHandle(WorkingCopyHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    ((GCHandle) zero).Free();
    *(long*) a = 0L;
  }

  internal static unsafe void DestroyHiStorage(NativeHiBuffer* a)
  {
    ReleaseHiStorage(a);
  }

  internal static unsafe void DestroyHoStorage(NativeHoBuffer* a)
  {
    ReleaseHoStorage(a);
  }

  internal static unsafe ulong HiMaxSize(NativeHiBuffer* a)
  {
    return 2305843009213693951UL;
  }

  internal static unsafe ulong HoMaxSize(NativeHoBuffer* a)
  {
    return 2305843009213693951UL;
  }

  /// <summary>
  /// Copies only the pointer value, so both slots then refer to the same object.
  /// </summary>
  internal static unsafe void CopyNbPointer(NativeNbPointer** _Obj, NativeNbPointer** a)
  {
    *_Obj = *a;
  }

  internal static unsafe void AssignSharedPathName(SharedPathName* _Obj, SharedPathName* a)
  {
    AssignSharedPath(_Obj, a);
  }

  /// <summary>
  /// Transfers the file representation pointer to _Obj and zeroes the source.
  /// </summary>
  internal static unsafe void MoveFileRepresentationPointer(FileRepresentationPointerTarget* _Obj, FileRepresentationPointer* a)
  {
    TFPDMFileRepresentation* tfpdmFileRepresentationPtr = *(TFPDMFileRepresentation**) a;
    *(long*) a = 0L;
    *(TFPDMFileRepresentation**) _Obj = tfpdmFileRepresentationPtr;
  }

  internal static unsafe ulong MrMaxSize(NativeMrBuffer* a)
  {
    return 384307168202282325UL;
  }

  internal static unsafe void InitializeDbc()
  {
    DbcValue = SharedValue;
  }

  internal static unsafe TFPDMCommonCADParameterType GetTransformationMapType(TransformationMapParameter* a)
  {
    return TFPDMCommonCADParameterType.Unknown;
  }

  internal static unsafe void SetTransformationMapParameter(TransformationMapParameter* a, double A_0, DoubleSource A_1)
  {
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsTransformationMapEnabled(TransformationMapParameter* a) => true;

  /// <summary>
  /// Writes the matrix through the slot viewed as a transform matrix base and returns the slot for
  /// chaining.
  /// </summary>
  internal static unsafe Matrix4dSlot* AssignMatrix4d(Matrix4dSlot* a, TFM.SSE.Matrix4d* _Right)
  {
    SetTransformMatrix((TransformMatrixBase*) a, _Right);
    return a;
  }

  internal static unsafe SharedPathName* CastSharedPathName(SharedPathNameRef* _Pr) => (SharedPathName*) _Pr;

  /// <summary>
  /// Raw pointer read; IsNullDesktopProxy tests the same slot for zero.
  /// </summary>
  internal static unsafe TFPDMDesktopProxy* ReadDesktopProxy(DesktopProxySlot* a) => *(TFPDMDesktopProxy**) a;

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsNullDesktopProxy(DesktopProxySlot* a) => *(long*) a == 0L;

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsNotNullPointer(WorkingCopyPointerTarget* a) => *(long*) a != 0L;

  internal static unsafe void ReleaseNativeBuffer(PdmRecord54* a)
  {
    ulong pointer = (ulong) *(long*) a;
    if (pointer == 0UL)
      return;
    DestroyProxy((TFPDMProxy*) pointer);
  }

  /// <summary>
  /// Reads the address held in the slot and returns the address 32 bytes past it. For example, a
  /// stored 0x1000 gives 0x1020.
  /// </summary>
  internal static unsafe SharedPathNameRef* GetSharedPathNameOffset(NativeXdRef* a) => (SharedPathNameRef*) (*(long*) a + 32L);

  internal static unsafe CStringW* ReadCStringWPointer(CStringWList* a) => *(CStringW**) a;

  internal static unsafe CTfw32Doc** ReadCTfw32DocPointer(DocumentPointerList* a) => *(CTfw32Doc***) a;

  internal static unsafe void DestroyDocumentPointerList(DocumentPointerList* a)
  {
    ReleaseDocumentPointerList(a);
  }

  /// <summary>
  /// Returns the GUID array currently held by the slot's handle; it is null if the handle was
  /// allocated with a null target and never set.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe Guid[] ReadGuidArray(GuidArrayHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    return (Guid[]) ((GCHandle) zero).Target;
  }

  /// <summary>
  /// Replaces the target of the handle already in the slot instead of allocating a new one, so the
  /// slot must hold a live handle. The GCHandle copy shares the underlying handle, so the change is
  /// visible through the slot.
  /// </summary>
  [DebuggerStepThrough]
  [SecurityCritical]
  internal static unsafe GuidArrayHandle* WriteGuidArray(GuidArrayHandle* a, Guid[] t)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    GCHandle gcHandle = (GCHandle) zero;
    gcHandle.Target = (object) t;
    return a;
  }

  [SecuritySafeCritical]
  internal static unsafe TFPDMWorkObjectItemIconIdCache ReadIconIdCache(IconIdCacheHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    return (TFPDMWorkObjectItemIconIdCache) ((GCHandle) zero).Target;
  }

  /// <summary>
  /// Same body as ReadIconIdCache.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe TFPDMWorkObjectItemIconIdCache ReadIconIdCacheValue(IconIdCacheHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    return (TFPDMWorkObjectItemIconIdCache) ((GCHandle) zero).Target;
  }

  /// <summary>
  /// Returns the work object item held by the slot's handle without freeing it.
  /// </summary>
  [SecuritySafeCritical]
  internal static unsafe IWorkObjectItem ReadWorkObjectItem(WorkObjectItemHandle* a)
  {
    IntPtr zero = new IntPtr(*(long*) a);
    return (IWorkObjectItem) ((GCHandle) zero).Target;
  }
}
