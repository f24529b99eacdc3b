/*
 * An enemy whose setup waits for SetEnemy. Start is left empty, and SetEnemy sets the type and
 * stat modifier before running the base start, so scaling uses that modifier.
 */
using UnityEngine;

public partial class EndlessAI : EnemyTankAI
{
	private float diffModifier;

	public EndlessAI()
	{
		diffModifier = 1;
	}

	protected override void Start()
	{
	}

	public void SetEnemy(TankType type,float statsModifier,bool hasAimbot)
	{
		TankType = type;
		diffModifier = statsModifier;
		base.Start();

		if (hasAimbot)
		{
			// With aimbot, every EnemyFireable on this object is raised to Veteran difficulty.
			foreach (EnemyFireable ef in GetComponents<EnemyFireable>())
				ef.SetDifficulty(DifficultyType.Veteran);
		}
	}

	protected override float GetDifficultyModifier()
	{
		return diffModifier;
	}
}
