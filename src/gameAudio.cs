/*
 * Loads every game clip from Resources into static fields and drives two kinds of playback: one
 * looping music source on the child object named Music, and one-off sound effects spawned as
 * temporary objects under the object named SFX. Update picks the music track from the loaded scene
 * name and restarts playback only when that choice changes, while also pushing the music volume
 * setting onto the source each frame. The static fields are shared by every caller, so playSoundFX
 * and playMusicTrack need Awake and Start to have run first; both are coroutines and must be
 * started through StartCoroutine on some live MonoBehaviour.
 */
using UnityEngine;
using System.Collections;

public class gameAudio : MonoBehaviour {

	// cutScene Audio Clips
	public static AudioClip cutsceneMusicClip;
	public static AudioClip evilLaughClip;
	public static AudioClip heroMusicClip;
	public static AudioClip moreEvilLaughClip;
	public static AudioClip pattyScreamClip;
	public static AudioClip reunitedClip;
	
	// audio effects Audio Clips
	public static AudioClip boxHitClip;
	public static AudioClip cashRegisterClip;
	public static AudioClip crowClip;
	public static AudioClip cruiseShipClip;
	public static AudioClip deathClip;
	public static AudioClip dingClip;
	public static AudioClip doorCloseClip;
	public static AudioClip doorOpenClip;
	public static AudioClip eggSplatClip;
	public static AudioClip electricClip;
	public static AudioClip growClip;
	public static AudioClip jumpClip;
	public static AudioClip keyClip;
	public static AudioClip largeCoinClip;
	public static AudioClip lavaClip;
	public static AudioClip levelSetClip;
	public static AudioClip lightningHitClip;
	public static AudioClip portalClip;
	public static AudioClip rainClip;
	public static AudioClip sailBoatClip;
	public static AudioClip seagullClip;
	public static AudioClip shieldActivationClip;
	public static AudioClip shrinkClip;
	public static AudioClip sizingClip;
	public static AudioClip smallCoinClip;
	public static AudioClip starClip;
	public static AudioClip swooshClip;
	public static AudioClip thunderClip;
	public static AudioClip timeStopClip;
	public static AudioClip whaleSpoutClip;
	
	// music Audio Clips
	public static AudioClip currentMusicClip;
	public static AudioClip gameMusicClip;
	public static AudioClip logoMusicClip;
	public static AudioClip mainMenuMusicClip;
	
	// UI Audio
	public static AudioClip buttonClip;
	public static AudioClip errorClip;
	public static AudioClip levelCompleteClip;
	public static AudioClip messageClip;
	
	/// <summary>
	/// Set in Start and null until then, so the static playback methods cannot run before it.
	/// </summary>
	public static GameObject musicObject;
	public static GameObject soundObject;
	
	/// <summary>
	/// Resources.Load looks up paths under a Resources folder without a file extension; a missing
	/// asset leaves its field null, and casting null does not throw.
	/// </summary>
	void Awake() {	// Called when Script is first initiated
	// cutScene Audio Clips
		cutsceneMusicClip = (AudioClip)Resources.Load("Audio/Cutscene/Audio_Cutscene_Music");
		evilLaughClip = (AudioClip)Resources.Load("Audio/Cutscene/Audio_Evil_Laugh");
		heroMusicClip = (AudioClip)Resources.Load("Audio/Cutscene/Audio_Hero_Music");
		moreEvilLaughClip = (AudioClip)Resources.Load("Audio/Cutscene/Audio_More_Evil_Laugh");
		pattyScreamClip = (AudioClip)Resources.Load("Audio/Cutscene/Audio_Patty_Scream");
		reunitedClip = (AudioClip)Resources.Load("Audio/Cutscene/Audio_Reunited");
		
	// audio effects Audio Clips
		boxHitClip = (AudioClip)Resources.Load("Audio/Effects/Audio_Box_Hit");
		cashRegisterClip = (AudioClip)Resources.Load("Audio/Effects/Audio_Cash_Register");
		crowClip = (AudioClip)Resources.Load("Audio/Effects/Audio_Crow");
		cruiseShipClip = (AudioClip)Resources.Load("Audio/Effects/Audio_Cruise_Ship");
		deathClip = (AudioClip)Resources.Load("Audio/Effects/Audio_Death");
		dingClip = (AudioClip)Resources.Load("Audio/Effects/Audio_Ding");
		doorCloseClip = (AudioClip)Resources.Load("Audio/Effects/Audio_Door_Close");
		doorOpenClip = (AudioClip)Resources.Load("Audio/Effects/Audio_Door_Open");
		eggSplatClip = (AudioClip)Resources.Load("Audio/Effects/Audio_Egg_Splat");
		electricClip = (AudioClip)Resources.Load("Audio/Effects/Audio_Electric");
		growClip = (AudioClip)Resources.Load("Audio/Effects/Audio_Grow");
		jumpClip = (AudioClip)Resources.Load("Audio/Effects/Audio_Jump");
		keyClip = (AudioClip)Resources.Load("Audio/Effects/Audio_Key");
		largeCoinClip = (AudioClip)Resources.Load("Audio/Effects/Audio_Large_Coin");
		lavaClip = (AudioClip)Resources.Load("Audio/Effects/Audio_Lava");
		levelSetClip = (AudioClip)Resources.Load("Audio/Effects/Audio_Level_Set");
		lightningHitClip = (AudioClip)Resources.Load("Audio/Effects/Audio_Lightning_Hit");
		portalClip = (AudioClip)Resources.Load("Audio/Effects/Audio_Portal");
		rainClip = (AudioClip)Resources.Load("Audio/Effects/Audio_Rain");
		sailBoatClip = (AudioClip)Resources.Load("Audio/Effects/Audio_Sail_Boat");
		seagullClip = (AudioClip)Resources.Load("Audio/Effects/Audio_Seagull");
		shieldActivationClip = (AudioClip)Resources.Load("Audio/Effects/Audio_Shield_Activation");
		shrinkClip = (AudioClip)Resources.Load("Audio/Effects/Audio_Shrink");
		sizingClip = (AudioClip)Resources.Load("Audio/Effects/Audio_Sizing");
		smallCoinClip = (AudioClip)Resources.Load("Audio/Effects/Audio_Small_Coin");
		starClip = (AudioClip)Resources.Load("Audio/Effects/Audio_Star");
		swooshClip = (AudioClip)Resources.Load("Audio/Effects/Audio_Swoosh");
		thunderClip = (AudioClip)Resources.Load("Audio/Effects/Audio_Thunder");
		timeStopClip = (AudioClip)Resources.Load("Audio/Effects/Audio_Time_Stop");
		whaleSpoutClip = (AudioClip)Resources.Load("Audio/Effects/Audio_Whale_Spout");

	// music Audio Clips
		gameMusicClip = (AudioClip)Resources.Load("Audio/Music/Audio_Game");
		logoMusicClip = (AudioClip)Resources.Load("Audio/Music/Audio_Mission_Critical_Logo");
		mainMenuMusicClip = (AudioClip)Resources.Load("Audio/Music/Audio_Main_Menu");
		
	// UI Audio Clips
		buttonClip = (AudioClip)Resources.Load("Audio/UI/Audio_Menu_Buttons");
		errorClip = (AudioClip)Resources.Load("Audio/UI/Audio_Error");
		levelCompleteClip = (AudioClip)Resources.Load("Audio/UI/Audio_Level_Complete");
		messageClip = (AudioClip)Resources.Load("Audio/UI/Audio_Message");
	}

	void Start () {		// Called when script is enabled
		musicObject = transform.FindChild("Music").gameObject;
		soundObject = gameObject;
		
		// The logo track plays first; Update keeps it while the scene is SplashB and swaps it on
		// the first frame of any other scene.
		currentMusicClip = logoMusicClip;
		StartCoroutine(playMusicTrack(true, false));
	}

	void Update () {
		// Written every frame, so it overrides the 0.65 factor that playMusicTrack and playSoundFX
		// set; with music at 1 the source ends up at 0.75 one frame after any restart.
		musicObject.audio.volume = common.music * 0.75f;
		
		// An empty branch: on SplashB the music stays whatever is already playing.
		if(Application.loadedLevelName == "SplashB") {
		} else if(Application.loadedLevelName == "MainMenu" || Application.loadedLevelName == "LevelSelect" || Application.loadedLevelName == "Level_Loading" || Application.loadedLevelName.StartsWith("C")) {
			// Comparing against currentMusicClip makes the restart happen once per scene change
			// rather than every frame; moving between two menu scenes, such as MainMenu to
			// LevelSelect, leaves the track running without a restart.
			if(currentMusicClip != mainMenuMusicClip) {
				currentMusicClip = mainMenuMusicClip;
				StartCoroutine(playMusicTrack(true, false));
			}
			
		} else {
			if(currentMusicClip != gameMusicClip) {
				currentMusicClip = gameMusicClip;
				StartCoroutine(playMusicTrack(true, false));
			}
		}
	}

	public static IEnumerator playSoundFX(AudioClip soundClip, float adjustedVolume = 0f) {
		// A sound setting of 0 skips everything, including the level-set jingle that would
		// otherwise interrupt the music.
		if(common.sound > 0) {
			// The level-set clip borrows the music source: it stops the track, plays once, waits
			// the clip's length, then puts currentMusicClip back looping from its start.
			if(soundClip == levelSetClip) {
				musicObject.audio.Stop();
				
				musicObject.audio.clip = levelSetClip;
				musicObject.audio.volume = common.music * 0.65f;
				musicObject.audio.loop = false;
				musicObject.audio.Play();
				yield return new WaitForSeconds(musicObject.audio.clip.length);
				
				musicObject.audio.clip = currentMusicClip;
				musicObject.audio.volume = common.music * 0.65f;
				musicObject.audio.loop = true;
				musicObject.audio.Play();
			} else {
				GameObject soundObject = new GameObject();
				soundObject.transform.parent = GameObject.Find("SFX").transform;
				AudioSource soundFXSource = soundObject.AddComponent<AudioSource>();
				soundFXSource.clip = soundClip;
				// The offset is added to the setting, so a sound setting of 1 with -0.25, as the
				// crow sound uses, gives 0.75.
				soundFXSource.volume = common.sound + adjustedVolume;
				
				// The time-stop loop is never destroyed here; it keeps playing until something
				// else removes the TimeStopAudio object.
				if(soundClip == timeStopClip) {	// if time stop sound, we want to loop it
					soundObject.name = "TimeStopAudio";
					soundFXSource.loop = true;
					soundFXSource.Play();
				} else {				// play sound once, then delete the sound object
					soundFXSource.Play();
					yield return new WaitForSeconds(soundClip.length);
					// Another caller may destroy the object during the wait; a destroyed Unity
					// object compares equal to null, so this check avoids destroying it twice.
					if(soundObject != null) {
						Destroy(soundObject);
					}
				}
			}
		}
		yield return null;
	}
	
	public static IEnumerator playMusicTrack(bool firstLaunch, bool cutScene) {
		// Restarts currentMusicClip from its beginning with looping on, so callers set
		// currentMusicClip first, as Start and Update do.
		musicObject.audio.clip = currentMusicClip;
		musicObject.audio.volume = common.music * 0.65f;
		musicObject.audio.loop = true;
		musicObject.audio.Play();
		
		yield return null;
	}

}
