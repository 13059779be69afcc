/*
 * Logs the payment module's start in Run and its stop in Stop through Serilog's static logger.
 */
using System;
using System.Collections.Generic;
using Serilog;

namespace Plugin.NewPay;

public static class Main
{
    public static void Run(Stack<IDisposable> subscriptions) => Log.Information("Payment module started");

    public static void Stop() => Log.Information("Payment module stopped");
}
