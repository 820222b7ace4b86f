using UnityEngine;

/// <summary>
/// The run's score and the high score, which already includes the running score and is kept in PlayerPrefs.
/// </summary>
public class ScoreManager : Service<ScoreManager>
{
	private const string highscorePlayerPrefsKey = "Highscore";

	public int currentScore { get; private set; }

	public int highscore { get; private set; }

	private void Awake()
	{
		highscore = PlayerPrefs.GetInt(highscorePlayerPrefsKey);
	}

	public void ResetCurrentScore()
	{
		currentScore = 0;
	}

	public void AddScore(int amount)
	{
		currentScore += amount;

		if(currentScore > highscore)
			highscore = currentScore;
	}

	public void SaveScore()
	{
		PlayerPrefs.SetInt(highscorePlayerPrefsKey, highscore);
	}
}
