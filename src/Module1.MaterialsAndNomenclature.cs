/*
 * Converts between native pointers and managed product-data objects for a CAD bridge. Most methods
 * treat the first eight bytes of a native handle struct as a GCHandle or as a native pointer.
 * Alloc and Copy methods create handles, Get methods resolve and cast the Target, Free methods
 * release the handle and zero the slot, and HasValue and IsEmpty methods test that slot against
 * zero. Native code must therefore free each handle it allocated or copied exactly once. The
 * selection wrappers open dialogs parented to a native window and fall back to ownerless overloads
 * on access failures. The nomenclature methods clone an assembly tree, extending GUID path
 * identifiers, and store it in the save parameters before saving.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using TFlex.PdmFramework.Materials;
using TFlex.PdmFramework.Nomenclature;
using TFlex.PdmFramework.Repository;
using TFlex.PdmFramework.Structure;

internal unsafe partial class Module1
{
    /// <summary>
    /// Both delete overloads bind to msvcrt.dll by exported entry point using the cdecl convention.
    /// SuppressUnmanagedCodeSecurity skips the runtime's unmanaged-code permission stack walk on
    /// every call. The first overload passes an extra size argument along with the pointer.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "??3@YAXPEAX_K@Z")]
    internal static extern unsafe void delete(void* p0, ulong p1);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "??3@YAXPEAX@Z")]
    internal static extern unsafe void delete(void* p0);

    /// <summary>
    /// Stores a GCHandle whose Target is null in the first eight bytes of *a and returns a
    /// unchanged, so calls can be chained. The handle is allocated even though it refers to no
    /// object, so it still needs a matching Free, and zero-checks report it as present.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe PropertyInfoHandle* AllocHandle(PropertyInfoHandle* a) {
        IntPtr a1 = (IntPtr)GCHandle.Alloc((object)null);
        *(long*)a = (long)a1;
        return a;
    }

    internal static unsafe void InitializeBlb() {
        blb = afy;
    }

    /// <summary>
    /// The severity check runs before any formatting, so disabled levels never pay for
    /// string.Format. A malformed format string throws FormatException from here only when its
    /// level is enabled.
    /// </summary>
    internal static void TFLogF(TFLogSeverity severity, string format, object arg) {
        if (TFLog_IsSeverityEnabled(severity)) {
            TFLog_ForceWrite(severity, string.Format(format, arg));
        }
    }

    /// <summary>
    /// The raw window pointer is wrapped as an IntPtr for the owner overload; a null pointer
    /// becomes IntPtr.Zero.
    /// </summary>
    internal static unsafe IMaterial SelectMaterialWithOwner(IMaterials materials, WindowHandle* dialogOwner) {
        return materials.SelectMaterial(new IntPtr(dialogOwner));
    }

    /// <summary>
    /// Tries the owner-parented dialog first. On MemberAccessException (a framework without the
    /// owner overload raises MissingMethodException) it opens the dialog again
    /// through the ownerless overload, so the caller gets a selection either way. Any other
    /// exception propagates unchanged.
    /// </summary>
    internal static unsafe IMaterial SelectMaterialSafe(IMaterials materials, WindowHandle* dialogOwner) {
        try {
            return SelectMaterialWithOwner(materials, dialogOwner);
        } catch (MemberAccessException) {
            return materials.SelectMaterial();
        }
    }

    internal static unsafe IMaterialMark SelectMaterialMarkWithOwner(IMaterials materials, WindowHandle* dialogOwner) {
        return materials.SelectMaterialMark(new IntPtr(dialogOwner));
    }

    /// <summary>
    /// Follows the same fallback as SelectMaterialSafe and also catches MemberAccessException.
    /// </summary>
    internal static unsafe IMaterialMark SelectMaterialMarkSafe(IMaterials materials, WindowHandle* dialogOwner) {
        try {
            return SelectMaterialMarkWithOwner(materials, dialogOwner);
        } catch (MemberAccessException) {
            return materials.SelectMaterialMark();
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SelectWorkingCopyMaterialWithOwner(IMaterials materials, IWorkingCopy workingCopy, INomenclatureItem nomenclatureObject, WindowHandle* dialogOwner, ref IMaterialData materialData) {
        return materials.SelectWorkingCopyMaterial(new IntPtr(dialogOwner), workingCopy, nomenclatureObject, ref materialData);
    }

    /// <summary>
    /// Catches MemberAccessException, the base of MethodAccessException and MissingMethodException,
    /// as the material and mark wrappers do. materialData stays a
    /// ref parameter on both paths, so the chosen data reaches the caller whichever overload ran.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SelectWorkingCopyMaterialSafe(IMaterials materials, IWorkingCopy workingCopy, INomenclatureItem nomenclatureObject, WindowHandle* dialogOwner, ref IMaterialData materialData) {
        try {
            return SelectWorkingCopyMaterialWithOwner(materials, workingCopy, nomenclatureObject, dialogOwner, ref materialData);
        } catch (MemberAccessException) {
            return materials.SelectWorkingCopyMaterial(workingCopy, nomenclatureObject, ref materialData);
        }
    }

    internal static IMaterialSource SelectMaterialSource(IMaterials materials) {
        return materials.SelectMaterialSource();
    }

    internal static unsafe IMaterialSource SelectMaterialSourceWithOwner(IMaterials materials, WindowHandle* dialogOwner) {
        return materials.SelectMaterialSource(new IntPtr(dialogOwner));
    }

    /// <summary>
    /// Also catches MemberAccessException, then falls back to the ownerless SelectMaterialSource
    /// wrapper above.
    /// </summary>
    internal static unsafe IMaterialSource SelectMaterialSourceSafe(IMaterials materials, WindowHandle* dialogOwner) {
        try {
            return SelectMaterialSourceWithOwner(materials, dialogOwner);
        } catch (MemberAccessException) {
            return SelectMaterialSource(materials);
        }
    }

    /// <summary>
    /// Releases the GCHandle held in the slot, then zeroes the slot so later zero-checks report it
    /// as empty. A zeroed slot cannot be turned back into a GCHandle, which throws
    /// InvalidOperationException, so a second free of the same slot fails instead of releasing
    /// anything.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeMaterialSourceHandle(MaterialSourceHandle* a) {
        GCHandle a1 = (GCHandle)new IntPtr(*(long*)a);
        a1.Free();
        *(long*)a = 0;
    }

    /// <summary>
    /// GCHandle.Alloc with the default Normal type keeps t reachable, without pinning it, until the
    /// matching FreeMaterialSourceHandle runs. The slot is expected to be empty, because any
    /// earlier value in it is overwritten rather than freed.
    /// </summary>
    internal static unsafe MaterialSourceHandle* AllocMaterialSourceHandle(MaterialSourceHandle* a, IMaterialSource t) {
        IntPtr a1 = (IntPtr)GCHandle.Alloc((object)t);
        *(long*)a = (long)a1;
        return a;
    }

    /// <summary>
    /// Resolves the handle's Target and casts it. A Target of another type throws
    /// InvalidCastException, and a zeroed slot throws InvalidOperationException. The handle stays
    /// allocated, so the returned reference is borrowed and the caller still frees the handle
    /// separately.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe IWorkingCopy GetWorkingCopy(WorkingCopyHandle* a) {
        GCHandle a1 = (GCHandle)new IntPtr(*(long*)a);
        return (IWorkingCopy)a1.Target;
    }

    [SecuritySafeCritical]
    internal static unsafe IMaterials GetMaterials(MaterialsHandle* a) {
        GCHandle a1 = (GCHandle)new IntPtr(*(long*)a);
        return (IMaterials)a1.Target;
    }

    /// <summary>
    /// Performs the same read and cast as GetMaterials.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe IMaterials GetMaterialsFromHandle(MaterialsHandle* a) {
        GCHandle a1 = (GCHandle)new IntPtr(*(long*)a);
        return (IMaterials)a1.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeMaterialsHandle(MaterialsHandle* a) {
        GCHandle a1 = (GCHandle)new IntPtr(*(long*)a);
        a1.Free();
        *(long*)a = 0;
    }

    /// <summary>
    /// Allocates a second, independent GCHandle to the same Target as r and stores it in a.
    /// Afterwards a and r each own one handle and each must be freed once; freeing one leaves the
    /// other valid.
    /// </summary>
    [SpecialName]
    internal static unsafe MaterialSourceHandle* CopyMaterialSourceHandle(MaterialSourceHandle* a, MaterialSourceHandle* r) {
        GCHandle a1 = (GCHandle)new IntPtr(*(long*)r);
        IntPtr a2 = (IntPtr)GCHandle.Alloc(a1.Target);
        *(long*)a = (long)a2;
        return a;
    }

    [SecuritySafeCritical]
    internal static unsafe IMaterialFolderNode GetMaterialFolderNode(FolderNodeHandle* a) {
        GCHandle a1 = (GCHandle)new IntPtr(*(long*)a);
        return (IMaterialFolderNode)a1.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeMaterialFolderNodeHandle(FolderNodeHandle* a) {
        GCHandle a1 = (GCHandle)new IntPtr(*(long*)a);
        a1.Free();
        *(long*)a = 0;
    }

    /// <summary>
    /// Follows the same copy rule as CopyMaterialSourceHandle: the destination gets its own handle
    /// to the shared folder node object.
    /// </summary>
    [SpecialName]
    internal static unsafe FolderNodeHandle* CopyMaterialFolderNodeHandle(FolderNodeHandle* a, FolderNodeHandle* r) {
        GCHandle a1 = (GCHandle)new IntPtr(*(long*)r);
        IntPtr a2 = (IntPtr)GCHandle.Alloc(a1.Target);
        *(long*)a = (long)a2;
        return a;
    }

    internal static unsafe void DestroyPcContainer(PcContainer* a) {
        fak(a);
    }

    internal static unsafe void DestroyPbContainer(PbContainer* a) {
        fal(a);
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeMaterialNodeHandle(MaterialNodeHandle* a) {
        GCHandle a1 = (GCHandle)new IntPtr(*(long*)a);
        a1.Free();
        *(long*)a = 0;
    }

    [SpecialName]
    internal static unsafe MaterialNodeHandle* CopyMaterialNodeHandle(MaterialNodeHandle* a, MaterialNodeHandle* r) {
        GCHandle a1 = (GCHandle)new IntPtr(*(long*)r);
        IntPtr a2 = (IntPtr)GCHandle.Alloc(a1.Target);
        *(long*)a = (long)a2;
        return a;
    }

    /// <summary>
    /// Transfers a native pointer rather than a GCHandle. The source slot is read, then cleared,
    /// then the value is written to the destination, so only _Obj holds it afterwards. If both
    /// arguments name the same slot, the value is read, zeroed and written back, so it survives.
    /// </summary>
    internal static unsafe void MoveFolderNodeHandle(MaterialFolderNodePointerTarget* _Obj, MaterialFolderNodePointer* a) {
        TFPDMMaterialFolderNode* a1 = (TFPDMMaterialFolderNode*)*(long*)a;
        *(long*)a = 0;
        *(long*)_Obj = (long)a1;
    }

    /// <summary>
    /// Uses the same move order for a material node pointer. Any pointer already in _Obj is
    /// overwritten, not released.
    /// </summary>
    internal static unsafe void MoveMaterialNodeHandle(MaterialNodePointerTarget* _Obj, MaterialNodePointer* a) {
        TFPDMMaterialNode* a1 = (TFPDMMaterialNode*)*(long*)a;
        *(long*)a = 0;
        *(long*)_Obj = (long)a1;
    }

    /// <summary>
    /// Ignores the container and returns a fixed constant as the size limit. GetPbMaxSize,
    /// GetJtMaxSize, GetQfMaxSize and GetRdMaxSize follow the same pattern, each with its own
    /// constant.
    /// </summary>
    internal static unsafe ulong GetPcMaxSize(PcContainer* a) {
        return 2305843009213693951ul;
    }

    internal static unsafe ulong GetPbMaxSize(PbContainer* a) {
        return 2305843009213693951ul;
    }

    [SecuritySafeCritical]
    internal static unsafe IMaterialNode GetMaterialNode(MaterialNodeHandle* a) {
        GCHandle a1 = (GCHandle)new IntPtr(*(long*)a);
        return (IMaterialNode)a1.Target;
    }

    [SecuritySafeCritical]
    internal static unsafe IMaterialSource GetMaterialSourceFromHandle(MaterialSourceHandle* a) {
        GCHandle a1 = (GCHandle)new IntPtr(*(long*)a);
        return (IMaterialSource)a1.Target;
    }

    internal static unsafe void InitializeBqs() {
        bqs = afy;
    }

    /// <summary>
    /// useCache is passed through unchanged; what caching means is decided by the reference.
    /// </summary>
    internal static IReadOnlyList<PDMApplicationRelationProfile> GetApplicationsProfiles(INomenclatureReference reference, [MarshalAs(UnmanagedType.U1)] bool useCache) {
        return reference.GetApplicationsProfiles(useCache);
    }

    /// <summary>
    /// Gathers the node's main file path and every additional file key into one set, skipping
    /// nulls. The capacity is the additional count plus one for the main path. For example,
    /// FilePath "a" with additional keys "a", "b" and null gives {"a", "b"}, because the set
    /// collapses duplicates. A null AdditionalFiles list yields at most the main path.
    /// </summary>
    internal static HashSet<string> CollectFilePaths(NomenclatureTreeNode node) {
        List<KeyValuePair<string, byte[]>> addFiles = node.Data.AdditionalFiles;
        int p = (addFiles == null ? 1 : addFiles.Count + 1);
        HashSet<string> b = new HashSet<string>(p);
        string filePath;
        if ((filePath = node.Data.FilePath) != null) {
            b.Add(filePath);
        }
        if (addFiles != null) {
            foreach (KeyValuePair<string, byte[]> kvp in addFiles) {
                if ((filePath = kvp.Key) != null) {
                    b.Add(filePath);
                }
            }
        }
        return b;
    }

    /// <summary>
    /// Builds a one-element GUID path with no integer part, so the GUID alone identifies the object
    /// at root level.
    /// </summary>
    internal static ICADObjectIdentifier CreateObjectIdentifier(Guid guid) {
        Guid[] sequence = new Guid[1];
        sequence[0] = guid;
        return new TFlexCADObjectIdentifier((int[])null, sequence);
    }

    /// <summary>
    /// Derives the identifier a cloned node should carry, checking cases in order. An existing
    /// TFlexCADObjectIdentifier is kept, and so is an identifier that GetGuid cannot read. If there
    /// is no converted parent, or the parent has no identifier, the GUID becomes a one-element
    /// path. A node equal to its original parent reuses the parent's new identifier, a parent of
    /// another identifier type leaves the node's identifier unchanged, and otherwise the node's
    /// GUID is prepended to the parent's path.
    /// </summary>
    internal static ICADObjectIdentifier ExtendIdentifierPath(NomenclatureTreeNode node, NomenclatureTreeNode convertedParent, ICADObjectIdentifier originalParentIdentifier) {
        ICADObjectIdentifier identifier = node.Identifier;
        TFlexCADObjectIdentifier tflexIdentifier = identifier as TFlexCADObjectIdentifier;
        if (tflexIdentifier != null) {
            return tflexIdentifier;
        }
        Guid guid = default(Guid);
        if (!GetGuid(identifier, ref guid)) {
            return identifier;
        }
        if (convertedParent == null) {
            return CreateObjectIdentifier(guid);
        }
        ICADObjectIdentifier parentIdentifier = convertedParent.Identifier;
        if (parentIdentifier == null) {
            return CreateObjectIdentifier(guid);
        }
        // A node whose identifier equals its original parent's and which references exactly the
        // same file set is treated as the parent object itself. It therefore shares the parent's
        // converted identifier instead of nesting one level deeper. The set comparer ignores
        // ordering.
        if (((IEquatable<ICADObjectIdentifier>)identifier).Equals(originalParentIdentifier)
            && HashSet<string>.CreateSetComparer().Equals(CollectFilePaths(node), CollectFilePaths(convertedParent))) {
            return parentIdentifier;
        }
        TFlexCADObjectIdentifier parentTflexIdentifier = parentIdentifier as TFlexCADObjectIdentifier;
        if (parentTflexIdentifier == null) {
            return identifier;
        }
        // The path runs leaf first: a parent path [P, R] and node GUID G give [G, P, R], with the
        // parent's entries copied in after slot zero.
        Guid[] parentSequence = parentTflexIdentifier.GuidSequence;
        int length = parentSequence.Length;
        Guid[] sequence = new Guid[length + 1];
        sequence[0] = guid;
        Array.Copy(parentSequence, 0, sequence, 1, length);
        return new TFlexCADObjectIdentifier((int[])null, sequence);
    }

    /// <summary>
    /// Recursively copies a subtree; a null node gives null. The clone's identifier is computed
    /// first because each child's call reads it through convertedParent.Identifier. Each child
    /// receives this node's old identifier as its original parent, so the equality test in
    /// ExtendIdentifierPath compares unconverted identifiers with each other. Parent is assigned
    /// last.
    /// </summary>
    internal static NomenclatureTreeNode CloneNomenclatureNode(NomenclatureTreeNode node, NomenclatureTreeNode convertedParent, ICADObjectIdentifier originalParentIdentifier) {
        if (node == null) {
            return null;
        }
        NomenclatureTreeNode clone = new NomenclatureTreeNode(ExtendIdentifierPath(node, convertedParent, originalParentIdentifier));
        clone.Amount = node.Amount;
        clone.Data = node.Data;
        clone.Guid = node.Guid;
        clone.Marker = node.Marker;
        clone.State = node.State;
        // Copies every linked identifier except the primary one, which the constructor already
        // received in converted form. The != test compares references, so an equal but distinct
        // instance of the primary identifier is still added.
        foreach (ICADObjectIdentifier current in node.AllLinkedIdentifiers) {
            if (current != node.Identifier) {
                clone.AddAdditionalIdentifier(current);
            }
        }
        // The clone of each child is not collected here; each child's own call sets its Parent to
        // this clone.
        foreach (NomenclatureTreeNode current2 in node.Children) {
            CloneNomenclatureNode(current2, clone, node.Identifier);
        }
        clone.Parent = convertedParent;
        return clone;
    }

    /// <summary>
    /// Does nothing when the document pointer is null or GetConvertedAssemblyTree returns no tree.
    /// Otherwise it links the new tree to the previously saved assembly tree by adding that tree's
    /// identifier as an additional one. The identifier is skipped when already linked, so repeated
    /// saves do not pile up duplicates.
    /// </summary>
    internal static unsafe void SaveTreeIntoParameters(NomenclatureSaveParameters parameters, CTfw32Doc* pDocument) {
        if (pDocument != null) {
            NomenclatureTreeNode nomenclatureTreeNode = GetConvertedAssemblyTree(pDocument);
            if (nomenclatureTreeNode != null) {
                ICADObjectIdentifier iCADObjectIdentifier;
                INomenclatureDataRepository savedTreeRepository = parameters.SavedTreeRepository;
                if (savedTreeRepository != null) {
                    NomenclatureTreeNode assemblyTree = savedTreeRepository.AssemblyTree;
                    if (assemblyTree != null) {
                        iCADObjectIdentifier = assemblyTree.Identifier;
                        if (iCADObjectIdentifier != null && !nomenclatureTreeNode.AllLinkedIdentifiers.Contains(iCADObjectIdentifier)) {
                            nomenclatureTreeNode.AddAdditionalIdentifier(iCADObjectIdentifier);
                        }
                    }
                }
                // CreateNomenclatureTreeNodeParents runs on the tree before it is stored, so
                // LastSavedTree is set only after that call returns.
                CreateNomenclatureTreeNodeParents(nomenclatureTreeNode, pDocument);
                parameters.LastSavedTree = nomenclatureTreeNode;
            }
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool SaveInNomenclature(INomenclatureReference reference, NomenclatureSaveParameters parameters, [MarshalAs(UnmanagedType.U1)] bool autoCheckIn) {
        return reference.SaveInNomenclature(parameters, autoCheckIn);
    }

    /// <summary>
    /// A null reference yields null instead of throwing, so callers handle a missing reference and
    /// a missing item the same way.
    /// </summary>
    internal static INomenclatureItem FindNomenclatureItem(INomenclatureReference reference, Guid guid) {
        if (reference != null) {
            return reference.FindNomenclatureItem(guid);
        }
        return null;
    }

    internal static unsafe void ApplyObjectData(TFPDMNomenclatureObjectData* a, WorkingCopyPointerTarget* workingCopy) {
    }

    /// <summary>
    /// A null window pointer becomes IntPtr.Zero as the save owner.
    /// </summary>
    internal static unsafe void SetSaveOwner(NomenclatureSaveParameters saveParameters, WindowHandle* owner) {
        IntPtr owner1 = new IntPtr(owner);
        saveParameters.Owner = owner1;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsStructureTreeChanged(NomenclatureSaveParameters saveParameters) {
        return saveParameters.StructureTreeChanged;
    }

    /// <summary>
    /// Considers only profiles whose ApplicationName equals the fixed literal. It returns the first
    /// whose Description matches the requested name, and a null or empty name accepts the first
    /// such profile. Without a match it falls back to the first profile with that application name,
    /// or null if none has it. Example: profiles A ("Main") and B ("Alt"), both with that name; a
    /// request for "Alt" gives B and a request for "Other" gives A.
    /// </summary>
    internal static unsafe PDMApplicationRelationProfile FindTfProfile(IReadOnlyList<PDMApplicationRelationProfile> profiles, CStringW* name) {
        string text = ReadAtlString(name);
        PDMApplicationRelationProfile pDMApplicationRelationProfile = null;
        foreach (PDMApplicationRelationProfile profile in profiles) {
            if (profile.ApplicationName == "T-FLEX CAD") {
                if (profile.Description == text || string.IsNullOrEmpty(text)) {
                    return profile;
                }
                if (pDMApplicationRelationProfile == null) {
                    pDMApplicationRelationProfile = profile;
                }
            }
        }
        return pDMApplicationRelationProfile;
    }

    internal static unsafe PDMApplicationRelationProfile FindProfileByName(TFPDMNomenclature* a, CStringW* profileName) {
        IReadOnlyList<PDMApplicationRelationProfile> a1 = GetNomenclatureProfiles(a);
        return FindTfProfile(a1, profileName);
    }

    /// <summary>
    /// Reinterprets the first eight bytes as a native proxy pointer without changing ownership; an
    /// empty record yields null.
    /// </summary>
    internal static unsafe TFPDMWorkingCopyProxy* GetWorkingCopyProxy(WorkingCopyPointerTarget* a) {
        return (TFPDMWorkingCopyProxy*)*(long*)a;
    }

    /// <summary>
    /// A zero first word marks an empty record; the HasValue helpers below apply the same test with
    /// the opposite result.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsWorkingCopyEmpty(WorkingCopyPointerTarget* a) {
        return *(long*)a == 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasAssemblyTreeProxy(AssemblyTreeProxyHandle* a) {
        return *(long*)a != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasNomenclatureObjectProxy(NomenclatureObjectProxyHandle* a) {
        return *(long*)a != 0;
    }

    internal static unsafe TFPDMParametersRelationsProfileProxy* GetParametersRelationsProxy(ParametersRelationsHandle* a) {
        return (TFPDMParametersRelationsProfileProxy*)*(long*)a;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsParametersRelationsEmpty(ParametersRelationsHandle* a) {
        return *(long*)a == 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasValueFq(PdmRecord02* a) {
        return *(long*)a != 0;
    }

    [SecuritySafeCritical]
    internal static unsafe PDMApplicationRelationProfile GetApplicationRelationProfile(ApplicationRelationHandle* a) {
        GCHandle a1 = (GCHandle)new IntPtr(*(long*)a);
        return (PDMApplicationRelationProfile)a1.Target;
    }

    /// <summary>
    /// Reads the object data through the same handle read and cast as the material getters.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe NomenclatureObjectData GetNomenclatureObjectData(ObjectDataHandle* a) {
        GCHandle a1 = (GCHandle)new IntPtr(*(long*)a);
        return (NomenclatureObjectData)a1.Target;
    }

    /// <summary>
    /// Releasing the handle only drops this root; the object stays alive while other references to
    /// it exist.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeObjectDataHandle(ObjectDataHandle* a) {
        GCHandle a1 = (GCHandle)new IntPtr(*(long*)a);
        a1.Free();
        *(long*)a = 0;
    }

    [SecuritySafeCritical]
    internal static unsafe INomenclatureReference GetNomenclatureReference2(ReferenceHandle2* a) {
        GCHandle a1 = (GCHandle)new IntPtr(*(long*)a);
        return (INomenclatureReference)a1.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeReferenceHandle(ReferenceHandle2* a) {
        GCHandle a1 = (GCHandle)new IntPtr(*(long*)a);
        a1.Free();
        *(long*)a = 0;
    }

    internal static unsafe void DestroyJtContainer(JtContainer* a) {
        ffx(a);
    }

    internal static unsafe void DestroyQfContainer(QfContainer* a) {
        fga(a);
    }

    /// <summary>
    /// True when CompareNativeStrings reports zero. The second string is first reduced to a raw
    /// character pointer by GetStringPointer, while the first is passed as is.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreNativeStringsEqual(CStringW* str1, CStringW* str2) {
        return CompareNativeStrings(str1, GetStringPointer((NativeStringW*)str2)) == 0;
    }

    internal static unsafe ulong GetJtMaxSize(JtContainer* a) {
        return 1152921504606846975ul;
    }

    internal static unsafe ulong GetQfMaxSize(QfContainer* a) {
        return 2305843009213693951ul;
    }

    internal static unsafe void WriteStreamInt(TFPDMNomenclatureStreamData* _Obj, int* a) {
        AcquireNomenclatureStream(_Obj, *a);
    }

    /// <summary>
    /// Moves a native profile pointer: the source slot is cleared after its value is read, so only
    /// _Obj holds it afterwards.
    /// </summary>
    internal static unsafe void MoveParametersRelationsHandle(ParametersRelationsHandle* _Obj, ParametersRelationsProfilePointer* a) {
        TFPDMParametersRelationsProfile* a1 = (TFPDMParametersRelationsProfile*)*(long*)a;
        *(long*)a = 0;
        *(long*)_Obj = (long)a1;
    }

    internal static unsafe void InitializeBti() {
        bti = afy;
    }

    [SecuritySafeCritical]
    internal static unsafe INomenclatureControl GetNomenclatureControl(ControlHandle* a) {
        GCHandle a1 = (GCHandle)new IntPtr(*(long*)a);
        return (INomenclatureControl)a1.Target;
    }

    /// <summary>
    /// Performs the same read and cast as GetNomenclatureControl and returns the same Target
    /// instance.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe INomenclatureControl GetNomenclatureControlCopy(ControlHandle* a) {
        GCHandle a1 = (GCHandle)new IntPtr(*(long*)a);
        return (INomenclatureControl)a1.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeControlHandle(ControlHandle* a) {
        GCHandle a1 = (GCHandle)new IntPtr(*(long*)a);
        a1.Free();
        *(long*)a = 0;
    }

    internal static unsafe void DestroyRdContainer(RdContainer* a) {
        fiq(a);
    }

    /// <summary>
    /// Reads the first eight bytes as a raw byte pointer; the buffer keeps ownership of the memory.
    /// </summary>
    internal static unsafe byte* GetByteBufferPointer(ByteBuffer* a) {
        return (byte*)*(long*)a;
    }

    internal static unsafe ulong GetRdMaxSize(RdContainer* a) {
        return 576460752303423487ul;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreGuidsEqual(_GUID* guidOne, _GUID* guidOther) {
        return IsEqualGUID(guidOne, guidOther) != 0;
    }

    internal static unsafe void InitializeBve() {
        bve = afy;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsVersionItem(INomenclatureItem item) {
        return item.IsVersion;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsBaseVersionItem(INomenclatureItem item) {
        return item.IsBaseVersion;
    }

    internal static IParameterDescription SelectConfigurationParameter(INomenclatureItem item) {
        return item.SelectConfigurationParameterDescription();
    }

    /// <summary>
    /// Wraps the owner pointer the same way as the material wrappers; the ownerless form above
    /// opens the same selection without a parent window.
    /// </summary>
    internal static unsafe IParameterDescription SelectConfigurationParameterWithOwner(INomenclatureItem item, WindowHandle* dialogOwner) {
        return item.SelectConfigurationParameterDescription(new IntPtr(dialogOwner));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasValueRo(RouteOptions* a) {
        return *(long*)a != 0;
    }

    /// <summary>
    /// Uses the same read and cast pairing as FreeItemHandle below: the getter borrows the Target,
    /// and the free method releases the handle and zeroes the slot.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe INomenclatureItem GetNomenclatureItem2(ItemHandle* a) {
        GCHandle a1 = (GCHandle)new IntPtr(*(long*)a);
        return (INomenclatureItem)a1.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeItemHandle(ItemHandle* a) {
        GCHandle a1 = (GCHandle)new IntPtr(*(long*)a);
        a1.Free();
        *(long*)a = 0;
    }

    [SecuritySafeCritical]
    internal static unsafe IParameterDescription GetParameterDescription(ParameterDescriptionHandle* a) {
        GCHandle a1 = (GCHandle)new IntPtr(*(long*)a);
        return (IParameterDescription)a1.Target;
    }

    /// <summary>
    /// Walks the exception and each InnerException in turn. For each one it climbs the type
    /// hierarchy up to, but not including, System.Exception, matching the full type name as a
    /// string. A subclass of the named type therefore matches too. Example: a wrapper exception
    /// whose inner exception is the named type fails on the first pass and returns true on the
    /// second.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsParameterNotFoundException(Exception e) {
        Type type;
        for (Exception exception = e; exception != null; exception = exception.InnerException) {
            for (type = exception.GetType(); type != typeof(Exception); type = type.BaseType) {
                string fullName;
                if ((fullName = type.FullName) != null && fullName == "TFlex.DOCs.Model.Parameters.ParameterNotFoundException") {
                    return true;
                }
            }
        }
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool CanDeleteReference(IReferenceItem item) {
        return item.CanDelete;
    }

    /// <summary>
    /// The native description is converted with ReadAtlString before the call. These four methods
    /// differ only in whether they pass an owner window, a description, both or neither to
    /// SelectParameterDescription.
    /// </summary>
    internal static unsafe IParameterDescription SelectReferenceParameterWithOwner(IReferenceItem item, WindowHandle* dialogOwner, CStringW* description) {
        string text = ReadAtlString(description);
        return item.SelectParameterDescription(new IntPtr(dialogOwner), text);
    }

    internal static unsafe IParameterDescription SelectReferenceParameterByName(IReferenceItem item, CStringW* description) {
        string text = ReadAtlString(description);
        return item.SelectParameterDescription(text);
    }

    internal static unsafe IParameterDescription SelectReferenceParameterWithOwnerOnly(IReferenceItem item, WindowHandle* dialogOwner) {
        return item.SelectParameterDescription(new IntPtr(dialogOwner));
    }

    internal static IParameterDescription SelectReferenceParameter(IReferenceItem item) {
        return item.SelectParameterDescription();
    }
}
