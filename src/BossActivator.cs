/*
 * One public call opens the assigned Silo; nothing else happens here.
 */
using UnityEngine;

public class BossActivator : MonoBehaviour {

    public Silo siloToActivate;
    
    public void activateBoss() {
        siloToActivate.open();
    }
}
