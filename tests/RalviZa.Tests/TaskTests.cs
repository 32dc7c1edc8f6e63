/*
 * Checks LoginTask's failure path against two local endpoints: a port nothing listens on, and a
 * one-shot socket that answers 200 with a non-XML body. In both cases the OnException the task
 * raises must carry a null Response. LoginError changes the static BaseTask.ApiUrl and restores it
 * in finally. Belonging to the Phone collection keeps these tests from running alongside the
 * others in it, because xUnit runs a collection's tests one at a time.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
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
            // Port 0 lets the OS pick a free port. Stopping the listener right away leaves that
            // port with nothing listening, so the connection is refused.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            Assert.Null(LoginError(port).Response);
        }

        [Fact]
        public void AnAnswerThatIsNotTheEntityGivesOnExceptionWithoutResponse()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The thread accepts one connection, reads the request once into a 4096-byte buffer,
            // and replies with an HTTP 200 whose 7-byte body "not xml" cannot be parsed as XML.
            new Thread(() =>
            {
                using (Socket client = listener.AcceptSocket())
                {
                    client.Receive(new byte[4096]);
                    client.Send(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 7\r\nConnection: close\r\n\r\nnot xml"));
                }
                listener.Stop();
            }).Start();

            Assert.Null(LoginError(((IPEndPoint)listener.LocalEndpoint).Port).Response);
        }

        /// <summary>Signs in against a server on this port; the OnException that the task raises.</summary>
        private static TaskExceptionEventArgs LoginError(int port)
        {
            string api = BaseTask.ApiUrl;
            BaseTask.ApiUrl = "http://127.0.0.1:" + port + "/";
            try
            {
                ManualResetEventSlim done = new ManualResetEventSlim();
                TaskExceptionEventArgs error = null;
                LoginTask task = new LoginTask();
                task.OnException += (sender, e) => { error = e; done.Set(); };

                task.ExcuteTask("alice", "secret");

                // Waits up to 10 seconds for OnException, and the assert fails if it never fires.
                Assert.True(done.Wait(10000));
                return error;
            }
            finally
            {
                BaseTask.ApiUrl = api;
            }
        }
    }
}
