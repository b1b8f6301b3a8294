/*
 * Identifies a CAD object by a GUID sequence and an integer id sequence, and defines equality and
 * ordering over both. Equals and CompareTo follow the same steps: GUIDs element by element, then
 * integer ids. When either side lacks a sequence, that sequence is skipped. The integer pass
 * starts at the index equal to the GUID count when both sides have GUIDs, and at zero otherwise.
 * Whether both sides have GUIDs is checked only when one side has no ids.
 */
using System;
using System.Xml.Serialization;
using TFlex.PdmFramework.Nomenclature;

public sealed class TFlexCADObjectIdentifier : ICADObjectIdentifier
{
    private int[] _identifiersSequence;

    private Guid[] _guidSequence;

    public TFlexCADObjectIdentifier(int[] identifiersSequence, Guid[] guidSequence)
    {
        _identifiersSequence = identifiersSequence;
        _guidSequence = guidSequence;
    }

    /// <summary>
    /// Leaves both sequences null, which both comparisons treat as absent.
    /// </summary>
    public TFlexCADObjectIdentifier()
    {
    }

    public int[] IdentifiersSequence
    {
        get
        {
            return _identifiersSequence;
        }
        set
        {
            _identifiersSequence = value;
        }
    }

    public Guid[] GuidSequence
    {
        get
        {
            return _guidSequence;
        }
        set
        {
            _guidSequence = value;
        }
    }

    /// <summary>
    /// Always reads as 0 and discards any assigned value.
    /// </summary>
    [XmlAttribute]
    public int Version
    {
        get
        {
            return 0;
        }
        set
        {
        }
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public bool Equals(ICADObjectIdentifier other)
    {
        if (ReferenceEquals(this, other))
        {
            return true;
        }
        TFlexCADObjectIdentifier otherIdentifier = other as TFlexCADObjectIdentifier;
        // A null argument or an identifier of another type is never equal.
        if (otherIdentifier == null)
        {
            return false;
        }
        Guid[] otherGuids = otherIdentifier._guidSequence;
        int start;
        if (otherGuids != null && this._guidSequence != null)
        {
            int guidCount = this._guidSequence.Length;
            if (otherGuids.Length != guidCount)
            {
                return false;
            }
            for (int i = 0; i < guidCount; i = i + 1)
            {
                Guid[] guids = this._guidSequence;
                if (otherIdentifier._guidSequence[i] != guids[i])
                {
                    return false;
                }
            }
            // Example: with GUIDs [g1] on both sides, the integer pass begins at index 1, so index
            // 0 of the ids is not compared.
            start = this._guidSequence.Length;
        }
        else
        {
            start = 0;
        }
        int[] otherIds = otherIdentifier._identifiersSequence;
        if (otherIds != null && this._identifiersSequence != null)
        {
            int[] ids = this._identifiersSequence;
            int idCount = ids.Length;
            if (otherIds.Length != idCount)
            {
                return false;
            }
            int index = start;
            int end = idCount;
            // When the GUID count is at least the id count, equal GUIDs and equal id lengths alone
            // decide equality.
            if (start >= end)
            {
                return true;
            }
            while (otherIds[index] == ids[index])
            {
                index = index + 1;
                if (index >= end)
                {
                    return true;
                }
            }
            return false;
        }
        // Reached only when either side has no ids. The identifiers then match only if both or
        // neither hold GUIDs.
        int otherHasGuids = otherIdentifier._guidSequence == null ? 0 : 1;
        int hasGuids = this._guidSequence == null ? 0 : 1;
        if (otherHasGuids != hasGuids)
        {
            return false;
        }
        return true;
    }

    public int CompareTo(ICADObjectIdentifier other)
    {
        if (ReferenceEquals(this, other))
        {
            return 0;
        }
        if (!(other is TFlexCADObjectIdentifier otherIdentifier))
        {
            // A null argument or a foreign identifier always yields -1, whichever side it is on.
            return -1;
        }
        Guid[] otherGuids = otherIdentifier._guidSequence;
        int start;
        if (otherGuids != null && this._guidSequence != null)
        {
            int guidCount = this._guidSequence.Length;
            // Signs are taken as other minus this. Example: other with 3 GUIDs against this with 2
            // returns 1.
            int guidDifference = otherGuids.Length - guidCount;
            if (guidDifference != 0)
            {
                return guidDifference;
            }
            for (int i = 0; i < guidCount; i = i + 1)
            {
                Guid[] guids = this._guidSequence;
                if (otherIdentifier._guidSequence[i] != guids[i])
                {
                    // The first differing GUID decides the result, using Guid.CompareTo with the
                    // other's GUID first.
                    return otherIdentifier._guidSequence[i].CompareTo(guids[i]);
                }
            }
            start = this._guidSequence.Length;
        }
        else
        {
            start = 0;
        }
        int[] otherIds = otherIdentifier._identifiersSequence;
        if (otherIds != null && this._identifiersSequence != null)
        {
            int[] ids = this._identifiersSequence;
            int idCount = ids.Length;
            int idDifference = otherIds.Length - idCount;
            if (idDifference != 0)
            {
                return idDifference;
            }
            int index = start;
            int end = idCount;
            if (start >= end)
            {
                return 0;
            }
            while (otherIds[index] == ids[index])
            {
                index = index + 1;
                if (index >= end)
                {
                    return 0;
                }
            }
            // Example: both sides have GUIDs [g1], this has ids [5,7,9] and other has [5,7,12].
            // The comparison starts at index 1, matches 7, then returns 12-9=3.
            return otherIds[index] - ids[index];
        }
        int otherHasGuids = otherIdentifier._guidSequence == null ? 0 : 1;
        int hasGuids = this._guidSequence == null ? 0 : 1;
        // Returns 1 when only the other side has GUIDs and -1 when only this side does.
        int nullDifference = otherHasGuids - hasGuids;
        if (nullDifference != 0)
        {
            return nullDifference;
        }
        return 0;
    }
}
