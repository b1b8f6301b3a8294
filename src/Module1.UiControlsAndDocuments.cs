internal partial class Module1
{
	/// <summary>
	/// Each handle struct stores, in its first 8 bytes, a GCHandle converted to an integer, which
	/// lets native code hold a managed object. GetCommonUiControl2 turns that integer back into a
	/// GCHandle and returns its Target cast to ICommonUiControl, without making a new handle or
	/// changing the stored one.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal unsafe static TFlex.PdmFramework.UiControls.ICommonUiControl GetCommonUiControl2(CommonUiControlHandle* handle)
	{
		// Only the leading 8 bytes are read. The struct must already hold a value made by
		// GCHandle.Alloc and not yet freed.
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		// A target of another type makes the cast throw InvalidCastException. A handle whose
		// target is null gives null back.
		return (TFlex.PdmFramework.UiControls.ICommonUiControl)((System.Runtime.InteropServices.GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Frees the GCHandle stored in the struct, so the control object is no longer kept alive
	/// through it. Afterwards the slot holds zero.
	/// </summary>
	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static void FreeCommonUiControlHandle(CommonUiControlHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		// The slot is set to zero right after Free. A later Get or Free on it then fails when the
		// GCHandle is rebuilt, because converting a zero value back to a GCHandle throws
		// InvalidOperationException, and the freed handle is never reused.
		gCHandle.Free();
		*(long*)handle = 0L;
	}

	/// <summary>
	/// Does the same conversion as GetCommonUiControl2, but for an ICommonUiControlInfo target
	/// behind a CommonUiControlInfoHandle.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal unsafe static TFlex.PdmFramework.UiControls.ICommonUiControlInfo GetCommonUiControlInfo(CommonUiControlInfoHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		return (TFlex.PdmFramework.UiControls.ICommonUiControlInfo)((System.Runtime.InteropServices.GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Has the same body as GetCommonUiControlInfo, so both give the same object for the same
	/// handle.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal unsafe static TFlex.PdmFramework.UiControls.ICommonUiControlInfo ResolveCommonUiControlInfo(CommonUiControlInfoHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		return (TFlex.PdmFramework.UiControls.ICommonUiControlInfo)((System.Runtime.InteropServices.GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Ends the lifetime of a CommonUiControlInfoHandle. Call it once per allocated handle, after
	/// the last Get or Resolve on it.
	/// </summary>
	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static void FreeCommonUiControlInfoHandle(CommonUiControlInfoHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gCHandle.Free();
		*(long*)handle = 0L;
	}

	/// <summary>
	/// Delegates the clear to FreeCommonUiControlList; the list memory itself stays owned by the
	/// caller.
	/// </summary>
	internal unsafe static void ClearCommonUiControlList(std.CommonUiControlList* list)
	{
		FreeCommonUiControlList(list);
	}

	/// <summary>
	/// Returns a fixed constant and never reads the list, so the argument may even be null. The
	/// same holds for every other *MaxSize method here.
	/// </summary>
	internal unsafe static ulong GetCommonUiControlListMaxSize(std.CommonUiControlList* list)
	{
		return 2305843009213693951uL;
	}

	/// <summary>
	/// Moves ownership of a raw TFPDMCommonUiControlInfo pointer. For example, if source holds p
	/// and destination holds q, then afterwards source holds 0 and destination holds p. Whatever q
	/// was is overwritten and not released here.
	/// </summary>
	internal unsafe static void MoveCommonUiControlInfoPointer(CommonUiControlInfoPointerTarget* destination, CommonUiControlInfoPointer* source)
	{
		// The pointer is read into a local before source is zeroed, so the move still works when
		// source and destination are the same slot.
		TFPDMCommonUiControlInfo* pointer = (TFPDMCommonUiControlInfo*)(*(long*)source);
		*(long*)source = 0L;
		*(long*)destination = (long)pointer;
	}

	/// <summary>
	/// Forwards the message pointer to the Win32 DispatchMessageW and returns its result as a long.
	/// </summary>
	internal unsafe static long DispatchMessage(tagMSG* lpMsg)
	{
		return DispatchMessageW(lpMsg);
	}

	/// <summary>
	/// Passes the dialogOwner pointer itself, not the value it points to, as the owner window for
	/// the selection dialog.
	/// </summary>
	internal unsafe static TFlex.PdmFramework.Structure.IParameterDescription SelectParameterDescription(TFlex.PdmFramework.Product.IConfigurationSettingsGateway @object, WindowHandle* dialogOwner)
	{
		// Unlike the handle getters, this wraps the address without dereferencing it.
		System.IntPtr intPtr = new System.IntPtr((void*)dialogOwner);
		return @object.SelectParameterDescription(intPtr);
	}

	/// <summary>
	/// This overload calls the gateway's parameterless SelectParameterDescription, so no owner
	/// window is supplied.
	/// </summary>
	internal static TFlex.PdmFramework.Structure.IParameterDescription SelectParameterDescription(TFlex.PdmFramework.Product.IConfigurationSettingsGateway @object)
	{
		return @object.SelectParameterDescription();
	}

	/// <summary>
	/// Gets the IConfigurationSettingsGateway object kept alive by the GCHandle in the struct's
	/// first 8 bytes.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal unsafe static TFlex.PdmFramework.Product.IConfigurationSettingsGateway GetConfigurationSettingsGateway(ConfigurationSettingsGatewayHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		return (TFlex.PdmFramework.Product.IConfigurationSettingsGateway)((System.Runtime.InteropServices.GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Same steps as GetConfigurationSettingsGateway, giving the same object for the same handle.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal unsafe static TFlex.PdmFramework.Product.IConfigurationSettingsGateway ResolveConfigurationSettingsGateway(ConfigurationSettingsGatewayHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		return (TFlex.PdmFramework.Product.IConfigurationSettingsGateway)((System.Runtime.InteropServices.GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Frees the gateway's GCHandle and zeroes the slot. Call it once, after the last Get or
	/// Resolve.
	/// </summary>
	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static void FreeConfigurationSettingsGatewayHandle(ConfigurationSettingsGatewayHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gCHandle.Free();
		*(long*)handle = 0L;
	}

	internal unsafe static void ReleaseConfigurationSettingsControl(TFPDMConfigurationSettingsControl* control)
	{
	}

	/// <summary>
	/// Returns the IConfigurationSettingsControl target of the stored GCHandle. A target of any
	/// other type throws InvalidCastException.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal unsafe static TFlex.PdmFramework.Product.IConfigurationSettingsControl GetConfigurationSettingsControl(ConfigurationSettingsControlHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		return (TFlex.PdmFramework.Product.IConfigurationSettingsControl)((System.Runtime.InteropServices.GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Same body as GetConfigurationSettingsControl.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal unsafe static TFlex.PdmFramework.Product.IConfigurationSettingsControl ResolveConfigurationSettingsControl(ConfigurationSettingsControlHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		return (TFlex.PdmFramework.Product.IConfigurationSettingsControl)((System.Runtime.InteropServices.GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Releases the control's GCHandle and leaves zero in the slot, so any later access through
	/// this handle throws.
	/// </summary>
	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static void FreeConfigurationSettingsControlHandle(ConfigurationSettingsControlHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gCHandle.Free();
		*(long*)handle = 0L;
	}

	/// <summary>
	/// Passes both pointers unchanged to CopyDbColumn, with the column first and the record second.
	/// </summary>
	internal unsafe static void AssignDbColumn(TFPDMDBColumn* column, PdmRecord12* record)
	{
		CopyDbColumn(column, record);
	}

	/// <summary>
	/// Passes both pointers unchanged to CopyDbValue, with the value first and the record second.
	/// </summary>
	internal unsafe static void AssignDbValue(TFPDMDValue* value, PdmRecord14* record)
	{
		CopyDbValue(value, record);
	}

	internal unsafe static void ReleaseRefCountBase(std._Ref_count_base* counter)
	{
	}

	/// <summary>
	/// Gets the IServiceSet object held by the GCHandle in the first 8 bytes of the handle.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal unsafe static TFlex.PdmFramework.IServiceSet GetServiceSet(ServiceSetHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		return (TFlex.PdmFramework.IServiceSet)((System.Runtime.InteropServices.GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Gets the IDesktop target of the stored GCHandle. The handle keeps ownership and is not
	/// changed.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal unsafe static TFlex.PdmFramework.Desktop.IDesktop GetDesktop(DesktopHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		return (TFlex.PdmFramework.Desktop.IDesktop)((System.Runtime.InteropServices.GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Same conversion as GetDesktop.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal unsafe static TFlex.PdmFramework.Desktop.IDesktop ResolveDesktop(DesktopHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		return (TFlex.PdmFramework.Desktop.IDesktop)((System.Runtime.InteropServices.GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Frees the desktop GCHandle, then zeroes the slot so the struct no longer refers to a freed
	/// handle.
	/// </summary>
	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static void FreeDesktopHandle(DesktopHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gCHandle.Free();
		*(long*)handle = 0L;
	}

	/// <summary>
	/// Gets the IDesktopControl target of the stored GCHandle.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal unsafe static TFlex.PdmFramework.Desktop.IDesktopControl GetDesktopControl(DesktopControlHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		return (TFlex.PdmFramework.Desktop.IDesktopControl)((System.Runtime.InteropServices.GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Same body as GetDesktopControl.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal unsafe static TFlex.PdmFramework.Desktop.IDesktopControl ResolveDesktopControl(DesktopControlHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		return (TFlex.PdmFramework.Desktop.IDesktopControl)((System.Runtime.InteropServices.GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Releases the desktop control's GCHandle and zeroes the slot.
	/// </summary>
	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static void FreeDesktopControlHandle(DesktopControlHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gCHandle.Free();
		*(long*)handle = 0L;
	}

	/// <summary>
	/// Returns a fixed constant and does not read the CommandList.
	/// </summary>
	internal unsafe static ulong GetSmallListMaxSize(CommandList* list)
	{
		return 768614336404564650uL;
	}

	/// <summary>
	/// Copies the pointer value from one slot to the other. Unlike the Move* methods, source keeps
	/// its value, so both slots then hold the same pointer.
	/// </summary>
	internal unsafe static void CopyPointerSlot(std.js** destination, std.js** source)
	{
		*(long*)destination = (long)(*(long*)source);
	}

	/// <summary>
	/// Gets the IEngineeringDocument kept alive by the GCHandle stored in the handle.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal unsafe static TFlex.PdmFramework.Document.IEngineeringDocument GetEngineeringDocument(EngineeringDocumentHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		return (TFlex.PdmFramework.Document.IEngineeringDocument)((System.Runtime.InteropServices.GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Same steps as GetEngineeringDocument.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal unsafe static TFlex.PdmFramework.Document.IEngineeringDocument ResolveEngineeringDocument(EngineeringDocumentHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		return (TFlex.PdmFramework.Document.IEngineeringDocument)((System.Runtime.InteropServices.GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Frees the document's GCHandle and zeroes the slot, ending the handle's hold on the document
	/// object.
	/// </summary>
	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static void FreeEngineeringDocumentHandle(EngineeringDocumentHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gCHandle.Free();
		*(long*)handle = 0L;
	}

	/// <summary>
	/// Frees the GCHandle in a ReferenceHandle, the same struct type that GetReferenceItem reads,
	/// and then zeroes it.
	/// </summary>
	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static void FreeReferenceItemHandle(ReferenceHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gCHandle.Free();
		*(long*)handle = 0L;
	}

	/// <summary>
	/// Hands the list to FreeDocumentReferenceList. Nothing else is done here.
	/// </summary>
	internal unsafe static void ClearDocumentReferenceList(std.DocumentReferenceList* list)
	{
		FreeDocumentReferenceList(list);
	}

	/// <summary>
	/// Returns a fixed constant and does not read the list.
	/// </summary>
	internal unsafe static ulong GetDocumentReferenceListMaxSize(std.DocumentReferenceList* list)
	{
		return 2305843009213693951uL;
	}

	/// <summary>
	/// Moves a raw TFPDMWorkingCopy pointer. Source is left at 0 and destination takes the old
	/// source value, overwriting what destination held.
	/// </summary>
	internal unsafe static void MoveWorkingCopyPointer(WorkingCopyPointerTarget* destination, WorkingCopyPointer* source)
	{
		TFPDMWorkingCopy* pointer = (TFPDMWorkingCopy*)(*(long*)source);
		*(long*)source = 0L;
		*(long*)destination = (long)pointer;
	}

	/// <summary>
	/// Gets the IDocumentsReferense target, typed as written, of the stored GCHandle.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal unsafe static TFlex.PdmFramework.Document.IDocumentsReferense GetDocumentsReference(DocumentsReferenceHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		return (TFlex.PdmFramework.Document.IDocumentsReferense)((System.Runtime.InteropServices.GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Frees the GCHandle behind a DocumentsReferenceHandle and zeroes the slot.
	/// </summary>
	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static void FreeDocumentsReferenceHandle(DocumentsReferenceHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gCHandle.Free();
		*(long*)handle = 0L;
	}

	/// <summary>
	/// Makes destination refer to the same object as source through a new, separate GCHandle. Each
	/// of the two structs must later be freed on its own with FreeDocumentsReferenceHandle.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static DocumentsReferenceHandle* CopyDocumentsReferenceHandle(DocumentsReferenceHandle* destination, DocumentsReferenceHandle* source)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)source);
		// A new handle is allocated instead of copying the integer, so freeing one struct does not
		// leave the other pointing at a freed handle. A null target is allowed and is copied as
		// null.
		System.IntPtr intPtr2 = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(((System.Runtime.InteropServices.GCHandle)intPtr).Target);
		*(long*)destination = (long)intPtr2.ToPointer();
		return destination;
	}

	/// <summary>
	/// Replaces the target of an already allocated GCHandle in place, so the stored integer stays
	/// the same. The handle must come from AllocateEmptyReferenceHandle or a similar allocation,
	/// not a zeroed slot.
	/// </summary>
	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static ReferenceHandle3* SetReferenceTarget(ReferenceHandle3* handle, TFlex.PdmFramework.Structure.IReference target)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		// Setting Target reuses the existing handle, so native code holding this struct sees the
		// new reference without reallocation.
		gCHandle.Target = target;
		return handle;
	}

	/// <summary>
	/// Frees the GCHandle in a ReferenceHandle3 and zeroes it. This is the last step after
	/// AllocateEmptyReferenceHandle and SetReferenceTarget.
	/// </summary>
	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static void FreeReferenceHandle(ReferenceHandle3* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gCHandle.Free();
		*(long*)handle = 0L;
	}

	/// <summary>
	/// Begins the ReferenceHandle3 lifecycle. It allocates a GCHandle with a null target, which
	/// SetReferenceTarget fills later.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static ReferenceHandle3* AllocateEmptyReferenceHandle(ReferenceHandle3* handle)
	{
		// Whatever the slot held before is overwritten without being freed, so the slot should not
		// already own a handle.
		System.IntPtr intPtr = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
		*(long*)handle = (long)intPtr.ToPointer();
		return handle;
	}

	internal unsafe static void delete(void* pointer, void* place, z.__clr_placement_new_t tag)
	{
	}

	/// <summary>
	/// Copies the current value of afy into ayi. Later changes to afy reach ayi only through
	/// another call.
	/// </summary>
	internal unsafe static void SyncAyiWithAfy()
	{
		ayi = afy;
	}

	/// <summary>
	/// Gives a 16 by 16 icon only for command type 2 and null for every other type.
	/// </summary>
	internal unsafe static HICON__* GetExplorerCommandIcon(TFPDMExplorerCommandTFlex.TFlexPDMCommandType type)
	{
		// The type is compared as an int, so any enum value other than 2 returns early without
		// touching resources.
		if ((int)type != 2)
		{
			return null;
		}
		// The return value of GetWinApp is not used.
		GetWinApp();
		// Loads icon resource 1027 from the module found by AfxFindResourceHandle and returns a 16
		// by 16 copy made by CopyImage.
		return (HICON__*)CopyImage(LoadIconW(AfxFindResourceHandle(1027uL, 14uL), 1027uL), 1u, 16, 16, 16392u);
	}

	/// <summary>
	/// Returns the object a delegate is bound to, when that object is a
	/// TFExplorerCommandDelegateHandler.
	/// </summary>
	internal static ExplorerCommands.TFExplorerCommandDelegateHandler AsTFExplorerCommandHandler(System.Delegate handler)
	{
		if (handler == null)
		{
			return null;
		}
		// Target is null for a delegate bound to a static method, and the "as" cast gives null for
		// any other type. In both cases the result is null, not an exception.
		return handler.Target as ExplorerCommands.TFExplorerCommandDelegateHandler;
	}

	/// <summary>
	/// Gets the IRepositoryFolder target of the stored GCHandle.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal unsafe static TFlex.PdmFramework.Repository.IRepositoryFolder GetRepositoryFolder(RepositoryFolderHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		return (TFlex.PdmFramework.Repository.IRepositoryFolder)((System.Runtime.InteropServices.GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Gets the IExplorerControl target of the stored GCHandle.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal unsafe static TFlex.PdmFramework.Repository.IExplorerControl GetExplorerControl(ExplorerControlHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		return (TFlex.PdmFramework.Repository.IExplorerControl)((System.Runtime.InteropServices.GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Same body as GetExplorerControl.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal unsafe static TFlex.PdmFramework.Repository.IExplorerControl ResolveExplorerControl(ExplorerControlHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		return (TFlex.PdmFramework.Repository.IExplorerControl)((System.Runtime.InteropServices.GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Frees the explorer control's GCHandle and zeroes the slot.
	/// </summary>
	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static void FreeExplorerControlHandle(ExplorerControlHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gCHandle.Free();
		*(long*)handle = 0L;
	}

	/// <summary>
	/// Copies the current value of afy into bcn, a one-time snapshot like SyncAyiWithAfy.
	/// </summary>
	internal unsafe static void SyncBcnWithAfy()
	{
		bcn = afy;
	}

	/// <summary>
	/// Reinterprets the handle as a GlPointer, so ReleaseGlPointer passes its stored pointer on and
	/// then zeroes the slot.
	/// </summary>
	internal unsafe static void ReleaseFmHandle(GlHandle* handle)
	{
		ReleaseGlPointer((GlPointer*)handle);
	}

	/// <summary>
	/// Returns the raw pointer stored in the handle without checking it. Use IsVersionNull first if
	/// the slot may be empty.
	/// </summary>
	internal unsafe static CVersion* GetVersionPointer(VersionHandle* handle)
	{
		return (CVersion*)(*(long*)handle);
	}

	/// <summary>
	/// Returns the stored pointer as is. It may be null, which HasVersionFileManager detects.
	/// </summary>
	internal unsafe static CVersionFileManager* GetVersionFileManagerPointer(VersionFileManagerHandle* handle)
	{
		return (CVersionFileManager*)(*(long*)handle);
	}

	/// <summary>
	/// Both overloads build a TFPDMFileReaderEx and return it as its base type TFPDMFileReader. The
	/// flag is passed through unchanged.
	/// </summary>
	internal static TFPDMFileReader CreateFileReader(string file, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool checkLinkedFileExistence)
	{
		return new TFPDMFileReaderEx(file, checkLinkedFileExistence);
	}

	/// <summary>
	/// Same as the string overload, but reads from an already loaded document instead of a file
	/// name.
	/// </summary>
	internal unsafe static TFPDMFileReader CreateFileReader(CTfw32Doc* pDocument, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool checkLinkedFileExistence)
	{
		return new TFPDMFileReaderEx(pDocument, checkLinkedFileExistence);
	}

	/// <summary>
	/// Marshalled as a one-byte bool for native callers.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool IsAssemblyVersionAtLeast17()
	{
		// Compares only the major version of the assembly that defines NomenclatureTreeNode. For
		// example, 17.0 gives true, while 16.9 gives false.
		return typeof(TFlex.PdmFramework.Nomenclature.NomenclatureTreeNode).Assembly.GetName().Version.Major >= 17;
	}

	/// <summary>
	/// Passes the version check result to BuildNomenclatureTreeNode so the tree node is built in the
	/// form that assembly version expects.
	/// </summary>
	internal unsafe static TFlex.PdmFramework.Nomenclature.NomenclatureTreeNode CreateNomenclatureTreeNode(NomenclatureDataStruct* source, TFlex.PdmFramework.Nomenclature.NomenclatureTreeNode parent)
	{
		// The version check runs again on every call. It is not cached here.
		return BuildNomenclatureTreeNode(source, parent, IsAssemblyVersionAtLeast17());
	}

	/// <summary>
	/// Parses the identifier's ToString text as a Guid and reports success.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool GetGuid(TFlex.PdmFramework.Nomenclature.ICADObjectIdentifier identifier, ref System.Guid guid)
	{
		// A null identifier short-circuits, so guid keeps the caller's value. When parsing fails,
		// TryParse sets guid to Guid.Empty and the method returns false.
		return identifier != null && System.Guid.TryParse(identifier.ToString(), out guid);
	}

	/// <summary>
	/// Returns whatever AssignContainerString returns for the container and value.
	/// </summary>
	internal unsafe static CStringW* ResolveAtlPointer(CStringWList* container, CStringW* value)
	{
		return AssignContainerString(container, value);
	}

	/// <summary>
	/// Reads the first 8 bytes of the handle as a TFPDMNomenclatureStreamData pointer.
	/// HasNomenclatureStreamData tells whether it is non-null.
	/// </summary>
	internal unsafe static TFPDMNomenclatureStreamData* GetNomenclatureStreamData(std.NomenclatureStreamDataPointer* handle)
	{
		return (TFPDMNomenclatureStreamData*)(*(long*)handle);
	}

	/// <summary>
	/// Returns the raw NomenclatureDataStruct pointer stored in the handle, without any check.
	/// </summary>
	internal unsafe static NomenclatureDataStruct* GetNomenclatureDataPointer(std.NomenclatureDataPointer* handle)
	{
		return (NomenclatureDataStruct*)(*(long*)handle);
	}

	/// <summary>
	/// Writes the flag as an int over the first 4 bytes of target and returns target, so calls can
	/// be chained.
	/// </summary>
	internal unsafe static TFlex.ForWhatOpenFlag* SetOpenFlag(TFlex.ForWhatOpenFlag* target, EForWhatOpen flag)
	{
		*(int*)target = (int)flag;
		return target;
	}

	/// <summary>
	/// Stores 0 in the first 4 bytes of target and returns target.
	/// </summary>
	internal unsafe static TFlex.ForWhatOpenFlag* ClearOpenFlag(TFlex.ForWhatOpenFlag* target)
	{
		*(int*)target = 0;
		return target;
	}

	/// <summary>
	/// True when the slot holds a non-zero pointer. ReleaseVersionFileManagerPointer sets it back
	/// to false.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool HasVersionFileManager(VersionFileManagerHandle* handle)
	{
		return *(long*)handle != 0;
	}

	/// <summary>
	/// Same read as GetVersionFileManagerPointer.
	/// </summary>
	internal unsafe static CVersionFileManager* GetVersionFileManager(VersionFileManagerHandle* handle)
	{
		return (CVersionFileManager*)(*(long*)handle);
	}

	/// <summary>
	/// Forwards to ReleaseVersionFileManagerPointer, which leaves the slot zeroed.
	/// </summary>
	internal unsafe static void ReleaseVersionFileManager(VersionFileManagerHandle* handle)
	{
		ReleaseVersionFileManagerPointer(handle);
	}

	/// <summary>
	/// True when the slot holds zero, as it does after ReleaseVersionPointer.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsVersionNull(VersionHandle* handle)
	{
		return *(long*)handle == 0;
	}

	/// <summary>
	/// Forwards to ReleaseVersionPointer.
	/// </summary>
	internal unsafe static void ReleaseVersion(VersionHandle* handle)
	{
		ReleaseVersionPointer(handle);
	}

	/// <summary>
	/// Gets the PDMParameterValue target of the stored GCHandle.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal unsafe static TFlex.PdmFramework.Nomenclature.PDMParameterValue GetPdmParameterValue(ParameterValueHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		return (TFlex.PdmFramework.Nomenclature.PDMParameterValue)((System.Runtime.InteropServices.GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Frees the parameter value's GCHandle and zeroes the slot.
	/// </summary>
	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static void FreePdmParameterValueHandle(ParameterValueHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gCHandle.Free();
		*(long*)handle = 0L;
	}

	/// <summary>
	/// Gets the INomenclatureItem target of the stored GCHandle.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal unsafe static TFlex.PdmFramework.Nomenclature.INomenclatureItem GetNomenclatureItem(ItemHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		return (TFlex.PdmFramework.Nomenclature.INomenclatureItem)((System.Runtime.InteropServices.GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Gets the IReferenceItem target. FreeReferenceItemHandle releases the same ReferenceHandle
	/// type.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal unsafe static TFlex.PdmFramework.Structure.IReferenceItem GetReferenceItem(ReferenceHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		return (TFlex.PdmFramework.Structure.IReferenceItem)((System.Runtime.InteropServices.GCHandle)intPtr).Target;
	}

	/// <summary>
	/// True when the table pointer in the slot is non-zero. GetFileLinkTable returns it without
	/// that check.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool HasFileLinkTable(FileLinkTableHandle* handle)
	{
		return *(long*)handle != 0;
	}

	/// <summary>
	/// Returns the raw FileLinkTable pointer stored in the handle.
	/// </summary>
	internal unsafe static FileLinkTable* GetFileLinkTable(FileLinkTableHandle* handle)
	{
		return (FileLinkTable*)(*(long*)handle);
	}

	/// <summary>
	/// Same read as GetFileLinkTable.
	/// </summary>
	internal unsafe static FileLinkTable* ResolveFileLinkTable(FileLinkTableHandle* handle)
	{
		return (FileLinkTable*)(*(long*)handle);
	}

	internal unsafe static VersionFileManagerSlot* SetVersionFileManager(VersionFileManagerSlot* slot, CVersionFileManager* ptr)
	{
		*(long*)slot = (long)ptr;
		ReleaseOleContainer((COLEContainer*)ptr);
		return slot;
	}

	/// <summary>
	/// Reads the first 8 bytes of a std.eu as a NomenclatureDataStruct pointer.
	/// </summary>
	internal unsafe static NomenclatureDataStruct* GetNomenclatureDataStruct(std.eu* handle)
	{
		return (NomenclatureDataStruct*)(*(long*)handle);
	}

	/// <summary>
	/// Returns the value in the first 8 bytes of the list as a NomenclatureDataPointer pointer.
	/// </summary>
	internal unsafe static std.NomenclatureDataPointer* GetFirstNomenclatureDataPointer(std.NomenclatureDataList* handle)
	{
		return (std.NomenclatureDataPointer*)(*(long*)handle);
	}

	/// <summary>
	/// Hands the list to FreeNomenclatureDataList.
	/// </summary>
	internal unsafe static void ClearNomenclatureDataList(std.NomenclatureDataList* handle)
	{
		FreeNomenclatureDataList(handle);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool HasNomenclatureStreamData(std.NomenclatureStreamDataPointer* handle)
	{
		// True when the stored stream-data pointer is non-zero, which tells whether
		// GetNomenclatureStreamData will return null.
		return *(long*)handle != 0;
	}

	/// <summary>
	/// Passes the stored pointer to GetOleContainerStatus as a COLEContainer, then zeroes the slot.
	/// After this, HasVersionFileManager returns false.
	/// </summary>
	internal unsafe static void ReleaseVersionFileManagerPointer(VersionFileManagerHandle* handle)
	{
		GetOleContainerStatus((COLEContainer*)(*(long*)handle));
		*(long*)handle = 0L;
	}

	/// <summary>
	/// Follows the same steps for a version slot, which leaves IsVersionNull true.
	/// </summary>
	internal unsafe static void ReleaseVersionPointer(VersionHandle* handle)
	{
		GetOleContainerStatus((COLEContainer*)(*(long*)handle));
		*(long*)handle = 0L;
	}

	/// <summary>
	/// Returns a fixed constant and does not read the std.ml argument.
	/// </summary>
	internal unsafe static ulong GetMlMaxSize(std.ml* list)
	{
		return 768614336404564650uL;
	}

	/// <summary>
	/// Returns a fixed constant and does not read the argument.
	/// </summary>
	internal unsafe static ulong GetStorageBaseMaxSize(StorageBase* list)
	{
		return 2305843009213693951uL;
	}

	/// <summary>
	/// Passes the stored pointer to GetOleContainerStatus and then clears the slot.
	/// </summary>
	internal unsafe static void ReleaseGlPointer(GlPointer* handle)
	{
		GetOleContainerStatus((COLEContainer*)(*(long*)handle));
		*(long*)handle = 0L;
	}

	/// <summary>
	/// Returns a fixed constant and does not read the list.
	/// </summary>
	internal unsafe static ulong GetCStringWListMaxSize(CStringWList* list)
	{
		return 2305843009213693951uL;
	}

	/// <summary>
	/// Reinterprets the std.mm list as a std.eu before passing it to FreeNomenclatureList.
	/// </summary>
	internal unsafe static void EraseNomenclatureList(std.mm* list)
	{
		FreeNomenclatureList((std.eu*)list);
	}

	/// <summary>
	/// Dereferences flag and passes the int by value, so flag must point at readable memory.
	/// </summary>
	internal unsafe static void SetStreamDataFlag(TFPDMNomenclatureStreamData* stream, int* flag)
	{
		AcquireNomenclatureStream(stream, *(int*)flag);
	}

	/// <summary>
	/// Passes the stream and buffer on to AttachBufferToStream in that order.
	/// </summary>
	internal unsafe static void CopyDynamicBufferToStream(tfio.MemoryStream* stream, TFlex.Storage.DynamicBuffer* buffer)
	{
		AttachBufferToStream(stream, buffer);
	}

	internal unsafe static void ClearNomenclatureData(NomenclatureDataStruct* data)
	{
		CloneNomenclatureData(data);
	}

	/// <summary>
	/// Moves a raw TFPDMRelatedParameter pointer. Source becomes 0 and destination takes its old
	/// value, overwriting what destination held.
	/// </summary>
	internal unsafe static void MoveRelatedParameterPointer(RelatedParameterPointerTarget* destination, RelatedParameterPointer* source)
	{
		TFPDMRelatedParameter* pointer = (TFPDMRelatedParameter*)(*(long*)source);
		*(long*)source = 0L;
		*(long*)destination = (long)pointer;
	}

	internal unsafe static void ReleaseNfState(std.nf* state)
	{
	}

	/// <summary>
	/// Returns a fixed constant and does not read the std.mn argument.
	/// </summary>
	internal unsafe static ulong GetMnMaxSize(std.mn* list)
	{
		return 922337203685477580uL;
	}

	/// <summary>
	/// Returns a fixed constant and does not read the list.
	/// </summary>
	internal unsafe static ulong GetNomenclatureDataListMaxSize(std.NomenclatureDataList* list)
	{
		return 1152921504606846975uL;
	}

	/// <summary>
	/// Returns ReadStreamInt's success result. The value read is written through flag.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool TryReadStreamFlag(tfio.IReadStream* stream, int* flag)
	{
		return ReadStreamInt(stream, flag);
	}

	/// <summary>
	/// Passes the stored pointer to DestroyProxy only when it is non-zero. The slot is not cleared
	/// afterwards, so it must not be passed here again.
	/// </summary>
	internal unsafe static void FreeRepExportOptionPointer(RepExportOptionPointer* handle)
	{
		ulong pointer = (ulong)(*(long*)handle);
		if (pointer != 0L)
		{
			DestroyProxy((TFPDMProxy*)pointer);
		}
	}

	internal unsafe static void ReleaseNyState(std.ny* state)
	{
	}

	/// <summary>
	/// Gets the FileRepresentation target of the stored GCHandle.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal unsafe static TFlex.PdmFramework.FileRepresentations.FileRepresentation GetFileRepresentation(FileRepresentationHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		return (TFlex.PdmFramework.FileRepresentations.FileRepresentation)((System.Runtime.InteropServices.GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Gets the RepresentationExportOption target of the stored GCHandle.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal unsafe static TFlex.PdmFramework.FileRepresentations.RepresentationExportOption GetRepresentationExportOption(RepresentationExportOptionHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		return (TFlex.PdmFramework.FileRepresentations.RepresentationExportOption)((System.Runtime.InteropServices.GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Frees the export option's GCHandle and zeroes the slot.
	/// </summary>
	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static void FreeRepresentationExportOptionHandle(RepresentationExportOptionHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gCHandle.Free();
		*(long*)handle = 0L;
	}

	/// <summary>
	/// Passes the state on to eul.
	/// </summary>
	internal unsafe static void ClearNvState(std.nv* state)
	{
		eul(state);
	}

	internal unsafe static void ReleaseNuState(std.nu* state)
	{
	}

	/// <summary>
	/// Returns a fixed constant and does not read the argument.
	/// </summary>
	internal unsafe static ulong GetNvMaxSize(std.nv* list)
	{
		return 2305843009213693951uL;
	}

	/// <summary>
	/// Reinterprets target as std.nt for EmplaceInt and returns the original target pointer, so
	/// calls can be chained.
	/// </summary>
	internal unsafe static std.ns* SetNsInt(std.ns* target, std.nm tag, int* value)
	{
		EmplaceInt((std.nt*)target, tag, value);
		return target;
	}

	internal unsafe static std.ns* SetNsBool(std.ns* target, std.nn tag, bool* value)
	{
		// target is passed as std.ny*; SetNsDouble and SetNsPath follow the same steps.
		EmplaceBool((std.ny*)target, tag, value);
		return target;
	}

	internal unsafe static std.ns* SetNsDouble(std.ns* target, std.no tag, double* value)
	{
		EmplaceDouble((std.ny*)target, tag, value);
		return target;
	}

	internal unsafe static std.ns* SetNsPath(std.ns* target, std.np tag, CStringW* value)
	{
		EmplacePath((std.ny*)target, tag, value);
		return target;
	}

	/// <summary>
	/// Moves a raw TFPDMRepExportOption pointer. Source is zeroed and destination takes its old
	/// value.
	/// </summary>
	internal unsafe static void MoveRepExportOptionPointer(RepExportOptionPointerTarget* destination, RepExportOptionPointer* source)
	{
		TFPDMRepExportOption* pointer = (TFPDMRepExportOption*)(*(long*)source);
		*(long*)source = 0L;
		*(long*)destination = (long)pointer;
	}

	/// <summary>
	/// Copies the int that value points at into the first 4 bytes of target. For example, if value
	/// points at 42, target's leading int becomes 42.
	/// </summary>
	internal unsafe static std.nu* AssignIntValue(std.nu* target, std.hx tag, int* value)
	{
		*(int*)target = *(int*)value;
		return target;
	}

	/// <summary>
	/// Copies the double that value points at into the first 8 bytes of target and returns target.
	/// </summary>
	internal unsafe static std.od* AssignDoubleValue(std.od* target, std.hx tag, double* value)
	{
		*(double*)target = *(double*)value;
		return target;
	}

	/// <summary>
	/// Copies the current value of afy into bgy.
	/// </summary>
	internal unsafe static void SyncBgyWithAfy()
	{
		bgy = afy;
	}

	/// <summary>
	/// Passes the fragment path reinterpreted as a SharedPathName to CombineSharedPaths, together
	/// with the given path.
	/// </summary>
	internal unsafe static void AssignFragmentPath(CFragmentPath* fragmentPath, SharedPathName* path)
	{
		CombineSharedPaths((SharedPathName*)fragmentPath, path);
	}

	/// <summary>
	/// Gets the ILibraryElements target of the stored GCHandle.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal unsafe static TFlex.PdmFramework.Libraries.ILibraryElements GetLibraryElements(LibraryElementsHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		return (TFlex.PdmFramework.Libraries.ILibraryElements)((System.Runtime.InteropServices.GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Frees the library elements' GCHandle and zeroes the slot.
	/// </summary>
	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static void FreeLibraryElementsHandle(LibraryElementsHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gCHandle.Free();
		*(long*)handle = 0L;
	}

	internal unsafe static void ReleaseLibraryElementsControl(TFPDMLibraryElementsControl* control)
	{
	}

	/// <summary>
	/// Gets the ILibraryElementsControl target of the stored GCHandle.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal unsafe static TFlex.PdmFramework.Libraries.ILibraryElementsControl GetLibraryElementsControl(LibraryElementsControlHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		return (TFlex.PdmFramework.Libraries.ILibraryElementsControl)((System.Runtime.InteropServices.GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Frees the library elements control's GCHandle and zeroes the slot.
	/// </summary>
	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static void FreeLibraryElementsControlHandle(LibraryElementsControlHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gCHandle.Free();
		*(long*)handle = 0L;
	}

	/// <summary>
	/// Calls DestroyProxy on the stored pointer when it is non-zero. The slot is left unchanged.
	/// </summary>
	internal unsafe static void FreeOkBlock(OverlayKey* handle)
	{
		ulong pointer = (ulong)(*(long*)handle);
		if (pointer != 0L)
		{
			DestroyProxy((TFPDMProxy*)pointer);
		}
	}

	/// <summary>
	/// Does the same as FreeOkBlock for an OverlayMask slot. A zero slot is skipped.
	/// </summary>
	internal unsafe static void FreeOmBlock(OverlayMask* handle)
	{
		ulong pointer = (ulong)(*(long*)handle);
		if (pointer != 0L)
		{
			DestroyProxy((TFPDMProxy*)pointer);
		}
	}

	/// <summary>
	/// Gets the IMail target of the stored GCHandle.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal unsafe static TFlex.PdmFramework.Mail.IMail GetMail(MailHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		return (TFlex.PdmFramework.Mail.IMail)((System.Runtime.InteropServices.GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Frees the mail object's GCHandle and zeroes the slot.
	/// </summary>
	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static void FreeMailHandle(MailHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gCHandle.Free();
		*(long*)handle = 0L;
	}

	/// <summary>
	/// Writes "message: exception text" at the given severity. For example, the message "Open
	/// failed" with an IOException produces "Open failed: System.IO.IOException: ..." followed by
	/// the stack trace.
	/// </summary>
	internal static void TFLog(TFLogSeverity severity, System.Exception e, string message)
	{
		// Checking the severity first means e.ToString(), which formats the stack trace, runs only
		// when the entry will be written. A null e throws only in that case.
		if (TFLog_IsSeverityEnabled(severity))
		{
			string text = e.ToString();
			// A null message counts as empty in the concatenation, so the line then starts with ":
			// ".
			string text2 = message + ": ";
			TFLog_ForceWrite(severity, text2 + text);
		}
	}

	/// <summary>
	/// Gets the MethodInfo target of the stored GCHandle.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal unsafe static System.Reflection.MethodInfo GetMethodInfo(MethodInfoHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		return (System.Reflection.MethodInfo)((System.Runtime.InteropServices.GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Replaces the target of an allocated MethodInfo handle in place and returns the same struct
	/// pointer.
	/// </summary>
	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static MethodInfoHandle* SetMethodInfo(MethodInfoHandle* handle, System.Reflection.MethodInfo target)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gCHandle.Target = target;
		return handle;
	}

	/// <summary>
	/// Frees the MethodInfo GCHandle and zeroes the slot.
	/// </summary>
	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static void FreeMethodInfoHandle(MethodInfoHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gCHandle.Free();
		*(long*)handle = 0L;
	}

	/// <summary>
	/// Allocates a GCHandle with a null target. SetMethodInfo fills it, GetMethodInfo returns null
	/// until then, and FreeMethodInfoHandle ends it. Any previous value in the slot is overwritten
	/// without being freed.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static MethodInfoHandle* AllocateMethodInfoHandle(MethodInfoHandle* handle)
	{
		System.IntPtr intPtr = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
		*(long*)handle = (long)intPtr.ToPointer();
		return handle;
	}

	/// <summary>
	/// Gets the PropertyInfo target of the stored GCHandle.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal unsafe static System.Reflection.PropertyInfo GetPropertyInfo(PropertyInfoHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		return (System.Reflection.PropertyInfo)((System.Runtime.InteropServices.GCHandle)intPtr).Target;
	}

	/// <summary>
	/// Replaces the target of an already allocated PropertyInfo handle. A zeroed slot throws when
	/// it is converted back to a GCHandle.
	/// </summary>
	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static PropertyInfoHandle* SetPropertyInfo(PropertyInfoHandle* handle, System.Reflection.PropertyInfo target)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gCHandle.Target = target;
		return handle;
	}

	/// <summary>
	/// Frees the PropertyInfo GCHandle and zeroes the slot.
	/// </summary>
	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static void FreePropertyInfoHandle(PropertyInfoHandle* handle)
	{
		System.IntPtr intPtr = new System.IntPtr(*(long*)handle);
		System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
		gCHandle.Free();
		*(long*)handle = 0L;
	}
}
