/*
 * Checks the splash screen. It shows both save notices and leaves for language_menu on Return, but
 * it ignores a Return pressed right after the scene loads and stays on splashScreen.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void SplashScreenShowsTheSaveNoticesAndLeavesForTheLanguageMenu()
    {
        Host.LoadSceneNow(Scenes.First);
        Line();
        Assert.Equal("This game saves your progress automatically.", GameObject.Find("TextSave").GetComponent<Text>().text);
        Assert.Equal("Do not quit while the saving icon is shown.", GameObject.Find("TextSave2").GetComponent<Text>().text);
        Line(KeyCode.Return);
        Assert.Equal("language_menu", ActiveScene);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SplashScreenIgnoresAKeyDuringItsFirstHalfSecond()
    {
        Host.LoadSceneNow(Scenes.First);
        Line(KeyCode.Return);
        Line();
        Assert.Equal("splashScreen", ActiveScene);
    }
}
