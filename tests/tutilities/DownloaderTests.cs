using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace Tests.Tutilities
{
    public class DownloaderTests
    {
        [Fact]
        public void AnUploadThatTheServerRejectsFailsForTheCaller()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The server reads the request's head and answers 403.
            Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    var reader = new StreamReader(stream);
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    byte[] answer = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 403 Forbidden\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                    stream.Write(answer, 0, answer.Length);
                }
            });
            string file = Path.GetTempFileName();
            try
            {
                Task upload = tutilities.Downloader.Downloader.UploadFileAsync(
                    "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/", file);

                var failure = Assert.Throws<AggregateException>(() => upload.Wait(TimeSpan.FromSeconds(20)));
                Assert.Contains("403", failure.InnerException.Message);
            }
            finally
            {
                listener.Stop();
                File.Delete(file);
            }
        }
    }
}
