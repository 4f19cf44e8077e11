/*
 * Declares two byte-sized enums: three levels and three operating modes.
 */
namespace CodeStage.AdvancedFPSCounter
{
	public enum FPSLevel : byte
	{
		Normal,
		Warning,
		Critical
	}

	public enum OperationMode : byte
	{
		Disabled,
		Background,
		Normal
	}
}
