/*
 * Stand-in for the PDM framework's file repository: two local folders given by its creator, the PDM
 * side and the working side. Copying takes files from the PDM side to the working side; a working
 * copy's reader comes from the reader factory its creator gives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TFlex.PdmFramework.Repository
{
    public class FileRepository : IFileRepository
    {
        public FileRepository(string pdmFolder, string workFolder, Func<AbsolutePath, IFileReader> readerFactory)
        {
            PdmFolder = Path.GetFullPath(pdmFolder);
            WorkFolder = Path.GetFullPath(workFolder);
            ReaderFactory = readerFactory;
        }

        public string PdmFolder { get; }
        public string WorkFolder { get; }
        public Func<AbsolutePath, IFileReader> ReaderFactory { get; }
        public SupportedFileTypes SupportFileType { get; } = new SupportedFileTypes();

        public WorkingCopy GetWorkingCopy(string relativePath) => new WorkingCopy(this, relativePath);

        public RepositoryFolder GetFolder(string relativePath) => new RepositoryFolder(this, relativePath);

        internal string Relative(string fullPath) => fullPath.Substring(fullPath.StartsWith(PdmFolder + Path.DirectorySeparatorChar) ? PdmFolder.Length + 1 : WorkFolder.Length + 1);

        /// <summary>Copies a file from the PDM side when asked to update, or when it is missing or older.</summary>
        internal bool CopyFile(string relativePath, bool always)
        {
            string source = Path.Combine(PdmFolder, relativePath);
            string target = Path.Combine(WorkFolder, relativePath);
            if (!File.Exists(source) || !always && File.Exists(target) && File.GetLastWriteTimeUtc(target) >= File.GetLastWriteTimeUtc(source))
            {
                return false;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(source, target, true);
            return true;
        }

        public WorkingCopyCollection Select(List<string> extensions, bool multipleSelect, bool hidePreview, ref bool openForPreview)
        {
            return Select(IntPtr.Zero, extensions, multipleSelect, hidePreview, ref openForPreview);
        }

        public WorkingCopyCollection Select(IntPtr owner, List<string> extensions, bool multipleSelect, bool hidePreview, ref bool openForPreview)
        {
            List<string> files = Directory.GetFiles(PdmFolder, "*", SearchOption.AllDirectories).Select(Relative)
                .Where(file => extensions == null || extensions.Count == 0 || extensions.Any(extension => file.EndsWith("." + extension.TrimStart('.'), StringComparison.OrdinalIgnoreCase)))
                .OrderBy(file => file).ToList();
            var result = new WorkingCopyCollection();
            result.AddRange(SelectionDialog.ChooseMany("Files", owner, files, multipleSelect).Select(GetWorkingCopy));
            return result;
        }

        public ICollection<IRepositoryFolder> Select(IRepositoryFolder selectedFolder, bool multipleSelect)
        {
            return Select(IntPtr.Zero, selectedFolder, multipleSelect);
        }

        public ICollection<IRepositoryFolder> Select(IntPtr owner, IRepositoryFolder selectedFolder, bool multipleSelect)
        {
            string title = selectedFolder == null ? "Folders" : "Folders (selected: " + selectedFolder + ")";
            List<string> folders = Directory.GetDirectories(PdmFolder, "*", SearchOption.AllDirectories).Select(Relative).OrderBy(folder => folder).ToList();
            return SelectionDialog.ChooseMany(title, owner, folders, multipleSelect).Select(folder => (IRepositoryFolder)GetFolder(folder)).ToList();
        }

        public ICollection<IRepositoryItem> GetChanged(ICollection<IRepositoryItem> managedItems, ref DateTime managedTimestamp)
        {
            ICollection<IFileSystemPath> removedPaths = null;
            return GetChanged(managedItems, ref managedTimestamp, ref removedPaths);
        }

        /// <summary>
        /// The PDM side's files written after the timestamp, which then moves on to now; the managed
        /// working copies whose PDM file is gone are reported as removed paths.
        /// </summary>
        public ICollection<IRepositoryItem> GetChanged(ICollection<IRepositoryItem> managedItems, ref DateTime managedTimestamp, ref ICollection<IFileSystemPath> removedPaths)
        {
            DateTime since = managedTimestamp;
            List<IRepositoryItem> changed = Directory.GetFiles(PdmFolder, "*", SearchOption.AllDirectories)
                .Where(file => File.GetLastWriteTimeUtc(file) > since).OrderBy(file => file)
                .Select(file => (IRepositoryItem)GetWorkingCopy(Relative(file))).ToList();
            removedPaths = (managedItems ?? new List<IRepositoryItem>()).OfType<WorkingCopy>()
                .Where(item => !File.Exists(Path.Combine(PdmFolder, item.RelativePath)))
                .Select(item => (IFileSystemPath)new AbsolutePath(item.FullFilePath)).ToList();
            managedTimestamp = DateTime.UtcNow;
            return changed;
        }
    }

    public class RepositoryFolder : IRepositoryFolder
    {
        private readonly FileRepository _repository;

        public RepositoryFolder(FileRepository repository, string relativePath)
        {
            _repository = repository;
            RelativePath = relativePath;
        }

        public string RelativePath { get; }

        public AbsolutePath GetLocation() => new AbsolutePath(Path.Combine(_repository.WorkFolder, RelativePath));

        /// <summary>Copies the folder's files, and with recursive its subfolders' too.</summary>
        public void Copy(bool recursive, bool update)
        {
            string source = Path.Combine(_repository.PdmFolder, RelativePath);
            if (!Directory.Exists(source))
            {
                throw new RepositoryException("No PDM folder " + RelativePath);
            }
            foreach (string file in Directory.GetFiles(source, "*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
            {
                _repository.CopyFile(_repository.Relative(file), update);
            }
        }

        public override string ToString() => RelativePath;
    }

    public class WorkingCopy : IWorkingCopy
    {
        private readonly FileRepository _repository;
        private IFileReader _reader;

        public WorkingCopy(FileRepository repository, string relativePath)
        {
            _repository = repository;
            RelativePath = relativePath;
        }

        public string RelativePath { get; }
        public string FullFilePath => Path.Combine(_repository.WorkFolder, RelativePath);
        public IFileReader Reader => _reader ?? (_reader = _repository.ReaderFactory(new AbsolutePath(FullFilePath)));

        public void Copy(bool recursive, bool update) => CopyIfNeed(recursive, true);

        /// <summary>
        /// Copies the file when it is missing or older (always with update); with recursive, then the
        /// linked files its reader lists too. True when anything was copied.
        /// </summary>
        public bool CopyIfNeed(bool recursive, bool update)
        {
            bool copied = _repository.CopyFile(RelativePath, update);
            if (recursive && Reader is IFileLinkCollection links)
            {
                foreach (AbsolutePath link in links.Collection.Where(link => link.Path.StartsWith(_repository.WorkFolder)))
                {
                    copied |= _repository.GetWorkingCopy(_repository.Relative(link.Path)).CopyIfNeed(false, update);
                }
            }
            return copied;
        }

        /// <summary>The TFR files beside the working copy whose names start with its name.</summary>
        public ICollection<string> GetTfrFiles()
        {
            string folder = Path.GetDirectoryName(FullFilePath);
            return Directory.Exists(folder)
                ? Directory.GetFiles(folder, Path.GetFileNameWithoutExtension(FullFilePath) + "*.tfr").OrderBy(file => file).ToList()
                : new List<string>();
        }

        public override string ToString() => RelativePath;
    }
}
