using System.Net;
using System.Net.Sockets;
using System.Threading;
using RalviZa.Task;
using Xunit;

namespace RalviZa.Tests
{
    [Collection("Phone")]
    public class TaskTests
    {
        [Fact]
        public void AServerThatDoesNotAnswerGivesOnExceptionWithoutResponse()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string api = BaseTask.ApiUrl;
            BaseTask.ApiUrl = "http://127.0.0.1:" + port + "/";
            try
            {
                ManualResetEventSlim done = new ManualResetEventSlim();
                TaskExceptionEventArgs error = null;
                LoginTask task = new LoginTask();
                task.OnException += (sender, e) => { error = e; done.Set(); };

                task.ExcuteTask("alice", "secret");

                Assert.True(done.Wait(10000));
                Assert.Null(error.Response);
            }
            finally
            {
                BaseTask.ApiUrl = api;
            }
        }
    }
}
