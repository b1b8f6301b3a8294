/*
 * Stand-in for the PDM framework's services and selection dialogs. A dialog lists the items its
 * creator gave it on standard output and reads the chosen number (several, space-separated, where
 * more than one may be chosen) from standard input; an empty answer cancels. The owner window is
 * shown, nothing more.
 */
using System;
using System.Collections.Generic;
using TFlex.PdmFramework.Materials;
using TFlex.PdmFramework.Nomenclature;
using TFlex.PdmFramework.Remarks;
using TFlex.PdmFramework.Repository;
using TFlex.PdmFramework.Structure;

namespace TFlex.PdmFramework
{
    /// <summary>A named item of a selection list: material, mark, source, parameter, table, remark.</summary>
    public class Item : IMaterial, IMaterialMark, IMaterialSource, IMaterialData, IParameterDescription, IParameterInfo, IReferenceInfo, IPDMTable, ICadRemark
    {
        public Item(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public override string ToString()
        {
            return Name;
        }
    }

    public static class SelectionDialog
    {
        public static List<T> ChooseMany<T>(string title, IntPtr owner, IList<T> items, bool multiple)
        {
            Console.WriteLine(owner == IntPtr.Zero ? title + ":" : $"{title} (owner window 0x{owner.ToInt64():X}):");
            for (int i = 0; i < items.Count; i++)
            {
                Console.WriteLine($"  {i + 1}. {items[i]}");
            }
            Console.Write("> ");
            var chosen = new List<T>();
            foreach (string word in (Console.ReadLine() ?? "").Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (int.TryParse(word, out int number) && number >= 1 && number <= items.Count && (multiple || chosen.Count == 0))
                {
                    chosen.Add(items[number - 1]);
                }
            }
            return chosen;
        }

        public static T Choose<T>(string title, IntPtr owner, IList<T> items) where T : class
        {
            List<T> chosen = ChooseMany(title, owner, items, false);
            return chosen.Count == 0 ? null : chosen[0];
        }
    }

    public class ServiceSet : IServiceSet
    {
        public List<Item> Tables { get; } = new List<Item>();

        /// <summary>GUIDs and file names whose opening context is read-only.</summary>
        public HashSet<string> ReadOnlyContexts { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public OpenningContext GetOpenningContext(Guid guid)
        {
            return GetOpenningContext(guid.ToString());
        }

        public OpenningContext GetOpenningContext(string fileName)
        {
            return new OpenningContext { ReadOnly = ReadOnlyContexts.Contains(fileName) };
        }

        public IPDMTable SelectDataTable(IntPtr owner, string description)
        {
            return SelectionDialog.Choose(description, owner, Tables);
        }

        public IPDMTable SelectDataTable(string description)
        {
            return SelectDataTable(IntPtr.Zero, description);
        }

        public void ShowReferenceInNewWindow(IntPtr owner, string description)
        {
            Console.WriteLine(owner == IntPtr.Zero ? $"Reference window: {description}" : $"Reference window: {description} (owner window 0x{owner.ToInt64():X})");
        }

        public void ShowReferenceInNewWindow(string description)
        {
            ShowReferenceInNewWindow(IntPtr.Zero, description);
        }
    }
}
