/*
 * Pins down equality and ordering of TFlexCADObjectIdentifier, built from an int id sequence and
 * an optional guid sequence. An identifier with more guids sorts first, and equal guid counts are
 * decided by the guids. Ids are compared only from the index equal to the guid count onward. A
 * null or foreign identifier is never equal and sorts after.
 */
using System;
using TFlex.PdmFramework.Nomenclature;
using Xunit;

public class IdentifierTests
{
    private static readonly Guid G1 = new Guid("11111111-1111-1111-1111-111111111111");
    private static readonly Guid G2 = new Guid("22222222-2222-2222-2222-222222222222");

    private static TFlexCADObjectIdentifier Id(int[] ids, params Guid[] guids)
    {
        // An empty guid list is passed as null, so the tests reach the branch with no guid
        // sequence.
        return new TFlexCADObjectIdentifier(ids, guids.Length == 0 ? null : guids);
    }

    [Fact]
    public void EqualIdentifiersCompareZero()
    {
        var a = Id(new[] { 5, 7 }, G1);
        var b = Id(new[] { 5, 7 }, G1);
        Assert.True(a.Equals(b));
        Assert.Equal(0, a.CompareTo(b));
    }

    [Fact]
    public void GuidCountDecidesFirst()
    {
        var two = Id(new[] { 1 }, G1, G2);
        var one = Id(new[] { 9 }, G2);
        Assert.False(two.Equals(one));
        Assert.Equal(-1, two.CompareTo(one));
        Assert.Equal(1, one.CompareTo(two));
        // With equal guid counts the guids decide, and the sign is the reverse of plain Guid
        // ordering: G1 against G2 gives what G2.CompareTo(G1) gives.
        Assert.Equal(G2.CompareTo(G1), Id(null, G1).CompareTo(Id(null, G2)));
    }

    [Fact]
    public void IdPassStartsAtGuidCount()
    {
        // With one guid the id pass starts at index 1, so the differing first ids (1 and 2) are
        // ignored.
        Assert.True(Id(new[] { 1, 7 }, G1).Equals(Id(new[] { 2, 7 }, G1)));
        // The result is not clamped to -1 or 1: at index 2, 9 against 12 yields 3.
        Assert.Equal(3, Id(new[] { 5, 7, 9 }, G1).CompareTo(Id(new[] { 5, 7, 12 }, G1)));
        Assert.True(Id(new[] { 1 }, G1).Equals(Id(new[] { 2 }, G1)));
        // With no guids the pass starts at index 0, so differing first ids make the identifiers
        // unequal.
        Assert.False(Id(new[] { 1 }).Equals(Id(new[] { 2 })));
        Assert.Equal(1, Id(new[] { 1 }).CompareTo(Id(new[] { 1, 2 })));
    }

    [Fact]
    public void SidesWithoutSequences()
    {
        // A missing id sequence does not break equality when the guids match.
        Assert.True(Id(null, G1).Equals(Id(new[] { 3 }, G1)));
        Assert.False(Id(null, G1).Equals(Id(null)));
        // A side with guids sorts before a side with none.
        Assert.Equal(-1, Id(null, G1).CompareTo(Id(null)));
        Assert.Equal(1, Id(null).CompareTo(Id(null, G1)));
        Assert.True(new TFlexCADObjectIdentifier().Equals(new TFlexCADObjectIdentifier()));
    }

    [Fact]
    public void ForeignOrNullIdentifiers()
    {
        var a = Id(new[] { 1 }, G1);
        Assert.False(a.Equals(null));
        Assert.False(a.Equals(new CADObjectIdentifier(G1)));
        Assert.Equal(-1, a.CompareTo(null));
        Assert.Equal(-1, a.CompareTo(new CADObjectIdentifier(G1)));
        Assert.Equal(0, a.CompareTo(a));
    }
}
