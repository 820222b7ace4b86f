/// <summary>
/// Carries the results of one finished game and reports them as analytics. Send stores each field's
/// value under its key, then adds every key to the pending pool, then sends the pool under the
/// label Gameplay, so each value must be set before its key is pooled. Fields left unset by
/// GameManager keep their default values.
/// </summary>
public struct GameAnalytics
{
	public int score;
	public string skin;
	public bool usedContinue;
	public bool soundOn;
	public bool newHighscore;
	public int highscore;
	public string lastChunk;
	public int coinsPerGame;
	
	public void Send()
	{
		INTRASERVICE.Analytics_TriggerValueSet(ANA.PPref.GameScore,score);
		INTRASERVICE.Analytics_TriggerValueSet(ANA.PPref.GameSkin,skin);
		INTRASERVICE.Analytics_TriggerValueSet(ANA.PPref.GameContinue,usedContinue);
		INTRASERVICE.Analytics_TriggerValueSet(ANA.PPref.SoundOn,soundOn);
		INTRASERVICE.Analytics_TriggerValueSet(ANA.PPref.UpdatedHighscore,newHighscore);
		INTRASERVICE.Analytics_TriggerValueSet(ANA.PPref.GameHighscore,highscore);
		INTRASERVICE.Analytics_TriggerValueSet(ANA.PPref.LastChunk,lastChunk);
		INTRASERVICE.Analytics_TriggerValueSet(ANA.PPref.GameCoins,coinsPerGame);
		
		INTRASERVICE.Analytics_TriggerPool(ANA.PPref.GameScore);
		INTRASERVICE.Analytics_TriggerPool(ANA.PPref.GameSkin);
		INTRASERVICE.Analytics_TriggerPool(ANA.PPref.GameContinue);
		INTRASERVICE.Analytics_TriggerPool(ANA.PPref.SoundOn);
		INTRASERVICE.Analytics_TriggerPool(ANA.PPref.UpdatedHighscore);
		INTRASERVICE.Analytics_TriggerPool(ANA.PPref.GameHighscore);
		INTRASERVICE.Analytics_TriggerPool(ANA.PPref.LastChunk);
		INTRASERVICE.Analytics_TriggerPool(ANA.PPref.GameCoins);
		
		INTRASERVICE.Analytics_TriggerSendPool("Gameplay");
	}
}
