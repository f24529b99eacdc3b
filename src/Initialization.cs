/*
 * Drives the start-up screen through a small state machine. Awake creates it and sets up the
 * encrypted prefs, Start enters ShowLogo, and Update ticks it every frame. The logo phase fills
 * the slider to 0.6 over logoTime, loading maps scene 1's progress onto the rest of the bar, and
 * StartScene fills the bar and lets the scene activate.
 */
using System.Collections;
using GameAnalyticsSDK;
using I2.Loc;
using WelbeVel.Analytics;
using WelbeVel.Audio;
using WelbeVel.UI;
using GooglePlayGames;
using Second.Input;
using UnityEngine;
using UnityEngine.SceneManagement;
using WelbeVel;
using UnityEngine.UI;
using System.Security.Cryptography;

public partial class Initialization : MonoBehaviour
{
	#region enums

	public enum State
	{
		None,
		ShowLogo,
		LoadScene,
		StartScene
	}

	#endregion

	#region fields

	[SerializeField] private Slider slider;
	[SerializeField] private float logoTime;
	[SerializeField] private UnityEngine.Events.UnityEvent onAuthenticate;

	private StateMachine<State> state;
	private float loadCounter;
	private AsyncOperation async;

	#endregion

	#region methods (called by the engine)

	private void Awake()
	{
		state = new StateMachine<State>(this);
		ZPlayerPrefs.Initialize("YOUR_PREFS_PASSWORD", "YOUR_PREFS_SALT");
	}

	private void Update()
	{
		state.Update();
	}

	private void Start()
	{
		state.SetState(State.ShowLogo, false);
		AnalyticsManager.CreateScreen("Game Started Up");
	}

	#endregion

	#region state machine

	// logo
	private void Update_ShowLogo()
	{
		loadCounter += Time.deltaTime;
		if (slider != null) slider.value = (loadCounter / logoTime) * 0.6f;

		if (loadCounter > logoTime) state.SetState(State.LoadScene, false);
	}

	// load scene

	private void Begin_LoadScene()
	{
		async = SceneManager.LoadSceneAsync(1);
		// Holds the loaded scene back until StartScene releases it.
		async.allowSceneActivation = false;

		StartCoroutine(LoadSceneByIndex());
	}

	private IEnumerator LoadSceneByIndex()
	{
		// Progress 0.5 shows 0.8. The loop ends at 0.85 because a load held back from activation
		// stops near 0.9, so waiting for 1 would never end.
		while (async.progress < 0.85f) {
			float t = 0.6f + async.progress * 0.4f;
			if (slider != null) slider.value = t;

			yield return null;
		}

		state.SetState(State.StartScene, false);
	}

	// start scene

	private void Begin_StartScene()
	{
		if (slider != null) slider.value = 1;
		async.allowSceneActivation = true;
	}

	#endregion

	private void OnActiveChanged(bool active)
	{
		if (active) onAuthenticate.Invoke();
	}
}
