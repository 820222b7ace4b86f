public enum BalloonStates
{
	GoingUp,
	GoingDown,
	Dead,
	Reviving
}
