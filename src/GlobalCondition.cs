/// <summary>
/// Forwards another condition's global success and fail events into its own ConditionSuccess and
/// ConditionFail from Begin until Stop, and lets that condition supply the HUD texts and receive
/// the HUD callback. Begin adds the handler lists its own events hold at that moment, so handlers
/// must be attached before Begin.
/// </summary>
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

	// The HUD shows and refreshes the global condition's own texts.
	public override void SetConditionUpdatedCallback(System.Action<int> cb, int index)
	{
		globalCondition.SetConditionUpdatedCallback(cb, index);
	}

	public override int GetConditionAmount() { return globalCondition.GetConditionAmount(); }

	public override System.Collections.Generic.List<string> GetPrefixes() { return globalCondition.GetPrefixes(); }

	public override System.Collections.Generic.List<string> GetSuffix() { return globalCondition.GetSuffix(); }

	public override void Stop()
	{
		globalCondition.GlobalConditionSuccess -= ConditionSuccess;
		globalCondition.GlobalConditionFail -= ConditionFail;

		base.Stop();
	}
}
