// Stand-in for the PCLStorage package, which NuGet does not serve here: the members the app
// calls, doing real file I/O in the phone's data folder (IXRINOR_DATA, else a folder under the
// user's local data folder).
using System;
using System.IO;
using System.Threading.Tasks;

namespace PCLStorage
{
    /// <summary>
    /// Only OpenIfExists is defined in this stub, and the two create methods ignore the option;
    /// PCLStorage also offers GenerateUniqueName, ReplaceExisting and FailIfExists.
    /// </summary>
    public enum CreationCollisionOption
    {
        OpenIfExists
    }

    public class FileSystem
    {
        public static FileSystem Current { get; } = new FileSystem();

        public IFolder LocalStorage
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("IXRINOR_DATA");
                if (string.IsNullOrEmpty(path))
                    path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "IxriNor");
                Directory.CreateDirectory(path);
                return new FileSystemFolder(path);
            }
        }
    }

    public interface IFolder
    {
        string Path { get; }
        Task<IFolder> CreateFolderAsync(string name, CreationCollisionOption option);
        Task<IFile> CreateFileAsync(string name, CreationCollisionOption option);
    }

    public interface IFile
    {
        Task<string> ReadAllTextAsync();
        Task WriteAllTextAsync(string contents);
        Task DeleteAsync();
    }

    class FileSystemFolder : IFolder
    {
        public string Path { get; }

        public FileSystemFolder(string path)
        {
            Path = path;
        }

        public Task<IFolder> CreateFolderAsync(string name, CreationCollisionOption option)
        {
            var path = System.IO.Path.Combine(Path, name);
            Directory.CreateDirectory(path);
            return Task.FromResult<IFolder>(new FileSystemFolder(path));
        }

        public Task<IFile> CreateFileAsync(string name, CreationCollisionOption option)
        {
            var path = System.IO.Path.Combine(Path, name);
            if (!File.Exists(path))
                File.WriteAllText(path, "");
            return Task.FromResult<IFile>(new FileSystemFile(path));
        }
    }

    class FileSystemFile : IFile
    {
        readonly string Path;

        public FileSystemFile(string path)
        {
            Path = path;
        }

        public Task<string> ReadAllTextAsync()
        {
            return Task.FromResult(File.ReadAllText(Path));
        }

        public Task WriteAllTextAsync(string contents)
        {
            File.WriteAllText(Path, contents);
            return Task.CompletedTask;
        }

        public Task DeleteAsync()
        {
            File.Delete(Path);
            return Task.CompletedTask;
        }
    }
}
