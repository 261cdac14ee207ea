using UnityEngine;

// This class check device's hardware and tries to make a decision on how to set the game quality
public class QualityAndroidSettings : MonoBehaviour{

	/// this is formula predefinied for androind
	public float[] qualityLevelMultiplier={5.0f,30.0f,80.0f,130.0f,200.0f,320.0f};


	/// <summary>
	/// Gives back 0 to 3 from the longer screen side; maxLevel is not used, so the cap is left to
	/// the caller.
	/// </summary>
	public int AutoChooseQualityLevel(int maxLevel){

		// here we make decision
		int level = 0;
		Resolution res = Screen.currentResolution;

		// Above 2200 px a phone gets 3 and a tablet 2; the same screen on a tablet is one level
		// lower throughout.
		if(res.height > 2200 || res.width > 2200){
			if(IsTablet())
				level = 2;
			else
				level = 3;
		}
		else if(res.height >= 1700 || res.width >= 1700){
			if(IsTablet())
				level = 1;
			else
				level = 2;
		}
		else if(res.height >= 1150 || res.width >= 1150){
			if(IsTablet())
				level = 0;
			else
				level = 1;
		}
		else level = 0;
		
		return level;
	}

	private bool IsTablet(){
		// Gives the screen size in inches. If Screen.dpi is 0 this becomes infinity and the device
		// counts as a tablet.
		float w = Screen.width / Screen.dpi;
		float h = Screen.height / Screen.dpi;
		double diagonal = Mathf.Sqrt(Mathf.Pow(w,2)+Mathf.Pow(h,2));

		// For example a 1200x1920 screen at 320 dpi is 3.75 by 6 inches, a 7.08 inch diagonal, so
		// it counts as a tablet.
		if(diagonal >= 6.7f) return true;
		return false;

	}
}
