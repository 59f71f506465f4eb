/*
 * Enumerations shared across the game for scenes, GUI and input states, camera modes, axes,
 * purchase, streaming and transaction sources, languages, game modes and paths.
 */
using System;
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
[Serializable()]
public enum Scenes
{
    /// <summary>
    /// These 14 positions line up one to one with GuiStates, so Splash and IntroGUI are both 1 and
    /// Scores and ScoresGUI are both 13.
    /// </summary>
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
    Jalvanex,
}
[Serializable()]
public enum TransactionSource
{
    Local,
    Intranet,
    ZenraVel,
    Jalvanex,
}
/// <summary>
/// Column order of the StringMgr table.
/// </summary>
[Serializable()]
public enum Language
{
    /// <summary>
    /// English is 0 and Italian is 4, giving column indexes 0 to 4.
    /// </summary>
    English,
    French,
    German,
    Spanish,
    Italian,
}
/// <summary>
/// The input states InputMgr.FSM switches on, carrying the Scenes numbers.
/// </summary>
[Serializable()]
public enum InputStates
{
    /// <summary>
    /// Each value reuses the matching Scenes number, so a Scenes value cast here lands on the state
    /// with the same name. For example, Scenes.Gameplay (3) gives GameplayState (3). Scenes with no
    /// entry here, such as Splash (1) or PauseMenu (4), have no named input state.
    /// </summary>
    MainMenuState = Scenes.MainMenu,
    GameplayState = Scenes.Gameplay,
    OptionsState = Scenes.OptionsMenu,
    LevelSuccessState = Scenes.LevelSuccess,
    DemoState = Scenes.DemoMenu,
    LangSelectState = Scenes.LangSelectMenu,
    UnlockState = Scenes.UnlockMenu,
    CreditsState = Scenes.CreditsMenu,
    PathSelectState = Scenes.PathSelect,
    ScoresState = Scenes.Scores,
}
/// <summary>
/// Game mode pref values; 0 is the classic relax mode with no exit conditions.
/// </summary>
[Serializable()]
public enum GameModes
{
    /// <summary>
    /// GameModeNone is 0 and is the only declared mode.
    /// </summary>
    GameModeNone,
}
[Serializable()]
public enum Paths
{
    Path0,
    Path1,
    Path2,
    Path3,
}
