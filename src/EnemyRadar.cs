/*
 * Places up to enemies.Length sprites on a circle, one per tracked enemy in list order, and hides
 * the sprites that have no enemy by giving them zero alpha. Each frame, once initializeRadar has
 * found the player, an enemy's bearing sets its sprite's position and rotation, and bearing plus
 * distance set its alpha.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyRadar : MonoBehaviour
{
	public UISprite[] enemies;
	private static EnemyRadar instance;
	
	private Transform player;
	private List<Transform> enemyTransformList;
	
	private bool radarEnabled = true;
	
	private float radarRadius;
	private const float MAX_DISTANCE = 50;
	private const float FIELD_OF_VIEW = 60;
	
	// temp variables
	private float tempAngle;
	private float alphaForDistance;
	private float alphaForAngle;
	
	void Start()
	{
		instance = this;
		enemyTransformList = new List<Transform>();
		
		if(enemies != null)
		{
			if(enemies.Length > 0)
			{
				// The radius is read from the first sprite's world y, so that sprite's placement
				// in the scene defines the circle.
				radarRadius = enemies[0].transform.position.y;
			}
			else
			{
				Debug.LogError("EnemyRadar, Start(), enemy sprite list length == 0!");
			}
		}
		else
		{
			Debug.LogError("EnemyRadar, Start(), enemy sprite list == null!");
		}
	}
	
	public void initializeRadar()
	{
		player = GameObject.FindGameObjectWithTag("Player").transform;
	}
	
	public void enableRadar(bool enabled)
	{
		radarEnabled = enabled;
	}
	
	public void addEnemyToRadar(Transform enemy)
	{
		if(!enemyTransformList.Contains(enemy))
		{
			enemyTransformList.Add(enemy);
		}
	}
	
	public void removeEnemyFromRadar(Transform enemy)
	{
		enemyTransformList.Remove(enemy);
	}
	
	void Update()
	{
		if(radarEnabled && player != null)
		{
			for(int i=0; i<enemies.Length; i++)
			{
				if(enemyTransformList.Count > i)
				{
					tempAngle = getAngleBetweenPlayerAndEnemy(enemyTransformList[i].position);
					enemies[i].transform.position = getEnemySymbolPositionForAngle(tempAngle);
					enemies[i].alpha = countAlphaForEnemy(enemyTransformList[i].position, tempAngle);
					
					enemies[i].transform.rotation = Quaternion.Euler(0, 0, tempAngle - 90);
				}
				else
				{
					enemies[i].alpha = 0;
				}
			}
		}
	}
	
	private float countAlphaForEnemy(Vector3 enemyPosition, float angleBetweenPlayerAndEnemy)
	{
		float returnAlpha = 0;
		
		// Enemies within 30° of straight ahead (a bearing from -120 to -60) get alpha 0; elsewhere
		// alpha grows with the turn, so directly behind at -270 gives 150 / 150 / 1.5 ≈ 0.67.
		if(angleBetweenPlayerAndEnemy <= -120)
		{
			returnAlpha += (-angleBetweenPlayerAndEnemy-90-30) / 150 / 1.5f;
		}
		else if(angleBetweenPlayerAndEnemy >= -60)
		{
			returnAlpha += (angleBetweenPlayerAndEnemy+90-30) / 120 / 1.5f;
		}
		else
		{
			return 0;
		}
		
		float distanceFromPlayer = (enemyPosition - player.position).sqrMagnitude;
		
		if(distanceFromPlayer < MAX_DISTANCE*MAX_DISTANCE)
		{
			// Within 50 units, farther enemies add more: at 25 units this adds 0.125 + 625 / 2500
			// * 0.375 ≈ 0.22.
			returnAlpha += 0.125f + distanceFromPlayer / (MAX_DISTANCE * MAX_DISTANCE) * (0.5f - 0.125f);
		}
		
		if(returnAlpha > 1)
			returnAlpha = 1;
		else if(returnAlpha < 0)
			returnAlpha = 0;
		
		return returnAlpha;
	}
	
	private Vector3 getEnemySymbolPositionForAngle(float angle)
	{
		return new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad) * radarRadius, Mathf.Sin(angle * Mathf.Deg2Rad) * radarRadius, 0);
	}
	
	private float getAngleBetweenPlayerAndEnemy(Vector3 enemyPosition)
	{
		// The unsigned angle from the player's forward is made negative for enemies on the left,
		// then mapped to -(angle + 90): ahead gives -90, 90° right gives -180 and 90° left gives
		// 0.
		Vector3 heading = enemyPosition - player.position;
        float angle = Vector3.Angle(player.forward, heading);
		
        Vector3 right = Vector3.Cross(player.forward, heading);
        if(right.y < 0)
            angle *= -1;
		
		angle = angle + 90;
		return -angle;
	}
	
	public static EnemyRadar Instance
	{
		get
		{
			return instance;
		}
	}
}
