/*
 * Runs the game state machine that moves through PreGame, Gameplay, Continue and EndGame, mostly
 * in answer to UI scene changes. PreGame builds five scenario layers and spawns the balloon;
 * Continue kills the balloon and offers one revive; EndGame reports analytics, saves the score,
 * tears everything down and falls straight back into PreGame. Listeners get each new state through
 * OnGameStateChanged.
 */
using System;

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : Service<GameManager>
{
	public Action<GameStates> OnGameStateChanged;

	[SerializeField]
	private TiledScenario backgroundScenario;

	[SerializeField]
	private TiledScenario obstaclesScenario;

	[SerializeField]
	private TiledScenario bordersScenario;

	[SerializeField]
	private TiledScenario colorsScenario;

	[SerializeField]
	private TiledScenario overlayScenario;

	public GameStates currentState { get; private set; }

	private int continueCount;

	private int coinsOnStart;

	private GameAnalytics analytics;

	private void Start()
	{
		INTRASERVICE.PushNotification_SetAutoServerEchoMsg ("automsg", "Come back and escape the darkness!", "5");

		// Pools are created before the first PreGame, which builds scenarios from them.
		Service<ChunksInstantiator>.Instance.CreatePools();
		ChangeState(GameStates.PreGame);

		Service<UIScene>.Instance.OnChanged += OnSceneChanged;
	}

	private void OnSceneChanged(UIScenes scene)
	{
		switch(scene)
		{
		case UIScenes.Gameplay:
			// Reaching the Gameplay scene starts a new game only from PreGame; from any other
			// state it is taken as the player's revive.
			if(currentState == GameStates.PreGame)
			{
				StartGame();
			}
			else
			{
				Continue();
			}
			break;
			
		case UIScenes.Intro:
		case UIScenes.Gameover:
			ChangeState(GameStates.EndGame);
			break;
		}
	}

	public void StartGame()
	{
		if (INTRASERVICE.Everyplay_IsRecordingReady ()) {
			INTRASERVICE.Everyplay_Start ();
		}
		
		INTRASERVICE.Ajax_NewPlay();
		ChangeState(GameStates.Gameplay);
	}

	public void ChangeState(GameStates newState)
	{
		if(newState == currentState)
		{
			return;
		}
		
		// The event fires after the enter handler; because OnEndGame itself changes to PreGame,
		// listeners hear PreGame before EndGame, and currentState is already PreGame when the
		// EndGame call goes out.
		currentState = newState;

		switch(currentState)
		{
		case GameStates.PreGame:
			OnPreGame();
			break;
		case GameStates.Gameplay:
			OnGameplay();
			break;
		case GameStates.Continue:
			OnContinue();
			break;
			
		case GameStates.EndGame:
			OnEndGame();
			break;
		}

		if(OnGameStateChanged != null)
			OnGameStateChanged(newState);
	}
	
	private void OnPreGame()
	{
		Service<SoundManager>.Instance.PlayMenuMusic(true);
		analytics = new GameAnalytics ();
		continueCount = 0;
		coinsOnStart = Service<CoinsManager>.Instance.coinsAmount;
		Service<ScoreManager>.Instance.ResetCurrentScore();
		backgroundScenario.ResetPossibleChunks();
		backgroundScenario.CreateScenario(ScenarioChunksTypes.StartBackground);
		obstaclesScenario.ResetPossibleChunks();
		obstaclesScenario.CreateScenario(ScenarioChunksTypes.Chunk0);
		bordersScenario.ResetPossibleChunks();
		bordersScenario.CreateScenario();
		colorsScenario.ResetPossibleChunks();
		colorsScenario.CreateScenario();
		overlayScenario.ResetPossibleChunks();
		overlayScenario.CreateScenario();
		Service<Balloon>.Instance.Spawn();
	}
	
	private void OnGameplay()
	{
		Service<SoundManager>.Instance.PlayGameMusic(true);
	}
	
	private void OnContinue()
	{
		Service<Balloon>.Instance.Die();

		// Only one revive per game: the first death opens the Continue screen, a second goes to
		// Gameover, each after one second.
		if(continueCount > 0)
		{
			// Invoke looks methods up by name, so renaming EndGame or PromptContinue breaks these
			// calls.
			Invoke("EndGame",1);
		}
		else
		{
			continueCount++;
			Invoke("PromptContinue",1);
		}
	}
	
	private void PromptContinue()
	{
		Service<UIScene>.Instance.Scene = UIScenes.Continue;
	}
	
	private void Continue()
	{
		// The balloon sets Gameplay again itself once its revive animation ends.
		Service<Balloon>.Instance.ChangeState(BalloonStates.Reviving);
	}
	
	private void EndGame()
	{
		Service<UIScene>.Instance.Scene = UIScenes.Gameover;
	}
	
	private void OnEndGame()
	{
		analytics.score = Service<ScoreManager>.Instance.currentScore;
		analytics.highscore = Service<ScoreManager>.Instance.highscore;
		// Counts as a new highscore whenever the score equals the stored highscore; sound counts
		// as on only at full volume.
		analytics.newHighscore = analytics.score == analytics.highscore;
		analytics.soundOn = AudioListener.volume == 1;
		analytics.usedContinue = continueCount > 0;
		// Coins earned this game, against the amount noted at PreGame.
		analytics.coinsPerGame = Service<CoinsManager>.Instance.coinsAmount - coinsOnStart;
		analytics.skin = Service<Database>.Instance.SelectedPlayerSkin.Name;
		analytics.Send();
		INTRASERVICE.GameCenter_LeaderboardSet (KEY.GameCenter_Leaderboard_Itens.Leader, Service<ScoreManager>.Instance.highscore);
		
		if(INTRASERVICE.Everyplay_IsRecordingReady())
		{
			INTRASERVICE.Everyplay_Stop();
		}
		
		Service<ScoreManager>.Instance.SaveScore();
		Service<SoundManager>.Instance.PlayMenuMusic(true);
		// Scenarios are torn down before their objects are recycled and memory is freed, then
		// PreGame builds the next run.
		backgroundScenario.DestroyScenario();
		obstaclesScenario.DestroyScenario();
		bordersScenario.DestroyScenario();
		colorsScenario.DestroyScenario();
		overlayScenario.DestroyScenario();
		Service<ChunksInstantiator>.Instance.RecycleAllObjects();
		Service<MemoryService>.Instance.FreeMemory();
		ChangeState(GameStates.PreGame);
	}

	public void SetLastChunk(GameObject chunk)
	{
		analytics.lastChunk = chunk.name;
		// Every child of the chunk the obstacles scenario returns as previous to the hit chunk is
		// hidden.
		ScenarioChunk ch = obstaclesScenario.GetPreviousChunk (chunk.GetComponent<ScenarioChunk>());
		for (int i = 0; i < ch.transform.childCount; i++) {
			ch.transform.GetChild(i).gameObject.SetActive(false);
		}
	}

	public IEnumerator TakePhoto()
	{
		// Waiting for the end of the frame lets ReadPixels read a finished frame.
		yield return new WaitForEndOfFrame();
		// The photo is a square whose side is the smaller screen dimension.
		int screenSize = Mathf.Min(Screen.width,Screen.height);

		Texture2D texture = new Texture2D(screenSize,screenSize, TextureFormat.RGB24,false);

		Vector3 pos = Camera.main.WorldToScreenPoint(Service<Balloon>.Instance.transform.position);

		// The window's lower edge sits 0.6 of a side below the balloon, kept so the window stays on
		// the screen.
		float yPosition = Mathf.Clamp(pos.y - texture.height*0.6f,0,Screen.height - screenSize);
		
		if(Screen.width > Screen.height)
		{
			// In landscape the square is centred horizontally and starts at the bottom row.
			texture.ReadPixels(new Rect(Screen.width*0.5f - screenSize*0.5f, 0, screenSize,screenSize), 0, 0);
		}
		else
		{
			// In portrait it follows the balloon: on 1080 by 1920 with the balloon at y 900, the
			// square starts at 900 - 648 = 252.
			texture.ReadPixels(new Rect(0, yPosition, screenSize,screenSize), 0, 0);
		}
		
		texture.Apply();
		
		// The list is cleared first, so it holds only the latest photo.
		Service<Database>.Instance.Photos.Clear();
		Service<Database>.Instance.Photos.Add(new PhotoData{Texture = texture, Score = Service<ScoreManager>.Instance.currentScore});
	}
}
