/*
 * Checks the static lookups that turn numeric error and logon-info codes into names, descriptions
 * and categories, including the fallbacks for codes that have no entry. It also checks that engine
 * log messages reach both a registered callback and a log file, and that each filters by its own
 * minimum level.
 */
using Daldevel.Rdp.Native;
using Xunit;

namespace Daldevel.Tests.Rdp;

public class RdpLookupTests
{
    [Fact]
    public void ErrorAndLogonInfoLookupsNameTheCodes()
    {
        Assert.Equal("ERRINFO_OUT_OF_MEMORY", NativeRdp.GetLastErrorName(0x00010006));
        Assert.Equal("The session was disconnected because the server ran out of memory.", NativeRdp.GetLastErrorString(0x00010006));
        Assert.Equal("ERRINFO", NativeRdp.GetLastErrorCategory(0x00010006));
        Assert.Equal("License no license.", NativeRdp.GetLastErrorString(0x00010102));
        Assert.Equal("ERRCONNECT", NativeRdp.GetLastErrorCategory(0x0002000B));
        Assert.Equal("ERRBASE_NONE", NativeRdp.GetLastErrorName(NativeRdp.ErrorNone));
        // A code with no entry falls back to ERR_UNKNOWN, and a code whose category has no name
        // falls back to UNKNOWN.
        Assert.Equal("ERR_UNKNOWN", NativeRdp.GetLastErrorName(0x00010008));
        Assert.Equal("UNKNOWN", NativeRdp.GetLastErrorCategory(0x00030001));

        Assert.Equal("LOGON_MSG_SESSION_CONTINUE", NativeRdp.GetLogonErrorInfoType(0xFFFFFFFE));
        Assert.Equal("UNKNOWN", NativeRdp.GetLogonErrorInfoType(5));
        Assert.Equal("LOGON_FAILED_BAD_PASSWORD", NativeRdp.GetLogonErrorInfoData(0));
        // Logon data codes outside the named set resolve to SESSION_ID rather than to UNKNOWN.
        Assert.Equal("SESSION_ID", NativeRdp.GetLogonErrorInfoData(42));
    }

    [Fact]
    public void LogMessagesGoToTheCallbackAndTheFileFromTheirLevel()
    {
        var folder = Directory.CreateTempSubdirectory("daldevel-rdp-log-").FullName;
        try
        {
            // The callback threshold is warn and the file threshold set next is info, so the same
            // three messages land differently in each.
            using (var log = new EngineLog(NativeRdp.WLOG_WARN))
            {
                Assert.True(NativeRdp.ConfigureLogFile(NativeRdp.WLOG_INFO, folder, "rdp.log"));
                NativeRdp.WLog_INFO("test.tag", "info message");
                NativeRdp.WLog_ERR("test.tag", "error message");
                NativeRdp.WLog_DBG("test.tag", "debug message");

                // Only the error passes the warn threshold. Each collected entry holds the numeric
                // level, the tag and the text.
                Assert.Equal(new[] { $"{NativeRdp.WLOG_ERROR} test.tag error message" }, log.Messages);
            }

            NativeRdp.ConfigureLogFile(NativeRdp.WLOG_OFF, folder, "rdp.log");
            var text = File.ReadAllText(Path.Combine(folder, "rdp.log"));
            // Each file entry carries a level-and-tag prefix followed by the name of the calling
            // method.
            Assert.Contains("[INFO][test.tag] LogMessagesGoToTheCallbackAndTheFileFromTheirLevel", text);
            Assert.Contains("info message", text);
            Assert.Contains("error message", text);
            Assert.DoesNotContain("debug message", text);
            // Pointing the log file at a folder that does not exist is reported as false.
            Assert.False(NativeRdp.ConfigureLogFile(NativeRdp.WLOG_INFO, Path.Combine(folder, "missing"), "rdp.log"));
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
