public class GlobalCondition : ObjectiveCondition
{
	private readonly ObjectiveCondition globalCondition;

	public GlobalCondition(ObjectiveCondition _globalCondition)
	{
		globalCondition = _globalCondition;
	}

	public override void Begin()
	{
		globalCondition.GlobalConditionSuccess += ConditionSuccess;
		globalCondition.GlobalConditionFail += ConditionFail;

		base.Begin();
	}

	public override void Stop()
	{
		globalCondition.GlobalConditionSuccess -= ConditionSuccess;
		globalCondition.GlobalConditionFail -= ConditionFail;

		base.Stop();
	}
}
