/*
 * Moves a cloud across the sky to leftEnd or rightEnd with iTween, and on each arrival gives it a
 * new size, direction and speed. Shared counters on level limit how many clouds choose each way.
 * level.cloudSizesAvailable acts as a pool, so sizes pass between clouds. A rain cloud drags its
 * lightning object along. Every physics step it also records which named surfaces lie beneath the
 * lightning.
 */
using UnityEngine;
using System.Collections;
using Mono.Data.Sqlite;

public class clouds : MonoBehaviour 
{
	bool left;
	bool right;
	
	float speed;
	
	public static bool isLava = false;
	
	public bool rain;
	
	public float delay;
	
	public GameObject lightning;
	public GameObject target;
	
	public Transform leftEnd;
	public Transform rightEnd;
	
	public RaycastHit[] hitLocations;
	
	RaycastHit[] hits;
	
 	Vector3 endPosition = new Vector3(0, 0, 0);
 	
	void Awake ()
	{
		iTween.Init(gameObject);
	}
	 
	void Start () 
	{
		// Integer Random.Range(1,3) yields 1 or 2. If the chosen side already has three clouds,
		// this cloud goes the other way, even when that side also has three.
		int startPosition = Random.Range(1,3);
		if(startPosition == 1)
		{
			if (level.cloudsGoingLeft < 3)
			{
				endPosition = leftEnd.position;
				
				level.cloudsGoingLeft++;
				left = true;
			}
			else
			{
				endPosition = rightEnd.position;
				
				level.cloudsGoingRight++;
				right = true;
			}
		}
		else if(startPosition == 2)
		{
			if (level.cloudsGoingRight < 3)
			{
				endPosition = rightEnd.position;
				
				level.cloudsGoingRight++;
				right = true;
			}
			else
			{
				endPosition = leftEnd.position;
				
				level.cloudsGoingLeft++;
				left = true;
			}
 		}
		
		speed = Random.Range(0.2F,0.5F);
 		
 		moveCloud();
	}
 
	void moveCloud()
	{
		// Only x changes; y is kept and z is forced to 0. The lightning tween has no oncomplete,
		// so only the cloud's own arrival triggers resetCloud.
		iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(endPosition.x, transform.position.y, 0), "speed", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "resetCloud"));
		if (rain == true)
			iTween.MoveTo(lightning, iTween.Hash("position", new Vector3(endPosition.x, lightning.transform.position.y, 0), "speed", speed, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none));
	}
	
	void Update()
	{
		if (rain == true)
			target.transform.position = new Vector3(target.transform.parent.FindChild("Mesh").transform.position.x, target.transform.position.y, target.transform.position.z);
	}
 	
	void FixedUpdate()
	{
		if(rain == true)
		{
			// Casts 30 units down from the lightning, skipping layer 11. It keeps only hits whose
			// object is named Wall, Electric, Poison or Lava. The first loop counts those hits so
			// that hitLocations can be allocated at the exact size and filled in the second loop.
			// When nothing is hit at all, hitLocations keeps the previous results.
			hits = Physics.RaycastAll(lightning.transform.position, new Vector3(0, -1.5f, 0), 30, ~(1<<11));
			
			if (hits.Length > 0)
			{
				int p = 0;
				
				foreach(RaycastHit hit in hits)
				{
                    if (hit.transform.name == "Wall" || hit.transform.name == "Electric" || hit.transform.name == "Poison" || hit.transform.name == "Lava")
					{
						p++;
					}
				}
				
				hitLocations = new RaycastHit[p];
				
				p = 0;
				
				foreach(RaycastHit hit in hits)
				{
                    if (hit.transform.name == "Wall" || hit.transform.name == "Electric" || hit.transform.name == "Poison" || hit.transform.name == "Lava")
					    {
						    hitLocations[p] = hit;
						    
						    p++;
					    }
				}
			}
		}
	}
	
 	IEnumerator resetCloud()
 	{
 		yield return new WaitForSeconds(delay);
 		
 		// Releases this cloud's direction slot before choosing again, so its own old leg does not
 		// count against the limit.
 		if(left == true)
 		{
 			level.cloudsGoingLeft--;
 			left = false;
 		}
 		else if(right == true)
 		{
 			level.cloudsGoingRight--;
 			right = false;
 		}
 		
		// The current size goes back into the pool before drawing, so the pool is never empty
		// here. Example: pool {1, 2} and current size 3 gives {1, 2, 3}; drawing 2 sets the scale
		// to 2 and leaves {1, 3}. Remove drops only the first equal value.
		level.cloudSizesAvailable.Add(transform.localScale.x);
		int index = Random.Range(0, level.cloudSizesAvailable.Count);
		
		float newSize = level.cloudSizesAvailable[index];
		transform.localScale = new Vector3(newSize, newSize, newSize);
		
		level.cloudSizesAvailable.Remove(newSize);
		
		int startPosition = Random.Range(1,3);

		if(startPosition == 1)
		{
			if (level.cloudsGoingLeft < 3)
			{
				endPosition = leftEnd.position;
				level.cloudsGoingLeft++;
				left = true;
			}
			else
			{
				endPosition = rightEnd.position;
				level.cloudsGoingRight++;
				right = true;
			}
		}
		else if(startPosition == 2)
		{
			if (level.cloudsGoingRight < 3)
			{
				endPosition = rightEnd.position;
				level.cloudsGoingRight++;
				right = true;
			}
			else
			{
				endPosition = leftEnd.position;
				level.cloudsGoingLeft++;
				left = true;
			}
 		}
		
		// Later legs draw from a slower range than the 0.2 to 0.5 used in Start.
		speed = Random.Range(0.1F,0.2F);
 		
 		moveCloud();
 	}
}
