using System;
using System.IO;
using SearchHelper;
using Xunit;

namespace Tests.SearchHelper
{
    public class ProgramPathTests
    {
        /// <summary>
        /// A program's path in the database names a folder through a variable set for the whole
        /// system (as windir is), not for the user; the path is built from that variable.
        /// </summary>
        [Fact]
        public void PathWithSystemWideVariable_IsBuiltFromIt()
        {
            string folder = Path.Combine(Path.GetTempPath(), "program-path-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("cmpc_tests_folder", folder);
            try
            {
                var path = new XmlPath { Path = "||cmpc_tests_folder||" + Path.DirectorySeparatorChar + "Cache" };

                Assert.Equal(Path.Combine(folder, "Cache") + Path.DirectorySeparatorChar, path.Path);
            }
            finally
            {
                Environment.SetEnvironmentVariable("cmpc_tests_folder", null);
            }
        }

        /// <summary>
        /// Only the folder that is the user's name becomes the profile wildcard, not a folder
        /// whose name merely contains it.
        /// </summary>
        [Fact]
        public void PathWithVariableUnderTheUsersFolder_MasksOnlyThatFolder()
        {
            string files = Path.Combine(Path.GetTempPath(), Environment.UserName + "-files");
            Environment.SetEnvironmentVariable("cmpc_tests_folder", Path.Combine(files, Environment.UserName));
            try
            {
                var path = new XmlPath { Path = "||cmpc_tests_folder||" + Path.DirectorySeparatorChar + "Cache" };

                Assert.Equal(Path.Combine(files, "||", "Cache") + Path.DirectorySeparatorChar, path.Path);
            }
            finally
            {
                Environment.SetEnvironmentVariable("cmpc_tests_folder", null);
            }
        }
    }
}
