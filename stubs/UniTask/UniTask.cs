// Stand-in for the UniTask library: the game only names its namespace in using lines, so one empty type declares it.
namespace Cysharp.Threading.Tasks
{
    public struct UniTask
    {
    }
}
