using UnityEngine;

[System.Serializable]
public class AttackPlayerStatsSerial
{
    // type of attack this character has
    public AttackStats.AttackType type;

    // range of the attack
    public float range;
    // time (seconds) between two attack
    public float timeBetweenAttacks;
    public float force;

    public float attackSphereRadius;

}


public class AttackStats :MonoBehaviour {

    // serializable stats
    public AttackPlayerStatsSerial stats;

    // type of characters that can attack, used in attack controller and for enmies
    public enum AttackType { Hand, Bullet,LimitedRay }

    /// <summary>
    /// Caches the transform in Awake for use by other components.
    /// </summary>
    public Transform transform_;

    void Awake()
    {
        transform_ = transform;
    }
}
