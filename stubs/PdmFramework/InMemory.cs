/*
 * Stand-in for the PDM framework's objects that the module receives: plain in-memory
 * implementations, filled by their creator, whose selections go through SelectionDialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TFlex.PdmFramework.Materials;
using TFlex.PdmFramework.Nomenclature;
using TFlex.PdmFramework.Product;
using TFlex.PdmFramework.Remarks;
using TFlex.PdmFramework.Repository;
using TFlex.PdmFramework.Structure;
using TFlex.PdmFramework.WorkSession;

namespace TFlex.PdmFramework.Materials
{
    public class MaterialCatalog : IMaterials
    {
        public List<Item> Materials { get; } = new List<Item>();
        public List<Item> Marks { get; } = new List<Item>();
        public List<Item> Sources { get; } = new List<Item>();

        public IMaterial SelectMaterial() => SelectMaterial(IntPtr.Zero);
        public IMaterial SelectMaterial(IntPtr owner) => SelectionDialog.Choose("Materials", owner, Materials);
        public IMaterialMark SelectMaterialMark() => SelectMaterialMark(IntPtr.Zero);
        public IMaterialMark SelectMaterialMark(IntPtr owner) => SelectionDialog.Choose("Material marks", owner, Marks);
        public IMaterialSource SelectMaterialSource() => SelectMaterialSource(IntPtr.Zero);
        public IMaterialSource SelectMaterialSource(IntPtr owner) => SelectionDialog.Choose("Material sources", owner, Sources);

        public bool SelectWorkingCopyMaterial(IWorkingCopy workingCopy, INomenclatureItem item, ref IMaterialData materialData)
        {
            return SelectWorkingCopyMaterial(IntPtr.Zero, workingCopy, item, ref materialData);
        }

        public bool SelectWorkingCopyMaterial(IntPtr owner, IWorkingCopy workingCopy, INomenclatureItem item, ref IMaterialData materialData)
        {
            Item chosen = SelectionDialog.Choose("Materials of " + workingCopy?.FullFilePath, owner, Materials);
            if (chosen == null)
            {
                return false;
            }
            materialData = chosen;
            return true;
        }
    }
}

namespace TFlex.PdmFramework.Structure
{
    /// <summary>A reference, and an item of it, with the parameters its creator gave.</summary>
    public class Reference : IReference, IReferenceItem
    {
        public List<Item> Descriptions { get; } = new List<Item>();
        public List<Item> Infos { get; } = new List<Item>();
        public IReferenceInfo ReferenceInfo { get; set; }
        public bool CanDelete { get; set; }
        public bool RevisionCreationUndone { get; private set; }

        public void UndoRevisionCreation() => RevisionCreationUndone = true;
        public IParameterInfo SelectParameterInfo(IntPtr owner) => SelectionDialog.Choose("Parameter infos", owner, Infos);
        public IParameterDescription SelectParameterDescription() => SelectParameterDescription(IntPtr.Zero, null);
        public IParameterDescription SelectParameterDescription(string description) => SelectParameterDescription(IntPtr.Zero, description);
        public IParameterDescription SelectParameterDescription(IntPtr owner) => SelectParameterDescription(owner, null);

        public IParameterDescription SelectParameterDescription(IntPtr owner, string description)
        {
            return SelectionDialog.Choose(string.IsNullOrEmpty(description) ? "Parameter descriptions" : "Parameter descriptions for " + description, owner, Descriptions);
        }
    }
}

namespace TFlex.PdmFramework.Product
{
    public class ConfigurationSettingsGateway : IConfigurationSettingsGateway
    {
        public List<Item> Parameters { get; } = new List<Item>();

        public IParameterDescription SelectParameterDescription() => SelectParameterDescription(IntPtr.Zero);
        public IParameterDescription SelectParameterDescription(IntPtr owner) => SelectionDialog.Choose("Configuration settings parameters", owner, Parameters);
    }
}

namespace TFlex.PdmFramework.Nomenclature
{
    public class NomenclatureItem : INomenclatureItem
    {
        public NomenclatureItem(NomenclatureTreeNode node)
        {
            Node = node;
        }

        public NomenclatureTreeNode Node { get; }
        public bool IsVersion { get; set; }
        public bool IsBaseVersion { get; set; }
        public List<Item> ConfigurationParameters { get; } = new List<Item>();

        public IParameterDescription SelectConfigurationParameterDescription() => SelectConfigurationParameterDescription(IntPtr.Zero);
        public IParameterDescription SelectConfigurationParameterDescription(IntPtr owner) => SelectionDialog.Choose("Configuration parameters", owner, ConfigurationParameters);
    }

    /// <summary>
    /// A nomenclature that keeps the trees saved into it; it serves the last one as the saved tree
    /// repository, and its profiles are those its creator gave.
    /// </summary>
    public class NomenclatureReference : INomenclatureReference, INomenclatureDataRepository
    {
        private readonly List<NomenclatureTreeNode> _saved = new List<NomenclatureTreeNode>();

        public List<PDMApplicationRelationProfile> Profiles { get; } = new List<PDMApplicationRelationProfile>();
        public NomenclatureTreeNode AssemblyTree => _saved.LastOrDefault();

        public IReadOnlyList<PDMApplicationRelationProfile> GetApplicationsProfiles(bool useCache) => Profiles.AsReadOnly();

        /// <summary>Keeps the tree; StructureTreeChanged tells whether it differs from the last one.</summary>
        public bool SaveInNomenclature(NomenclatureSaveParameters parameters, bool autoCheckIn)
        {
            if (parameters.LastSavedTree == null)
            {
                return false;
            }
            parameters.StructureTreeChanged = AssemblyTree == null || !SameStructure(AssemblyTree, parameters.LastSavedTree);
            _saved.Add(parameters.LastSavedTree);
            return true;
        }

        public INomenclatureItem FindNomenclatureItem(Guid guid)
        {
            NomenclatureTreeNode node = _saved.Select(tree => Find(tree, guid)).LastOrDefault(found => found != null);
            return node == null ? null : new NomenclatureItem(node);
        }

        private static NomenclatureTreeNode Find(NomenclatureTreeNode node, Guid guid)
        {
            return node.Guid == guid ? node : node.Children.Select(child => Find(child, guid)).FirstOrDefault(found => found != null);
        }

        private static bool SameStructure(NomenclatureTreeNode first, NomenclatureTreeNode second)
        {
            return (first.Identifier?.Equals(second.Identifier) ?? second.Identifier == null) && first.Children.Count == second.Children.Count
                && first.Children.Zip(second.Children, SameStructure).All(same => same);
        }
    }
}

namespace TFlex.PdmFramework.Remarks
{
    public class RemarksReference : IRemarksReference
    {
        /// <summary>The remarks of each working copy, by its full file path.</summary>
        public Dictionary<string, List<ICadRemark>> Remarks { get; } = new Dictionary<string, List<ICadRemark>>(StringComparer.OrdinalIgnoreCase);

        public ICollection<ICadRemark> GetCadRemarks(IWorkingCopy workingCopy)
        {
            return Remarks.TryGetValue(workingCopy.FullFilePath, out List<ICadRemark> remarks) ? remarks : new List<ICadRemark>();
        }
    }
}

namespace TFlex.PdmFramework.WorkSession
{
    public class WorkSession : IWorkSession
    {
        public Dictionary<Guid, byte[]> Icons { get; } = new Dictionary<Guid, byte[]>();

        /// <summary>How many times the icons storage was read.</summary>
        public int IconsStorageReads { get; private set; }

        public IReadOnlyDictionary<Guid, byte[]> IconsStorage
        {
            get
            {
                IconsStorageReads++;
                return Icons;
            }
        }
    }
}
