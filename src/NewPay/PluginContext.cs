using Serilog;

namespace Plugin.NewPay;

/// <summary>
/// The payment module's context, set up on the host terminal.
/// </summary>
public static class PluginContext
{
    public static void Initialize()
    {
        var terminal = Resto.Front.Api.PluginContext.Operations.GetHostTerminal();
        Log.Information("Payment module initialized on terminal {TerminalName}", terminal.Name);
    }
}
