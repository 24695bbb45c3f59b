using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void FirstStartReachesTheMainMenuWithTheFirstLaunchDefaults()
	{
		Game g = new Game();
		Assert.Equal("Main Menu", g.gc.GameState);
		Assert.Equal(10, PlayerPrefs.GetInt("gems"));
		Assert.Equal(6, PlayerPrefs.GetInt("GamesToNextAd"));
		Assert.Equal(1500, PlayerPrefs.GetInt("metersToNextUnlock"));
		Assert.Equal("Levels 0/32", g.Text("Canvas/MainMenu/Main_Menu/Play Levels/Level Label"));
		Assert.Equal("Normal\nMode", g.Text("Canvas/MainMenu/Main_Menu/ModeButton/Text"));
		Assert.Equal("10", g.Text("Canvas/GemMenu/GemCount"));
		Assert.True(Social.localUser.authenticated);
	}
}
