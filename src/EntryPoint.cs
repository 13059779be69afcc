/*
 * Plugin entry point for the host front application. The constructor sets up Serilog with a Sentry
 * sink and a host-log sink, initializes the payment context and view session, then starts `Main`,
 * which pushes its disposables onto the shared `subscriptions` stack. `Dispose` reverses this: it
 * stops `Main`, disposes subscriptions newest-first, shuts down the view session and flushes the
 * logger. Failures in either phase are written to the host log rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using System.Runtime.InteropServices;
using Awesome.Iiko.ViewSession;
using Plugin.Extension;
using Plugin.NewPay;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Resto.Front.Api.Data.Common;
using Sentry;
using Sentry.Serilog;
using Serilog;
using Serilog.Events;
using PluginContext = Resto.Front.Api.PluginContext;

namespace Plugin;

[PluginLicenseModuleId(21016318)]
public sealed class EntryPoint : IFrontPlugin
{
    /// <summary>
    /// A stack, so `Dispose` releases subscriptions in reverse order of registration; `Main.Run`
    /// fills it.
    /// </summary>
    private readonly Stack<IDisposable> subscriptions;

    public EntryPoint()
    {
        subscriptions = new Stack<IDisposable>();

        try
        {
            // The logger is configured first so the initialization steps that follow can write to
            // its sinks.
            InitializeComponents();

            ViewSession.Initialize();

            Main.Run(subscriptions);

            Log.Warning("Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}", "iiko-fps",
                "0.4.28", "dev");
        }
        catch (Exception ex)
        {
            // Errors go to the host log because Serilog may not be configured if setup failed. The
            // exception is swallowed, so construction succeeds even though the plugin may be only
            // partly started.
            PluginContext.Log.Error(ex.Message, ex);
        }
    }

    private void InitializeComponents()
    {
        InitializeLogger();
        NewPay.PluginContext.Initialize();
    }

    private static void InitializeLogger()
    {
        // Sentry sends Warning and above as events and keeps Information and above as breadcrumbs,
        // up to 300.
        Log.Logger = new LoggerConfiguration()
            .Enrich.WithProperty("ProjectName", "iiko-fps")
            .Enrich.WithProperty("SourceName", "plugin")
            .Enrich.WithProperty("ReleaseVersion", "0.4.28")
            .Enrich.WithProperty("ReleaseType", "dev")
            .WriteTo.Sentry(options =>
            {
                options.Dsn = "https://publickey@sentry.example/0";
                options.SendDefaultPii = true;
                options.StackTraceMode = StackTraceMode.Enhanced;
                options.MaxBreadcrumbs = 300;
                options.Environment = "dev";
                options.Release = "0.4.28";
                options.MinimumBreadcrumbLevel = LogEventLevel.Information;
                options.MinimumEventLevel = LogEventLevel.Warning;
                options.DefaultTags.Add("ProjectName", "iiko-fps");
                options.DefaultTags.Add("SourceName", "plugin");
                options.DefaultTags.Add("ReleaseVersion", "0.4.28");
                options.DefaultTags.Add("ReleaseType", "dev");

                // Host terminal and restaurant are read once, when the logger is built; if either
                // call throws, `Log.Logger` is never assigned.
                AddIikoTags(options);
            })
            .WriteTo.IikoSink(null)
            .CreateLogger();
    }

    private static void AddIikoTags(SentrySerilogOptions options)
    {
        var hostTerminal = PluginContext.Operations.GetHostTerminal();
        options.DefaultTags.Add("TerminalId", hostTerminal.Id.ToString());
        options.DefaultTags.Add("TerminalName", hostTerminal.Name);

        var restaurant = PluginContext.Operations.GetHostRestaurant();
        options.DefaultTags.Add("CompanyName", restaurant.CompanyName);
        options.DefaultTags.Add("DepartmentId", restaurant.DepartmentId.ToString());
    }

    public void Dispose()
    {
        try
        {
            // `InvalidComObjectException` means the underlying COM object was already released, so
            // it is ignored here.
            Main.Stop();
        }
        catch (InvalidComObjectException)
        {
            // ignore
        }
        catch (Exception ex)
        {
            PluginContext.Log.Error(ex.Message, ex);
        }

        while (subscriptions.Any())
        {
            // Each dispose has its own try, so one failure does not stop the remaining
            // subscriptions from being released.
            try
            {
                subscriptions.Pop()
                    .Dispose();
            }
            catch (InvalidComObjectException)
            {
                // ignore
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.Message, ex);
            }
        }

        try
        {
            ViewSession.Shutdown();
        }
        catch (Exception ex)
        {
            PluginContext.Log.Error(ex.Message, ex);
        }

        Log.CloseAndFlush();
        // The final message uses the host log because Serilog has just been closed.
        PluginContext.Log.Info("Plugin stopped.");
    }
}
