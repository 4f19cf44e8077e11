/*
 * Declares a byte-sized enum of six anchor positions for labels.
 */
namespace CodeStage.AdvancedFPSCounter.Labels
{
	public enum LabelAnchor : byte
	{
		UpperLeft, UpperRight, LowerLeft, LowerRight, UpperCenter, LowerCenter
	}
}
