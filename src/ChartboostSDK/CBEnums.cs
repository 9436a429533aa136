/*
 * Enumerations for the Chartboost integration: level-tracking categories numbered from one, click
 * error kinds and status bar handling modes.
 */
namespace ChartboostSDK
{
	public enum CBLevelType {

		HIGHEST_LEVEL_REACHED = 1,
		CURRENT_AREA = 2,
		CHARACTER_LEVEL = 3,
		OTHER_SEQUENTIAL = 4,
		OTHER_NONSEQUENTIAL = 5
	}

	public enum CBClickError {

		UriInvalid,
		UriUnrecognized,
		AgeGateFailure,
		Internal
	}

	public enum CBStatusBarBehavior : int
	{
		Ignore = 0,
		RespectButtons = 1,
		Respect = 2
	}
}
