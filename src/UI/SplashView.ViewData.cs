/*
 * Declares SplashView's nested ViewData class, which has no members.
 */
namespace Project.UI
{
    public sealed partial class SplashView
    {
        public sealed class ViewData
        {

        }
    }
}
