/// <summary>
/// Which main-menu screen owns the keyboard and pad cursor.
/// </summary>
public enum MenuState
{
    MainMenu,
    Settings,
    Controls,
    Leaderboard,
    Stats
}
