/// <summary>
/// Five choices: none, or one of top, down, left and right.
/// </summary>
public enum SlideAnimation {
	none,
	top,
	down,
	left,
	right
}
