/*
 * Runs a special mission in its scene, as Mission does for campaign missions: the data comes from
 * the Database entry of the current special mission, and the last objective raises the special
 * mission's completion.
 */
public class SpecialMission : Mission
{
	public new class MissionData
	{
		private readonly SpecialMissionDataObject _dataObject;

		public MissionData(SpecialMissionDataObject dataObject)
		{
			_dataObject = dataObject;
		}

		public MissionReward GetDifficultyReward(int difficulty)
		{
			MissionReward reward = new MissionReward();
			_dataObject.GetReward(difficulty, out reward.SoftCurrencyReward, out reward.HardCurrencyReward);
			return reward;
		}
	}

	protected override void RegisterData()
	{
		MissionEvents.RegisterSpecialMissionData(new MissionData(Database.Instance.GetSpecialMission(LoadInScenes.Instance.CurrentSpecialMission)));
	}

	protected override void Complete()
	{
		MissionEvents.SpecialMissionComplete();
	}
}
