/*
 * Starts the game once and checks the opening state: the status line after ten frames, each
 * scenario's chunks, the menu music, the default skin's sprites and the database list sizes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartShowsTheIntroWithTheSceneryMusicAndDefaultSkin()
	{
		Scene scene = Play.Start();

		Assert.Equal("frame=10 state=PreGame scene=Intro balloon=GoingDown y=0 score=0 best=0 coins=0 skin=default", scene.Execute("wait 10"));
		// Every scenario holds three chunks. The first scenario opens with the start background
		// and the second with Chunk0.
		Assert.All(scene.Scenarios, scenario => Assert.Equal(3, Play.Chunks(scenario).Length));
		Assert.Equal(ScenarioChunksTypes.StartBackground, Play.Chunks(scene.Scenarios[0])[0].chunkType);
		Assert.Equal(ScenarioChunksTypes.Chunk0, Play.Chunks(scene.Scenarios[1])[0].chunkType);
		Assert.True(Play.Get<AudioSource>(Service<SoundManager>.Instance, "menuMusicSource").isPlaying);
		// 2 marks the default skin as the equipped one.
		Assert.Equal(2, INTRASERVICE.Owned_StoreList(OWN.SKIN.Default, -1));
		Object[] sheet = Resources.LoadAll("PlayerSkins/Default/player");
		Hub hub = Service<Hub>.Instance;
		// Sheet entries 1 to 4 are expected on the balloon, legs, head and line images, in that
		// order.
		Assert.Equal(new[] { sheet[1], sheet[2], sheet[3], sheet[4] }, new[] { hub.playerBallon[0], hub.playerLegs, hub.playerHead, hub.playerLine }.Select(image => image.sprite));
		Database database = Service<Database>.Instance;
		Assert.Equal(new[] { 5, 14, 4 }, new[] { database.Rewards.Count, database.Collectables.Count, database.Purchases.Count });
	}
}
