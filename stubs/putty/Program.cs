// Stand-in for PuTTY, the terminal program that 066 PIRedirection starts for a SOL session: only a
// raw connection ("-raw -P <port> <host>") is offered. What arrives from the connection is written
// to the standard output, what is typed on the standard input is sent; the program ends when either
// side closes.
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Putty
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int portIndex = Array.IndexOf(args, "-P");
            if (Array.IndexOf(args, "-raw") < 0 || portIndex < 0 || portIndex + 2 >= args.Length || !int.TryParse(args[portIndex + 1], out int port))
            {
                Console.Error.WriteLine("Usage: putty -raw -P <port> <host>");
                return 1;
            }
            using (var client = new TcpClient())
            {
                client.Connect(args[args.Length - 1], port);
                NetworkStream stream = client.GetStream();
                var typing = new Thread(() =>
                {
                    Stream input = Console.OpenStandardInput();
                    var buffer = new byte[256];
                    int read;
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                        stream.Write(buffer, 0, read);
                    client.Client.Shutdown(SocketShutdown.Send);
                }) { IsBackground = true };
                typing.Start();
                Stream output = Console.OpenStandardOutput();
                var received = new byte[256];
                int count;
                while ((count = stream.Read(received, 0, received.Length)) > 0)
                {
                    output.Write(received, 0, count);
                    output.Flush();
                }
            }
            return 0;
        }
    }
}
