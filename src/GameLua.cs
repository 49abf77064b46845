using SimpleFramework;

/// <summary>
/// The game scene's Lua behaviour: its object's name is the Lua module that takes the game's calls
/// (ForBullet sends its hits there when it was given no other name).
/// </summary>
public class GameLua : LuaBehaviour
{
}
