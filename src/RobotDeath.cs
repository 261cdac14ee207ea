/*
 * Turns the robot into wreckage when die is called. It stops the legacy Animation and gives listed
 * renderers destroyedMaterial. It can move renderers, colliders and detached parts to
 * layerToChangeTo, and it frees each part in objectsToDetach as its own rigidbody with an upward
 * push and random spin. It then optionally plays deathSound and spawns the destroyed-turret
 * particle just above the robot, parented to effectParent when one is set. Last, it hides and
 * disables its own renderer, collider and rigidbody physics. The temp fields are scratch values
 * reused for each detached part.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// this script handle robot death with little bit of physics and smoke.
/// </summary>
public class RobotDeath : MonoBehaviour
{
    public List<GameObject> objectsToDetach;

    public List<MeshRenderer> additionalRenderers;

    public List<GameObject> additionalColliders;

    /// <summary>
    /// Any value of -1 or below leaves every layer unchanged; 0 and above is applied as a layer
    /// index to renderers, colliders and detached parts.
    /// </summary>
    public int layerToChangeTo = -1;

    public Transform effectParent;

    public Material destroyedMaterial;

    public SoundSerialized deathSound;

    public bool playSound = false;

    private Vector3 tempLossyScale;

    private Quaternion tempRotation;

    private Vector3 tempPosition;

    private Transform tempTransform;

    private Rigidbody tempRigidbody;

    void Awake()
    {
    }

    /// <summary>
    /// Called to kill this robot
    /// Detach all child body parts with some simple physics
    /// </summary>
	public void die()
    {
        if (this.animation != null)
        {            
            this.animation.Stop();
        }

	    if (additionalRenderers != null && additionalRenderers.Count > 0)
        {
		    for (int i = 0; i < additionalRenderers.Count; i++)
		    {
			    if (additionalRenderers[i] == null)
                {
				    continue;
			    }
			    additionalRenderers[i].material = destroyedMaterial;

                if (layerToChangeTo > -1)
                {
                    additionalRenderers[i].gameObject.layer = layerToChangeTo;
                }                
            }
	    }
        if (this.layerToChangeTo > -1)
        {
            if (this.additionalColliders != null && this.additionalColliders.Count > 0)
            {
                for (int i = 0; i < additionalColliders.Count; i++)
                {
                    if (additionalColliders[i] == null)
                    {
                        continue;
                    }
                    this.additionalColliders[i].gameObject.layer = layerToChangeTo;
                }

            }
        }
	    if (objectsToDetach != null && objectsToDetach.Count > 0)
        {

		    for (int i = 0; i < objectsToDetach.Count; i++)
		    {		
			    if (objectsToDetach[i] == null)
                {
				    continue;
			    }

                //get necessary values

			    tempTransform = objectsToDetach[i].transform;
			
			    // World scale, position and rotation are read before unparenting and written back
			    // afterwards, so the part keeps its pose and size. lossyScale goes into localScale
			    // because, once the part has no parent, its local scale is its world scale.
			    tempLossyScale = tempTransform.lossyScale;
			    tempPosition = tempTransform.position;
			    tempRotation = tempTransform.rotation;
			
                //detach from parent
			    tempTransform.parent = null;
			
                if (layerToChangeTo > -1)
                {
                    objectsToDetach[i].layer = layerToChangeTo;
                }
			    if (objectsToDetach[i].renderer != null)
                {
				    objectsToDetach[i].renderer.material = destroyedMaterial;
			    }
			
			    tempTransform.localScale = tempLossyScale;
			    tempTransform.position = tempPosition;
			    tempTransform.rotation = tempRotation;
			

			    // An existing rigidbody is switched from kinematic to gravity-driven. A part
			    // without one gets a new Rigidbody, which Unity creates with gravity on and not
			    // kinematic.
			    tempRigidbody = objectsToDetach[i].rigidbody;
			
			    if (tempRigidbody != null)
                {
				    tempRigidbody.useGravity = true;
				    tempRigidbody.isKinematic = false;
			    }
			    else
			    {
				    tempRigidbody = objectsToDetach[i].AddComponent<Rigidbody>();
			    }
			
			    tempRigidbody.mass = 10f;
			
			    tempRigidbody.AddForce(Vector3.up * 800f);

                // Each torque axis is Random.value minus 0.5, a value from -0.5 to 0.5, times
                // 1000, so each component falls between -500 and 500.
                tempRigidbody.AddTorque(new Vector3((Random.value - 0.5f) , (Random.value - 0.5f), (Random.value - 0.5f)) * 1000f);
		    }
	    }

	    if (playSound) {
            SoundPlayer.playCustomSound(deathSound, transform.position);
	    }
	
        
        if (effectParent != null)
        {
            VisualEffectsSingleton.Instance.showDestroyedTurretParticle(transform.position + Vector3.up * 0.1f, Vector3.up, effectParent);
        }
        else
        {
            VisualEffectsSingleton.Instance.showDestroyedTurretParticle(transform.position + Vector3.up * 0.1f, Vector3.up, null);
        }
        
        // Only the root's own components are turned off here; children not listed in
        // objectsToDetach keep their renderers and colliders.
        if (renderer != null)
        {
            renderer.enabled = false;
        }

        if (collider != null)
        {
            collider.enabled = false;
        }
        // Making the root kinematic without gravity holds it in place while the freed parts fall.
        if (rigidbody != null)
        {
            rigidbody.useGravity = false;
            rigidbody.isKinematic = true;
        }
    }


}
