using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WelbeVel;
using WelbeVel.UI;

public partial class EndlessManager : MonoBehaviour 
{
    [System.Serializable]
	public partial class EndlessEnemy
	{
		public TankType TankType;
		public int Weight;
		public int StartLevel;

		public EndlessEnemy()
		{
			Weight = 1;
		}
	}

	[System.Serializable]
	public partial class WaveStats
	{
		public int Kills;
		public int KillRewards;
		public int WaveRewardsSoft;
		public int WaveRewardsHard;
		public float ItemDropsSoft;
		public float ItemDropsHard;

		public WaveStats()
		{
		}
	}

	private partial class EnemySpawnLocation
	{
		public Transform SpawnLocation;
		public TriggerObject TriggerObject;
		public Enemy Enemy;

		public EnemySpawnLocation(Transform _spawnLocation)
		{
			SpawnLocation = _spawnLocation;
		}
	}

	private const string ENEMY_SPAWNER_TAG = "EnemySpawner";

	public static EndlessManager Instance { get; private set; }

	public Transform SpawnsParent;
	public EndlessEnemy[] Enemies;
	public float StartWeight;
	public float WeightIncreasePerLevel;
	public float ExponentialWeightIncrease;
	public float StatsIncreasePerLevel;
	public int BossSpawnInterval;
	public int MaxEnemiesOnLevel;
	public int TestWave;

	private int wave;
	private float curWeight;
	private float weightIncrease;
	private float statsModifier;
	private int enemyCounter;
	private int nextBossWave;
	private bool usedRevive;
	private EnemySpawnLocation[] enemySpawnLocations;
	private List<EndlessEnemy> timeline = new List<EndlessEnemy>();
	private WaveStats currentWaveStats;
	private WaveStats totalWaveStats;
	private Player player;

	public int CurrentWave { get { return wave; } }
	public WaveStats CurrentWaveStats { get { return currentWaveStats; } }
	public WaveStats TotalWaveStats { get { return totalWaveStats; } }

	private void OnEnable()
	{
		Instance = this;
		EventManager.OnEnemyKilled += EventManager_OnEnemyKilled;
		EventManager.OnRegisterPlayer += EventManager_OnRegisterPlayer;
		EventManager.OnPlayerKilled += EventManager_OnPlayerKilled;
		EventManager.OnWaveClearAnimationFinished += EventManager_OnWaveClearAnimationFinished;
		EventManager.OnWaveFailAnimationFinished += EventManager_OnWaveFailAnimationFinished;
		EventManager.OnEmergencyRepairShip += EventManager_OnEmergencyRepairShip;
	}

	private void OnDisable()
	{
		EventManager.OnEnemyKilled -= EventManager_OnEnemyKilled;
		EventManager.OnRegisterPlayer -= EventManager_OnRegisterPlayer;
		EventManager.OnPlayerKilled -= EventManager_OnPlayerKilled;
		EventManager.OnWaveClearAnimationFinished -= EventManager_OnWaveClearAnimationFinished;
		EventManager.OnWaveFailAnimationFinished -= EventManager_OnWaveFailAnimationFinished;
		EventManager.OnEmergencyRepairShip -= EventManager_OnEmergencyRepairShip;
	}

	//Important: Whenever any changes to the weight system are made this functions should be altered as well
	private void Awake()
	{
		curWeight = StartWeight;
		weightIncrease = WeightIncreasePerLevel;
		statsModifier = 1;
		if (Application.isEditor)
		{
			wave = TestWave;
			for (int i = 0; i < wave; i++)
			{
				curWeight += weightIncrease;
				weightIncrease += ExponentialWeightIncrease;

				statsModifier += 1f / (100 / StatsIncreasePerLevel);
			}
		}
		else
		{
			wave = 1;
		}
		enemyCounter = 0;
		nextBossWave = BossSpawnInterval;

		usedRevive = false;

		//These are the locations where enemies can spawn, nothing special
		enemySpawnLocations = new EnemySpawnLocation[SpawnsParent.childCount];
		for (int i = 0; i < enemySpawnLocations.Length; i++)
		{
			enemySpawnLocations[i] = new EnemySpawnLocation(SpawnsParent.GetChild(i));
			enemySpawnLocations[i].TriggerObject = enemySpawnLocations[i].SpawnLocation.gameObject.AddComponent<TriggerObject>();
			enemySpawnLocations[i].TriggerObject.SetRadius(8);
			enemySpawnLocations[i].TriggerObject.SetLayer(LayerMask.NameToLayer(ENEMY_SPAWNER_TAG));
		}

		totalWaveStats = new WaveStats();
	}

	private void Start()
	{
		// The player may have registered before this scene came in.
		player = FindObjectOfType<Player>();
		StartWave();
	}

	#region Event Functions

	private void EventManager_OnEmergencyRepairShip()
	{
		EventManager.SpecialUsed(SpecialType.Repair, 1);
		
		Singleton<LoadInScenes>.Instance.ReloadAnimationScenes();
		ResetPlayer();
		ResetProjectiles();
		ClearEnemies();
		StartWave();
	}

	private void EventManager_OnWaveClearAnimationFinished()
	{
		MenuManager.Instance.OpenMenu("WaveComplete", false, true);
	}

	private void EventManager_OnWaveFailAnimationFinished()
	{
		MenuManager.Instance.OpenMenu("EndofEndless", false, true);
	}

	private void EventManager_OnPlayerKilled()
	{
		//First we request to use the special, or else we use the wave failed function
		if (!usedRevive)
		{
			//Check for the revive special
			MenuManager.Instance.OpenMenu("EmergencyRepair", false, true);
			usedRevive = true;

		}
		else
		{
			//Else wave is finished and we stop the endless
			WaveFailed();
		}
	}

	//Endless manager exists before UI, UI is opened through Death()
	public bool CheckRevive()
	{
		if (!usedRevive)
		{
			//Check for the revive special
			MenuManager.Instance.OpenMenu("EmergencyRepair", false, true);
			usedRevive = true;
			return true;
		}
		return false;
	}

	private void EventManager_OnEnemyKilled(Transform item)
	{
		enemyCounter = Mathf.Max(0, enemyCounter - 1);
		currentWaveStats.Kills++;
		foreach (EnemySpawnLocation location in enemySpawnLocations)
			if (location.Enemy != null && location.Enemy.transform == item)
				location.Enemy = null;

		//If last enemy, close wave, else check if we need to spawn in more enemies
		if (enemyCounter <= 0 && timeline.Count == 0)
			WaveFinished();
		else
			StartCoroutine(SpawnEnemies());
	}

	private void EventManager_OnRegisterPlayer(Transform item)
	{
		player = item.GetComponent<Player>();
	}

	#endregion

	#region Managing functions

	public void LoadNextWave()
	{
		Time.timeScale = 1;
		Singleton<LoadInScenes>.Instance.ReloadAnimationScenes();
		ResetPlayer();
		ResetProjectiles();
		ClearEnemies();
		NextWave();
		StartWave();
	}

	//Important: Whenever any changes to the weight system are made this functions should be altered as well
	public void NextWave()
	{
		curWeight += weightIncrease;
		weightIncrease += ExponentialWeightIncrease;
		statsModifier += 1f / (100 / StatsIncreasePerLevel);
		wave++;
	}

	//Ok so We start the wave when all gets loaded in, we check which is the strongest enemy we can spawn and set that as the starting point in our timeline for our enemies
	private void StartWave()
	{
		currentWaveStats = new WaveStats();
		timeline.Clear();
		int weight = (int)curWeight;
		int index = GetHighestPossibleEnemy();
		//Then we fill the timeline all the time with random enemies till we run out of weight
		//Each enemy has a weight value some of which occur more often and some less
		int curIndex = index;
		while (weight > 0)
		{
			if (Enemies[curIndex].Weight <= weight)
			{
				timeline.Add(Enemies[curIndex]);
				weight -= Enemies[curIndex].Weight;
			}

			curIndex--;
			if (curIndex < 0)
			{
				if (Enemies[0].Weight > weight)
				{
					//Remaining weight left is too low to get another enemy
					break;
				}
				
				curIndex = index;
			}
		}

		//If we are at a boss wave, then add some extra enemies if there is a spare
		if (wave == nextBossWave)
		{
			nextBossWave += BossSpawnInterval;
			if (index + 1 < Enemies.Length)
				timeline.Add(Enemies[index + 1]);
		}

		StartCoroutine(SpawnEnemies());
		EventManager.WaveStart(wave);
	}

	//We spawn in a portion of the timeline everytime this function is called till there is nothing left in the timeline
	IEnumerator SpawnEnemies()
	{
		//Max size of the timeline
		int timelineStepSize = Mathf.Min(timeline.Count, MaxEnemiesOnLevel);
		//And don't go beyond what can be spawned in
		timelineStepSize = Mathf.Min(timelineStepSize, enemySpawnLocations.Length);

		//We "pop" the top values of the timeline and instantiate them at the free spawn points, while there is room for more enemies
		for (int i = 0; i < enemySpawnLocations.Length && timelineStepSize > 0 && timeline.Count > 0 && enemyCounter < MaxEnemiesOnLevel; i++)
		{
			if (enemySpawnLocations[i].Enemy != null)
				continue;

			GameObject go = Instantiate(Singleton<Database>.Instance.GetEnemyTank(timeline[0].TankType), enemySpawnLocations[i].SpawnLocation.position, Quaternion.identity);
			
			var stats = go.GetComponent<Stats>();
			stats.ChangeHealthMultiplier(statsModifier);

			enemySpawnLocations[i].Enemy = go.GetComponent<Enemy>();
			go.GetComponent<EndlessAI>().SetEnemy(timeline[0].TankType, statsModifier, false);

			timeline.RemoveAt(0);
			enemyCounter++;
			timelineStepSize--;
			yield return null;
		}
	}

	//Despawns all enemies
	void ClearEnemies()
	{
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Enemy"))
			Destroy(go);


		enemyCounter = 0;
		timeline.Clear();
		foreach (EnemySpawnLocation location in enemySpawnLocations)
			location.Enemy = null;
	}

	//Resets player and fires position event
	public void ResetPlayer()
	{
		player.transform.position = FindObjectOfType<PlayerSpawner>().transform.position;
		player.ResetSpeed();
		player.ResetFlag();

		EventManager.UpdateSteeringInput(0f);
		EventManager.UpdateThrottleInput(0f);
	}

	void ResetProjectiles()
	{
		foreach (Projectile p in FindObjectsOfType<Projectile>())
			p.DoSelfDestruct();
	}

	void WaveFinished()
	{
		Debug.Log("Finished!");
		FetchStats();

		EventManager.WaveClear(wave);
	}

	void WaveFailed()
	{
		Debug.Log("Failed!");
		FetchStats();
		
		EventManager.WaveFailed(wave);
	}

	void FetchStats()
	{
		currentWaveStats.KillRewards = GameStats.Instance.UnitsDestroyed - totalWaveStats.KillRewards;
		currentWaveStats.ItemDropsSoft = GameStats.Instance.TotalPickedUpCash - totalWaveStats.ItemDropsSoft;
		currentWaveStats.ItemDropsHard = GameStats.Instance.TotalPickedUpGold - totalWaveStats.ItemDropsHard;

		currentWaveStats.WaveRewardsSoft = 75 + wave * 25;
		currentWaveStats.WaveRewardsHard = 1;

		totalWaveStats.Kills += currentWaveStats.Kills;
		totalWaveStats.KillRewards += currentWaveStats.KillRewards;
		totalWaveStats.WaveRewardsSoft += currentWaveStats.WaveRewardsSoft;
		totalWaveStats.WaveRewardsHard += currentWaveStats.WaveRewardsHard;
		totalWaveStats.ItemDropsSoft += currentWaveStats.ItemDropsSoft;
		totalWaveStats.ItemDropsHard += currentWaveStats.ItemDropsHard;
	}
	#endregion

	#region Misc Functions

	//Retrieve the index of the best enemy one can face in the current wave
	int GetHighestPossibleEnemy()
	{
		for (int i = Enemies.Length - 1; i > -1; i--)
			if (Enemies[i].StartLevel <= wave)
				return i;

		return 0;
	}

	public void GetWeightValues(out float startWeight, out float weightIncreasePerLevel, out float exponentialWeightIncrease)
	{
		startWeight = StartWeight;
		weightIncreasePerLevel = WeightIncreasePerLevel;
		exponentialWeightIncrease = ExponentialWeightIncrease;
	}

	#endregion
}
