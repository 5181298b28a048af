/*
 * Drives the start screen and its language menu with simulated key presses, then checks the scene
 * reached, the language loaded and the code stored in DataControl. ToTheLanguageMenu is the shared
 * path and ChooseFrenchFromTheStart extends it; the last test writes a save first, so the same
 * choice resumes the saved level.
 */
using SmartLocalization;
using UnityEngine;
using Xunit;

public class LanguageMenuTests : Play
{
    static void ToTheLanguageMenu()
    {
        Host.LoadSceneNow(Scenes.First);
        Line();
        // Return on the opening screen, with a second of game time before and after, reaches the
        // menu with English selected.
        Line(KeyCode.Return);
        Line();
    }

    static void ChooseFrenchFromTheStart()
    {
        ToTheLanguageMenu();
        // One step right moves the selection from English to French before Space validates it.
        Line(KeyCode.RightArrow);
        Line(KeyCode.Space);
    }

    [Fact]
    public void EnglishIsSelectedFirstSoValidatingAtOnceStartsInEnglish()
    {
        ToTheLanguageMenu();
        Line(KeyCode.Space);
        Assert.Equal("chambre_beginning", ActiveScene);
        Assert.Equal("en", LanguageManager.Instance.LoadedLanguage);
        Assert.Equal("en", DataControl.control.languageCode);
        Assert.Empty(Host.Errors);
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
        // Once a language is chosen, the saved level name replaces the default first scene:
        // level1_2 instead of chambre_beginning.
        DataControl.control.nomLevel = "level1_2";
        DataControl.control.Save();

        Scenes.Register();
        ChooseFrenchFromTheStart();
        Assert.Equal("level1_2", ActiveScene);
    }
}
