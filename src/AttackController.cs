using UnityEngine;

public class AttackController : MonoBehaviour {

    // animation manager to play attack animation
    AnimationManager playerAnimation;
    AttackStats stats;

    // if true, an attack will automatically be done if an enemy is detected in the area
    public bool attackAutomatic;
    // if true, an attack will be done when the player collide an ennemy
    public bool attackOnCollision;
    // if true and attackAutomatic is activate, attack will be done if the player is in 
    // line-of-sight of an enemy in range
    public bool rayDistanceToAutoAttack;

    // layer used to check if a hit has been done on an enemy or not when shooting
    public LayerMask layersToHit;

    // time of the last attack
    float lastAttack = 0;

    // hit to spot enemy hit, private for optimization purpose
    RaycastHit hit = new RaycastHit();

    // player layer to avoid the player to hit himself with a ray shot
    int playerLayer = 0;

    // function called to shoot
    public void attack()
    {
        // checking that time between 2 attacks is respected
        if (lastAttack + stats.stats.timeBetweenAttacks > Time.time)
            return;
        lastAttack = Time.time;

        playerAnimation.playAttackAnimation();

        // Only the Hand type has an action here; other types play the animation only.
        switch (stats.stats.type)
        {
            // switching to the attack function depending on the type of weapon

            case AttackStats.AttackType.Hand:
                handHit();
                break;
        }
    }

    // function called when we attack with hands
    public void handHit()
    {

    }

    /// <summary>
    /// Must run before attack, since both fields it sets are read there.
    /// </summary>
    public void setPlayerObject(GameObject playerObject)
    {
        playerAnimation = playerObject.GetComponent<AnimationManager>();
        // Stats come from the player's CharacterStats attackStats, not from an AttackStats on this
        // object.
        stats = playerObject.GetComponent<CharacterStats>().attackStats;
        playerLayer = playerObject.layer;
    }
}
