/*
 * Checks that a device token and the constants model survive a save and a fresh read from disk.
 */
using System.Collections.Generic;
using System.IO;
using drataVio.core;
using drataVio.models;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class FileSerializerTests
    {
        [Fact]
        public void DeviceTokenIsSavedLoadedAndDeleted()
        {
            var udid = DeviceIdentifier.UdidType.OWN_RANDOM;
            Assert.Equal("", new DeviceIdentifier(udid, "u1").GetToken());
            new DeviceIdentifier(udid, "u1").MaybeUpdate("token1");
            // A new instance must find token1 in storage, so MaybeUpdate has to persist it, not
            // only keep it in the first object.
            var reread = new DeviceIdentifier(udid, "u1");
            Assert.Equal("token1", reread.GetToken());
            reread.Delete();
            Assert.Equal("", new DeviceIdentifier(udid, "u1").GetToken());
        }

        [Fact]
        public void SaveOneReplacesOtherVersionsFiles()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "data")).FullName;
            // A file of another app version, which the save below must remove.
            File.WriteAllText(Path.Combine(folder, "constants-0.9.data"), "{}");
            new Constants { requestSlowSeconds = 7, units = new Dictionary<string, Constants.Unit>() }.SaveToFile();
            Assert.Equal(7, Constants.TryReadFromFile().requestSlowSeconds);
            // Only the current APP_VERSION's file is left in the folder.
            Assert.Equal(new[] { "constants-" + drataVio.App.APP_VERSION + ".data" },
                System.Array.ConvertAll(Directory.GetFiles(folder, "constants*.data"), Path.GetFileName));
        }
    }
}
