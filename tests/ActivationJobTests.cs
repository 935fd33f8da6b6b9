/*
 * Starts the activation server as its own dotnet process on a free loopback port, then plays the
 * game with WwwRedirect pointing its requests at that server or at a port with nothing listening.
 * Each Send ends with one look at the message box, and the test checks that box's text. The first
 * two Screens calls share one save. The first call's LEVEL58, sent to the dead port, does not stop
 * the second call from activating the same code.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Xunit;
using static Play;

// Job 15: the activation-code box, against the activation server's stand-in (stubs/ActivationServer).
public class ActivationJobTests
{
    /// <summary>
    /// Binding to port 0 lets the system pick a free port, which is then released, so it is only
    /// known to be free at that moment.
    /// </summary>
    static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    static string Send(string code)
    {
        return (code == null ? "" : "type activityCode " + code + "\n") + "tap sendBtn\nlook MessageBox\ntap MessageBox/closeBtn";
    }

    [Fact]
    public void Job15_CodesAreSentToTheServerAndPaidOnce()
    {
        var tfm = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd('/', '\\'));
        // BaseDirectory is tests/bin/<configuration>/<framework>, and four parents up is the
        // folder that holds stubs. The server dll is looked for under the same configuration and
        // framework folder names.
        string server = Path.Combine(tfm.Parent.Parent.Parent.Parent.FullName, "stubs", "ActivationServer", "bin",
            tfm.Parent.Name, tfm.Name, "ActivationServer.dll");
        int port = FreePort();
        using var p = Process.Start(new ProcessStartInfo("dotnet", "\"" + server + "\" " + port) { RedirectStandardOutput = true });
        try
        {
            // Blocks until the server prints its first line, so no request is sent before it
            // listens.
            Assert.StartsWith("listening", p.StandardOutput.ReadLine());
            string open = "wait 2.5\ntap systemBtn\ntap codeBtn";

            string data = PastOpening();
            WwwRedirect = "http://127.0.0.1:" + FreePort();
            var s = Screens(data, open, Send(null), Send("LEVEL58"));
            Assert.Contains("clueLabel: 还未输入激活码！", s[0]);
            Assert.Contains("clueLabel: 网络异常，请重试!", s[1]);

            WwwRedirect = "http://127.0.0.1:" + port;
            s = Screens(data, open, Send("LEVEL58"), Send("LEVEL58"), Send("NOPE"), "tap closeBtn\ntap gameBtn\ntap level5/addBtn\nlook MessageBox");
            Assert.Contains("clueLabel: 激活码激活成功,已激活5~8关卡!", s[0]);
            Assert.Contains("clueLabel: 5~8关卡已经激活过了，无需重复激活。", s[1]);
            Assert.Contains("clueLabel: 激活码领取错误,激活码无效!", s[2]);
            Assert.Contains("clueLabel: 先建造10个草丛，才能建造这个建筑。", s[3]);

            s = Screens(PastOpening(), open, Send("COIN1000"), Send("COIN1000"),
                "tap closeBtn\ntap gameBtn\ntap level5/addBtn\ntap LevelLimitBox/buyBtn\ntap BuyDialog/buyBtn\nlook MessageBox");
            Assert.Contains("clueLabel: 激活码激活成功,获得1000金币!", s[0]);
            Assert.Contains("clueLabel: 激活码领取失败，该激活码已使用过，请勿重复使用!", s[1]);
            Assert.Contains("clueLabel: 已开启5~8关卡！", s[2]);
        }
        finally
        {
            WwwRedirect = null;
            p.Kill();
        }
    }
}
