/*
 * Plays an NPC's death effect. animateDeath swaps each tracked renderer to deathMaterial and plays
 * the melt sound. From then on Update lowers the _Alphacutoff float every frame until the first
 * renderer's value reaches zero, and then tells the NPC_AI to destroy itself and leave the
 * NPCController. Renderers come from the inspector list plus weapon renderers added by
 * NPCCombatAI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NPCDeath : MonoBehaviour {
	public Material deathMaterial;
	public Color endColor;
	public float flashTime = .05f;
	public float toBlackTime = 1f;
	public float ALPHA_STEP = 1f;
	
	private float currentFlashTime = 0;
	private float currentToBlackTime = 0;
	
	private bool dead = false;
	private bool hit = false;
	
	public SoundSerialized meltSound;
	const string CUTOFF_PROPERTY = "_Alphacutoff";
	const int CUTOFF_DIRECTION = -1; //-1 == negative, 1 == positive

	NPC_AI ai;
	
	public List<Renderer> renderers;
	
	void Start () {
		dead = false;
		hit = false;
		ai = gameObject.GetComponent<NPC_AI>();
	}
	
	public void animateDeath(){
		changeMaterial();
		SoundPlayer.playCustomSound(meltSound, ai.MyTransform.position);
		dead = true;
		hit = false;
	}
	
	public void reset(){
		StaticHelpers.Log("NPCDeath.reset");
		dead = false;
		hit = false;
	}
	
	void Update () {
		if(hit){
			currentFlashTime += (Time.deltaTime / flashTime);
		} else if(dead){
			currentToBlackTime += (Time.deltaTime / toBlackTime);
			// Only renderers[0] decides when the fade ends, so the list needs at least one entry
			// once dead.
			if(renderers[0].material.GetFloat(CUTOFF_PROPERTY) <= 0){
				if(ai){
					ai.destroyAndRemoveFromNPCController();				
				}
				return;
			}
			// deltaTime is already scaled, so slow motion slows the fade once.
			float cutoff = renderers[0].material.GetFloat(CUTOFF_PROPERTY) + ((Time.deltaTime / ALPHA_STEP) * CUTOFF_DIRECTION);
			
			// Every renderer gets the value read from renderers[0], which keeps them in step.
			for(int i = 0; i < renderers.Count; i++){
				if(renderers[i] != null){
					renderers[i].material.SetFloat(CUTOFF_PROPERTY, cutoff);
				}
			}
		}
	}

	void changeMaterial(){
		for(int i = 0; i < renderers.Count; i++){
			if(renderers[i] != null){
				renderers[i].material = deathMaterial;
			}
		}
	}
	
	IEnumerator dieNow(){
		yield return new WaitForSeconds(flashTime);
		SoundPlayer.playCustomSound(meltSound, ai.MyTransform.position);
		for(int i = 0; i < renderers.Count; i++){
			if(renderers[i] != null){
				renderers[i].material = deathMaterial;
			}
		}
		dead = true;
		hit = false;
	}
	
	/// <summary>
	/// Duplicates are not filtered out.
	/// </summary>
	public void addRenderer(Renderer newRenderer){
		if(renderers == null){
			renderers = new List<Renderer>();
		}
		renderers.Add(newRenderer);
	}
}
