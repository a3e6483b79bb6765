using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using ConnectionUtils.DataStructures;
using ConnectionUtils.Exceptions;
using ConnectionUtils.Interfaces;
using Xunit;

namespace Tests.ConnectionUtils
{
    // TcpConnection is internal and nothing in the program creates it yet; it is made here through its own
    // constructor, against a listener on 127.0.0.1.
    public class TcpConnectionTests
    {
        private static IConnection Connect(int port)
        {
            var type = typeof(IConnection).Assembly.GetType("ConnectionUtils.Implementation.TcpConnection");
            try
            {
                return (IConnection)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.NonPublic, null,
                    new object[] { "127.0.0.1", port, new ConcurrentList<byte>() }, null);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        [Fact]
        public void ReceivesDataThenReportsTheClose()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                var connection = Connect(((IPEndPoint)listener.LocalEndpoint).Port);
                var closed = new BlockingCollection<bool>();
                connection.DataReceived += (sender, e) => closed.Add(e.Closed);
                using (var peer = listener.AcceptTcpClient())
                {
                    peer.GetStream().Write(new byte[] { 1, 2, 3 }, 0, 3);
                    Assert.True(closed.TryTake(out var first, 5000));
                    Assert.False(first);
                }

                Assert.True(closed.TryTake(out var second, 5000));
                Assert.True(second);
                Assert.False(connection.IsOpen());
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void RefusedConnectionThrowsNetworkAdapterException()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            Assert.Throws<NetworkAdapterException>(() => Connect(port));
        }
    }
}
