// Stand-in for Unity's UnityEngine.Scripting: the game only names the namespace in using lines, so one empty type declares it.
namespace UnityEngine.Scripting
{
    public sealed class PreserveAttribute : System.Attribute
    {
    }
}
