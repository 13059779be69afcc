/*
 * Drives EntryPoint against the stubbed host: Start routes the terminal log into a StringWriter
 * and sets the host operations before constructing, and the tests assert on that captured text and
 * on SentrySdk.LastEventId.
 */
using System;
using System.IO;
using Plugin;
using Resto.Front.Api;
using Resto.Front.Api.Data.Common;
using Sentry;
using Xunit;

// PluginContext, Serilog's Log and SentrySdk are static, so these tests stay in one class.
public class EntryPointTests
{
    private readonly StringWriter log = new();

    private EntryPoint Start(Terminal terminal)
    {
        PluginContext.Log = new TextLog(log);
        PluginContext.Operations = new HostOperations(terminal, new Restaurant("Cafe Test", Guid.NewGuid()));
        return new EntryPoint();
    }

    [Fact]
    public void StartLogsModuleOnTerminalThenWarningSentToSentry()
    {
        using (Start(new Terminal(Guid.NewGuid(), "Bar 7")))
        {
            // Serilog renders string properties in quotes, so the terminal name appears quoted on
            // an INFO line, followed later, across any newlines, by the WARN line.
            Assert.Matches(@"INFO .*""Bar 7""[\s\S]*WARN Start project:""iiko-fps""", log.ToString());
            Assert.NotEqual(SentryId.Empty, SentrySdk.LastEventId);
        }
    }

    [Fact]
    public void ErrorReachesTerminalAndSentryInformationOnlyAsBreadcrumb()
    {
        using (Start(new Terminal(Guid.NewGuid(), "Bar 7")))
        {
            var startEvent = SentrySdk.LastEventId;
            Serilog.Log.Information("Paid");
            // An Information event must leave LastEventId unchanged, while the Error that follows
            // must change it.
            Assert.Equal(startEvent, SentrySdk.LastEventId);
            Serilog.Log.Error(new InvalidOperationException(), "Pay failed");
            Assert.NotEqual(startEvent, SentrySdk.LastEventId);
            Assert.Contains("ERROR Pay failed InvalidOperationException", log.ToString());
        }
    }

    [Fact]
    public void FailedStartIsLoggedNotThrown()
    {
        // With a null terminal, start is expected to fail: the first logged text must be an ERROR
        // line, and the constructor must not throw.
        using (Start(null))
            Assert.StartsWith("ERROR ", log.ToString());
    }

    [Fact]
    public void StopLogsModuleStopThenPluginStoppedLast()
    {
        Start(new Terminal(Guid.NewGuid(), "Bar 7")).Dispose();
        Assert.Matches(@"INFO Payment module stopped\s+INFO Plugin stopped\.\s*$", log.ToString());
    }
}
