/*
 * Tests the save system. The first test writes progress, level stats and sound settings, reloads
 * the first scene and checks that each value came back. It then erases the data and checks that
 * both files and DataControl.control are gone. The second test writes a save file of the wrong
 * type and expects Load to throw SerializationException. It then checks that a later level start
 * writes a readable save over that file. Both tests load Scenes.First first and rely on that load
 * to set DataControl.control.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class SaveTests : Play
{
    [Fact]
    public void ProgressStatsAndVolumesSurviveARestartAndEraseRemovesThem()
    {
        Host.LoadSceneNow(Scenes.First);
        Line();
        DataControl data = DataControl.control;
        // Each value set here is checked again after the reload. A field that any of the three
        // save calls fails to keep therefore fails its own assertion.
        data.nomLevel = "level2_3";
        data._listSong.Add("surviving");
        data._nbLevelsFinished[1] = 7;
        data._secretsFind[10] = true;
        data._dicoData.Add("level2_3", new DataControl.LevelData { name = "level2_3", Time = 42.5f, Deaths = 3 });
        SoundControl.control.volumeMusic = 0.3f;
        SoundControl.control.nameMusicChambre = "Home_radio";
        // All three saves run before the scenes are re-registered and reloaded, so the values set
        // above are already on disk when the first scene starts again.
        data.Save();
        data.SaveDataBeta();
        SoundControl.control.Save();

        Scenes.Register();
        Host.LoadSceneNow(Scenes.First);
        Line();
        // data is read again after the reload because the assertions must see the object that the
        // reload placed in DataControl.control, not the one the values were saved from.
        data = DataControl.control;
        Assert.Equal("level2_3", data.nomLevel);
        Assert.Equal(new[] { "surviving" }, data._listSong);
        Assert.Equal(7, data._nbLevelsFinished[1]);
        Assert.True(data._secretsFind[10]);
        Assert.Equal(3, data._dicoData["level2_3"].Deaths);
        // 42.5 is exactly representable as a float, so exact equality after the round trip is a
        // fair check.
        Assert.Equal(42.5f, data._dicoData["level2_3"].Time);
        Assert.Equal(0.3f, SoundControl.control.volumeMusic);
        Assert.Equal("Home_radio", SoundControl.control.nameMusicChambre);

        data.EraseData();
        Line();
        // After EraseData, both the binary save and the level XML must be gone, and
        // DataControl.control must compare equal to null.
        Assert.False(File.Exists(Path.Combine(dataPath, "data.dat")));
        Assert.False(File.Exists(Path.Combine(dataPath, "dataLevels.xml")));
        Assert.True(DataControl.control == null);
    }

    [Fact]
    public void ASaveHoldingAnotherTypeIsRefused()
    {
        Host.LoadSceneNow(Scenes.First);
        Line();
        // The file holds a List<string>, which is not the game's save type, so Load must refuse it
        // with SerializationException.
        using (FileStream file = File.Create(Path.Combine(dataPath, "data.dat")))
        {
            new BinaryFormatter().Serialize(file, new System.Collections.Generic.List<string> { "level1_1" });
        }
        Assert.Throws<SerializationException>(() => DataControl.control.Load());

        // The refused file is closed, so the next level start saves over it.
        LevelScene.Register("level1_1", 1, 1);
        Host.LoadSceneNow("level1_1");
        Host.Run(0.1f);
        // This Load runs after the level has started and a tenth of a second has passed. nomLevel
        // reading back as level1_1, with Host.Errors empty, shows that the refused file was
        // replaced without a failed write.
        DataControl.control.Load();
        Assert.Equal("level1_1", DataControl.control.nomLevel);
        Assert.Empty(Host.Errors);
    }
}
