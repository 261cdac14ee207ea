/*
 * Sets a fixed visibility and, optionally, one material on a list of renderers when
 * changeRenderers is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeRendererProperties : MonoBehaviour {

    public List<Renderer> renderersToChange;

	public Material newMaterial;
	public bool enabled = true;
    public bool changeMaterial = true;

	void Start () {
		
        if (renderer != null) {
            if (renderersToChange == null) {
                renderersToChange = new List<Renderer>();
            }

            // An empty list falls back to this object's own renderer, while a list filled in the
            // inspector is kept as it is.
            if (renderersToChange.Count == 0) {
                renderersToChange.Add(renderer);
            }
        }
		
	}

	public void changeRenderers () {
		
        if (renderersToChange != null && renderersToChange.Count > 0) {
            for (int i = 0, cnt = renderersToChange.Count; i < cnt; i++) {
                // Each entry is passed on without a check, so the list must hold no null
                // renderers.
                changeRenderer(renderersToChange[i]);
            }
        }
        
	}

    private void changeRenderer(Renderer rend) {
        if (enabled) {
			rend.enabled = true;
		}
		else {
			rend.enabled = false;
		}
		
		
		if (changeMaterial) {
			rend.material = newMaterial;
        }
    }

}
