/// <summary>
/// Values of Config.Step that the code compares with.
/// </summary>
public static class RaceStep {

	public const int Playing = 1;
	public const int WaitPlayer = 5;
}
