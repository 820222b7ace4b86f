using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
	/// <summary>
	/// Reads integer fields from a status line in the order the names are given, e.g. "y=2100
	/// score=21" with ("y", "score") gives [2100, 21]. A missing field makes First throw, and a
	/// non-integer value makes int.Parse throw.
	/// </summary>
	private static int[] Numbers(string status, params string[] names)
	{
		return names.Select(name => int.Parse(status.Split(' ').First(word => word.StartsWith(name + "=")).Substring(name.Length + 1))).ToArray();
	}

	[Fact]
	public void ARunClimbsScoresAndFallsBackWithTheSceneryFollowing()
	{
		Scene scene = Play.Start();
		string output = Play.Output(() => scene.Execute("scene Gameplay"));
		Assert.Contains("[recording] started", output);
		Assert.Contains("[plays] ", output);
		scene.Execute("up");
		string top = scene.Execute("wait 200");
		Assert.Contains("state=Gameplay scene=Gameplay balloon=GoingUp", top);
		int[] atTop = Numbers(top, "y", "score", "best", "coins");
		Assert.True(atTop[0] > 2000 && atTop[1] > 20, top);
		// On the first run the best score follows the score upward.
		Assert.Equal(atTop[1], atTop[2]);
		Assert.Equal(1, atTop[3]);
		Vector2 level = Service<LevelMovement>.Instance.transform.localPosition;
		// The level shifts so that the balloon's height plus the level offset stays within the
		// screen.
		Assert.InRange(level.y + atTop[0], 0, Screen.height);
		// The first scenario moves at half the level's offset, compared to 3 decimal places.
		Assert.Equal(-level.y * 0.5f, scene.Scenarios[0].transform.localPosition.y, 3);

		scene.Execute("release");
		string bottom = scene.Execute("wait 400");
		Assert.Contains("balloon=GoingDown", bottom);
		int[] atBottom = Numbers(bottom, "y", "score");
		Assert.InRange(atBottom[0], -20, 20);
		// Falling back never takes points away.
		Assert.Equal(atTop[1], atBottom[1]);
		Assert.True(Play.Get<AudioSource>(Service<SoundManager>.Instance, "gameMusicSource").isPlaying);
		Assert.False(Play.Get<AudioSource>(Service<SoundManager>.Instance, "menuMusicSource").isPlaying);
		foreach(TiledScenario scenario in scene.Scenarios)
		{
			ScenarioChunk[] chunks = Play.Chunks(scenario);
			Assert.Equal(3, chunks.Length);
			Assert.Equal(new[] { 0, 1, 2 }, chunks.Select(chunk => chunk.chunkIndex));
			// The lowest chunk must start at or below the balloon, or at 0 while the balloon is
			// above ground.
			Assert.True(chunks[0].rectTransform.anchoredPosition.y + scenario.transform.localPosition.y <= Math.Max(atBottom[0], 0));
		}
	}

	[Fact]
	public void ClimbingBackToAHeightAlreadyPaidAddsNoPoints()
	{
		Scene scene = Play.Start();
		scene.Execute("scene Gameplay");
		scene.Execute("up");
		Assert.Equal(3, Numbers(scene.Execute("wait 40"), "score")[0]);
		scene.Execute("release");
		scene.Execute("wait 150");
		scene.Execute("up");

		string again = scene.Execute("wait 40");
		// Back at the same height as the first 40 frames, so the score must not change until that
		// height is passed.
		Assert.InRange(Numbers(again, "y")[0], 300, 399);
		Assert.Equal(3, Numbers(again, "score")[0]);
		// Ten more frames go above the earlier peak, and only then is a point added.
		Assert.Equal(4, Numbers(scene.Execute("wait 10"), "score")[0]);
	}

	[Fact]
	public void ScenariosRecycleOnTopAndRebuildBelowInBothKinds()
	{
		Scene scene = Play.Start();
		ConstantOrderTiledScenario obstacles = (ConstantOrderTiledScenario)scene.Scenarios[1];
		RandomTiledScenario borders = (RandomTiledScenario)scene.Scenarios[2];
		ScenarioChunksTypes[] types = Play.Chunks(obstacles).Select(chunk => chunk.chunkType).ToArray();

		foreach(TiledScenario scenario in new TiledScenario[] { obstacles, borders })
		{
			scenario.CreateChunkOnTop(Play.Chunks(scenario)[0]);
			// Chunks are 1280 high, so recycling the bottom chunk to the top moves the column from
			// 0/1280/2560 to 1280/2560/3840.
			Assert.Equal(new[] { 1280f, 2560f, 3840f }, Play.Chunks(scenario).Select(chunk => chunk.rectTransform.anchoredPosition.y));
			Assert.Equal(new[] { 1, 2, 3 }, Play.Chunks(scenario).Select(chunk => chunk.chunkIndex));

			scenario.CreateChunkOnBottom(Play.Chunks(scenario)[2]);
			Assert.Equal(new[] { 0f, 1280f, 2560f }, Play.Chunks(scenario).Select(chunk => chunk.rectTransform.anchoredPosition.y));
			Assert.Equal(new[] { 0, 1, 2 }, Play.Chunks(scenario).Select(chunk => chunk.chunkIndex));

			// Climbing again numbers on from the removed chunk.
			scenario.CreateChunkOnTop(Play.Chunks(scenario)[0]);
			Assert.Equal(new[] { 1, 2, 3 }, Play.Chunks(scenario).Select(chunk => chunk.chunkIndex));
			scenario.CreateChunkOnBottom(Play.Chunks(scenario)[2]);

			// The start chunks are never recycled from below.
			scenario.CreateChunkOnBottom(Play.Chunks(scenario)[2]);
			Assert.Equal(3, Play.Chunks(scenario).Length);
		}
		// Recycling in both directions brings the constant-order obstacles back to their starting
		// types.
		Assert.Equal(types, Play.Chunks(obstacles).Select(chunk => chunk.chunkType));
	}

	[Fact]
	public void TheObstaclesSecondTierOpensOnceTheScoreReachesItsMinimum()
	{
		Scene scene = Play.Start();
		TiledScenario obstacles = scene.Scenarios[1];
		Func<ScenarioChunksTypes[]> drawTen = () => Enumerable.Range(0, 10).Select(i =>
		{
			obstacles.CreateChunkOnTop(Play.Chunks(obstacles)[0]);
			return Play.Chunks(obstacles)[2].chunkType;
		}).ToArray();

		// Together the two calls reach 40, the score at which Chunk2 may first appear. Each draw
		// recycles ten times and records the new top chunk.
		Service<ScoreManager>.Instance.AddScore(39);
		Assert.DoesNotContain(ScenarioChunksTypes.Chunk2, drawTen());
		Service<ScoreManager>.Instance.AddScore(1);
		Assert.Contains(ScenarioChunksTypes.Chunk2, drawTen());
	}

	[Fact]
	public void APoolThatRunsOutGrowsByItsStep()
	{
		Play.Start();
		ChunksInstantiator instantiator = Service<ChunksInstantiator>.Instance;
		// Pools are indexed by the chunk type cast to int.
		PoolSystem coins = Play.Get<PoolSystem[]>(instantiator, "pools")[(int)ScenarioChunksTypes.Chunk1];
		Assert.Equal(2, Play.Get<ScenarioChunk[]>(coins, "poolItems").Length);

		ScenarioChunk[] more = { instantiator.Instantiate(ScenarioChunksTypes.Chunk1), instantiator.Instantiate(ScenarioChunksTypes.Chunk1) };
		// Two more requests leave the Chunk1 pool at 4 items.
		Assert.Equal(4, Play.Get<ScenarioChunk[]>(coins, "poolItems").Length);
		Assert.All(more, chunk => Assert.True(chunk.gameObject.activeSelf && chunk.chunkType == ScenarioChunksTypes.Chunk1));
		Assert.NotSame(more[0], more[1]);
	}
}
