// Stand-in for the iikoFront terminal and its plugin API (Resto.Front.Api): only what the plugin
// calls, plus the host's log and operations that the example and the tests set.
using System;
using System.IO;
using Resto.Front.Api.Data.Common;

namespace Resto.Front.Api
{
    public interface IFrontPlugin : IDisposable
    {
    }

    public static class PluginContext
    {
        public static TextLog Log { get; set; }
        public static HostOperations Operations { get; set; }
    }

    public sealed class TextLog(TextWriter writer)
    {
        public void Info(string message) => writer.WriteLine($"INFO {message}");
        public void Warn(string message) => writer.WriteLine($"WARN {message}");
        public void Error(string message, Exception exception) =>
            writer.WriteLine($"ERROR {message} {exception?.GetType().Name}");
    }

    public sealed class HostOperations(Terminal terminal, Restaurant restaurant)
    {
        public Terminal GetHostTerminal() => terminal;
        public Restaurant GetHostRestaurant() => restaurant;
    }
}

namespace Resto.Front.Api.Attributes
{
    public sealed class PluginLicenseModuleIdAttribute(int moduleId) : Attribute
    {
        public int ModuleId => moduleId;
    }
}

namespace Resto.Front.Api.Data.Common
{
    public sealed record Terminal(Guid Id, string Name);

    public sealed record Restaurant(string CompanyName, Guid DepartmentId);
}
