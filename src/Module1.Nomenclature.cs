/*
 * The module's nomenclature and repository helpers that the other Module1 parts call: assembly tree
 * nodes from native item data, the document's converted tree, the nomenclature's profiles, the
 * opening context flag, and the work mix that working copies' paths are added to.
 */
using System;
using System.Collections.Generic;
using TFlex.PdmFramework.Nomenclature;
using TFlex.PdmFramework.Repository;

internal unsafe partial class Module1
{
    private static TFPDMWorkMix* workMix;

    private static SharedPathName workingCopyFileName;

    /// <summary>A tree node for one assembly item, under parent when one is given.</summary>
    internal static NomenclatureTreeNode BuildNomenclatureTreeNode(NomenclatureDataStruct* source, NomenclatureTreeNode parent, bool isVersion17)
    {
        Guid guid = source->m_guid.m_value;
        var node = new NomenclatureTreeNode(new CADObjectIdentifier(guid));
        node.Guid = guid;
        node.Amount = source->m_amount;
        node.Data.FilePath = ReadAtlString(&source->m_file);
        node.Parent = parent;
        return node;
    }

    /// <summary>The document's assembly tree with its identifiers converted into GUID paths.</summary>
    internal static NomenclatureTreeNode GetConvertedAssemblyTree(CTfw32Doc* pDocument)
    {
        NomenclatureTreeNode tree = TFPDMFileReader.CreateFileReader(pDocument, false).AssemblyTree;
        return CloneNomenclatureNode(tree, null, null);
    }

    /// <summary>Links every node of the tree to the node it hangs under.</summary>
    internal static void CreateNomenclatureTreeNodeParents(NomenclatureTreeNode node, CTfw32Doc* pDocument)
    {
        foreach (NomenclatureTreeNode child in new List<NomenclatureTreeNode>(node.Children))
        {
            if (child.Parent != node)
            {
                child.Parent = node;
            }
            CreateNomenclatureTreeNodeParents(child, pDocument);
        }
    }

    /// <summary>The profiles of the nomenclature reference whose GCHandle the nomenclature holds.</summary>
    internal static IReadOnlyList<PDMApplicationRelationProfile> GetNomenclatureProfiles(TFPDMNomenclature* nomenclature)
    {
        return GetApplicationsProfiles(GetNomenclatureReference((ReferenceHandle2*)nomenclature), true);
    }

    /// <summary>Empties the item data: the file string is released and the values zeroed.</summary>
    internal static void CloneNomenclatureData(NomenclatureDataStruct* data)
    {
        ReleaseString(&data->m_file);
        *data = default;
    }

    internal static void AcquireNomenclatureStream(TFPDMNomenclatureStreamData* stream, int flag)
    {
        *(int*)stream = flag;
    }

    internal static void SetOpeningContextFlag(TFPDMOpenningContext* context, bool readOnly)
    {
        context->m_readOnly = readOnly ? 1 : 0;
    }

    internal static string ReadPathString(NativePath path)
    {
        return ReadAtlString((CStringW*)&path);
    }

    /// <summary>
    /// The file name of the working copy whose GCHandle the slot holds, in the module's name slot,
    /// valid until the next call.
    /// </summary>
    internal static SharedPathName* GetWorkingCopyFileName(TFPDMWorkingCopy* workingCopy)
    {
        fixed (SharedPathName* name = &workingCopyFileName)
        {
            SetString((CStringW*)name, GetWorkingCopy((WorkingCopyHandle*)workingCopy).FullFilePath);
            return name;
        }
    }

    /// <summary>The module's work mix, made on first use; it holds one shared path.</summary>
    internal static TFPDMWorkMix* CreateWorkMix()
    {
        if (workMix == null)
        {
            workMix = (TFPDMWorkMix*)New((ulong)sizeof(TFPDMWorkMix));
        }
        return workMix;
    }

    internal static void SetWorkMixSharedPath(TFPDMWorkMix* mix, SharedPathName* path)
    {
        AssignSharedPath((SharedPathName*)mix, path);
    }
}
