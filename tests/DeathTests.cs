using System.Linq;
using UnityEngine;
using Xunit;

public class DeathTests
{
	private static AudioSource Source(string name)
	{
		return Play.Get<AudioSource>(Service<SoundManager>.Instance, name);
	}

	[Fact]
	public void ACoinIsSoundedCountedHiddenAndBackWhenItsChunkIsUsedAgain()
	{
		Scene scene = Play.Start();
		scene.Execute("scene Gameplay");
		scene.Execute("up");
		Assert.Contains("coins=1", Play.WaitUntil(scene, status => !status.Contains("coins=0")));
		Assert.True(Source("coinSource").isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt(Service<Hub>.Instance.coinsPlayerPrefsKey));
		ScenarioChunk collected = Play.Chunks(scene.Scenarios[1]).Single(chunk => chunk.chunkType == ScenarioChunksTypes.Chunk1 && !chunk.transform.GetChild(0).gameObject.activeSelf);

		Play.WaitUntil(scene, status => collected.gameObject.activeSelf && collected.rectTransform.anchoredPosition.y > Service<Balloon>.Instance.rectTransform.anchoredPosition.y);
		Assert.True(collected.transform.GetChild(0).gameObject.activeSelf);
	}

	[Fact]
	public void AnEnemyKillsTheBalloonAndTheOneContinueRevivesIt()
	{
		Scene scene = Play.ClimbIntoAnEnemy();
		int score = Service<ScoreManager>.Instance.currentScore;
		Assert.Contains("state=Continue scene=Gameplay balloon=Dead", scene.Status());
		Assert.True(Source("popSource").isPlaying);
		Assert.Equal(score, Service<Database>.Instance.Photos.Single().Score);
		ScenarioChunk[] chunks = Play.Chunks(scene.Scenarios[1]);
		int deadly = System.Array.FindIndex(chunks, chunk => chunk.chunkType == ScenarioChunksTypes.Chunk2 && chunk.rectTransform.anchoredPosition.y < Service<Balloon>.Instance.rectTransform.anchoredPosition.y);
		Assert.All(Enumerable.Range(0, chunks[deadly - 1].transform.childCount), i => Assert.False(chunks[deadly - 1].transform.GetChild(i).gameObject.activeSelf));

		Assert.Contains("scene=Gameplay", scene.Execute("wait 59"));
		Assert.Contains("scene=Continue balloon=Dead", scene.Execute("wait 1"));
		Assert.Contains("balloon=Reviving", scene.Execute("scene Gameplay"));
		Assert.Contains("state=Gameplay scene=Gameplay balloon=GoingDown", Play.WaitUntil(scene, status => !status.Contains("Reviving"), 100));
		scene.Execute("release");
		scene.Execute("up");
		Assert.Contains("balloon=GoingUp", scene.Execute("wait 1"));
	}

	[Fact]
	public void TouchesWhileDeadDoNothing()
	{
		Scene scene = Play.ClimbIntoAnEnemy();
		int coins = Service<CoinsManager>.Instance.coinsAmount;
		ScenarioChunk[] chunks = Play.Chunks(scene.Scenarios[1]);
		GameObject coin = chunks.First(chunk => chunk.chunkType == ScenarioChunksTypes.Chunk1 && chunk.transform.GetChild(0).gameObject.activeSelf).transform.GetChild(0).gameObject;

		coin.transform.position = Service<Balloon>.Instance.transform.position;
		scene.Execute("wait 1");
		Assert.True(coin.activeSelf);
		Assert.Equal(coins, Service<CoinsManager>.Instance.coinsAmount);
		Assert.Contains("state=Continue", scene.Status());
	}

	[Fact]
	public void ASecondDeathEndsTheRunAndGameOverReportsAndKeepsIt()
	{
		Scene scene = Play.ClimbIntoAnEnemy();
		scene.Execute("wait 60");
		scene.Execute("scene Gameplay");
		Play.WaitUntil(scene, status => status.Contains("state=Gameplay"));
		scene.Execute("release");
		scene.Execute("up");
		Play.WaitUntil(scene, status => status.Contains("balloon=Dead"));
		int score = Service<ScoreManager>.Instance.currentScore, coins = Service<CoinsManager>.Instance.coinsAmount;
		Assert.Contains("state=Continue scene=Gameplay", scene.Execute("wait 59"));

		string told = "";
		Service<GameManager>.Instance.OnGameStateChanged += state => told += state + " ";
		string output = Play.Output(() => scene.Execute("wait 1"));
		Assert.Equal("PreGame EndGame ", told);
		Assert.Contains(string.Format("[analytics] Gameplay GameScore={0} GameSkin=Bloomy GameContinue=True SoundOn=True UpdatedHighscore=True GameHighscore={0} LastChunk=Chunk2 GameCoins={1}", score, coins), output);
		Assert.Contains("[leaderboard] Leader best=" + score, output);
		Assert.Contains("[recording] stopped", output);
		Assert.Contains("state=PreGame scene=Gameover balloon=GoingDown", scene.Status());
		Assert.Contains(string.Format("score=0 best={0} coins={1}", score, coins), scene.Status());
		Assert.All(scene.Scenarios, scenario => Assert.Equal(new[] { 0, 1, 2 }, Play.Chunks(scenario).Select(chunk => chunk.chunkIndex)));
		Assert.InRange(Service<Balloon>.Instance.rectTransform.anchoredPosition.y, -20, 20);

		scene.Execute("scene Gameplay");
		scene.Execute("up");
		Assert.Contains("score=3 ", scene.Execute("wait 40"));
		Assert.True(Source("gameMusicSource").isPlaying);
		Assert.False(Source("menuMusicSource").isPlaying);

		Assert.Contains(string.Format("score=0 best={0} coins={1}", score, coins), Scene.Build().Execute("wait 1"));
	}

	[Fact]
	public void DestroyScenarioGivesEveryLiveChunkBackToItsPool()
	{
		Scene scene = Play.Start();
		scene.Execute("scene Gameplay");
		scene.Execute("up");
		scene.Execute("wait 200");

		foreach(TiledScenario scenario in scene.Scenarios)
		{
			scenario.DestroyScenario();
			Assert.Empty(Play.Chunks(scenario));
		}
		Assert.All(Play.Get<PoolSystem[]>(Service<ChunksInstantiator>.Instance, "pools"), pool => Assert.Equal(0, Play.Get<int>(pool, "pointer")));
	}
}
