/// <summary>
/// The run's states. PreGame is not the default value, so the first change to it runs its enter hook.
/// </summary>
public enum GameStates
{
	PreGame = 1,
	Gameplay,
	Continue,
	EndGame
}
