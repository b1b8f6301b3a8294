/*
 * Eight-byte native-layout records of the module: native proxy pointers, containers, buffers and
 * value slots that Module1 reads or moves by their first eight bytes.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Declares the eight-byte records the module moves around, mostly fieldless value types whose
/// StructLayout Size fixes them at eight bytes. Without fields, managed code can reach their
/// contents only through pointers or other reinterpretation of memory, and a default instance is
/// eight zero bytes. TFPDMOpenningContext and TFPDMProxy expose a field at offset zero. Two other
/// structs declare nested types, an enum and an eight-byte record, which leave the outer size
/// unchanged. Three top-level int-backed enums close the set, and in each the first member is 0,
/// the value an unset field or default holds.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ByteBuffer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct BufferTag { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CommandList { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ComparerTag { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DescriptionSource { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DescriptionStorage { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DoubleSource { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct FeatureSet { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct FeatureTree { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct FileLinkTable { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct FileWatcher { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct GlPointer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct JtContainer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct AsyncCallbackHandlerProxy { }

/// <summary>
/// CommonUiControlInfoPointerTarget and CommonUiControlInfoPointer below, like the other Pointer
/// and PointerTarget pairs here, are tied only by their names. Neither struct refers to the other
/// in its layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CommonUiControlInfoPointerTarget { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct KeyDescriptor { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CommonUiControlInfoPointer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct KeyFrame { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ExplorerCommandHandlerProxy { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ExplorerControlProxy { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CStringWList { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NativeHiBuffer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NativeHoBuffer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NativeMrBuffer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NativeNbPointer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NativePath { }

/// <summary>
/// Eight bytes is far short of a 4×4 matrix of doubles, which needs 128 bytes (16 × 8), so no such
/// matrix can be held inline here.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct Matrix4dSlot { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NativeToBuffer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NativeTrBuffer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NativeTuBuffer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NativeVyBuffer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NativeXdRef { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SharedPathNameRef { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DocumentPointerList { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TransformMatrixBase { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct OverlayKey { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct OverlayMask { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PairBase { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PairValue { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct MaterialFolderNodePointer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct MaterialFolderNodePointerTarget { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct MaterialNodePointer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct MaterialNodePointerTarget { }

/// <summary>
/// PbContainer, like the other Container records, holds only eight bytes. That leaves no room for
/// inline elements, only one value the size of a 64-bit pointer.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PbContainer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PcContainer { }

/// <summary>
/// The numbered PdmRecord types (02, 12, 14, 16, 30, 31, 37, 50, 51, 54) carry no layout meaning in
/// their numbers. Every one is an eight-byte fieldless struct, and each is a distinct type.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PdmRecord02 { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PdmRecord12 { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PdmRecord14 { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ParametersRelationsProfilePointer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PdmRecord16 { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct RelatedParameterPointer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct RelatedParameterPointerTarget { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct RemarkPointer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct RemarkPointerTarget { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct RemarkStatusEventPointer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct RemarkStatusEventPointerTarget { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PdmRecord30 { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PdmRecord31 { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct RepExportOptionPointer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct RepExportOptionPointerTarget { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct RepositoryFolderPointer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct RepositoryFolderPointerTarget { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PdmRecord37 { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct RevisionLevelItemPointer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct RevisionLevelItemPointerTarget { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ServicesProxyPointer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TechReqObjectPointer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TechReqObjectPointerTarget { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PdmRecord50 { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PdmRecord51 { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PdmRecord54 { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct WorkingCopyPointer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct WorkingCopyPointerTarget { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct QfContainer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct RdContainer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ReferenceHandle2 { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ReferenceHandle3 { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct RouteOptions { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct AssocParameterPointer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct AssocParameterPointerTarget { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SequenceBuffer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SequenceHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct StorageBase { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct StorageBuffer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct StorageSize { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct StringValue { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SxStorage { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SyStorage { }

/// <summary>
/// Within the run of TFPDM-prefixed records from here to TFPdmApi, only TFPDMOpenningContext
/// declares a field; the rest are opaque eight-byte structs.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMAssemblyTreeProxy { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMAssocParameter { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMCommand { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMCommandArgs { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMCommandsRepository { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMCommonUiControlInfo { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMConfigurationSettingsControl { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMCopyObjectProxy { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMDBColumn { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMDValue { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMDesktopProxy { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMFileRepresentation { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMLibraryElementsControl { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMMaterialFolderNode { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMMaterialNode { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMNomenclature { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMNomenclatureObjectData { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMNomenclatureObjectProxy { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMNomenclatureStreamData { }

/// <summary>
/// Sequential layout puts m_readOnly at offset zero, covering bytes 0–3. No field covers bytes 4–7,
/// so they can be reached only through raw memory.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMOpenningContext
{
    /// <summary>
    /// Declared as a four-byte int, not a bool, so a whole 32-bit value is stored here. A new or
    /// default context holds 0.
    /// </summary>
    internal int m_readOnly;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMParametersRelationsProfile { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMParametersRelationsProfileProxy { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMReferenceControl { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMRelatedParameter { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMRemark { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMRemarkStatusEvent { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMRepExportOption { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMRepositoryFolder { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMRepositoryItemProxy { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMRevisionLevelItem { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMSelectedObjectInfo { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMServicesProxy { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMTechReqObject { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMWorkMix { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMWorkObjectItemProxy { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMWorkingCopy { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMWorkingCopyProxy { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPdmApi { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TransformationMapParameter { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct UniqueIdentifier { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct UniqueQuery { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct UtilityTag { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DesktopProxySlot { }

/// <summary>
/// None of ValueBox, ValueBoxer, ValueSlot or ValueVariant declares a field, so managed code cannot
/// read a value through them directly. Eight bytes leaves room for at most one double or one 64-bit
/// integer.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ValueBox { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ValueBoxer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ValueSlot { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ValueVariant { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct VectorJoint { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct VersionFileManagerSlot { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct VertexGroup { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct FileRepresentationPointer { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct FileRepresentationPointerTarget { }

/// <summary>
/// A native proxy object: its first eight bytes count the owners beyond the first (see
/// Module1.DestroyProxy and Module1.AddProxyReference).
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMProxy
{
    /// <summary>
    /// A signed 64-bit field that fills all eight bytes of the struct at offset zero, so the
    /// declared layout holds no other data. A zero-initialized proxy starts at 0.
    /// </summary>
    internal long m_extraReferences;
}

namespace PdmConnection
{
    /// <summary>
    /// Native-side name of the PDM API container; the managed TFPDMAPIContainer holds its API.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct TFPdmApiManager { }
}

/// <summary>
/// Declares no data members. Besides its eight opaque bytes it is the enclosing scope of
/// TFlexPDMCommandType, which outside code names as TFPDMExplorerCommandTFlex.TFlexPDMCommandType.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMExplorerCommandTFlex
{
    /// <summary>
    /// Implicit int values are Open = 0, Save = 1 and Explorer = 2, so a default or unset value
    /// reads as Open. Casting an int outside 0–2 gives an unnamed value without any exception, so a
    /// switch over this enum should have a default branch.
    /// </summary>
    internal enum TFlexPDMCommandType
    {
        Open,
        Save,
        Explorer
    }
}

/// <summary>
/// Like TFPDMExplorerCommandTFlex, it has no fields of its own. The nested CadParameter is a
/// separate type and adds nothing to this struct's eight bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TFPDMProfileParameters
{
    /// <summary>
    /// Outside code names it as TFPDMProfileParameters.CadParameter. Its eight bytes are as opaque
    /// as those of the top-level records.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct CadParameter { }
}

/// <summary>
/// Values rise with severity from Trace = 0 to Error = 3, so ordinal comparisons filter by level.
/// For example, severity &gt;= Warning admits Warning (2) and Error (3) and rejects Trace (0) and
/// Information (1).
/// </summary>
internal enum TFLogSeverity
{
    /// <summary>
    /// Value 0, so an unset TFLogSeverity field or default(TFLogSeverity) reads as Trace.
    /// </summary>
    Trace,
    Information,
    Warning,
    Error
}

/// <summary>
/// Int-backed, with Unknown = 0, Variable = 1 and BillOfMaterialsData = 2.
/// </summary>
internal enum TFPDMCommonCADParameterType
{
    /// <summary>
    /// Because it is zero, Unknown is what a default or never-assigned value holds, so unset data
    /// reads as Unknown rather than as a real kind.
    /// </summary>
    Unknown,
    Variable,
    /// <summary>
    /// The last member has the implicit value 2. Inserting a member before it would shift that
    /// value, which matters wherever these numbers are stored or passed as raw ints.
    /// </summary>
    BillOfMaterialsData
}
