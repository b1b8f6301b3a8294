/*
 * Stand-in for the closed PDM framework library: the types and members the module calls, in the
 * namespaces its files name. Interfaces stay interfaces; the classes hold plain in-memory state.
 */
using System;
using System.Collections.Generic;
using TFlex.PdmFramework.Repository;
using TFlex.PdmFramework.Structure;

namespace TFlex
{
    public delegate void AddAssemblyItemDelegate(object item);

    public delegate object ConvertAssemblyItemDelegate(object item);
}

namespace TFlex.PdmFramework
{
    public interface IServiceSet
    {
        OpenningContext GetOpenningContext(Guid guid);
        OpenningContext GetOpenningContext(string fileName);
        IPDMTable SelectDataTable(IntPtr owner, string description);
        IPDMTable SelectDataTable(string description);
        void ShowReferenceInNewWindow(IntPtr owner, string description);
        void ShowReferenceInNewWindow(string description);
    }

    public class OpenningContext
    {
        public bool ReadOnly { get; set; }
    }

    public interface IPDMTable { }

    public interface ICertificate { }
}

namespace TFlex.PdmFramework.Materials
{
    public interface IMaterial { }
    public interface IMaterialMark { }
    public interface IMaterialSource { }
    public interface IMaterialData { }
    public interface IMaterialFolderNode { }
    public interface IMaterialNode { }

    public interface IMaterials
    {
        IMaterial SelectMaterial();
        IMaterial SelectMaterial(IntPtr owner);
        IMaterialMark SelectMaterialMark();
        IMaterialMark SelectMaterialMark(IntPtr owner);
        IMaterialSource SelectMaterialSource();
        IMaterialSource SelectMaterialSource(IntPtr owner);
        bool SelectWorkingCopyMaterial(IWorkingCopy workingCopy, Nomenclature.INomenclatureItem item, ref IMaterialData materialData);
        bool SelectWorkingCopyMaterial(IntPtr owner, IWorkingCopy workingCopy, Nomenclature.INomenclatureItem item, ref IMaterialData materialData);
    }
}

namespace TFlex.PdmFramework.Nomenclature
{
    public interface ICADObjectIdentifier : IEquatable<ICADObjectIdentifier>, IComparable<ICADObjectIdentifier> { }

    public interface INomenclatureDataRepository
    {
        NomenclatureTreeNode AssemblyTree { get; }
    }

    public interface INomenclatureReference
    {
        IReadOnlyList<PDMApplicationRelationProfile> GetApplicationsProfiles(bool useCache);
        bool SaveInNomenclature(NomenclatureSaveParameters parameters, bool autoCheckIn);
        INomenclatureItem FindNomenclatureItem(Guid guid);
    }

    public interface INomenclatureItem
    {
        bool IsVersion { get; }
        bool IsBaseVersion { get; }
        IParameterDescription SelectConfigurationParameterDescription();
        IParameterDescription SelectConfigurationParameterDescription(IntPtr owner);
    }

    public interface INomenclatureControl { }

    public class NomenclatureObjectData { }

    public class PDMParameterAssociation { }

    public class PDMApplicationRelationProfile
    {
        public string ApplicationName { get; set; }
        public string Description { get; set; }
        public bool UseSimplifiedRepresentations { get; set; }
    }

    /// <summary>A parameter value; two values are equal when its ValueComparer says so.</summary>
    public class PDMParameterValue
    {
        public object Value { get; set; }
        public virtual IEqualityComparer<object> ValueComparer { get; set; }

        public override bool Equals(object obj)
        {
            return obj is PDMParameterValue other && (ValueComparer ?? EqualityComparer<object>.Default).Equals(Value, other.Value);
        }

        public override int GetHashCode()
        {
            return 0;
        }
    }
}

namespace TFlex.PdmFramework.Repository
{
    public interface IFileReader { }
    public interface IFileType { }

    public interface IFileDescription
    {
        string Title { get; }
        string FileName { get; }
    }

    public interface IFileLinkCollection
    {
        AbsolutePathCollection Collection { get; }
    }

    public interface IFileSystemPath
    {
        string Path { get; }
    }

    public class AbsolutePath : IFileSystemPath
    {
        public AbsolutePath(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public override string ToString()
        {
            return Path;
        }
    }

    public class AbsolutePathCollection : List<AbsolutePath> { }

    public interface IRepositoryItem { }

    public interface IRepositoryFolder : IRepositoryItem
    {
        AbsolutePath GetLocation();
        void Copy(bool recursive, bool update);
    }

    public interface IWorkingCopy : IRepositoryItem
    {
        string FullFilePath { get; }
        IFileReader Reader { get; }
        void Copy(bool recursive, bool update);
        bool CopyIfNeed(bool recursive, bool update);
        ICollection<string> GetTfrFiles();
    }

    public class WorkingCopyCollection : List<IWorkingCopy> { }

    public class FileTypeDescription
    {
        public List<string> Extensions { get; } = new List<string>();
    }

    public class RepositoryFileType : FileTypeDescription
    {
        public string Name { get; set; }
    }

    public class SupportedFileTypes
    {
        public ICollection<RepositoryFileType> FileTypeCollection { get; set; } = new List<RepositoryFileType>();
    }

    public interface IFileRepository
    {
        SupportedFileTypes SupportFileType { get; }
        WorkingCopyCollection Select(List<string> extensions, bool multipleSelect, bool hidePreview, ref bool openForPreview);
        WorkingCopyCollection Select(IntPtr owner, List<string> extensions, bool multipleSelect, bool hidePreview, ref bool openForPreview);
        ICollection<IRepositoryFolder> Select(IRepositoryFolder selectedFolder, bool multipleSelect);
        ICollection<IRepositoryFolder> Select(IntPtr owner, IRepositoryFolder selectedFolder, bool multipleSelect);
        ICollection<IRepositoryItem> GetChanged(ICollection<IRepositoryItem> managedItems, ref DateTime managedTimestamp);
        ICollection<IRepositoryItem> GetChanged(ICollection<IRepositoryItem> managedItems, ref DateTime managedTimestamp, ref ICollection<IFileSystemPath> removedPaths);
    }

    public class AddDialogParameters
    {
        public string Extension { get; set; }
        public Func<string> SelectRuleName { get; set; }
    }

    public class AddDialogResult { }

    public class WorkingCopySaveParameters
    {
        public IntPtr Owner { get; set; }
    }

    public class RepositoryException : Exception
    {
        public RepositoryException(string message) : base(message) { }
    }

    public interface IExplorerControl { }
}

namespace TFlex.PdmFramework.Structure
{
    public interface IParameterDescription { }
    public interface IParameterInfo { }
    public interface IParameterObject { }
    public interface IReferenceInfo { }
    public interface IReferenceControl { }
    public interface IRevisionLevelItem { }

    public interface IParameterDescriptionSelector
    {
        IParameterDescription SelectParameterDescription();
        IParameterDescription SelectParameterDescription(string description);
        IParameterDescription SelectParameterDescription(IntPtr owner);
        IParameterDescription SelectParameterDescription(IntPtr owner, string description);
    }

    public interface IReference : IParameterDescriptionSelector
    {
        IReferenceInfo ReferenceInfo { get; }
        IParameterInfo SelectParameterInfo(IntPtr owner);
    }

    public interface IReferenceItem : IParameterDescriptionSelector
    {
        bool CanDelete { get; }
        void UndoRevisionCreation();
    }
}

namespace TFlex.PdmFramework.Product
{
    public interface IConfigurationSettingsGateway
    {
        IParameterDescription SelectParameterDescription();
        IParameterDescription SelectParameterDescription(IntPtr owner);
    }

    public interface IConfigurationSettingsControl { }
}

namespace TFlex.PdmFramework.Remarks
{
    public interface ICadRemark { }

    public interface IRemarksReference
    {
        ICollection<ICadRemark> GetCadRemarks(IWorkingCopy workingCopy);
    }
}

namespace TFlex.PdmFramework.Remarks.Events
{
    public interface IRemarkStatusEvent { }
}

namespace TFlex.PdmFramework.WorkSession
{
    public interface IWorkSession
    {
        IReadOnlyDictionary<Guid, byte[]> IconsStorage { get; }
    }

    public interface IWorkObjectItem { }
}

namespace TFlex.PdmFramework.Commands
{
    public interface IPdmCommandsRepository { }

    public class PdmCommandEventArgs : EventArgs { }

    public interface IPdmCommand
    {
        void Update(IPdmCommandsRepository sender, PdmCommandEventArgs args);
    }
}

namespace TFlex.PdmFramework.CadPresenter
{
    public interface ICadControlPresenter { }

    public class StateControlArgs : EventArgs { }
}

namespace TFlex.PdmFramework.CadPresenter.Events
{
    public delegate void AssemblyTreeChangedEventHandler(object sender, EventArgs args);
}

namespace TFlex.PdmFramework.Publications { public interface IPublicationService { } }
namespace TFlex.PdmFramework.Search { public interface ISearch { } public interface ISearchControl { } }
namespace TFlex.PdmFramework.TechnicalRequirements { public interface ITechnicalRequirementService { } public class TechnicalRequirementObject { } }
namespace TFlex.PdmFramework.Desktop { public interface IDesktop { } public interface IDesktopControl { } }
namespace TFlex.PdmFramework.Document { public interface IEngineeringDocument { } public interface IDocumentsReferense { } }
namespace TFlex.PdmFramework.FileRepresentations { public class FileRepresentation { } public class RepresentationExportOption { } }
namespace TFlex.PdmFramework.Libraries { public interface ILibraryElements { } public interface ILibraryElementsControl { } }
namespace TFlex.PdmFramework.Macros { public interface ICodeMacroProxy { } }
namespace TFlex.PdmFramework.Mail { public interface IMail { } }
namespace TFlex.PdmFramework.UiControls { public interface ICommonUiControl { } public interface ICommonUiControlInfo { } public interface ICommonUiProvider { } }
