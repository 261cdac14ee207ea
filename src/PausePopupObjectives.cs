/*
 * Shows the pause-menu entry that matches the level's objective and writes progress text into its
 * label. setObjective activates each entry whose objective equals the given one, deactivates the
 * rest and remembers the matching index; updateObjectives writes text only once that index is set,
 * and otherwise logs a warning.
 */
using UnityEngine;
using System;

public class PausePopupObjectives : MonoBehaviour {
	[Serializable]
	public class PauseObjectives {
		public GameObject					objectiveGameObject;
		public LevelRequirements.Objective	objective;
		public UILabel						objectiveLabel;
	}
	
	public PauseObjectives[] objectives;
	
	private int	objectivesCount;
	/// <summary>
	/// -1 marks that setObjective has not matched any entry yet.
	/// </summary>
	private int	activeObjectiveIndex = -1;
	
	private void Awake() {
		objectivesCount = objectives.Length;
	}
	
	public void updateObjectives(string objectiveText) {
		if(activeObjectiveIndex < 0 || activeObjectiveIndex >= objectivesCount) {
			Debug.LogWarning("PausePopupObjectives, Objectives Not Initialized! Use setObjective() first!");
		} else if(objectives[activeObjectiveIndex].objectiveLabel != null) {
			objectives[activeObjectiveIndex].objectiveLabel.text = objectiveText;
		}
	}
	
	public void setObjective(LevelRequirements.Objective levelObjective) {
		for(int i=0; i<objectivesCount; i++) {
			if(objectives[i].objective == levelObjective) {
				activeObjectiveIndex = i;
				NGUITools.SetActive(objectives[i].objectiveGameObject, true);
			} else {
				NGUITools.SetActive(objectives[i].objectiveGameObject, false);
			}
		}
	}
}
