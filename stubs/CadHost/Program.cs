/*
 * Stand-in for the CAD application: a console program with one command per user action, each
 * calling the module as the application would and printing what it returned. Selection dialogs
 * read the chosen number from standard input. PDM_LOG_LEVEL=Trace shows the module's trace lines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using ATL;
using TFlex.PdmFramework;
using TFlex.PdmFramework.Materials;
using TFlex.PdmFramework.Nomenclature;
using TFlex.PdmFramework.Product;
using TFlex.PdmFramework.Remarks;
using TFlex.PdmFramework.Repository;
using TFlex.PdmFramework.Structure;
using TFlex.PdmFramework.WorkSession;

internal static unsafe class Program
{
    private const string Usage = @"commands:
  connect LICENSE [CONNECTION-DATA] [--event NAME]
  compare GUIDS/IDS GUIDS/IDS          e.g. [11111111-1111-1111-1111-111111111111]/5,7 -/5,7
  read FILE [--check-links]
  save FILE [--previous FILE] [--profile DESCRIPTION] [--offer APPLICATION=DESCRIPTION[=simplified]]...
  icons FOLDER GUID...
  select material|mark|source|wc-material|description|item-description|info|config|gateway ITEM...
         [--description TEXT] [--file FILE] [--can-delete] [--undo] [--version] [--base-version]
  param type NAME | param compare empty|none|double|functional VALUE A B
  repo PDM-FOLDER WORK-FOLDER select EXTENSION... | folders | changed SINCE [FILE...]
       | filetype SUFFIX [--type NAME=EXT,EXT]... | add-options EXTENSION RULE
       | sync-folder FOLDER [--recursive] [--update] | sync FILE [--recursive] [--update]
  services context GUID|FILE [--read-only GUID|FILE]... | table DESCRIPTION ITEM... | reference DESCRIPTION
  remarks FILE REMARK...";

    private static readonly WindowHandle* Window = (WindowHandle*)Module1.New(8ul);

    private static int Main(string[] arguments)
    {
        var args = arguments.ToList();
        if (args.Count == 0)
        {
            Console.WriteLine(Usage);
            return 2;
        }
        Module1.TFLogF(TFLogSeverity.Trace, "CAD host command: {0}", string.Join(" ", arguments));
        string command = Take(args);
        switch (command)
        {
            case "connect": return Connect(args);
            case "compare": return Compare(args);
            case "read": return Read(args);
            case "save": return Save(args);
            case "icons": return Icons(args);
            case "select": return Select(args);
            case "param": return Parameter(args);
            case "repo": return Repository(args);
            case "services": return Services(args);
            case "remarks": return Remarks(args);
            default:
                Console.WriteLine(Usage);
                return 2;
        }
    }

    private static string Take(List<string> args)
    {
        string first = args.FirstOrDefault();
        if (args.Count > 0)
        {
            args.RemoveAt(0);
        }
        return first;
    }

    private static List<string> Options(List<string> args, string name)
    {
        var values = new List<string>();
        for (int i = args.IndexOf(name); i >= 0 && i + 1 < args.Count; i = args.IndexOf(name))
        {
            values.Add(args[i + 1]);
            args.RemoveRange(i, 2);
        }
        return values;
    }

    private static string Option(List<string> args, string name) => Options(args, name).LastOrDefault();

    private static bool Flag(List<string> args, string name) => args.Remove(name);

    private static CStringW* NativeString(string value)
    {
        var str = (CStringW*)Module1.New(8ul);
        Module1.SetString(str, value);
        return str;
    }

    private static string Show(object value) => value == null ? "none (cancelled)" : value.ToString();

    private static int Connect(List<string> args)
    {
        string eventName = Option(args, "--event") ?? "Connected";
        using (var watcher = new PdmConnection.LoginGatewayEventHandler(eventName))
        {
            bool oldConnectionMethod = false;
            IServiceSet services = Module1.ConnectWithFallback(PdmConnection.TFPDMAPIContainer.Instance.API, args.ElementAtOrDefault(0), args.ElementAtOrDefault(1), ref oldConnectionMethod);
            Console.WriteLine("service set: " + (services != null ? "yes" : "no"));
            Console.WriteLine("old connection method: " + (oldConnectionMethod ? "yes" : "no"));
            Console.WriteLine("login event " + eventName + " fired: " + (watcher.Triggered ? "yes" : "no"));
            return services != null ? 0 : 1;
        }
    }

    private static TFlexCADObjectIdentifier ParseIdentifier(string text)
    {
        string[] parts = text.Split('/');
        Guid[] guids = null;
        int[] ids = null;
        if (parts[0] != "-" && parts[0] != "")
        {
            guids = parts[0].Split(',').Select(part =>
            {
                Guid guid = Guid.Empty;
                if (!Module1.TryParseGuid(part, ref guid))
                {
                    throw new FormatException("not a GUID: " + part);
                }
                return guid;
            }).ToArray();
        }
        if (parts.Length > 1 && parts[1] != "-" && parts[1] != "")
        {
            ids = parts[1].Split(',').Select(part => int.Parse(part, CultureInfo.InvariantCulture)).ToArray();
        }
        return new TFlexCADObjectIdentifier(ids, guids);
    }

    private static int Compare(List<string> args)
    {
        TFlexCADObjectIdentifier first, second;
        try
        {
            first = ParseIdentifier(args[0]);
            second = ParseIdentifier(args[1]);
        }
        catch (Exception e) when (e is FormatException || e is ArgumentOutOfRangeException)
        {
            Console.WriteLine("cannot read the identifiers: " + e.Message);
            return 1;
        }
        Console.WriteLine("first.Equals(second): " + first.Equals(second));
        Console.WriteLine("second.Equals(first): " + second.Equals(first));
        Console.WriteLine("first.CompareTo(second): " + first.CompareTo(second));
        Console.WriteLine("second.CompareTo(first): " + second.CompareTo(first));
        return 0;
    }

    private static void PrintTree(NomenclatureTreeNode node, int depth)
    {
        string identifier = node.Identifier is TFlexCADObjectIdentifier path
            ? "[" + string.Join(" / ", path.GuidSequence ?? new Guid[0]) + "]"
            : Convert.ToString(node.Identifier);
        Console.WriteLine(new string(' ', 2 * depth + 2) + identifier + "  amount " + node.Amount.ToString(CultureInfo.InvariantCulture) + "  " + node.Data.FilePath);
        foreach (NomenclatureTreeNode child in node.Children)
        {
            PrintTree(child, depth + 1);
        }
    }

    private static int Read(List<string> args)
    {
        bool checkLinks = Flag(args, "--check-links");
        IFileReader reader = TFPDMFileReader.FileReaderFactory(new FileReading.AbsolutePathEx(Path.GetFullPath(args[0]), checkLinks));
        var description = (IFileDescription)reader;
        Console.WriteLine("title: " + description.Title);
        Console.WriteLine("file name: " + description.FileName);
        foreach (AbsolutePath link in ((IFileLinkCollection)reader).Collection)
        {
            Console.WriteLine("linked file: " + link.Path);
        }
        NomenclatureTreeNode tree = ((INomenclatureDataRepository)reader).AssemblyTree;
        if (tree != null)
        {
            Console.WriteLine("assembly tree (GUID, amount, file):");
            PrintTree(tree, 0);
        }
        return 0;
    }

    private static NomenclatureSaveParameters SaveDocument(string file, NomenclatureReference nomenclature)
    {
        CTfw32Doc* document = Module1.OpenDocument(file);
        if (document == null)
        {
            return null;
        }
        var parameters = new NomenclatureSaveParameters { SavedTreeRepository = nomenclature };
        Module1.SetSaveOwner(parameters, Window);
        Module1.SaveTreeIntoParameters(parameters, document);
        Module1.CloseDocument(document);
        return parameters;
    }

    private static int Save(List<string> args)
    {
        string previous = Option(args, "--previous");
        string profileName = Option(args, "--profile") ?? "";
        var nomenclature = new NomenclatureReference();
        foreach (string[] offer in Options(args, "--offer").Select(offer => offer.Split('=')))
        {
            nomenclature.Profiles.Add(new PDMApplicationRelationProfile { ApplicationName = offer[0], Description = offer.ElementAtOrDefault(1), UseSimplifiedRepresentations = offer.ElementAtOrDefault(2) == "simplified" });
        }
        if (previous != null)
        {
            NomenclatureSaveParameters previousSave = SaveDocument(previous, nomenclature);
            Console.WriteLine("previous document saved: " + (previousSave != null && Module1.SaveInNomenclature(nomenclature, previousSave, true)));
        }
        NomenclatureTreeNode previousTree = nomenclature.AssemblyTree;
        NomenclatureSaveParameters parameters = SaveDocument(args[0], nomenclature);
        if (parameters == null)
        {
            Console.WriteLine("cannot read " + args[0]);
            return 1;
        }
        Console.WriteLine("tree (identifier path leaf first, amount, file):");
        PrintTree(parameters.LastSavedTree, 0);
        if (previousTree != null)
        {
            Console.WriteLine("previous tree's identifier linked: " + parameters.LastSavedTree.AllLinkedIdentifiers.Contains(previousTree.Identifier));
        }
        var slot = (TFPDMNomenclature*)Module1.New(8ul);
        *(long*)slot = GCHandle.ToIntPtr(GCHandle.Alloc(nomenclature)).ToInt64();
        PDMApplicationRelationProfile profile = Module1.FindProfileByName(slot, NativeString(profileName));
        Console.WriteLine("profile: " + (profile == null ? "none" : profile.ApplicationName + " / " + profile.Description + (Module1.UsesSimplifiedRepresentations(profile) ? " (simplified representations)" : "")));
        Console.WriteLine("saved: " + Module1.SaveInNomenclature(nomenclature, parameters, true));
        Console.WriteLine("structure tree changed: " + Module1.IsStructureTreeChanged(parameters));
        foreach (NomenclatureTreeNode node in new[] { parameters.LastSavedTree }.Concat(parameters.LastSavedTree.Children))
        {
            Console.WriteLine("item " + node.Guid + " found back: " + (Module1.FindNomenclatureItem(nomenclature, node.Guid) != null));
        }
        return 0;
    }

    private static int Icons(List<string> args)
    {
        var session = new WorkSession();
        foreach (string file in Directory.GetFiles(args[0]))
        {
            if (Guid.TryParse(Path.GetFileNameWithoutExtension(file), out Guid guid))
            {
                session.Icons[guid] = File.ReadAllBytes(file);
            }
        }
        var cache = new TFPDMWorkObjectItemIconIdCache(session);
        foreach (string text in args.Skip(1))
        {
            Console.WriteLine(text + ": " + cache.GetCadId(Guid.Parse(text)));
        }
        return 0;
    }

    private static WorkingCopy WorkingCopyOf(string file)
    {
        string full = Path.GetFullPath(file);
        string folder = Path.GetDirectoryName(full);
        return new FileRepository(folder, folder, TFPDMFileReader.FileReaderFactory).GetWorkingCopy(Path.GetFileName(full));
    }

    private static int Select(List<string> args)
    {
        string kind = Take(args);
        string description = Option(args, "--description") ?? "";
        string file = Option(args, "--file");
        bool canDelete = Flag(args, "--can-delete"), undo = Flag(args, "--undo");
        bool version = Flag(args, "--version"), baseVersion = Flag(args, "--base-version");
        List<Item> items = args.Select(name => new Item(name)).ToList();
        var materials = new MaterialCatalog();
        var reference = new Reference { ReferenceInfo = new Item("reference " + description), CanDelete = canDelete };
        reference.Descriptions.AddRange(items);
        reference.Infos.AddRange(items);
        switch (kind)
        {
            case "material":
                materials.Materials.AddRange(items);
                Console.WriteLine("selected: " + Show(Module1.SelectMaterialSafe(materials, Window)));
                break;
            case "mark":
                materials.Marks.AddRange(items);
                Console.WriteLine("selected: " + Show(Module1.SelectMaterialMarkSafe(materials, Window)));
                break;
            case "source":
                materials.Sources.AddRange(items);
                Console.WriteLine("selected: " + Show(Module1.SelectMaterialSourceSafe(materials, Window)));
                break;
            case "wc-material":
                materials.Materials.AddRange(items);
                IMaterialData data = null;
                bool chosen = Module1.SelectWorkingCopyMaterialSafe(materials, WorkingCopyOf(file ?? "."), null, Window, ref data);
                Console.WriteLine("selected: " + (chosen ? data.ToString() : "none (cancelled)"));
                break;
            case "description":
                Console.WriteLine("reference info: " + Module1.GetReferenceInfo(reference));
                Console.WriteLine("selected: " + Show(Module1.SelectParameterDescriptionWithFallback(reference, Window, NativeString(description))));
                break;
            case "item-description":
                Console.WriteLine("can delete: " + Module1.CanDeleteReference(reference));
                Console.WriteLine("selected: " + Show(Module1.ResolveParameterDescription(reference, Window, NativeString(description))));
                if (undo)
                {
                    Module1.UndoReferenceCreation(reference);
                    Console.WriteLine("revision creation undone: " + reference.RevisionCreationUndone);
                }
                break;
            case "info":
                Console.WriteLine("selected: " + Show(Module1.SelectParameterInfo(reference, Window)));
                break;
            case "config":
                var item = new NomenclatureItem(null) { IsVersion = version, IsBaseVersion = baseVersion };
                item.ConfigurationParameters.AddRange(items);
                Console.WriteLine("version item: " + Module1.IsVersionItem(item) + ", base version item: " + Module1.IsBaseVersionItem(item));
                Console.WriteLine("selected: " + Show(Module1.SelectConfigurationParameterWithOwner(item, Window)));
                break;
            case "gateway":
                var gateway = new ConfigurationSettingsGateway();
                gateway.Parameters.AddRange(items);
                Console.WriteLine("selected: " + Show(Module1.SelectParameterDescription(gateway, (WindowHandle*)Window)));
                break;
            default:
                Console.WriteLine(Usage);
                return 2;
        }
        return 0;
    }

    private static int Parameter(List<string> args)
    {
        if (Take(args) == "type")
        {
            Console.WriteLine("CAD parameter type: " + Module1.GetCommonCadParameterType(args.ElementAtOrDefault(0)));
            return 0;
        }
        int kindIndex = new List<string> { "empty", "none", "double", "functional" }.IndexOf(args[0]);
        if (kindIndex < 0)
        {
            Console.WriteLine(Usage);
            return 2;
        }
        ulong kind = (ulong)kindIndex;
        double value = double.Parse(args[1], CultureInfo.InvariantCulture);
        var first = new PDMParameterValue { Value = double.Parse(args[2], CultureInfo.InvariantCulture) };
        var second = new PDMParameterValue { Value = double.Parse(args[3], CultureInfo.InvariantCulture) };
        // The application's value variant: its first eight bytes point at the value record, whose
        // parameter value handle sits 16 bytes in.
        byte* record = (byte*)Module1.New(24ul);
        *(long*)(record + 16) = GCHandle.ToIntPtr(GCHandle.Alloc(first)).ToInt64();
        var variant = (ValueVariant*)Module1.New(8ul);
        *(long*)variant = (long)record;
        var source = (DoubleSource*)Module1.New(8ul);
        // The functional kind holds the application's comparison function: a relative tolerance.
        var function = new Comparers.FunctionalDoubleValueComparer.DoubleComparison((x, y) => Math.Abs(x - y) <= value * Math.Max(Math.Abs(x), Math.Abs(y)) ? 1 : 0);
        *(double*)source = value;
        if (kind == 3ul)
        {
            *(long*)source = Marshal.GetFunctionPointerForDelegate(function).ToInt64();
        }
        try
        {
            Module1.AssignValueByKind(kind, variant, source);
        }
        catch (InvalidOperationException e)
        {
            Console.WriteLine("value variant: " + e.Message);
            return 1;
        }
        IEqualityComparer<object> comparer = Module1.TryGetValueComparer(first);
        Console.WriteLine("comparer: " + (comparer == null ? "none" : comparer.GetType().Name));
        Console.WriteLine("equal: " + first.Equals(second));
        GC.KeepAlive(function);
        return 0;
    }

    private static int Repository(List<string> args)
    {
        var repository = new FileRepository(Take(args), Take(args), TFPDMFileReader.FileReaderFactory);
        bool recursive = Flag(args, "--recursive"), update = Flag(args, "--update");
        foreach (string[] type in Options(args, "--type").Select(type => type.Split('=')))
        {
            var fileType = new RepositoryFileType { Name = type[0] };
            fileType.Extensions.AddRange(type.ElementAtOrDefault(1)?.Split(',') ?? new string[0]);
            repository.SupportFileType.FileTypeCollection.Add(fileType);
        }
        switch (Take(args))
        {
            case "select":
                bool openForPreview = false;
                foreach (IWorkingCopy workingCopy in Module1.SelectWorkingCopies(repository, (nint)Window, args, true, false, ref openForPreview))
                {
                    Console.WriteLine("selected: " + workingCopy.FullFilePath);
                }
                break;
            case "folders":
                foreach (IRepositoryFolder folder in Module1.SelectRepositoryFolders(repository, Window, null, true))
                {
                    Console.WriteLine("selected: " + folder.GetLocation().Path);
                }
                break;
            case "changed":
                DateTime timestamp = DateTime.Parse(args[0], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
                var managed = args.Skip(1).Select(file => (IRepositoryItem)repository.GetWorkingCopy(file)).ToList();
                ICollection<IRepositoryItem> changed = Module1.GetChangedItems(repository, managed, ref timestamp, out ICollection<IFileSystemPath> removed);
                foreach (IRepositoryItem item in changed)
                {
                    Console.WriteLine("changed: " + item);
                }
                foreach (IFileSystemPath path in removed)
                {
                    Console.WriteLine("removed: " + path.Path);
                }
                Console.WriteLine("timestamp now: " + timestamp.ToString("o", CultureInfo.InvariantCulture));
                break;
            case "filetype":
                Console.WriteLine("file type: " + (Module1.FindFileType(repository, args[0])?.Name ?? "none"));
                break;
            case "add-options":
                var parameters = new AddDialogParameters();
                Module1.TrySetExtension(parameters, args[0]);
                Module1.TrySetSelectRuleName(parameters, () => args[1]);
                Console.WriteLine("add dialog: extension " + parameters.Extension + ", select rule " + parameters.SelectRuleName());
                break;
            case "sync-folder":
                Module1.SynchronizeFolder(repository.GetFolder(args[0]), recursive, update);
                Console.WriteLine("synchronized: " + repository.GetFolder(args[0]).GetLocation().Path);
                break;
            case "sync":
                WorkingCopy copy = repository.GetWorkingCopy(args[0]);
                Console.WriteLine("copied: " + Module1.SynchronizeWorkingCopyFile(copy, recursive, update));
                if (Module1.CanGetTfrFiles)
                {
                    foreach (string file in Module1.GetTfrFilesForWorkingCopy(copy))
                    {
                        Console.WriteLine("TFR file: " + file);
                    }
                }
                var slot = (TFPDMWorkingCopy*)Module1.New(8ul);
                *(long*)slot = GCHandle.ToIntPtr(GCHandle.Alloc(copy)).ToInt64();
                Module1.AddWorkingCopyPathToMix(slot);
                Console.WriteLine("work mix path: " + Module1.ReadAtlString((CStringW*)Module1.CreateWorkMix()));
                break;
            default:
                Console.WriteLine(Usage);
                return 2;
        }
        return 0;
    }

    private static int Services(List<string> args)
    {
        bool oldConnectionMethod = false;
        IServiceSet services = Module1.ConnectWithFallback(PdmConnection.TFPDMAPIContainer.Instance.API, "CadHost", null, ref oldConnectionMethod);
        if (!(services is ServiceSet serviceSet))
        {
            Console.WriteLine("not connected to PDM");
            return 1;
        }
        string action = Take(args);
        serviceSet.ReadOnlyContexts.UnionWith(Options(args, "--read-only"));
        switch (action)
        {
            case "context":
                Guid guid = Guid.Empty;
                OpenningContext context = Module1.TryParseGuid(args[0], ref guid) ? Module1.OpenContextByGuid(services, guid) : Module1.OpenContextByFileName(services, args[0]);
                TFPDMOpenningContext native = default;
                Module1.SetOpenningContextReadOnly(&native, context);
                Console.WriteLine("opening context read-only: " + (native.m_readOnly != 0));
                break;
            case "table":
                serviceSet.Tables.AddRange(args.Skip(1).Select(name => new Item(name)));
                Console.WriteLine("selected: " + Show(Module1.SelectDataTableOrFallback(services, Window, args[0])));
                break;
            case "reference":
                Module1.ShowReferenceWindowOrFallback(services, Window, args[0]);
                break;
            default:
                Console.WriteLine(Usage);
                return 2;
        }
        return 0;
    }

    private static int Remarks(List<string> args)
    {
        WorkingCopy workingCopy = WorkingCopyOf(args[0]);
        var reference = new RemarksReference();
        reference.Remarks[workingCopy.FullFilePath] = args.Skip(1).Select(text => (ICadRemark)new Item(text)).ToList();
        foreach (ICadRemark remark in Module1.GetCadRemarks(reference, workingCopy))
        {
            Console.WriteLine("remark: " + remark);
        }
        return 0;
    }
}
