/*
 * Checks the state left by module start, connection with fallback when a preview file is set, the
 * login event watcher, guid parsing and the log threshold. Connect sets
 * LoginGateway.PreviewFileVariable only for the duration of one call and clears it in a finally
 * block, so the tests do not leak it to each other.
 */
using System;
using System.IO;
using TFlex.PdmFramework;
using TFlex.PdmFramework.Login;
using Xunit;

public unsafe class StartAndConnectionTests
{
    private static IServiceSet Connect(string preview, ref bool oldConnectionMethod)
    {
        Environment.SetEnvironmentVariable(LoginGateway.PreviewFileVariable, preview);
        try
        {
            return Module1.ConnectWithFallback(PdmConnection.TFPDMAPIContainer.Instance.API, "licence", "server=pdm", ref oldConnectionMethod);
        }
        finally
        {
            Environment.SetEnvironmentVariable(LoginGateway.PreviewFileVariable, null);
        }
    }

    [Fact]
    public void ModuleStartSetsFlagsIdsAndMessage()
    {
        // After module start both capability flags are true and the ids are set, each of the three
        // pairs below compares equal, and the message id is registered.
        Assert.True(Module1.CanCopyIfNeed);
        Assert.True(Module1.CanGetTfrFiles);
        Assert.Equal(new Guid(1172361796u, 22003, 16529, 134, 156, 252, 240, 187, 100, 55, 101), Module1.CbtId);
        Assert.NotEqual(Guid.Empty, Module1.CbrId);
        Assert.NotEqual(Guid.Empty, Module1.CbpId);
        Assert.Equal(Module1.DefaultCih, Module1.Cih);
        Assert.Equal(Module1.SharedValue, Module1.CrsValue);
        Assert.Equal(Module1.afy, Module1.ayi);
        // RegisterWindowMessageW returns the same id for the same name, so the comparison checks
        // that registration happened under messageName.
        Assert.Equal(Module1.RegisterWindowMessageW(Module1.messageName), Module1.registeredMessageId);
    }

    [Fact]
    public void PreviewConnectsAndLicensedFormsRefuse()
    {
        bool oldConnectionMethod = true;
        // With a preview path the call returns a service set, and without one it returns null. In
        // both cases oldConnectionMethod ends up false.
        Assert.NotNull(Connect("/tmp/previewed.grb", ref oldConnectionMethod));
        Assert.False(oldConnectionMethod);
        oldConnectionMethod = true;
        Assert.Null(Connect(null, ref oldConnectionMethod));
        Assert.False(oldConnectionMethod);
    }

    [Fact]
    public void WatcherSeesTheLoginEventByName()
    {
        bool oldConnectionMethod = false;
        // A watcher bound to "Connected" fires only after a connection succeeds, while one bound
        // to an unknown event name never fires.
        using (var watcher = new PdmConnection.LoginGatewayEventHandler("Connected"))
        using (var unknown = new PdmConnection.LoginGatewayEventHandler("NoSuchEvent"))
        {
            Connect(null, ref oldConnectionMethod);
            Assert.False(watcher.Triggered);
            Connect("/tmp/previewed.grb", ref oldConnectionMethod);
            Assert.True(watcher.Triggered);
            Assert.False(unknown.Triggered);
        }
        var detached = new PdmConnection.LoginGatewayEventHandler("Connected");
        // Detach may be called twice, and a detached watcher no longer sees the event.
        detached.Detach();
        detached.Detach();
        Connect("/tmp/previewed.grb", ref oldConnectionMethod);
        Assert.False(detached.Triggered);
    }

    [Fact]
    public void TryParseGuidForms()
    {
        var expected = new Guid("0f8fad5b-d9cb-469f-a165-70867728950e");
        // Accepted forms are hyphenated, braced, plain 32 digits, and square brackets with
        // surrounding spaces. Rejected inputs are null, blank, brackets around undashed digits, a
        // short last group, and mismatched brackets.
        foreach (string text in new[] { "0f8fad5b-d9cb-469f-a165-70867728950e", "{0f8fad5b-d9cb-469f-a165-70867728950e}", "0f8fad5bd9cb469fa16570867728950e", " [0f8fad5b-d9cb-469f-a165-70867728950e] " })
        {
            Guid guid = Guid.Empty;
            Assert.True(Module1.TryParseGuid(text, ref guid), text);
            Assert.Equal(expected, guid);
        }
        foreach (string text in new[] { null, " ", "[0f8fad5bd9cb469fa16570867728950e]", "[{0f8fad5b-d9cb-469f-a165-70867728950}]", "(0f8fad5b-d9cb-469f-a165-70867728950e]" })
        {
            Guid guid = Guid.Empty;
            Assert.False(Module1.TryParseGuid(text, ref guid), text);
        }
    }

    [Fact]
    public void LoggingHonoursTheThreshold()
    {
        TextWriter saved = Console.Error;
        var output = new StringWriter();
        Console.SetError(output);
        try
        {
            Module1.TFLog(TFLogSeverity.Information, "hidden by default");
            Module1.TFLog(TFLogSeverity.Warning, "shown by default");
            // The threshold is read on each call, so a change takes effect at once. The default
            // hides Information but shows Warning, the name "trace" is accepted in lower case, and
            // "Error" hides Warning.
            Environment.SetEnvironmentVariable(Module1.LogThresholdVariable, "trace");
            Module1.TFLogF(TFLogSeverity.Trace, "trace {0}", 1);
            Environment.SetEnvironmentVariable(Module1.LogThresholdVariable, "Error");
            Module1.TFLogF(TFLogSeverity.Warning, "{0} hidden", "warning");
            Module1.TFLog(TFLogSeverity.Error, new IOException("disk"), "Load failed");
        }
        finally
        {
            Environment.SetEnvironmentVariable(Module1.LogThresholdVariable, null);
            Console.SetError(saved);
        }
        string[] lines = output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        // Each line goes to Console.Error as "[Severity] message", and an exception is appended
        // after ": " as its type and message.
        Assert.Equal(new[] { "[Warning] shown by default", "[Trace] trace 1", "[Error] Load failed: System.IO.IOException: disk" }, lines);
    }
}
