// Stand-in for Awesome.Iiko.ViewSession, the library in which the plugin's windows run on the
// terminal. No window is shown here, so it does nothing.
namespace Awesome.Iiko.ViewSession;

public static class ViewSession
{
    public static void Initialize()
    {
    }

    public static void Shutdown()
    {
    }
}
