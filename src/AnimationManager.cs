using UnityEngine;

// component used for every humanlike character
// all character need an animation manager to play all of his animations
public class AnimationManager : MonoBehaviour
{
	// walk animations loaded for this character
	public WalkAnimations walking;
	
	// if true, animations won't be played
	public bool animationLocked = false;
	
	// if the special idle system is complex, with idle 1 and idle 2 position
	// this boolean store the phase the character is in
	bool isIdlePhase2 = false;

    // if true, an attack animation is playing, disallowing idle/walk/run animation to be played
    public bool isPlayingAttackAnimation = false;

	// initialize the scale when the caracter is spawned
	// this way, animation speed with be affected according to the character size
	public void InitializeScale(float scale)
	{
		// Scaling is applied only when enabled; calling it twice multiplies the base speeds twice.
		if (walking != null)
		{
			if (walking.shouldAdjustAnimationsForScale)
			{
				adjustAnimationsForScale(scale);
			}
		}
	}

	// adjust animation speed according to character size
	public void adjustAnimationsForScale(float scale)
	{
		walking.climbBaseSpeed *= scale;
		walking.runBaseSpeed *= scale;
		walking.walkBaseSpeed *= scale;
	}
	
	// play walk animation taking into consideration the vitrual speed (speed) and the maximum speed
	public void playWalkAnimation(float speed, float maxSpeed)
	{
        if (isPlayingAttackAnimation)
        {
            return;
        }

		// Cancels pending idle, jump or landing invokes so they do not override the walk.
		CancelInvoke();
		
		if (walking.isWalkDivided)
		{
			// complex animation system used
			
			float gap = speed/maxSpeed;
			// Ranges are compared against speed divided by maxSpeed, exclusive at the minimum and
			// inclusive at the maximum; gap 0 matches no range.
			for (int i = 0; i< walking.movementAnimations.Count; i++)
			{
				if (gap > walking.movementAnimations[i].characterSpeedMinimum && gap <= walking.movementAnimations[i].characterSpeedMaximum	)
				{
					if (isAnimationKeyOk(walking.movementAnimations[i].animationName))
					{
						// animation is sync with the character speed
						animation[walking.movementAnimations[i].animationName].speed = speed / walking.movementAnimations[i].baseAnimationSpeed ;
						
						animation.CrossFade(walking.movementAnimations[i].animationName);
					}	
				}
			}
		}
		else
		{
			// simple animation, no much to do
            if (isAnimationKeyOk(walking.walk))
			{
				animation[walking.walk].speed = speed/walking.walkBaseSpeed;
                animation.CrossFade(walking.walk);
			}
		}
		
	}

	// play a jump animation
	public void playJumpAnimation()
	{
		CancelInvoke();
        isPlayingAttackAnimation = false;
		
		if (walking.isJumpDivided)
		{
			// if the complex jump animation is activated
			if (isAnimationKeyOk(walking.jumpStart))
			{
				animation.CrossFade(walking.jumpStart, 0.04f);
			}
			// Reads the jumpStart length even when that clip is missing, so jumpStart must exist
			// when isJumpDivided is set.
			Invoke("playJumpFlyingAnimation", animation[walking.jumpStart].length);
		}	
		else
		{
			// simple animation
            if (isAnimationKeyOk(walking.jump))
			{
                animation.CrossFade(walking.jump, 0.08f);
			}
		}
	}

	// play jump end animation
	public void playJumpEndAnimation()
	{

		
		if (walking.isJumpDivided)
		{
			if (isAnimationKeyOk(walking.jumpLand))
			{
				animation.Play(walking.jumpLand);
                // Idle is started 0.02 seconds before the landing clip ends.
                Invoke("playIdleAnimation", animation[walking.jumpLand].length - 0.02f);
			}
			else
			{
				playIdleAnimation();
			}
		}
		else
		{
			playIdleAnimation();
		}
	}
	
	// play jumping animation, when the jump animation is complex and does not have infinity loop (like falling)
	public void playJumpFlyingAnimation()
	{
	    if (isAnimationKeyOk(walking.jumpFly))
		{
		    animation.Play(walking.jumpFly);
		}
	}
	
    // play idle animation
	public void playSimpleIdleAnimation()
	{
		if (isAnimationKeyOk(walking.idle))
		{
			animation.CrossFade(walking.idle);
		}
	}
	
	
	// play idle animation
	public void playIdleAnimation()
	{
        if (isPlayingAttackAnimation)
        {
            return;
        }

		CancelInvoke();
		
		if (isAnimationKeyOk(walking.idle))
		{
			animation.CrossFade(walking.idle);
		}
		
		if (walking.isIdleDivided)
		{
			// complex animation system
			isIdlePhase2 = false;

            float idleAnimationTimeLongerThanChange = 1;
            // Random time in [idleMinTimeRange, idleMaxTimeRange] before a special idle.
            float idleTime = Random.value * (walking.idleMaxTimeRange - walking.idleMinTimeRange) + walking.idleMinTimeRange;
			

			if (walking.isIdleChangedAfterRandomTime)
			{
				// idle change only after a random amount of time
                idleAnimationTimeLongerThanChange = Random.value * (walking.idleChangeMaxTimeRange - walking.idleChangeMinTimeRange) + walking.idleChangeMinTimeRange;
			}
			else
			{
				// idle change after the 'idle' animation played
                idleAnimationTimeLongerThanChange = animation[walking.idle].length;
			}


			// if there is a special idle to play between the idle animation, planning a special idle
            if (walking.isIdleWithRandom && idleTime < idleAnimationTimeLongerThanChange)
			{
				Invoke("playRandomIdle", idleTime);
			}
			else
			{
                // else planning idle change by the time, or the end of the idle animation
				Invoke("playIdleChange", idleAnimationTimeLongerThanChange);
			}
            
		}
		else
		{
			// simple animation
			if (walking.isIdleWithRandom)
			{
                // we play random idle animation between simple animation
				float gap = Random.value * (walking.idleMaxTimeRange - walking.idleMinTimeRange) + walking.idleMinTimeRange;
				Invoke("playRandomIdle", gap);
			}
		}
	}
	
	// play the idle transition (from idle phase 1 to idle phase 2)
    public void playIdleChange()
	{
		CancelInvoke();
		
		// Idle chains stop once the character moves or flies, so no further invokes are queued.
		if (MoveState.Instance.isMoving || MoveState.Instance.isFlying)
		{
			return;
		}
		
        // no complex idle, passing to phase 2
		if (isAnimationKeyOk(walking.idle1To2))
		{
			animation.Play(walking.idle1To2);
			Invoke("playIdle2", animation[walking.idle1To2].length);
		}
		else
		{
			playIdle2();
		}
	}
	
	// play the idle phase 2 animation
	public void playIdle2()
	{
		CancelInvoke();
		
		if (MoveState.Instance.isMoving || MoveState.Instance.isFlying)
		{
			return;
		}
		
		if (isAnimationKeyOk(walking.idle2))
		{
			animation.CrossFade(walking.idle2);
			
			isIdlePhase2 = true;
		}
		
        // we play random idle animation between simple animation
		if (walking.isIdle2WithRandom)
		{
			float gap = Random.value * (walking.idleMaxTimeRange - walking.idleMinTimeRange) + walking.idleMinTimeRange;
			Invoke("playRandomIdle", gap);
		}
	}

	// random idle to be played
	public void playRandomIdle()
	{
		CancelInvoke();
		
		if (MoveState.Instance.isMoving || MoveState.Instance.isFlying)
		{
			return;
		}

        // choosing the randodm idle into phase 1 idle list or phase 2 idle list
		int start = 0;

		if (isIdlePhase2)
		{
			// Random.Range with ints excludes the upper bound; an empty list makes the index
			// access throw.
			int gap = Random.Range(start, walking.randomIdles2.Count);
			
			if (isAnimationKeyOk(walking.randomIdles2[gap]))
			{
				animation.Play(walking.randomIdles2[gap]);
				Invoke("endRandomIdle", animation[walking.randomIdles2[gap]].length);
			}
		}
		else
		{
			int gap = Random.Range(start, walking.randomIdles1.Count);
			
			if (isAnimationKeyOk(walking.randomIdles1[gap]))
			{
				animation.Play(walking.randomIdles1[gap]);
				Invoke("endRandomIdle", animation[walking.randomIdles1[gap]].length);
			}
		}
	}
	
	// the random idle has finished, planning a new special idle animation
	public void endRandomIdle()
	{
		CancelInvoke();
		
		if (MoveState.Instance.isMoving || MoveState.Instance.isFlying)
		{
			return;
		}
		
        // if the random idle was in phase 2
		if (isIdlePhase2)
		{
			if (walking.isIdle2WithRandom)
			{
				float gap = Random.value * (walking.idleMaxTimeRange - walking.idleMinTimeRange) + walking.idleMinTimeRange;
				Invoke("playRandomIdle", gap);
				// Returns to idle 2 and schedules the next special idle.
				animation.CrossFade(walking.idle2);
			}
		}
		else
        // else it was in phase 1 (default idle position)
		{
			if (walking.isIdleWithRandom)
			{
                // boolean isIdleChangedAfterRandomTime defines how the animation is planned
                float gap = Random.value * (walking.idleMaxTimeRange - walking.idleMinTimeRange) + walking.idleMinTimeRange;
                if (walking.isIdleDivided)
                {
                    if (walking.isIdleChangedAfterRandomTime)
                    {
                        gap = Random.value * (walking.idleChangeMaxTimeRange - walking.idleChangeMinTimeRange) + walking.idleChangeMinTimeRange;
                    }
                    else
                    {
                        gap = animation[walking.idle].length;
                    }
                    Invoke("playIdleChange", gap);
                    animation.CrossFade(walking.idle);
                }
                else
                {
                    animation.CrossFade(walking.idle);
				    Invoke("playRandomIdle", gap);
                }
                
			}
		}
	}

    // run animation played, speed variable is used to play at adapted speed
	public void playRunAnimation(float speed, float maxSpeed)
	{
        if (isPlayingAttackAnimation)
        {
            return;
        }

        if (isAnimationKeyOk(walking.run))
		{
			animation[walking.run].speed = speed/walking.runBaseSpeed;
			animation.CrossFade(walking.run);
		}
	}
	

    // utility method to check if the animation exists
	public bool isAnimationKeyOk(string animationName)
	{
		if (animationName == null || animationName == string.Empty)
		{
			return false;
		}
		
		// An empty or unknown name yields false, so callers skip playing.
		if (animation[animationName] == null)
		{
			return false;
		}
		
		return true;
	}
	
	// climb animation
	public float playClimbStartAnimation(float defaultTime)
	{
		CancelInvoke();

        // if he complex climb animation are enabled
		if (walking.isClimbDivided && isAnimationKeyOk(walking.climbStart))
		{
            // play climb start animation
			float time = animation[walking.climbStart].length;
			// Cross-fade uses a third of the clip length; a 0.9 second clip fades in over 0.3
			// seconds.
			animation.CrossFade(walking.climbStart, time/3);
			
			return time;
			
		}
		else
		{
			if (isAnimationKeyOk(walking.climbMiddle))
			{
                // else we play climb middle animation
				animation.CrossFade(walking.climbMiddle, defaultTime);
			}
			else
			{
                // else walk animation as default
				animation.CrossFade(walking.walk, defaultTime);
			}
			return defaultTime;
		}
	}

    // play climb middle animation
	public void playClimbAnimation(float speed, bool crossFade)
	{
		CancelInvoke();
		
		if (isAnimationKeyOk(walking.climbMiddle))
		{
			animation[walking.climbMiddle].speed = speed/walking.climbBaseSpeed;
            if (crossFade)
            {
                animation.CrossFade(walking.climbMiddle);
            }
		}
	}
	

    // play climb end animation
	public float playClimbEndAnimation(float defaultTime)
	{
		CancelInvoke();
		
		if (walking.isClimbDivided && isAnimationKeyOk(walking.climbEnd))
		{
			// complex climb animation
            float time = animation[walking.climbEnd].length;
			animation.Play(walking.climbEnd);
	
			return time;
		}
		// else idle wole (leaving too fast paterns)
		animation.CrossFade(walking.idle, defaultTime);
		return defaultTime;
	}

    // select a random attack animation and play it
	public void playAttackAnimation()
	{
        if (walking.isAttackAnimRandom)
        {
            // choose the attack animation in the list to play
            int index = walking.attackAnimations.Count;
            index = Random.Range(0,index);
            
            if (isAnimationKeyOk(walking.attackAnimations[index]))
            {
                actualPlayAttackAnimation(walking.attackAnimations[index]);
            }
        }
        else
        // only one animation set
        if (isAnimationKeyOk(walking.attackAnimations[0]))
        {
            actualPlayAttackAnimation(walking.attackAnimations[0]);
        }
	}

    // play the attack animation of the player at this index
    public void playAttackAnimation(int index)
    {
        if (isAnimationKeyOk(walking.attackAnimations[index]))
        {
            actualPlayAttackAnimation(walking.attackAnimations[index]);
        }
    }

    // actual play the attack animation and raise the correct booleans and invoke + time to stop
    public void actualPlayAttackAnimation( string animName )
    {
        CancelInvoke();
        // While set, walk, run and idle requests return early until endAttackAnimation clears it.
        isPlayingAttackAnimation = true;
        animation.CrossFade(animName,0.08f );
        // Ends 0.003 seconds before the clip length so the flag clears before the clip finishes.
        Invoke("endAttackAnimation", animation[animName].length - 0.003f);
    }

    // end the attack animation and set the corrects booleans
    public void endAttackAnimation()
    {
        isPlayingAttackAnimation = false;
        // The flag is cleared first because playIdleAnimation returns early while it is set.
        playIdleAnimation();
    }

    public void endAllAnimations()
    {
        CancelInvoke();
        animation.Stop();
    }

    public void endAllInvokes()
    {
        CancelInvoke();
    }

}
