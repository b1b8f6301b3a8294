namespace FileReading
{
    /// <summary>
    /// An absolute path that also tells the file reader whether to keep only linked files that exist.
    /// </summary>
    internal class AbsolutePathEx : TFlex.PdmFramework.Repository.AbsolutePath
    {
        public AbsolutePathEx(string path, bool checkLinkedFileExistence) : base(path)
        {
            CheckLinkedFileExistence = checkLinkedFileExistence;
        }

        public bool CheckLinkedFileExistence { get; }
    }
}
