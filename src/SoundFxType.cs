/// <summary>
/// Identifies one of five sound effects to play.
/// </summary>
public enum SoundFxType {
	kFx1,
	kFx2,
	kFx3,
	kFx4,
	kFx5,
}
