/*
 * Connects native code to managed PDM objects. Native structs hold GCHandle values as 64-bit
 * integers; the Get methods turn those values back into managed objects, and the Free methods
 * release them and zero the slot. Native proxy pointers are passed between slots by moves that
 * clear the source, and are destroyed through DestroyProxy only when non-zero. Reflection probes
 * and try/catch chains let callers fall back when the loaded library lacks a member. The remaining
 * helpers forward dialogs, repository queries and value-comparer setup to the PDM interfaces,
 * converting window pointers, native strings and paths on the way.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using TFlex.PdmFramework.Nomenclature;
using TFlex.PdmFramework.Publications;
using TFlex.PdmFramework.Remarks;
using TFlex.PdmFramework.Remarks.Events;
using TFlex.PdmFramework.Repository;
using TFlex.PdmFramework.Structure;

internal partial class Module1 {
	/// <summary>
	/// Tries four selection calls in turn, from the one taking both owner window and description
	/// down to the one taking only the reference. TypeLoadException or MemberAccessException moves
	/// on to the next call, and any other exception reaches the caller. Each call sits in its own
	/// method, so a member missing from the loaded library fails at that call, inside its try.
	/// </summary>
	internal static unsafe IParameterDescription ResolveParameterDescription(IReferenceItem reference, WindowHandle* dialogOwner, CStringW* description) {
		try {
			return SelectReferenceParameterWithOwner(reference, dialogOwner, description);
		}
		catch (TypeLoadException) {
		}
		catch (MemberAccessException) {
		}

		try {
			return SelectReferenceParameterByName(reference, description);
		}
		catch (TypeLoadException) {
		}
		catch (MemberAccessException) {
		}

		try {
			return SelectReferenceParameterWithOwnerOnly(reference, dialogOwner);
		}
		catch (TypeLoadException) {
		}
		catch (MemberAccessException) {
		}

		try {
			return SelectReferenceParameter(reference);
		}
		catch (TypeLoadException) {
		}
		catch (MemberAccessException) {
		}

		// This is reached only when every one of the four calls failed with one of the two caught
		// exception types.
		return (IParameterDescription)null;
	}

	internal static void UndoReferenceCreation(IReferenceItem item) {
		item.UndoRevisionCreation();
	}

	/// <summary>
	/// Reads the slot as a 64-bit address and destroys the proxy only when it is non-zero. The slot
	/// is not cleared afterwards.
	/// </summary>
	internal static unsafe void ReleaseNativeHandle(RevisionLevelItemPointer* a) {
		var value = (ulong)(*(long*)a);
		if (value != 0uL) {
			DestroyProxy((TFPDMProxy*)value);
		}
	}

	/// <summary>
	/// Reads the 64-bit slot as an IntPtr and converts it to the GCHandle it came from. The
	/// handle's Target is the managed object. A zero slot makes the GCHandle conversion throw.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe IRevisionLevelItem GetRevisionLevelItem(RevisionHandle* a) {
		var value = new IntPtr(*(long*)a);
		var target = (GCHandle)value;
		return (IRevisionLevelItem)target.Target;
	}

	/// <summary>
	/// Frees the GCHandle stored in the slot and writes zero back. The other Free methods in this
	/// class follow the same pattern.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeRevisionLevelHandle(RevisionHandle* a) {
		var value = new IntPtr(*(long*)a);
		var target = (GCHandle)value;
		// The slot is zeroed after Free so that the stale handle value is not used again by a
		// later Free or Get.
		target.Free();
		*(long*)a = 0L;
	}

	[SecuritySafeCritical]
	internal static unsafe IReferenceItem GetReferenceItem2(ReferenceHandle* a) {
		var value = new IntPtr(*(long*)a);
		var target = (GCHandle)value;
		return (IReferenceItem)target.Target;
	}

	internal static unsafe void ClearSequenceBuffer(SequenceBuffer* a) {
		ClearSequenceBufferCore(a);
	}

	internal static unsafe void CopyDescription(CStringW* _Obj, CStringW* a) {
		ConcatStrings(_Obj, a);
	}

	/// <summary>
	/// Transfers a raw revision-level pointer: the source slot is cleared, then the destination
	/// receives the pointer. Whatever the destination held before is overwritten without any
	/// release.
	/// </summary>
	internal static unsafe void MoveHandle(RevisionLevelItemPointerTarget* _Obj, RevisionLevelItemPointer* a) {
		var pointer = (TFPDMRevisionLevelItem*)(*(long*)a);
		*(long*)a = 0L;
		*(long*)_Obj = (long)pointer;
	}

	/// <summary>
	/// Returns a fixed constant. The buffer argument is not read.
	/// </summary>
	internal static unsafe ulong GetSequenceMaxSize(SequenceBuffer* a) {
		return 2305843009213693951uL;
	}

	[SecuritySafeCritical]
	internal static unsafe IParameterDescription GetParameterDescription2(ParameterDescriptionHandle* a) {
		var value = new IntPtr(*(long*)a);
		var target = (GCHandle)value;
		return (IParameterDescription)target.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeParameterDescriptionHandle(ParameterDescriptionHandle* a) {
		var value = new IntPtr(*(long*)a);
		var target = (GCHandle)value;
		target.Free();
		*(long*)a = 0L;
	}

	[SecuritySafeCritical]
	internal static unsafe IParameterObject GetParameterObject(ParameterObjectHandle* a) {
		var value = new IntPtr(*(long*)a);
		var target = (GCHandle)value;
		return (IParameterObject)target.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeParameterObjectHandle(ParameterObjectHandle* a) {
		var value = new IntPtr(*(long*)a);
		var target = (GCHandle)value;
		target.Free();
		*(long*)a = 0L;
	}

	[SecuritySafeCritical]
	internal static unsafe IParameterInfo GetParameterInfo(ParameterInfoHandle* a) {
		var value = new IntPtr(*(long*)a);
		var target = (GCHandle)value;
		return (IParameterInfo)target.Target;
	}

	/// <summary>
	/// Reads the same handle as GetParameterInfo and returns the same managed object. No new
	/// instance is made.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe IParameterInfo GetParameterInfoCopy(ParameterInfoHandle* a) {
		var value = new IntPtr(*(long*)a);
		var target = (GCHandle)value;
		return (IParameterInfo)target.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeParameterInfoHandle(ParameterInfoHandle* a) {
		var value = new IntPtr(*(long*)a);
		var target = (GCHandle)value;
		target.Free();
		*(long*)a = 0L;
	}

	/// <summary>
	/// Initializes the sequence at the given address with DefaultComparerTag and returns that same
	/// pointer, so the call can be chained.
	/// </summary>
	internal static unsafe TFPDMProfileParameters.CadParameter* InitializeCadParameter(TFPDMProfileParameters.CadParameter* a) {
		ComparerTag _Right = DefaultComparerTag;
		InitializeSequence((SequenceHandle*)a, _Right);
		return a;
	}

	/// <summary>
	/// Stores a fixed GUID in the static CbtId. InitializeCbrId and InitializeCbpId do the same for
	/// their own fields.
	/// </summary>
	internal static void InitializeCbtId() {
		var guid = new Guid(1172361796u, 22003, 16529, 134, 156, 252, 240, 187, 100, 55, 101);
		CbtId = guid;
	}

	internal static void InitializeCbrId() {
		var guid = new Guid(2922767145u, 5556, 17025, 173, 43, 14, 134, 89, 173, 43, 251);
		CbrId = guid;
	}

	internal static void InitializeCbpId() {
		var guid = new Guid(2372517184u, 4064, 19377, 157, 26, 46, 114, 143, 108, 220, 104);
		CbpId = guid;
	}

	/// <summary>
	/// Reports whether the object's runtime type has a public instance property with this name,
	/// property type and index parameter types. For a property with no indexer, pass an empty Type
	/// array.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool PropertyExists(object @object, string name, Type propertyType, Type[] indexingTypes) {
		try {
			return @object.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public, null, propertyType, indexingTypes, null) != null;
		}
		catch (AmbiguousMatchException) {
			return true;
		}
		catch (Exception) {
			return false;
		}
	}

	internal static unsafe PairValue* CopyPairValue(PairValue* a, PairValue* A_0) {
		CopyPairBase((PairBase*)a, (PairBase*)A_0);
		return a;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool UsesSimplifiedRepresentations(PDMApplicationRelationProfile profile) {
		return profile.UseSimplifiedRepresentations;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeParameterAssociationHandle(ParameterAssociationHandle* a) {
		var value = new IntPtr(*(long*)a);
		var target = (GCHandle)value;
		target.Free();
		*(long*)a = 0L;
	}

	[SecuritySafeCritical]
	internal static unsafe PDMApplicationRelationProfile GetApplicationRelationProfile2(ApplicationRelationHandle* a) {
		var value = new IntPtr(*(long*)a);
		var target = (GCHandle)value;
		return (PDMApplicationRelationProfile)target.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeApplicationRelationProfileHandle(ApplicationRelationHandle* a) {
		var value = new IntPtr(*(long*)a);
		var target = (GCHandle)value;
		target.Free();
		*(long*)a = 0L;
	}

	internal static unsafe void ResetStorageBuffer(StorageBuffer* a) {
		ResetStorageBufferCore(a);
	}

	internal static unsafe void ResetStorageBase(StorageBase* a) {
		ResetStorageBaseCore(a);
	}

	internal static unsafe void ReleaseBufferTag(BufferTag* a) {
	}

	internal static unsafe ulong GetStorageBufferMaxSize(StorageBuffer* a) {
		return 2305843009213693951uL;
	}

	internal static unsafe ulong GetStorageSizeMax(StorageSize* a) {
		return 384307168202282325uL;
	}

	internal static unsafe void ReleaseDescriptionStorage(DescriptionStorage* a) {
	}

	/// <summary>
	/// Dereferences the source and passes it on by value. The work itself is done by
	/// CopyToDescriptionStorage.
	/// </summary>
	internal static unsafe void AssignDescriptionFromSource(DescriptionStorage* _Obj, DescriptionSource* a, CStringW* b) {
		CopyToDescriptionStorage(_Obj, *a, b);
	}

	internal static unsafe void ConsumeValueBox(DescriptionStorage* _Obj, ValueBox* a) {
	}

	/// <summary>
	/// Treats the storage as a CStringW, hands it and b to ConcatStrings, and returns the storage
	/// pointer.
	/// </summary>
	internal static unsafe DescriptionStorage* CopyToDescriptionStorage(DescriptionStorage* a, DescriptionSource A_0, CStringW* b) {
		ConcatStrings((CStringW*)a, b);
		return a;
	}

	/// <summary>
	/// The same move pattern as MoveHandle, applied to associated-parameter pointers: read the
	/// source, clear it, then store the pointer in the destination.
	/// </summary>
	internal static unsafe void MoveAssocParameter(AssocParameterPointerTarget* _Obj, AssocParameterPointer* a) {
		var pointer = (TFPDMAssocParameter*)(*(long*)a);
		*(long*)a = 0L;
		*(long*)_Obj = (long)pointer;
	}

	internal static unsafe void AssignValueBoxEmpty(DescriptionStorage* _Obj, ValueBox* a, std.monostate* b) {
	}

	/// <summary>
	/// Copies the 64-bit char pointer into the first eight bytes of the storage. The characters
	/// themselves are not copied, so the string must outlive this storage.
	/// </summary>
	internal static unsafe void AssignStringValue(DescriptionStorage* _Obj, StringValue* a, char** b) {
		*(long*)_Obj = *(long*)b;
	}

	internal static unsafe void AssignDescriptionFromSourceAlt(DescriptionStorage* _Obj, DescriptionSource* a, CStringW* b) {
		CopyToDescriptionStorageAlt(_Obj, *a, b);
	}

	internal static unsafe void AssignValueBoxEmptyAlt(DescriptionStorage* _Obj, ValueBox* a, std.monostate* b) {
	}

	internal static unsafe void AssignStringValueAlt(DescriptionStorage* _Obj, StringValue* a, char** b) {
		*(long*)_Obj = *(long*)b;
	}

	internal static unsafe DescriptionStorage* CopyToDescriptionStorageAlt(DescriptionStorage* a, DescriptionSource A_0, CStringW* b) {
		ConcatStrings((CStringW*)a, b);
		return a;
	}

	[SecuritySafeCritical]
	internal static unsafe IPublicationService GetPublicationService(PublicationServiceHandle* a) {
		var value = new IntPtr(*(long*)a);
		var target = (GCHandle)value;
		return (IPublicationService)target.Target;
	}

	/// <summary>
	/// Null-safe accessor: a null reference yields null instead of throwing.
	/// </summary>
	internal static IReferenceInfo GetReferenceInfo(IReference reference) {
		IReferenceInfo result;
		if (reference != null) {
			result = reference.ReferenceInfo;
		}
		else {
			result = null;
		}

		return result;
	}

	/// <summary>
	/// The native window pointer is passed unchanged as an IntPtr, to serve as the selection
	/// dialog's owner.
	/// </summary>
	internal static unsafe IParameterInfo SelectParameterInfo(IReference reference, WindowHandle* dialogOwner) {
		var value = (IntPtr)dialogOwner;
		return reference.SelectParameterInfo(value);
	}

	/// <summary>
	/// Converts the native CStringW to a managed string with ReadAtlString before calling the
	/// overload that takes an owner and a description.
	/// </summary>
	internal static unsafe IParameterDescription SelectParameterDescription(IReference reference, WindowHandle* dialogOwner, CStringW* description) {
		var stringStd = ReadAtlString(description);
		var value = (IntPtr)dialogOwner;
		return reference.SelectParameterDescription(value, stringStd);
	}

	internal static unsafe IParameterDescription SelectParameterDescription(IReference reference, CStringW* description) {
		return reference.SelectParameterDescription(ReadAtlString(description));
	}

	internal static unsafe IParameterDescription SelectParameterDescription(IReference reference, WindowHandle* dialogOwner) {
		var value = (IntPtr)dialogOwner;
		return reference.SelectParameterDescription(value);
	}

	internal static IParameterDescription SelectParameterDescription(IReference reference) {
		return reference.SelectParameterDescription();
	}

	/// <summary>
	/// Same four-step fallback as ResolveParameterDescription, but over the
	/// SelectParameterDescription overloads shown here. It returns null only if all four fail with
	/// TypeLoadException or MemberAccessException.
	/// </summary>
	internal static unsafe IParameterDescription SelectParameterDescriptionWithFallback(IReference reference, WindowHandle* dialogOwner, CStringW* description) {
		try {
			return SelectParameterDescription(reference, dialogOwner, description);
		}
		catch (TypeLoadException) {
		}
		catch (MemberAccessException) {
		}

		try {
			return SelectParameterDescription(reference, description);
		}
		catch (TypeLoadException) {
		}
		catch (MemberAccessException) {
		}

		try {
			return SelectParameterDescription(reference, dialogOwner);
		}
		catch (TypeLoadException) {
		}
		catch (MemberAccessException) {
		}

		try {
			return SelectParameterDescription(reference);
		}
		catch (TypeLoadException) {
		}
		catch (MemberAccessException) {
		}

		return (IParameterDescription)null;
	}

	[SecuritySafeCritical]
	internal static unsafe IReference GetReference(ReferenceHandle3* a) {
		var value = new IntPtr(*(long*)a);
		var target = (GCHandle)value;
		return (IReference)target.Target;
	}

	/// <summary>
	/// Identical to GetReference: the same object is returned, not a copy.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe IReference GetReferenceCopy(ReferenceHandle3* a) {
		var value = new IntPtr(*(long*)a);
		var target = (GCHandle)value;
		return (IReference)target.Target;
	}

	internal static unsafe void AppendReferenceCommands(TFPDMReferenceControl* a, TFPDMCommandArgs* args, CommandList* createdCommands, bool* bAddOnlyNotSupported) {
	}

	[SecuritySafeCritical]
	internal static unsafe IReferenceControl GetReferenceControl(ReferenceControlHandle* a) {
		var value = new IntPtr(*(long*)a);
		var target = (GCHandle)value;
		return (IReferenceControl)target.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe IReferenceControl GetReferenceControlAlt(ReferenceControlHandle* a) {
		var value = new IntPtr(*(long*)a);
		var target = (GCHandle)value;
		return (IReferenceControl)target.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeReferenceControlHandle(ReferenceControlHandle* a) {
		var value = new IntPtr(*(long*)a);
		var target = (GCHandle)value;
		target.Free();
		*(long*)a = 0L;
	}

	/// <summary>
	/// Accepts every form Guid.TryParse accepts, plus a 36-character hyphenated GUID in square
	/// brackets, with surrounding whitespace allowed. For example, "  [" + 36 chars + "] " trims to
	/// 38 characters and the inner 36 are parsed with format "D". On false, guid holds Guid.Empty.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryParseGuid(string str, ref Guid guid) {
		if (Guid.TryParse(str, out guid)) {
			return true;
		}
		// A failed TryParse has already set guid to Guid.Empty, so returning here leaves it empty.
		if (string.IsNullOrWhiteSpace(str)) {
			return false;
		}
		var text = str.Trim();
		// Anything other than exactly 38 characters, starting with '[' and ending with ']', is
		// rejected. Braced and parenthesized forms were already handled by TryParse.
		if (text.Length != 38 || text[0] != '[' || text[37] != ']') {
			return false;
		}
		return Guid.TryParseExact(text.Substring(1, 36), "D", out guid);
	}

	internal static void SetValueComparer(PDMParameterValue parameter, IEqualityComparer<object> comparer) {
		parameter.ValueComparer = comparer;
	}

	/// <summary>
	/// Catches only MemberAccessException, so a TypeLoadException still reaches the caller. If the
	/// property is missing, the parameter is left unchanged.
	/// </summary>
	internal static void TrySetValueComparer(PDMParameterValue parameter, IEqualityComparer<object> comparer) {
		try {
			SetValueComparer(parameter, comparer);
		}
		catch (MemberAccessException) {
		}
	}

	internal static IEqualityComparer<object> GetValueComparer(PDMParameterValue parameter) {
		return parameter.ValueComparer;
	}

	/// <summary>
	/// Returns null both when no comparer is set and when the property cannot be accessed.
	/// </summary>
	internal static IEqualityComparer<object> TryGetValueComparer(PDMParameterValue parameter) {
		try {
			return GetValueComparer(parameter);
		}
		catch (MemberAccessException) {
		}

		return null;
	}

	/// <summary>
	/// Maps a parameter group name to a CAD parameter type. Each type is recognized by a Russian
	/// name or an English name. Comparison is exact and case-sensitive, so "variable" in lower case
	/// gives Unknown. Null or empty gives Unknown.
	/// </summary>
	internal static TFPDMCommonCADParameterType GetCommonCadParameterType(string name) {
		if (string.IsNullOrEmpty(name)) {
			return TFPDMCommonCADParameterType.Unknown;
		}
		if (!(name == "Данные для спецификации") && !(name == "Bill of Materials Data")) {
			if (!(name == "Переменная") && !(name == "Variable")) {
				return TFPDMCommonCADParameterType.Unknown;
			}
			return TFPDMCommonCADParameterType.Variable;
		}
		return TFPDMCommonCADParameterType.BillOfMaterialsData;
	}

	[SecuritySafeCritical]
	internal static unsafe PDMParameterAssociation GetParameterAssociation(ParameterAssociationHandle* a) {
		var value = new IntPtr(*(long*)a);
		var target = (GCHandle)value;
		return (PDMParameterAssociation)target.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe PDMParameterValue GetParameterValue(ParameterValueHandle* a) {
		var value = new IntPtr(*(long*)a);
		var target = (GCHandle)value;
		return (PDMParameterValue)target.Target;
	}

	internal static unsafe void ReleaseValueSlot(ValueSlot* _Obj, ValueBox* a) {
	}

	/// <summary>
	/// Dispatches on the variant index. 0 goes to HandleEmptyValue, 1 does nothing, 2 installs a
	/// DoubleValueComparer, and any index of 3 or more installs a FunctionalDoubleValueComparer.
	/// </summary>
	internal static unsafe void AssignValueByKind(ulong _Idx, ValueVariant* _Obj, DoubleSource* a) {
		if (_Idx != 0L) {
			if (_Idx != 1L) {
				if (_Idx != 2L) {
					SetFunctionalComparer(_Obj, a);
				}
				else {
					SetDoubleComparer(_Obj, a);
				}
			}
		}
		else {
			HandleEmptyValue();
		}
	}

	/// <summary>
	/// Writes the double into the first eight bytes of the slot.
	/// </summary>
	internal static unsafe void AssignDoubleValue(ValueSlot* _Obj, StringValue* a, double* b) {
		*(double*)_Obj = *b;
	}

	/// <summary>
	/// Reads the source as a double and builds the comparer from it. The target parameter value is
	/// then set through TrySetValueComparer.
	/// </summary>
	internal static unsafe void SetDoubleComparer(ValueVariant* _Obj, DoubleSource* a) {
		var comparer = new Comparers.DoubleValueComparer(*(double*)a);
		// The parameter value handle lies 16 bytes past the address stored at the start of the
		// variant.
		TrySetValueComparer(GetPdmParameterValue((ParameterValueHandle*)(*(long*)_Obj + 16L)), comparer);
	}

	/// <summary>
	/// Reads the same eight bytes as a long, not a double, before building the functional comparer.
	/// </summary>
	internal static unsafe void SetFunctionalComparer(ValueVariant* _Obj, DoubleSource* a) {
		var comparer = new Comparers.FunctionalDoubleValueComparer(*(long*)a);
		TrySetValueComparer(GetPdmParameterValue((ParameterValueHandle*)(*(long*)_Obj + 16L)), comparer);
	}

	/// <summary>
	/// Only whole seconds are carried over; milliseconds are dropped. The DateTime components are
	/// used as they are, whatever the DateTime's Kind.
	/// </summary>
	internal static unsafe ATL.CTime* FillCTimeFromDateTime(ATL.CTime* a, DateTime time) {
		InitializeCTime(a, time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second, -1);
		return a;
	}

	internal static ICollection<ICadRemark> GetCadRemarks(IRemarksReference reference, IWorkingCopy workingCopy) {
		return reference.GetCadRemarks(workingCopy);
	}

	/// <summary>
	/// Move-assign for remark pointers. The proxy already in the destination is destroyed if
	/// non-zero, then the pointer is taken from other and other is cleared. Returns the
	/// destination.
	/// </summary>
	internal static unsafe RemarkPointerTarget* MoveRemarkHandle(RemarkPointerTarget* a, RemarkPointer* other) {
		var value = (ulong)(*(long*)a);
		if (value != 0uL) {
			DestroyProxy((TFPDMProxy*)value);
		}
		var remark = (TFPDMRemark*)(*(long*)other);
		*(long*)other = 0L;
		*(long*)a = (long)remark;
		return a;
	}

	/// <summary>
	/// Destroys the held proxy if present. The slot is not zeroed, so it must not be released a
	/// second time.
	/// </summary>
	internal static unsafe void ReleaseRemarkHandle(RemarkPointerTarget* a) {
		var value = (ulong)(*(long*)a);
		if (value != 0uL) {
			DestroyProxy((TFPDMProxy*)value);
		}
	}

	internal static unsafe void ReleaseRemarkPointer(RemarkPointer* a) {
		var value = (ulong)(*(long*)a);
		if (value != 0uL) {
			DestroyProxy((TFPDMProxy*)value);
		}
	}

	internal static unsafe void ReleaseRemarkStatusHandle(RemarkStatusEventPointer* a) {
		var value = (ulong)(*(long*)a);
		if (value != 0uL) {
			DestroyProxy((TFPDMProxy*)value);
		}
	}

	[SecuritySafeCritical]
	internal static unsafe IRemarksReference GetRemarksReference(RemarksReferenceHandle* a) {
		var value = new IntPtr(*(long*)a);
		var target = (GCHandle)value;
		return (IRemarksReference)target.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe IRemarksReference GetRemarksReferenceAlt(RemarksReferenceHandle* a) {
		var value = new IntPtr(*(long*)a);
		var target = (GCHandle)value;
		return (IRemarksReference)target.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe ICadRemark GetCadRemark(CadRemarkHandle* a) {
		var value = new IntPtr(*(long*)a);
		var target = (GCHandle)value;
		return (ICadRemark)target.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeCadRemarkHandle(CadRemarkHandle* a) {
		var value = new IntPtr(*(long*)a);
		var target = (GCHandle)value;
		target.Free();
		*(long*)a = 0L;
	}

	[SecuritySafeCritical]
	internal static unsafe IRemarkStatusEvent GetRemarkStatusEvent(RemarkStatusEventHandle* a) {
		var value = new IntPtr(*(long*)a);
		var target = (GCHandle)value;
		return (IRemarkStatusEvent)target.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeRemarkStatusEventHandle(RemarkStatusEventHandle* a) {
		var value = new IntPtr(*(long*)a);
		var target = (GCHandle)value;
		target.Free();
		*(long*)a = 0L;
	}

	internal static unsafe void ResetSxStorage(SxStorage* a) {
		ResetSxStorageCore(a);
	}

	internal static unsafe void ResetSyStorage(SyStorage* a) {
		ResetSyStorageCore(a);
	}

	internal static unsafe ulong GetSxMaxSize(SxStorage* a) {
		return 2305843009213693951uL;
	}

	internal static unsafe ulong GetSyMaxSize(SyStorage* a) {
		return 2305843009213693951uL;
	}

	/// <summary>
	/// Ownership moves from the source slot to the destination slot, and the source is cleared.
	/// </summary>
	internal static unsafe void MoveRemarkPointer(RemarkPointerTarget* _Obj, RemarkPointer* a) {
		// Unlike MoveRemarkHandle, any pointer already in the destination is overwritten without
		// DestroyProxy.
		var pointer = (TFPDMRemark*)(*(long*)a);
		*(long*)a = 0L;
		*(long*)_Obj = (long)pointer;
	}

	internal static unsafe void MoveRemarkStatusEvent(RemarkStatusEventPointerTarget* _Obj, RemarkStatusEventPointer* a) {
		var pointer = (TFPDMRemarkStatusEvent*)(*(long*)a);
		*(long*)a = 0L;
		*(long*)_Obj = (long)pointer;
	}

	/// <summary>
	/// Copies DefaultCih into the static Cih.
	/// </summary>
	internal static unsafe void InitializeCih() {
		Cih = DefaultCih;
	}

	/// <summary>
	/// Checks for a public instance method with exactly these argument types. A null returnType
	/// accepts any return type. Ambiguity counts as found, without checking the return type, and
	/// any other failure counts as not found.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasMethod(object @object, string methodName, Type[] argTypes, Type returnType) {
		try {
			var method = @object.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public, null, argTypes, null);
			// When returnType is given, it must equal the method's ReturnType exactly; a derived
			// type does not match.
			return method != null && ((returnType == null) || (returnType == method.ReturnType));
		}
		catch (AmbiguousMatchException) {
			return true;
		}
		catch (Exception) {
			return false;
		}
	}

	/// <summary>
	/// Forwards to the repository's file selection. The repository may change openForPreview
	/// through the ref.
	/// </summary>
	internal static WorkingCopyCollection SelectWorkingCopies(IFileRepository repository, List<string> extensions, [MarshalAs(UnmanagedType.U1)] bool multipleSelect, [MarshalAs(UnmanagedType.U1)] bool hidePreview, ref bool openForPreview) {
		return repository.Select(extensions, multipleSelect, hidePreview, ref openForPreview);
	}

	internal static WorkingCopyCollection SelectWorkingCopies(IFileRepository repository, nint owner, List<string> extensions, [MarshalAs(UnmanagedType.U1)] bool multipleSelect, [MarshalAs(UnmanagedType.U1)] bool hidePreview, ref bool openForPreview) {
		return repository.Select(owner, extensions, multipleSelect, hidePreview, ref openForPreview);
	}

	/// <summary>
	/// The native parent window pointer is converted to an IntPtr to own the folder selection
	/// dialog.
	/// </summary>
	internal static unsafe ICollection<IRepositoryFolder> SelectRepositoryFolders(IFileRepository repository, WindowHandle* parentWindow, IRepositoryFolder selectedFolder, [MarshalAs(UnmanagedType.U1)] bool multipleSelect) {
		var value = (IntPtr)parentWindow;
		return repository.Select(value, selectedFolder, multipleSelect);
	}

	internal static ICollection<IRepositoryFolder> SelectRepositoryFolders(IFileRepository repository, IRepositoryFolder selectedFolder, [MarshalAs(UnmanagedType.U1)] bool multipleSelect) {
		return repository.Select(selectedFolder, multipleSelect);
	}

	/// <summary>
	/// ReadPathString turns the native path into a managed string before wrapping it.
	/// </summary>
	internal static AbsolutePath CreateAbsolutePath(NativePath path) {
		return new AbsolutePath(ReadPathString(path));
	}

	internal static void SetExtension(AddDialogParameters parameters, string val) {
		parameters.Extension = val;
	}

	/// <summary>
	/// Sets the extension where the property exists. If the loaded library lacks it, both caught
	/// exceptions leave the parameters unchanged; TrySetSelectRuleName works the same way.
	/// </summary>
	internal static void TrySetExtension(AddDialogParameters parameters, string val) {
		try {
			SetExtension(parameters, val);
		}
		catch (TypeLoadException) {
		}
		catch (MemberAccessException) {
		}
	}

	internal static void SetSelectRuleName(AddDialogParameters parameters, Func<string> val) {
		parameters.SelectRuleName = val;
	}

	internal static void TrySetSelectRuleName(AddDialogParameters parameters, Func<string> val) {
		try {
			SetSelectRuleName(parameters, val);
		}
		catch (TypeLoadException) {
		}
		catch (MemberAccessException) {
		}
	}

	internal static ICollection<IRepositoryItem> GetChangedItems(IFileRepository repository, ICollection<IRepositoryItem> managedItems, ref DateTime managedTimestamp) {
		return repository.GetChanged(managedItems, ref managedTimestamp);
	}

	/// <summary>
	/// removedPaths is set to null first, because a ref argument must be definitely assigned and an
	/// out parameter must be assigned on every path. The repository may then replace it.
	/// </summary>
	internal static ICollection<IRepositoryItem> GetChangedItems(IFileRepository repository, ICollection<IRepositoryItem> managedItems, ref DateTime managedTimestamp, out ICollection<IFileSystemPath> removedPaths) {
		removedPaths = null;
		return repository.GetChanged(managedItems, ref managedTimestamp, ref removedPaths);
	}

	/// <summary>
	/// Returns the first repository file type with an extension matching suffix. It returns null
	/// when the repository or suffix is null, when the repository lists no file types, or when
	/// nothing matches.
	/// </summary>
	internal static RepositoryFileType FindFileType(IFileRepository repository, string suffix) {
		if (repository != null && suffix != null) {
			var supportFileType = repository.SupportFileType;
			if (supportFileType == null) {
				return null;
			}
			var fileTypeCollection = supportFileType.FileTypeCollection;
			if (fileTypeCollection == null) {
				return null;
			}
			// File types are scanned in list order, and within each, its extensions in order, so
			// an earlier type wins on duplicate extensions.
			using (var enumerator = ((List<RepositoryFileType>)fileTypeCollection).GetEnumerator()) {
				while (enumerator.MoveNext()) {
					var current = enumerator.Current;
					foreach (var extension in ((FileTypeDescription)current).Extensions) {
						// Comparison starts at index 1 of suffix and index 0 of the extension,
						// with the current culture and ignoring case. So ".abc" matches an
						// extension "ABC".
						if (string.Compare(suffix, 1, extension, 0, int.MaxValue, StringComparison.CurrentCultureIgnoreCase) == 0) {
							return current;
						}
					}
				}
			}
			return null;
		}
		return null;
	}

	[SecuritySafeCritical]
	internal static unsafe IFileRepository GetFileRepository(FileRepositoryHandle* a) {
		var value = new IntPtr(*(long*)a);
		var target = (GCHandle)value;
		return (IFileRepository)target.Target;
	}

	/// <summary>
	/// Identical to GetFileRepository: it returns the same object held by the handle.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe IFileRepository GetFileRepositoryCopy(FileRepositoryHandle* a) {
		var value = new IntPtr(*(long*)a);
		var target = (GCHandle)value;
		return (IFileRepository)target.Target;
	}
}
