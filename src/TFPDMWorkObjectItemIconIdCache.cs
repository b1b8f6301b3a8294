/*
 * Maps document GUIDs to CAD icon indices lazily and caches each answer per GUID, including
 * misses. On the first lookup of a GUID it reads the session's icon storage and asks the native
 * API for the index of that GUID's icon bytes. It stores -1 when the storage is null or empty, or
 * has no entry for the GUID. Later lookups of the same GUID never touch the session again.
 */
using System.Collections.Generic;
using TFlex.PdmFramework.WorkSession;

internal sealed class TFPDMWorkObjectItemIconIdCache
{
    private IWorkSession _session;

    private Dictionary<System.Guid, int> _ids;

    public TFPDMWorkObjectItemIconIdCache(IWorkSession session)
    {
        _session = session;
    }

    public unsafe int GetCadId(System.Guid docsId)
    {
        int cadId;
        if (_ids == null || !_ids.TryGetValue(docsId, out cadId))
        {
            System.Collections.Generic.IReadOnlyDictionary<System.Guid, byte[]> iconsStorage = _session.IconsStorage;
            if (iconsStorage != null && iconsStorage.Count != 0)
            {
                if (_ids == null)
                {
                    _ids = new System.Collections.Generic.Dictionary<System.Guid, int>(iconsStorage.Count);
                }
                TFPdmApi* api = (TFPdmApi*)Module1.CreatePdmApiProxy();
                Module1.CreateUIModuleProxy();
                byte[] iconData = null;
                if (!iconsStorage.TryGetValue(docsId, out iconData))
                {
                    cadId = -1;
                }
                else
                {
                    cadId = Module1.getCADIconIndex(api, iconData);
                }
            }
            else
            {
                if (_ids == null)
                {
                    _ids = new System.Collections.Generic.Dictionary<System.Guid, int>();
                }
                cadId = -1;
            }
            // Add cannot collide here because this branch runs only when the GUID is not yet
            // cached. A cached -1 also counts as present.
            _ids.Add(docsId, cadId);
        }
        System.GC.KeepAlive(this);
        return cadId;
    }
}
