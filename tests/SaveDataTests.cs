/*
 * Tests that GameData values survive a save-then-load cycle, and that loading a player file which
 * holds some other serialized type throws. Both tests act on the shared GameData.savedData
 * instance.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

// GameData's three files round-trip; an unexpected type is refused.
public class SaveDataTests : Game
{
    [Fact]
    public void TheThreeFilesRoundTrip()
    {
        GameData data = GameData.savedData;
        data.NumberOfTurnsAllowedAbovePar = 7;
        data.chooseBallsColor = true;
        data.PhysicsRefreshRate = 0.02f;
        data.customLevelList = new List<CustomLevel> { new CustomLevel { customLevelList = new List<int> { 5, -3 } } };
        data.Save();
        data.SavePerformanceSettings();
        data.SaveCustomLevels();
        // Each saved field is changed to a different value, so the asserts can only pass if the
        // Load calls read the values back from the files.
        data.NumberOfTurnsAllowedAbovePar = 3;
        data.chooseBallsColor = false;
        data.PhysicsRefreshRate = 0;
        data.customLevelList = new List<CustomLevel>();

        // For example, NumberOfTurnsAllowedAbovePar goes from 7 when saved, to 3 in memory, then
        // back to 7 after Load.
        data.Load();
        data.LoadPerformanceSettings();
        data.LoadCustomLevels();

        Assert.Equal(7, data.NumberOfTurnsAllowedAbovePar);
        Assert.True(data.chooseBallsColor);
        Assert.Equal(0.02f, data.PhysicsRefreshRate);
        Assert.Equal(new[] { 5, -3 }, data.customLevelList[0].customLevelList);
    }

    [Fact]
    public void AFileHoldingAnotherTypeIsRefused()
    {
        // Overwrites playerInfo.dat with a serialized dictionary, so the file holds a type other
        // than the one Load reads.
        using (FileStream file = System.IO.File.Create(File("playerInfo.dat")))
            new BinaryFormatter().Serialize(file, new Dictionary<string, int> { ["tutorial"] = 1 });

        Assert.Throws<SerializationException>(() => GameData.savedData.Load());
    }
}
