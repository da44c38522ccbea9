using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Mahjong.Tests;

// The game as the README starts it: the host (Host.dll, copied beside the tests) in a child process on its own save
// folder (and device file), fed one command at a time; its printed lines are read on a background thread.
sealed class HostSession : IDisposable
{
    static readonly TimeSpan Timeout = TimeSpan.FromSeconds(60);
    static readonly string[] Failures = { "[exception]", "error: ", "no active object", "unknown command" };
    readonly Process process;
    readonly BlockingCollection<string> lines = new BlockingCollection<string>();

    public HostSession(string save, string device = null)
    {
        var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
        start.Environment["MAHJONG_SAVE"] = save;
        if (device != null)
            start.Environment["MAHJONG_DEVICE"] = device;
        else
            start.Environment.Remove("MAHJONG_DEVICE");
        process = Process.Start(start);
        new Thread(() =>
        {
            for (string line; (line = process.StandardOutput.ReadLine()) != null;)
                lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();
    }

    // Runs the command, then `wait 0`, and returns what was printed before the echoed `$ wait 0` (on the first call
    // the start's output too). A game exception or a refused command fails the test.
    public List<string> Send(string command)
    {
        process.StandardInput.WriteLine(command);
        process.StandardInput.WriteLine("wait 0");
        process.StandardInput.Flush();
        var got = new List<string>();
        while (true)
        {
            if (!lines.TryTake(out string line, Timeout))
            {
                if (lines.IsCompleted)
                    break; // the program ended (quit)
                throw new TimeoutException("no answer to `" + command + "` after:\n" + string.Join("\n", got));
            }
            if (line == "$ wait 0")
                break;
            got.Add(line);
        }
        Assert.DoesNotContain(got, l => Failures.Any(l.StartsWith));
        return got;
    }

    public void Dispose()
    {
        try
        {
            if (!process.HasExited)
                process.Kill(true);
            process.WaitForExit(10000);
        }
        catch (InvalidOperationException)
        {
        }
        process.Dispose();
    }
}
