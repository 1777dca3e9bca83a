using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests
{
    [Fact]
    public void LanguagePlaysItsVoiceHighlightsItsFlagAndIsRestored()
    {
        Play.Start();
        Play.Run("tap lang 2");
        Assert.Contains("[sound] voice_spanish", Play.Log);
        Assert.Equal(1f, Play.Find("Canvas/Spanish").GetComponent<RawImage>().color.a);
        Assert.Equal(80 / 255f, Play.Find("Canvas/English").GetComponent<RawImage>().color.a, 3);
        Assert.Equal(2, PlayerPrefs.GetInt("LANGUAGE"));
        Play.Run("tap game 2", "tap game 99");
        Assert.Equal(2, GameHelper.IDIOMA);
    }
}
