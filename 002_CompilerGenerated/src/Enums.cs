using System;
/// <summary>
/// Unity saves enum fields by numeric value, so add members only at the end of each enum.
/// </summary>
[Serializable()]
public enum BuyNowSource
{
    ZenraVel,
    Intranet,
}
[Serializable()]
public enum CamStates
{
    DoNothing,
    CamLookAt,
    CamRbFollow,
    CamFollowNoRot,
    CamFollow,
    CamWobble,
}
[Serializable()]
public enum Directions
{
    X,
    Y,
    Z,
}
[Serializable()]
public enum FixedDirections
{
    X,
    Y,
    Z,
}
[Serializable()]
public enum GuiStates
{
    DoNothing,
    IntroGUI,
    MainMenuGUI,
    GameplayGUI,
    PauseGUI,
    OptionsGUI,
    LevelSuccessGUI,
    LevelFailGUI,
    DemoGUI,
    LangSelectGUI,
    UnlockGUI,
    CreditsGUI,
    PathSelectGUI,
    ScoresGUI,
}
/// <summary>
/// Members line up position by position with GuiStates.
/// </summary>
[Serializable()]
public enum Scenes
{
    DoNothing,
    Splash,
    MainMenu,
    Gameplay,
    PauseMenu,
    OptionsMenu,
    LevelSuccess,
    LevelFailNU,
    DemoMenu,
    LangSelectMenu,
    UnlockMenu,
    CreditsMenu,
    PathSelect,
    Scores,
}
[Serializable()]
public enum StreamingSource
{
    Local,
    Intranet,
    ZenraVel,
}
[Serializable()]
public enum TransactionSource
{
    Local,
    Intranet,
    ZenraVel,
}
