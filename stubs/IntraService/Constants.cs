// Replacement of the services SDK's item, key, code and analytics names that the game uses.
public static class OWN
{
	public enum SKIN
	{
		Default,
		Mario,
		Sonic,
		Link,
		HomerSimpson,
		JackSkellington,
		Sally,
		Boomy,
		Cat,
		Harley,
		Pikachu,
		Sailor,
		Vader,
		Wolverine
	}

	public enum LEVEL
	{
		Default
	}
}

public static class KEY
{
	public enum InAPP_ITEM
	{
		da_coins_tier_1 = 1,
		da_coins_tier_3 = 3,
		da_coins_tier_6 = 6
	}

	public enum GameCenter_Leaderboard_Itens
	{
		Leader
	}
}

public static class CTE
{
	public enum InAPP_CODE
	{
		CB_STORE_REDEEM
	}

	public struct APP_INFO_STRUCT
	{
		public string descr;
		public string url_icon;
		public string url_site;
	}
}

public static class ANA
{
	public enum PPref
	{
		GameScore,
		GameSkin,
		GameContinue,
		SoundOn,
		UpdatedHighscore,
		GameHighscore,
		LastChunk,
		GameCoins
	}
}
