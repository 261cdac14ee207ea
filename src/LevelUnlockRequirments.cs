using UnityEngine;

/// <summary>
/// Pairs a gating level with the points and stars needed to unlock a target level.
/// </summary>
public class LevelUnlockRequirments
{
	public LevelParams level;
	public int points;
	public int stars;
	
	public LevelUnlockRequirments(LevelParams lvl, int pointsToUnlock, int starsToUnlock)
	{
		level = lvl;
		points = pointsToUnlock;
		stars = starsToUnlock;
	}
}
