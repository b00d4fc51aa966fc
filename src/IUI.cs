/// <summary>
/// Panel contract: a depth, and a back-key handler returning a flag.
/// </summary>
public interface IUI {
	int GetDepth();

	bool OnBackPressed();
}
