/*
 * Eight-byte native-layout slots that hold a GCHandle to a managed object; the Alloc, Get, Set, Copy
 * and Free families of Module1 work on them.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Declares fieldless value types whose StructLayout Size forces each to exactly eight bytes, where
/// an empty C# struct would otherwise occupy one byte. Managed code sees only a type name and a
/// fixed size; it can reach the contents only by reinterpreting memory, for example through a
/// pointer. Because every struct here has the same layout, the separate names are what keep a slot
/// of one kind from being passed where another is expected without an explicit pointer cast. With
/// no fields, default or new yields eight zero bytes. The NativeCppClass attribute marks each one
/// as a native C++ type and adds no members.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct AddAssemblyItemHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct AddDialogResultHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ApplicationRelationHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct AssemblyTreeChangedHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CadControlPresenterHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CadRemarkHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CertificateHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CommandsRepositoryHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CommonUiControlHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CommonUiControlInfoHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ConfigurationSettingsControlHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ConfigurationSettingsGatewayHandle { }

/// <summary>
/// An array of ControlHandle has an eight-byte stride, so element 3 starts at byte offset 24, and
/// pointer arithmetic on a ControlHandle pointer advances 8 bytes per step; the same holds for
/// every struct in this set.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ControlHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ConvertAssemblyItemHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DesktopControlHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DesktopHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DictionaryHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct EngineeringDocumentHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ExceptionHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ExplorerControlHandle { }

/// <summary>
/// This is a different type from the FileLinkTable record declared with the other records. Both are
/// eight-byte fieldless structs with the same attributes, but C# allows no implicit conversion
/// between them or their pointers.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct FileLinkTableHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct FileRepositoryHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct FileRepresentationHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct GlHandle { }

/// <summary>
/// Whatever it holds fits in eight bytes, half the sixteen bytes of a single System.Guid, so no
/// Guid value can sit inline in it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct GuidArrayHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct HashAlgorithmHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IconIdCacheHandle { }

/// <summary>
/// ItemHandle has the same layout as WorkObjectItemHandle, AddAssemblyItemHandle and
/// ConvertAssemblyItemHandle, yet a pointer to one becomes a pointer to another only through an
/// explicit cast. C# defines no conversion between unrelated pointer types.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ItemHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LibraryElementsControlHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct LibraryElementsHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct MailHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct MaterialsHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct MethodInfoHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PropertyInfoHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CodeMacroProxyHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CommonUiProviderHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PublicationServiceHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct RemarksReferenceHandle { }

/// <summary>
/// Its name follows a different pattern from its neighbours, but its declaration is identical:
/// eight bytes, no fields and the same attributes, so nothing in its layout sets it apart.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NativeHandleWm { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct NomenclatureNodeHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ObjectDataHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ObjectHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ObjectTargetHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ParameterAssociationHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ParameterDescriptionHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ParameterInfoHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ParameterObjectHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ParameterValueHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ParametersRelationsHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PdmTableHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ReferenceControlHandle { }

/// <summary>
/// ReferenceHandle2 and ReferenceHandle3 among the records share this eight-byte fieldless layout.
/// They are still three separate types, and none converts to another implicitly.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ReferenceHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct RemarkStatusEventHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct RepositoryExceptionHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct RepositoryFolderHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct RepresentationExportOptionHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct RevisionHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SearchControlHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SearchHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ServiceSetHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct StateControlHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TechnicalRequirementObjectHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct TechnicalRequirementServiceHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct VersionFileManagerHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct VersionHandle { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct WorkObjectItemHandle { }

/// <summary>
/// Like every struct in this set it is internal, so only code inside the same assembly can name it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct WorkingCopyHandle { }
