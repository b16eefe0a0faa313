using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DownloadTests
    {
        /// <summary>
        /// A random name in the temp folder; the file is not created, so a URI built from it names
        /// a file that does not exist.
        /// </summary>
        private static string TempPath()
        {
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        }

        [Fact]
        public void DownloadCopiesFileCachesItsPathAndReportsAllDone()
        {
            var play = new Play();
            var source = TempPath();
            var target = TempPath();
            File.WriteAllText(source, "level data");
            var uri = new Uri(source).AbsoluteUri;
            var heard = play.Listen();
            try
            {
                play.Run("download " + uri + " " + target);

                Assert.Equal("level data", File.ReadAllText(target));
                Assert.Equal(target, PlayerPrefs.GetString("FILE_CACHE_" + uri));
                Assert.Equal(new[] { "downloaded ok", "all downloaded" }, heard.Events);
            }
            finally
            {
                File.Delete(source);
                File.Delete(target);
            }
        }

        [Fact]
        public void CachedUriIsNotFetchedAgainAndFailedDownloadIsNotCached()
        {
            var play = new Play();
            var source = TempPath();
            var target = TempPath();
            var other = TempPath();
            File.WriteAllText(source, "level data");
            var uri = new Uri(source).AbsoluteUri;
            var missing = new Uri(TempPath()).AbsoluteUri;
            try
            {
                play.Run("download " + uri + " " + target);

                var printed = play.Run("download " + uri + " " + other, "download " + missing + " " + other);

                // A second download of a cached URI reports the first target, not the new one; the
                // failed download that follows leaves neither a file at other nor a cache key.
                Assert.Contains("downloaded " + uri + " to " + target + ": ok", printed);
                Assert.Contains("downloaded " + missing + " to " + other + ": failed", printed);
                Assert.False(File.Exists(other));
                Assert.False(PlayerPrefs.HasKey("FILE_CACHE_" + missing));
            }
            finally
            {
                File.Delete(source);
                File.Delete(target);
                File.Delete(other);
            }
        }
    }
}
