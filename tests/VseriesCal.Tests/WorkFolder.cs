using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VseriesCal.Tests
{
    /// <summary>
    /// Moves the process into one fresh temporary folder, since the code writes to paths such as
    /// C:\BRIVATRA\..., which Mono keeps as names in the working folder.
    /// </summary>
    public static class WorkFolder
    {
        public static readonly string Path = Enter();

        static string Enter()
        {
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "VseriesCal.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            Environment.CurrentDirectory = path;
            return path;
        }
    }
}
