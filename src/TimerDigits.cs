/*
 * Splits a time in seconds into six digit labels: two for minutes, two for seconds and two for
 * hundredths. For example, 754.5 shows 1 and 2, 3 and 4, then 5 and 0.
 */
using UnityEngine;

public class TimerDigits : MonoBehaviour {
	public UILabel	minutesFirstDigit;
	public UILabel	minutesSecondDigit;
	public UILabel	secondsFirstDigit;
	public UILabel	secondsSecondDigit;
	public UILabel	millisecondsFirstDigit;
	public UILabel	millisecondsSecondDigit;
	
	private void Start() {
		
	}
	
	public void setTimer(float time) {
		int minutesFirst = (int) time / 600;
		int minutesSecond = (int) time / 60 % 10;
		time %= 60.0f;
		int secondsFist = (int) time / 10;
		int secondsSecond = (int) time % 10;
		
		
		// Subtracting the whole seconds times 100 leaves the hundredths, so 34.5 gives 50, which
		// is shown as 5 and 0.
		int millisecondsFirst = ((int) time);
		float temp = (time*100f - millisecondsFirst * 100) / 10;
		int milliFirst = (int) (temp);
		int milliSecond = (int) ((time*100f - millisecondsFirst*100) % 10);
		
		minutesFirstDigit.text = minutesFirst.ToString();
		minutesSecondDigit.text = minutesSecond.ToString();
		secondsFirstDigit.text = secondsFist.ToString();
		secondsSecondDigit.text = secondsSecond.ToString();
		millisecondsFirstDigit.text = milliFirst.ToString();
		millisecondsSecondDigit.text = milliSecond.ToString();
	}
}
