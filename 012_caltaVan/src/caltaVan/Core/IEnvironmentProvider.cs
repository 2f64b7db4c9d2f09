using System.IO;

namespace caltaVan.Core;

/// <summary>Where the program keeps the user's own files.</summary>
public interface IEnvironmentProvider
{
    DirectoryInfo AppUserFilesLocation { get; }
}

/// <summary>The user files folder of <see cref="ApplicationUtils.UserFilesFolder"/>, created when missing.</summary>
public sealed class EnvironmentProvider : IEnvironmentProvider
{
    public DirectoryInfo AppUserFilesLocation => Directory.CreateDirectory(ApplicationUtils.UserFilesFolder);
}
