/*
 * Sends Serilog events to the terminal's log: the IikoSink extension adds the sink to a logger
 * configuration, and Emit renders each message with the given format provider and picks the
 * terminal log method by level.
 */
using System;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Plugin.Extension;

public static class IikoSinkExtensions
{
    public static LoggerConfiguration IikoSink(this LoggerSinkConfiguration writeTo, IFormatProvider formatProvider) =>
        writeTo.Sink(new IikoSink(formatProvider));
}

/// <summary>
/// Writes each event to the terminal log.
/// </summary>
public sealed class IikoSink(IFormatProvider formatProvider) : ILogEventSink
{
    public void Emit(LogEvent logEvent)
    {
        var log = Resto.Front.Api.PluginContext.Log;
        var message = logEvent.RenderMessage(formatProvider);
        // Only Error and Fatal pass the exception on; Verbose, Debug and Information all go to
        // Info.
        if (logEvent.Level >= LogEventLevel.Error)
            log.Error(message, logEvent.Exception);
        else if (logEvent.Level == LogEventLevel.Warning)
            log.Warn(message);
        else
            log.Info(message);
    }
}
