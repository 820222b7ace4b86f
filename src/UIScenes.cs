public enum UIScenes
{
	Intro,
	Gameplay,
	Continue,
	Gameover
}
