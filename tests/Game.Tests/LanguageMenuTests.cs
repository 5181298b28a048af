using SmartLocalization;
using UnityEngine;
using Xunit;

public class LanguageMenuTests : Play
{
    static void ChooseFrenchFromTheStart()
    {
        Host.LoadSceneNow(Scenes.First);
        Line();
        Line(KeyCode.Return);
        Line();
        Line(KeyCode.RightArrow);
        Line(KeyCode.Space);
    }

    [Fact]
    public void ANewGameStartsInTheChosenLanguage()
    {
        ChooseFrenchFromTheStart();
        Assert.Equal("chambre_beginning", ActiveScene);
        Assert.Equal("fr", LanguageManager.Instance.LoadedLanguage);
        Assert.Equal("fr", DataControl.control.languageCode);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheLevelNamedByTheSaveIsResumed()
    {
        Host.LoadSceneNow(Scenes.First);
        Line();
        DataControl.control.nomLevel = "level1_2";
        DataControl.control.Save();

        Scenes.Register();
        ChooseFrenchFromTheStart();
        Assert.Equal("level1_2", ActiveScene);
    }
}
