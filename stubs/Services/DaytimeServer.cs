// Stand-in for a national time service's daytime server (TCP, classic daytime protocol): on 127.0.0.1 it
// answers each connection with one line of the machine's current UTC time, then closes it. Line format:
// "\nMJD YY-MM-DD HH:MM:SS TT L H msADV UTC(NIST) *\n" (TT 00 = standard time, L 0 = no leap second,
// H 0 = healthy, msADV = milliseconds the line is sent in advance).
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class DaytimeServer
{
    private static readonly DateTime ModifiedJulianDayZero = new DateTime(1858, 11, 17, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Listens on a port the system chooses, readable from Port after Start.
    /// </summary>
    private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

    public string Host
    {
        get { return IPAddress.Loopback.ToString(); }
    }

    public int Port { get; private set; }

    public void Start()
    {
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        new Thread(Serve) { IsBackground = true }.Start();
    }

    private static string FormatLine(DateTime utcNow)
    {
        int modifiedJulianDay = (utcNow.Date - ModifiedJulianDayZero).Days;
        return "\n" + modifiedJulianDay + " " + utcNow.ToString("yy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)
            + " 00 0 0 0.0 UTC(NIST) *\n";
    }

    private void Serve()
    {
        while (true)
        {
            using (TcpClient client = listener.AcceptTcpClient())
            {
                byte[] line = Encoding.ASCII.GetBytes(FormatLine(DateTime.UtcNow));
                client.GetStream().Write(line, 0, line.Length);
            }
        }
    }
}
