/*
 * Stand-in for the CAD application's side that the module calls: its PDM API and UI module
 * objects, and its image list of icons.
 */
using System.Collections.Generic;
using System.Linq;

internal unsafe partial class Module1
{
    private static void* pdmApi;

    private static void* uiModule;

    /// <summary>The application's image list: icons by their bytes.</summary>
    internal static readonly List<byte[]> ApplicationImageList = new List<byte[]>();

    internal static void* CreatePdmApiProxy()
    {
        if (pdmApi == null)
        {
            pdmApi = New(8ul);
        }
        return pdmApi;
    }

    internal static void* CreateUIModuleProxy()
    {
        if (uiModule == null)
        {
            uiModule = New(8ul);
        }
        return uiModule;
    }

    /// <summary>The icon's index in the image list; an icon not seen before is added.</summary>
    internal static int getCADIconIndex(TFPdmApi* api, byte[] icon)
    {
        int index = ApplicationImageList.FindIndex(known => known.SequenceEqual(icon));
        if (index < 0)
        {
            ApplicationImageList.Add(icon);
            index = ApplicationImageList.Count - 1;
        }
        return index;
    }
}
