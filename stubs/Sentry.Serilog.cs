// Replacement for Sentry's Serilog sink (Sentry.Serilog), handing on to the Sentry SDK.
using System;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog;

public class SentrySerilogOptions : SentryOptions
{
    /// <summary>
    /// Both levels default to Verbose here, so unless they are set every event is captured;
    /// Sentry's own options default to Information for breadcrumbs and Error for events.
    /// </summary>
    public LogEventLevel MinimumBreadcrumbLevel { get; set; }
    public LogEventLevel MinimumEventLevel { get; set; }
}

public static class SentrySinkExtensions
{
    public static LoggerConfiguration Sentry(this LoggerSinkConfiguration writeTo,
        Action<SentrySerilogOptions> configure)
    {
        var options = new SentrySerilogOptions();
        configure(options);
        return writeTo.Sink(new SentrySink(options, SentrySdk.Init(options)));
    }
}

public sealed class SentrySink(SentrySerilogOptions options, IDisposable sdk) : ILogEventSink, IDisposable
{
    public void Emit(LogEvent logEvent)
    {
        var message = logEvent.RenderMessage();
        // Serilog's levels run Verbose..Fatal, Sentry's Debug..Fatal and its breadcrumbs' Debug = -1.
        var level = Math.Max(0, (int)logEvent.Level - 1);
        if (logEvent.Level >= options.MinimumEventLevel)
        {
            SentrySdk.CaptureEvent(new SentryEvent(logEvent.Exception)
                { Message = message, Level = (SentryLevel)level });
        }
        else if (logEvent.Level >= options.MinimumBreadcrumbLevel)
        {
            SentrySdk.AddBreadcrumb(message, level: (BreadcrumbLevel)(level - 1));
        }
    }

    public void Dispose() => sdk.Dispose();
}
