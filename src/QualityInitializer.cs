using UnityEngine;

/// <summary>
/// Picks the quality level and applies it. Only androidSettings is used to choose the level.
/// </summary>
public class QualityInitializer : MonoBehaviour {

	public QualityIOSSettings iosSettings;
	public QualityAndroidSettings androidSettings;
	
	/// Default quality which will be taken by a game to initialize it first time
	/// Also when we switch between levels we use this quality
	public int defaultQuality = 0;

	public int qualityMaxLevel = 2; // maximum allowable level

	public int getDeviceQuality(){
		// Asks androidSettings on every platform, so it must be assigned even on iOS builds.
		return androidSettings.AutoChooseQualityLevel(qualityMaxLevel);
	}

	public void applyQuality(int qual){
		QualitySettings.SetQualityLevel(qual);
		// Level 0 caps the frame rate at 30 fps, and every other level targets 60 fps.
		if(qual == 0) Application.targetFrameRate = 30;
		else Application.targetFrameRate = 60;
	}

	public void applyQualityIfDifferent(int qual){
		int cur = QualitySettings.GetQualityLevel();
		// Skips the reapply, and the frame rate reset with it, when the level is already active.
		if(cur != qual) applyQuality(qual);
	}
}
