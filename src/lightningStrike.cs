using UnityEngine;
using System.Collections;
using System.Linq;

//*****************************************************************************
//responsible for the lightning and thunder effects in certain levels
//*****************************************************************************

public class lightningStrike : MonoBehaviour
{
	//private variables
	private bool pauseLightning = false;						//true when game is paused and lightning needs to stop
	private bool prepareToStrike = false;						//true when lightning prepares to launch
	private bool wait = false;									//waits x ammount of time before launching lightning once triggered
	private float timer;										//timer
	private GameObject[] cloudParents;							//array of clouds that bolts choose to strike
	private GameObject[] lightningHits;							//array of games objects which act as the lightnings starting point as it hits the particle systems
	private int systemToUse;									//cloud system to use to strike lightning
	private ParticleSystem[] lightningHitParticleSystems;		//array of particle systems that act as the point the lightning hit
	private GameObject[] lightningStrikes;						//array of the actual lightning sprites that appear as the lightning hits
	private Transform lightningTarget;							//identifies the cloud game object that the lightning source particle systems will be attached to as a transform



	private void Awake()		//used to populate the variables when the level awakes
	{
		//first, use the tags to find the game objects attached to them and put them into their corresponding arrays
		cloudParents = GameObject.FindGameObjectsWithTag("CloudParent");
		// Strike points and sprites are matched to clouds by index after sorting by name, so each
		// kind needs names that sort into the same order.
		GameObject[] tempParticles = GameObject.FindGameObjectsWithTag("LightningHit");
		GameObject[] tempStrikes = GameObject.FindGameObjectsWithTag("LightningStrike");

		//next, instantiate the arrays based on the lengths of the temporary arrays just created
		lightningHitParticleSystems = new ParticleSystem[tempParticles.Length];
		lightningStrikes = new GameObject[tempStrikes.Length];

		//go through each array and put the actual component that will be used into the arrays
		for (int i = 0; i < lightningHitParticleSystems.Length; i++)
		{
			// Each object tagged LightningHit must carry a particle system, because its component
			// is read here without a check.
			lightningHitParticleSystems[i] = tempParticles[i].particleSystem;
		}

		for (int i = 0; i < lightningStrikes.Length; i++)
		{
			lightningStrikes[i] = tempStrikes[i];
			// The sprites start hidden and are shown only for the 0.2 second flash in
			// launchSystems.
			lightningStrikes[i].renderer.enabled = false;		//turn off the lightning sprites	
		}

		//sort the arrays based on their names
		System.Array.Sort(cloudParents, CompareGameObjectsByName);

		// Sorting by name lines index i of the particle systems up with cloud i and strike sprite
		// i.
		System.Array.Sort(lightningHitParticleSystems, CompareGameObjectsByName);

		System.Array.Sort(lightningStrikes, CompareGameObjectsByName);

		//now go through the lightningHitParticleSystems and set the tag to Effect. This ensures that the effects will initialize with the level
		foreach (ParticleSystem system in lightningHitParticleSystems)
		{
			// This retags the objects after they were found, so a second search for LightningHit
			// in this level finds nothing.
			system.gameObject.tag = "Effect";
		}

		//finally, start the rain audio coroutine
		StartCoroutine(playRainAudio());
	}



	private void Start()		//used to set up events
	{
		// The handler is added in Start and removed in OnDisable, so disabling and enabling the
		// object again leaves it unsubscribed.
		level.OnPause += OnPause;		//removing this will cause null reference errors
	}



	private void OnDisable()		//used to remove event listener
	{
		level.OnPause -= OnPause;
	}



	private void Update()		//used to tick logic
	{
		if (!pauseLightning)		//don't do anything if the game is paused
		{
			// While paused or on the end menu the timer does not advance, so the 7 second and 3
			// second waits resume where they stopped.
			if (common.pauseGame || level.showEndMenu)
			{
				return;
			}

			//first, if lightning should not be preparing to strike, wait until the timer reaches 7 seconds to prepare strikes
			if (prepareToStrike == false)
			{
				timer += Time.deltaTime;
				
				// A strike attempt comes every 7 seconds of unpaused time. When no cloud is in
				// range the timer restarts and the next attempt is 7 seconds later.
				if (timer >= 7)
				{
					timer = 0;
					prepareSystems();					//begin the prepare system method
				}
			}

			//if the prepareToStrike bool is true, launch it as soon as the timer reaches three seconds
			//the wait bool ensures the launchSystems method is only ran once
			//the timer variable keeps track of the time since the chance was given to strike
			else if (prepareToStrike == true)
			{
				timer += Time.deltaTime;

				// Launch waits 3 seconds after preparing, so thunder and the hit effects come
				// first and the flash follows. A full cycle takes about 10 seconds.
				if (timer >= 3 && wait == false)
				{
					wait = true;
					timer = 0;
					launchSystems();		//launches the systems
				}
			}
		}
	}



	private static int CompareGameObjectsByName(ParticleSystem systemOne, ParticleSystem systemTwo)		//used to sort particle systems by their names
	{
		return systemOne.gameObject.name.CompareTo(systemTwo.gameObject.name);
	}

	private static int CompareGameObjectsByName(GameObject objectOne, GameObject objectTwo)		//used to sort game objects by their names
	{
		return objectOne.gameObject.name.CompareTo(objectTwo.gameObject.name);
	}



	private void prepareSystems()		//used to load up the particle systems and choose which one to use
	{
		//first, set default values
		bool didDetect = false;		//true if lightning will strike
		// Only the first four clouds are ever tried, so a level needs at least four CloudParent
		// objects or the lookup goes out of range.
		int[] mixArray = {0, 1, 2, 3};
		// Ordering by fresh GUIDs shuffles the four indices, so the first cloud in range is picked
		// at random.
		int[] randomArray = mixArray.OrderBy(a => System.Guid.NewGuid()).ToArray();
		systemToUse = randomArray[0];


		//go through each system to see if its cloud is within the strike area.
		//if so, the system to use will be that spot in the array, as all arrays are structured the same
		for (int i = 0; i < randomArray.Length; i++)
		{
			//find the current cloud to use
			lightningTarget = cloudParents[randomArray[i]].transform;
			
			//cache the mesh game object
			Transform cloudMesh = lightningTarget.FindChild("Mesh");

			//check if the cloud is somewhere it can strike
			if (cloudMesh.transform.position.x >= -19.5f && cloudMesh.transform.position.x <= 19.5f)
			{
				didDetect = true;
				systemToUse = randomArray[i];
				prepareToStrike = true;		//prepare to strike
				break;
			}
		}


		//if a cloud is in the strike area, proceed to the next step
		//otherwise nothing should launch
		if (didDetect)
		{
			//cache the lightning target to the random cloud chosen from the randomized array
			lightningTarget = cloudParents[systemToUse].transform;

			//cache the mesh so we can reference the location variables
			Transform cloudMesh = lightningTarget.FindChild("Mesh");

			//populate the small array entry for the hits with however many values there are in the array of raycasts the mesh is currently sending
			lightningHits = new GameObject[cloudMesh.GetComponent<clouds>().hitLocations.Length];


			//now go through the array of raycast hits gathered by the mesh
			int count = 0;		//for counting through how many raycasts we have done
			// Hit index count also indexes lightningHitParticleSystems, so that array needs at
			// least as many entries as hitLocations.
			foreach (RaycastHit hit in cloudMesh.GetComponent<clouds>().hitLocations)
			{
				//if we've gone through all the raycast locations, break
				if (count > cloudMesh.GetComponent<clouds>().hitLocations.Length)
				{
					break;
				}

				//if hit is vector3.zero (nothing hit), don't store it in lightning chosen item
				if (hit.point == new Vector3(0,0,0))
				{
					count++;
					continue;
				}

				//if the thing that was hit isn't the lava
				if (hit.transform.name != "Lava")
				{
					//create the hit locations
					lightningHitParticleSystems[count].transform.parent = null;											//unparent it
					lightningHitParticleSystems[count].transform.position = Vector3.zero;								//move it to default location
					lightningHitParticleSystems[count].transform.parent = lightningTarget;								//put it back under the lightning tag
					lightningHitParticleSystems[count].transform.position = new Vector3(cloudMesh.transform.position.x, hit.point.y, 0);		//move it to proper location
					lightningHitParticleSystems[count].Play();															//play its effects
				}

				count++;		//add to the hit location counter
			}


			//now, go through all of the raycast results, but only use the last one so we know how much to scale
			//the renderer for the lightning effect
			foreach (RaycastHit hit in cloudMesh.GetComponent<clouds>().hitLocations)
			{
				//only check the last raycast read. when it is found, scale the lightning sprite the system will use approriately and then break
				if (hit.point == cloudMesh.GetComponent<clouds>().hitLocations[cloudMesh.GetComponent<clouds>().hitLocations.Length-1].point)
				{
					// The sprite width scales with the drop from the sprite to the last ray's hit,
					// at 0.047 per unit. For example, a drop of 20 gives an x scale of 0.94.
					lightningStrikes[systemToUse].transform.localScale = new Vector3((lightningStrikes[systemToUse].transform.position.y - hit.point.y)*0.047f, lightningStrikes[systemToUse].transform.localScale.y, lightningStrikes[systemToUse].transform.localScale.z);
					break;
				}
			}


			//finally, play the thunder
			StartCoroutine(gameAudio.playSoundFX(gameAudio.thunderClip, 0f));
		}
	}



	private void launchSystems()		//used to launch the particle systems and effects that were loaded up
	{
		//go through the small array, deactivate all game objects in there
		//this ensures that any previous hit game objects in the array aren't active when the strike happens
		foreach (GameObject system in lightningHits)
		{
			if (system != null)
			{
				system.SetActive(false);		//deactivate it
			}
		}


		//next, activate the single lightning sprite for a small period of time
		lightningStrikes[systemToUse].renderer.enabled = true;
		StartCoroutine(gameAudio.playSoundFX(gameAudio.lightningHitClip, 0f));


		//now, get the mesh in the lightning tag. Find the distance bewteen player and lightning. If the abs is less than a certain
		//amount, kill the player since he/she was hit
		Transform cloudMesh = lightningTarget.GetChild(1);

		//find the distance between the player and mesh
		float dist = GameObject.Find("Player").transform.position.x - cloudMesh.position.x;

		//check the distance and set kill if it meets requirement
		if (Mathf.Abs(dist) < 1.3f)
		{
			player.kill = true;
		}


		//finally, start the coroutine which disables the single lightning spirte
		prepareToStrike = false;			//no longer prepare to strike
		// Clearing both flags here returns Update to the 7 second waiting phase.
		wait = false;						//ensures the launchSystems method will not run multiple times
		StartCoroutine(delayLightning());
	}



	void OnPause(bool pause)		//pauses effects when it's true
	{
		pauseLightning = pause;
	}



	IEnumerator delayLightning()		//used to shut off lightning strike after small period of time
	{
		yield return new WaitForSeconds(0.2f);
		// This uses systemToUse as it is after 0.2 seconds. A later prepare in that window would
		// hide a different sprite.
		lightningStrikes[systemToUse].renderer.enabled = false;
	}



	IEnumerator playRainAudio()		//used to play the rain audio
	{
		// The rain loops forever. Each cycle waits the clip length and then schedules itself
		// again, so the coroutines chain without end.
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(gameAudio.playSoundFX(gameAudio.rainClip, 0f));
		yield return new WaitForSeconds(gameAudio.rainClip.length);
		StartCoroutine(playRainAudio());
	}
}
