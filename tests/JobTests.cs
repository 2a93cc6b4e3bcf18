using System.IO;
using UnityEngine;
using Xunit;

/// <summary>One test a job, through the player's scenes, frames and commands.</summary>
public class JobTests
{
	[Fact]
	public void launch_reaches_the_lobby_with_config_analytics_and_ads()
	{
		Play.launch();
		Assert.Contains("config.json -> 200", Play.log);
		Assert.Contains("[FA] intro", Play.log);
		Assert.Contains("[Ads] banner loaded", Play.log);
		Assert.Contains("InGameUIMgr/top_/txt_lv_up_dist_: 700M", Play.screen);
		Assert.Contains("InGameUIMgr/btn_start_/label: Start", Play.screen);
		Assert.False(SceneManagement_loaded("logo_intro"));
	}

	static bool SceneManagement_loaded(string _name) { return UnityEngine.SceneManagement.SceneManager.GetSceneByName(_name).isLoaded; }
}
