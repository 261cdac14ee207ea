using UnityEngine;

//This class check device's hardware and tries to make a decision on how to set the game quality
public class QualityIOSSettings : MonoBehaviour{

	/// <summary>
	/// A quality level for each device. Fields with no initializer default to 0.
	/// </summary>
	public int iphone3GS;
	public int iphone4;
	public int iphone4s = 1;	
	public int iphone5 = 2;
	public int iphone5c = 2;
	public int iphone5s = 3;
	public int iphone6 = 3;
	public int iphone6plus = 3;
	public int iphoneNew = 3;
	
	public int ipod4;
	public int ipod5 = 1;
	public int ipodNew = 2;
	
	public int ipad1;
	public int ipad2 = 1;
	public int ipad3 = 1;
	public int ipad4 = 2;
	public int ipadMini1 = 1;
	public int ipadMini2 = 2;
	public int ipadMini3 = 3;
	public int ipadAir = 3;
	public int ipadAir2 = 3;
	public int ipadNew = 3;

	public int defaultOther;    
}
