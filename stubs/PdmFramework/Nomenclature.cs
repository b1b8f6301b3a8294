/*
 * Stand-in for the PDM framework's nomenclature tree and save parameters: plain in-memory objects.
 */
using System;
using System.Collections.Generic;

namespace TFlex.PdmFramework.Nomenclature
{
    /// <summary>The framework's own identifier of an assembly item: its GUID.</summary>
    public sealed class CADObjectIdentifier : ICADObjectIdentifier
    {
        private readonly Guid _guid;

        public CADObjectIdentifier(Guid guid)
        {
            _guid = guid;
        }

        public bool Equals(ICADObjectIdentifier other)
        {
            return other is CADObjectIdentifier identifier && identifier._guid == _guid;
        }

        public int CompareTo(ICADObjectIdentifier other)
        {
            return other is CADObjectIdentifier identifier ? _guid.CompareTo(identifier._guid) : 1;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ICADObjectIdentifier);
        }

        public override int GetHashCode()
        {
            return _guid.GetHashCode();
        }

        public override string ToString()
        {
            return _guid.ToString();
        }
    }

    public class NomenclatureData
    {
        public string FilePath { get; set; }
        public List<KeyValuePair<string, byte[]>> AdditionalFiles { get; set; }
    }

    public class NomenclatureTreeNode
    {
        private readonly List<ICADObjectIdentifier> _identifiers = new List<ICADObjectIdentifier>();
        private readonly List<NomenclatureTreeNode> _children = new List<NomenclatureTreeNode>();
        private NomenclatureTreeNode _parent;

        public NomenclatureTreeNode(ICADObjectIdentifier identifier)
        {
            Identifier = identifier;
            if (identifier != null)
            {
                _identifiers.Add(identifier);
            }
        }

        public ICADObjectIdentifier Identifier { get; }

        /// <summary>The primary identifier followed by every additional one.</summary>
        public ICollection<ICADObjectIdentifier> AllLinkedIdentifiers => _identifiers.AsReadOnly();

        public double Amount { get; set; }
        public NomenclatureData Data { get; set; } = new NomenclatureData();
        public Guid Guid { get; set; }
        public string Marker { get; set; }
        public int State { get; set; }
        public IList<NomenclatureTreeNode> Children => _children.AsReadOnly();

        /// <summary>Setting the parent moves this node into the parent's children.</summary>
        public NomenclatureTreeNode Parent
        {
            get => _parent;
            set
            {
                _parent?._children.Remove(this);
                _parent = value;
                value?._children.Add(this);
            }
        }

        public void AddAdditionalIdentifier(ICADObjectIdentifier identifier)
        {
            _identifiers.Add(identifier);
        }
    }

    public class NomenclatureSaveParameters
    {
        public INomenclatureDataRepository SavedTreeRepository { get; set; }
        public NomenclatureTreeNode LastSavedTree { get; set; }
        public IntPtr Owner { get; set; }
        public bool StructureTreeChanged { get; set; }
    }
}
