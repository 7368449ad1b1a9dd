/// <summary>
/// Holds one global sound flag, which starts switched off.
/// </summary>
static public class GameConfig {
    static public bool soundOn = false;
}
