// Stand-in for Unity's UnityEngine.Assertions: the game only names the namespace in using lines, so one empty type declares it.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
