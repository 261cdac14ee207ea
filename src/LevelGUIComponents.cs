/*
 * Holds inspector-set references to one level entry's symbols, number, params and animation.
 */
using UnityEngine;

public class LevelGUIComponents : MonoBehaviour 
{

	public GameObject levelCompletedSymbol;
	public GameObject levelLockSymbol;
	public GameObject levelNumber;
	public LevelParams levelParams;
	public PanelAnimationInfo animation;

}
