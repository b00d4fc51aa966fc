/// <summary>
/// Holds two shared integer stage settings as static fields.
/// </summary>
public class LogicConstants {
	public static int kMaxStage = 100;
	public static int kNumStageInPage = 25;
}
