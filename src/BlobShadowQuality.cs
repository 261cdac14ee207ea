/*
 * Turns the blob-shadow Projector on the same GameObject on or off at Start, following the quality
 * controller's blob-shadow setting.
 */
using UnityEngine;

public class BlobShadowQuality : MonoBehaviour {
	
	private Projector shadowProjector;

	void Start(){
		shadowProjector = gameObject.GetComponent<Projector>();
		adjustSizeAndVisibility(1);
	}
	
	public void adjustSizeAndVisibility(float scale)
	{
		if(QualityController.Instance.getBlobShadowsEnabled()){
			shadowProjector.enabled = true;
		}
		else shadowProjector.enabled = false;
	}
}
