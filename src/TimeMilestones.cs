/// <summary>
/// Play-time thresholds in seconds, reported once each.
/// </summary>
public static class TimeMilestones {
	private static readonly int[] milestones = { 300, 900, 1800, 3600, 7200, 14400, 28800, 57600 };

	/// <summary>
	/// True when the milestone after lastMilestoneIndex exists and has been reached.
	/// </summary>
	public static bool getNextMilestonePassed(int lastMilestoneIndex, int totalSecondsPlayed) {
		int next = lastMilestoneIndex + 1;
		return next >= 0 && next < milestones.Length && totalSecondsPlayed >= milestones[next];
	}
}
