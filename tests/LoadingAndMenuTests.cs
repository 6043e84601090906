using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoadingAndMenuTests
{
    [Fact]
    public void LoadingScreenShowsTheLanguageOfTheLastRunAndBringsUpTheMainScene()
    {
        using (Game game = new Game())
        {
            game.Run("send ScriptsHolder ClickOnLanguage Russian");
            EngineHost.Reset();
            Player.Start(game.dir);
            Player.Frame();
            Text loading = Game.Get<Text>("Canvas/Loading/Text");
            Assert.Equal("Загрузка...", loading.text);
            Assert.Equal(Game.Get<LanguageManagerLoad>("LoadLevel").fallBackFont, loading.font);
            Image bar = Game.Get<LoadLevelMenager>("LoadLevel").progressBar;
            for (int i = 0; i < 10 && Application.loadedLevelName != "Main scene"; i++)
            {
                Player.Frame();
            }
            Assert.Equal("Main scene", Application.loadedLevelName);
            Assert.Equal(0.9f, bar.fillAmount);
            Assert.Equal("MainMenu", Game.MenuName);
        }
    }
}
