using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LookTests
{
	private static float X(GameObject gameObject)
	{
		return ((RectTransform)gameObject.transform).anchoredPosition.x;
	}

	[Fact]
	public void AnEnemySwingsAroundItsSpotAndSoundsOnceACycle()
	{
		Play.Start();
		GameObject enemy = Play.Enemy();
		AudioSource sound = enemy.GetComponent<AudioSource>();
		List<float> xs = new List<float> { X(enemy) };
		int plays = 0;

		for(int frame = 0; frame < 240; frame++)
		{
			Engine.Frame();
			Assert.NotEqual(xs[xs.Count - 1], X(enemy));
			xs.Add(X(enemy));
			if(sound.isPlaying)
			{
				plays++;
				sound.Stop();
			}
		}
		Assert.InRange(xs.Min(), -200.01f, -199);
		Assert.InRange(xs.Max(), 199, 200.01f);
		Assert.Equal(2, plays);
	}

	[Fact]
	public void AZeroDistanceLeavesItsAxisToOthers()
	{
		Play.Start();
		RectTransform enemy = (RectTransform)Play.Enemy().transform;
		enemy.anchoredPosition = new Vector2(enemy.anchoredPosition.x, 123);
		Engine.Run(10);
		Assert.Equal(123, enemy.anchoredPosition.y);
	}

	[Fact]
	public void FacingUpFlipsTheYScaleWhileMovingLeft()
	{
		Play.Start();
		GameObject enemy = Play.Enemy();
		typeof(ObstacleMovement).GetField("alwaysFacingUp", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(enemy.GetComponent<ObstacleMovement>(), true);

		Engine.Run(60);
		Assert.InRange(enemy.transform.eulerAngles.z, 90, 270);
		Assert.True(enemy.transform.localScale.y < -0.9f);
		Engine.Run(60);
		Assert.True(enemy.transform.localScale.y > 0.9f);
	}

	[Fact]
	public void TheBalloonSwingsTheHeadFollowsAndAnEnemyPushesTheCharacterAway()
	{
		Scene scene = Play.Start();
		Transform graphic = Service<Hub>.Instance.playerBallon[0].transform;
		scene.Execute("scene Gameplay");
		scene.Execute("up");
		scene.Execute("wait 30");
		Assert.Equal(10, graphic.eulerAngles.z, 2);
		Assert.Equal(scene.BodyParts[0].transform.position, Service<Hub>.Instance.playerHead.transform.position);
		scene.Execute("wait 60");
		Assert.Equal(350, graphic.eulerAngles.z, 2);

		GameObject enemy = Play.Enemy();
		enemy.transform.position = scene.BodyParts[0].transform.position + new Vector3(50, 0, 0);
		Engine.Frame();
		Assert.Equal(new Vector2(-300, 0), scene.BodyParts[0].GetComponent<Rigidbody2D>().velocity);
	}

	[Fact]
	public void BloomSetsItsParametersEachFrame()
	{
		Scene scene = Play.Start();
		Engine.Frame();
		Vector4 parameter = scene.Bloom.BloomMaterial.GetVector("_Parameter");
		Assert.Equal(new Vector4(0, 0, 0.6f, parameter.w), parameter);
		Assert.Equal(0.75f, parameter.w, 4);
		Assert.True(scene.Bloom.enabled);
	}

	[Fact]
	public void BloomWithAnUnsupportedShaderDisablesItself()
	{
		Scene scene = Play.Start();
		scene.Bloom.gameObject.SetActive(false);
		GameObject camera = new GameObject("Camera");
		camera.SetActive(false);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		MobileBloom bloom = camera.AddComponent<MobileBloom>();
		bloom.BloomMaterial = new Material(new Shader { isSupported = false });
		camera.SetActive(true);

		Engine.Frame();
		Assert.False(bloom.enabled);
		Assert.Equal(new Vector4(), bloom.BloomMaterial.GetVector("_Parameter"));
	}
}
