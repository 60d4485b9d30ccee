using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

// A local SMTP server that accepts every message and keeps its raw text.
public sealed class SmtpSink : IDisposable
{
  public readonly List<string> Messages = new List<string>();
  private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);

  public SmtpSink()
  {
    _listener.Start();
    new Thread(Serve) { IsBackground = true }.Start();
  }

  public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

  private void Serve()
  {
    try
    {
      while (true)
      {
        using var client = _listener.AcceptTcpClient();
        using var stream = client.GetStream();
        var reader = new StreamReader(stream);
        var writer = new StreamWriter(stream) { NewLine = "\r\n", AutoFlush = true };
        writer.WriteLine("220 localhost");
        string line;
        while ((line = reader.ReadLine()) != null)
        {
          string verb = line.Split(' ')[0].ToUpperInvariant();
          if (verb == "DATA")
          {
            writer.WriteLine("354 end with .");
            var data = new List<string>();
            while ((line = reader.ReadLine()) != null && line != ".") data.Add(line);
            lock (Messages) Messages.Add(string.Join("\n", data));
            writer.WriteLine("250 OK");
          }
          else if (verb == "QUIT")
          {
            writer.WriteLine("221 bye");
            break;
          }
          else writer.WriteLine(verb == "EHLO" ? "250 localhost" : "250 OK");
        }
      }
    }
    catch (Exception) { }
  }

  public void Dispose() => _listener.Stop();
}
