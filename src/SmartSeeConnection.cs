/// <summary>
/// Adds numbered device commands and events to the headphone bridge. sendCommand turns a command
/// into a sound file name, for example EyeLED_Blue (3) becomes "mcu3.wav", and plays it through
/// PlayCommand, so in the editor it only logs.
/// </summary>
public class SmartSeeConnection : HeadphoneConnection
{
	public enum SmartSeeCommand
	{
		EyeLED_Red  = 1,
		EyeLED_Green = 2,
		EyeLED_Blue = 3,
		EyeLED_Yellow = 4,
		EyeLED_Turquoise = 5,
		EyeLED_Fuchsia = 6,
		EyeLED_White = 7,
		EyeLED_Off = 8,
		Eyebrow_Up = 9,
		Eyebrow_Down = 10,
		GetGameMode = 11,
	}
	
	public enum SmartSeeEvent
	{
		GameSwitchPosition1 = 1,
		GameSwitchPosition2 = 2,
		GameSwitchPosition3 = 3,
		GameSwitchPosition4 = 4,
		GameSwitchPosition5 = 5,
		GameSwitchPosition6 = 6,
		Antenna = 7,
		GreenButton = 8,
		OrangeButton = 9,
		DarkBlueButton = 10,
		LightBlueButton = 11,
		RedButton = 12,
		YellowButton = 13,
		PurpleButton = 14,
		BrownButton = 15,
		NoseButton = 16
	}
	
	public void sendCommand(SmartSeeCommand cmd)
	{
		PlayCommand("mcu" + (int)cmd + ".wav");
	}
}
