/*
 * Checks the icon-index cache built over a work session's icon storage. Each stored document type
 * gets a non-negative index, and the index is stable across caches over the same session. An
 * unknown type or empty storage gives -1, and repeated lookups, hits and misses alike, are
 * answered without reading the storage again.
 */
using System;
using TFlex.PdmFramework.WorkSession;
using Xunit;

public class IconTests
{
    [Fact]
    public void DocumentTypesGetTheirCadIconIndex()
    {
        // The third guid is never put into storage, so it exercises the not-found result.
        Guid first = Guid.NewGuid(), second = Guid.NewGuid(), without = Guid.NewGuid();
        var session = new WorkSession();
        session.Icons[first] = new byte[] { 1, 2, 3, (byte)first.GetHashCode() };
        session.Icons[second] = new byte[] { 4, 5, 6, (byte)first.GetHashCode() };
        var cache = new TFPDMWorkObjectItemIconIdCache(session);
        int firstIndex = cache.GetCadId(first);
        Assert.True(firstIndex >= 0);
        Assert.NotEqual(firstIndex, cache.GetCadId(second));
        Assert.Equal(-1, cache.GetCadId(without));
        Assert.Equal(firstIndex, new TFPDMWorkObjectItemIconIdCache(session).GetCadId(first));
        // Snapshot of the storage read counter; the repeated hit and miss below must leave it
        // unchanged, which shows both results are cached.
        int reads = session.IconsStorageReads;
        Assert.Equal(firstIndex, cache.GetCadId(first));
        Assert.Equal(-1, cache.GetCadId(without));
        Assert.Equal(reads, session.IconsStorageReads);
    }

    [Fact]
    public void EmptyStorageGivesMinusOne()
    {
        var session = new WorkSession();
        Assert.Equal(-1, new TFPDMWorkObjectItemIconIdCache(session).GetCadId(Guid.NewGuid()));
    }
}
