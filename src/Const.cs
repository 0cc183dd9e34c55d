/// <summary>
/// Shared contracts and constants for the boat-racing code: callback interfaces through which UI
/// widgets, touch input, the minimap and race tracking notify their listeners, plus enums and
/// constant classes naming sounds, UI layout modes, boat states, characters and dialog entries. The
/// three sound enums are bound to SoundManager, which sizes its clip arrays from each Max member
/// and indexes them by the enum's integer value, so their numeric order matters. BoatName takes its
/// values from CharacterName, so a boat and its character share one integer.
/// </summary>
public interface IPlayerControl
{
	float Vertical();
	float Horizontal();
}


public interface IUiMsg
{
	void OnButtonClick(UiButton button, int type);
}

public interface IUiRadioButtonList
{
	void OnChange(UiRadioButtonList rbl);
}

public interface IUiTaskSelectNotify
{
	void OnTaskSelectChanged(UiTaskSelect taskSelect);
}

public interface INotifyRaceHander
{
	void OnRaceNewLap(NPC player);
	void OnRaceFinish(NPC player);

	void OnRaceShowReverseTip(NPC player);
	void OnRaceHideReverseTip(NPC player);

	void OnRaceResetCheckpoint(NPC player);
}


public interface IUiTouchButtonOnTouch
{
	void SetSlow(bool bSlow);
	void Turn(int turn);
}





public interface IUiChangeSelectNotify
{
	void OnChange(UiSelect ui, bool bCanSelect);
}


public interface IUiMinMapNotify
{
	void Waring(MapNode mapnode);
}


public enum RepType
{
	None = 0,
	Race = 1
}

/// <summary>
/// After None each value occupies its own bit (1, 2, 4), which is why 3 is skipped; no value equals
/// the sum of two others.
/// </summary>
public enum RepEventType
{
	None = 0,
	Motion = 1,
	Reset = 2,
	FinishRace = 4,
}


public enum TexDrawType : int
{
	Normal = 0,
	Stretch = 1
}


public enum UiPageType : int
{
	Normal = 0,
	FullScreenWidth = 1,
	FullScreenHeight = 2,
	/// <summary>
	/// 3 is the bitwise OR of FullScreenWidth (1) and FullScreenHeight (2).
	/// </summary>
	FullScreenBoth = 3,
}


public enum UiPageDockType : int
{
	None = 0,
	Top = 1,
	Bottom = 2,
	Left = 3,
	Right = 4,
	TopLeft = 5,
	TopRight = 6,
	BottomLeft = 7,
	BottomRight = 8,

	VerticalCenter = 9,
	LeftVerticalCenter = 10,
	RightVerticalCenter = 11,
	HorizontalCenter = 12,
	TopHorizontalCenter = 13,
	BottomHorizontalCenter = 14,
	CenterBoth = 15
}

public enum ENUM_TalkType
{
	first,
	second,
	third,
	threeLap3,
	last,
	ssn,
	zasn,
	zsn,
	caution,
}

public enum ENUM_TalkStyle
{
	style_1,
	style_2,
	style_3
}

public enum ECpPassStatus
{
	NoPass = 0,
	PositivePass = 1,
	NegativePass = 2
}


public enum UiPageLocation : int
{
	None = 0,
	Top = 1,
	Bottom = 2,
	Left = 3,
	Right = 4,
	VerticalCenter = 5,
	HorizontalCenter = 6,
	Center = 7
}





public enum EUM_BtnClickType : int
{
	LeftClick = 0,
	RightClick = 1,
}

public enum UiSliderDir : int
{
	Horizontal = 0,
	Vertical = 1,
}

public enum UiProcessBarType : int
{
	Horizontal_LeftToRight,
	Horizontal_RightToLeft,
	Vertical_BottomToTop,
	Vertical_TopToBottom,
}

public enum DrifType
{
	None,
	Left,
	Right,
}


public enum eBoatStatus
{
	eStop = 0,
	eForward = 1,
	eBack = 2,
}

public enum eBoatSpecialStatus
{
	eNormal = 0,
	eGrass = 1,
	eSpeedUp = 2,
	eJump = 3,
	eFish = 4,
	eBomb = 5,
	eReset = 6,
}


/// <summary>
/// BoatName reuses values 0 to 8 of these; the _NB entries 9 to 13 have no boat counterpart.
/// </summary>
public enum CharacterName
{
	KaiXin = 0,
	XiaoXin = 1,
	CuXin = 2,
	TianXin = 3,
	HuaXin = 4,
	Stick_SHADOW = 5,
	HuaXin_SHADOW = 6,
	Flabby_SHADOW = 7,
	Sweety_SHADOW = 8,
	KaiXin_NB = 9,
	XiaoXin_NB = 10,
	CuXin_NB = 11,
	TianXin_NB = 12,
	HuaXin_NB = 13
}


/// <summary>
/// Each boat takes its integer from the matching CharacterName, for example RED_SHADOW =
/// (int)Stick_SHADOW = 5, so casting between the two enums keeps the pairing, and changing a
/// CharacterName value moves its boat with it.
/// </summary>
public enum BoatName
{
    KAIXIN_TING = (int)CharacterName.KaiXin,
    XIAOXIN_TING = (int)CharacterName.XiaoXin,
    CUXING_TING = (int)CharacterName.CuXin,
    TIANXIN_TING = (int)CharacterName.TianXin,
    HUAXIN_TING = (int)CharacterName.HuaXin,
    RED_SHADOW = (int)CharacterName.Stick_SHADOW,
    HUAXING_SHADOW = (int)CharacterName.HuaXin_SHADOW,
    BLUE_SHADOW = (int)CharacterName.Flabby_SHADOW,
    ORANGE_SHADOW = (int)CharacterName.Sweety_SHADOW,
}

public enum CharacterAction
{
	Drive = 0,
	SpeedUp = 1,
	Left = 2,
	Right = 3,
}


public enum EffecType
{
	BoWen = 0,
	JianShuiHua = 1,
	Qian = 2
}

/// <summary>
/// SoundManager allocates (int)Max clip slots and reads slot (int)value, so a new entry must go
/// before Max and Max must rise to match; None takes slot 0.
/// </summary>
public enum ESndBgMusic
{
	None = 0,
	MainMenu = 1,
	Afd = 2,
	Max = 3,
}

/// <summary>
/// Same layout rule as ESndBgMusic: Max = 13 gives 13 slots, so Fish (12) is the last playable
/// entry.
/// </summary>
public enum ESndGameSound
{
	None = 0,
	Add_Speed = 1,
	Jump = 2,
	Begin = 3,
	End = 4,
	Grass = 5,
	Engine = 6,
	Point = 7,
	WrongWay = 8,
	Win = 9,
	Lost = 10,
	Bomb = 11,
	Fish = 12,
	Max = 13,
}

/// <summary>
/// Max = 5 gives UI slots 0 to 4, with NewLap the last.
/// </summary>
public enum ESndUiSound
{
	None = 0,
	ButtonClick = 1,
	ReturnClick = 2,
	Select = 3,
	NewLap = 4,
	Max = 5,
}

public enum ENUM_PLAYER_ID
{
	HOST = 0,
	AI_1 = 1,
	AI_2 = 2,
	AI_3 = 3,
	AI_4 = 4,
}

/// <summary>
/// Control schemes saved as ControlStatus: left/right touch zones, or steering by the Horizontal axis.
/// </summary>
public class TouchControlType
{
	public const int CONTROL_TYPE_LR = 0;
	public const int CONTROL_TYPE_AXIS = 1;
}

/// <summary>
/// Portrait index for UipDialog.SetUserHead (0-5).
/// </summary>
public class USER_HEAD
{
	public const int HEADTYPE_PILOT_1 = 0;
}

/// <summary>
/// Talk index (0-11) and bubble style for UipDialog.SetDialogContent; talks 0-2 are the lap lines that
/// AIPlayer also uses.
/// </summary>
public class DIALOG_CONTENT
{
	public const int FRONT_NPCLEFT_FIGHT1 = 0;
	public const int FRONT_NPCLEFT_FIGHT2 = 1;
	public const int FRONT_NPCLEFT_FIGHT3 = 2;
	public const int FRONT_MAINROLELEFT_FIGHT1 = 3;
	public const int FRONT_MAINROLELEFT_FIGHT2 = 4;
	public const int PROTRAY_FISH = 5;
	public const int PROTRAY_BOMB = 6;
	public const int TOUCH_FIRE = 7;

	/// <summary>
	/// These restart at 0, so their numbers coincide with FRONT_NPCLEFT_FIGHT1 and FIGHT2; only the
	/// constant name tells which set a value came from.
	/// </summary>
	public const int STARTINGPOS_LEFT_1 = 0;
	public const int STARTINGPOS_RIGHT_1 = 1;
}
