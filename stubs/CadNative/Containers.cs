/*
 * Stand-in for the C++ containers, variants and OLE objects under the module. A container slot holds
 * the pointer to its block on the C heap (or zero); clearing, resetting or destroying it frees the
 * block and zeroes the slot. Variant and value slots hold their value in their first bytes.
 */
using System;

internal unsafe partial class Module1
{
    private static void FreeOwnedBlock(void* slot)
    {
        // A C++ container's destructor destroys each element before it frees the storage. This
        // stub only hands the one block the slot points at back to free, so nothing the elements
        // themselves own is released.
        void* block = *(void**)slot;
        if (block != null)
        {
            free(block);
        }
        *(long*)slot = 0L;
    }

    internal static void DestroyBuffer(ulong block)
    {
        free((void*)block);
    }

    internal static void DestroyBuffer(std.HandleVector* container)
    {
        FreeOwnedBlock(container);
    }

    internal static void DestroyItemVector(std.ItemVector* container)
    {
        FreeOwnedBlock(container);
    }

    internal static void DestroyCommandList(CommandList* container)
    {
        FreeOwnedBlock(container);
    }

    internal static void ClearSequenceBufferCore(SequenceBuffer* container)
    {
        FreeOwnedBlock(container);
    }

    internal static void ResetStorageBufferCore(StorageBuffer* container)
    {
        FreeOwnedBlock(container);
    }

    internal static void ResetStorageBaseCore(StorageBase* container)
    {
        FreeOwnedBlock(container);
    }

    internal static void ResetSxStorageCore(SxStorage* container)
    {
        FreeOwnedBlock(container);
    }

    internal static void ResetSyStorageCore(SyStorage* container)
    {
        FreeOwnedBlock(container);
    }

    internal static void ReleaseTuStorage(NativeTuBuffer* container)
    {
        FreeOwnedBlock(container);
    }

    internal static void ReleaseToStorage(NativeToBuffer* container)
    {
        FreeOwnedBlock(container);
    }

    internal static void ReleaseTrStorage(NativeTrBuffer* container)
    {
        FreeOwnedBlock(container);
    }

    internal static void ReleaseVyStorage(NativeVyBuffer* container)
    {
        FreeOwnedBlock(container);
    }

    internal static void ReleaseHiStorage(NativeHiBuffer* container)
    {
        FreeOwnedBlock(container);
    }

    internal static void ReleaseHoStorage(NativeHoBuffer* container)
    {
        FreeOwnedBlock(container);
    }

    internal static void ReleaseDocumentPointerList(DocumentPointerList* container)
    {
        FreeOwnedBlock(container);
    }

    internal static void FreeCommonUiControlList(std.CommonUiControlList* container)
    {
        FreeOwnedBlock(container);
    }

    internal static void FreeDocumentReferenceList(std.DocumentReferenceList* container)
    {
        FreeOwnedBlock(container);
    }

    internal static void FreeNomenclatureDataList(std.NomenclatureDataList* container)
    {
        FreeOwnedBlock(container);
    }

    internal static void FreeNomenclatureList(std.eu* container)
    {
        FreeOwnedBlock(container);
    }

    internal static void eul(std.nv* container)
    {
        FreeOwnedBlock(container);
    }

    internal static void fak(PcContainer* container)
    {
        FreeOwnedBlock(container);
    }

    internal static void fal(PbContainer* container)
    {
        FreeOwnedBlock(container);
    }

    internal static void ffx(JtContainer* container)
    {
        FreeOwnedBlock(container);
    }

    internal static void fga(QfContainer* container)
    {
        FreeOwnedBlock(container);
    }

    internal static void fiq(RdContainer* container)
    {
        FreeOwnedBlock(container);
    }

    internal static void AttachBufferToStream(tfio.MemoryStream* stream, TFlex.Storage.DynamicBuffer* buffer)
    {
        *(long*)stream = *(long*)buffer;
    }

    /// <summary>Stores a copy of the string in the container's slot and gives that slot.</summary>
    internal static CStringW* AssignContainerString(CStringWList* container, CStringW* value)
    {
        SetString((CStringW*)container, ReadAtlString(value));
        return (CStringW*)container;
    }

    /// <summary>Reads the int the stream points at; false for a stream with no data.</summary>
    internal static bool ReadStreamInt(tfio.IReadStream* stream, int* flag)
    {
        int* data = *(int**)stream;
        if (data == null)
        {
            return false;
        }
        *flag = *data;
        return true;
    }

    internal static void EmplaceInt(std.nt* target, std.nm tag, int* value)
    {
        *(int*)target = *value;
    }

    internal static void EmplaceBool(std.ny* target, std.nn tag, bool* value)
    {
        *(bool*)target = *value;
    }

    internal static void EmplaceDouble(std.ny* target, std.no tag, double* value)
    {
        *(double*)target = *value;
    }

    internal static void EmplacePath(std.ny* target, std.np tag, CStringW* value)
    {
        SetString((CStringW*)target, ReadAtlString(value));
    }

    internal static void InitializeSequence(SequenceHandle* sequence, ComparerTag tag)
    {
        *(long*)sequence = 0L;
    }

    internal static void InitializeVariantBase(std.VariantBase* variant, std.VariantTag tag)
    {
        *(long*)variant = 0L;
    }

    internal static void ConstructVariantStorageFromAtlString(std.VariantStorage* target, std.AtlStringTag tag, CStringW* value)
    {
        *(long*)target = 0L;
        SetString((CStringW*)target, ReadAtlString(value));
    }

    internal static void ConstructVariantStorageUShort(std.VariantStorage* target, std.UShortTag tag, ushort* value)
    {
        *(ushort*)target = *value;
    }

    internal static void ConstructVariantStorageUInt(std.VariantStorage* target, std.UIntTag tag, uint* value)
    {
        *(uint*)target = *value;
    }

    internal static void ConstructVariantStorageULong(std.VariantStorage* target, std.ULongTag tag, ulong* value)
    {
        *(ulong*)target = *value;
    }

    internal static void ConstructVariantStorageDouble(std.VariantStorage* target, std.DoubleTag tag, double* value)
    {
        *(double*)target = *value;
    }

    internal static void CopyPairBase(PairBase* target, PairBase* source)
    {
        *(long*)target = *(long*)source;
    }

    internal static void CopyAssemblyTreeChangedArgsCore(TFlex.EventHandling.AssemblyTreeChangedArgs* target, TFlex.EventHandling.AssemblyTreeChangedArgs* source)
    {
        *(long*)target = *(long*)source;
    }

    /// <summary>A visited variant that holds no value: std::bad_variant_access.</summary>
    internal static void HandleEmptyValue()
    {
        // The C++ library throws std::bad_variant_access here. This stub throws
        // InvalidOperationException carrying that text, so a catch has to name the managed type.
        throw new InvalidOperationException("bad variant access");
    }

    /// <summary>Stores a copy of the matrix, replacing the one the slot held.</summary>
    internal static void SetTransformMatrix(TransformMatrixBase* target, TFM.SSE.Matrix4d* matrix)
    {
        FreeOwnedBlock(target);
        TFM.SSE.Matrix4d* copy = (TFM.SSE.Matrix4d*)New((ulong)sizeof(TFM.SSE.Matrix4d));
        *copy = *matrix;
        *(TFM.SSE.Matrix4d**)target = copy;
    }

    /// <summary>Adds a reference to the container that a slot now holds.</summary>
    internal static void ReleaseOleContainer(COLEContainer* container)
    {
        if (container != null)
        {
            container->m_dwRef = container->m_dwRef + 1;
        }
    }

    /// <summary>Drops the slot's reference; the last one frees the container. Gives the count left.</summary>
    internal static long GetOleContainerStatus(COLEContainer* container)
    {
        if (container == null)
        {
            return 0L;
        }
        long left = container->m_dwRef = container->m_dwRef - 1;
        if (left <= 0L)
        {
            free(container);
        }
        return left;
    }
}
