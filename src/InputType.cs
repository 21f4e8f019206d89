/// <summary>
/// The screen that currently owns game input.
/// </summary>
public enum InputType
{
    Playing,
    Paused,
    Shop,
    Shop_Ability_Panel,
    Shop_All_Stats,
    ALL_STATS_PAUSE_PANEL,
    GameOver,
    Submit_Score_Panel
}
