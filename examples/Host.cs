#:project ../src/Plugin.csproj
using Resto.Front.Api;
using Resto.Front.Api.Data.Common;

// Does the terminal's part once its licence check has passed: sets the context, loads and unloads the plugin.
PluginContext.Log = new TextLog(Console.Out);
PluginContext.Operations = new HostOperations(new Terminal(Guid.NewGuid(), args[0]), new Restaurant(args[1], Guid.NewGuid()));
new Plugin.EntryPoint().Dispose();
