/*
 * Enumerates battle scene states; None is the default value of an unset field.
 */
namespace Project.App.Battle
{
    /// <summary>
    /// Battleシーンの状態
    /// </summary>
    public enum State
    {
        None,
        Ready,
        BattleStart,
        Battle,
        Finish,
    }
}
