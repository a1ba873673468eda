using System;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using UnityEngine;

namespace Assets.Scripts.DailyGift
{
    /// <summary>
    /// Reads the current UTC time from a daytime server (classic daytime protocol, TCP), so the daily
    /// gift does not trust the device clock.
    /// </summary>
    public static class NetworkDateTime
    {
        public static string Host = "time.nist.gov";
        public static int Port = 13;

        /// <summary>
        /// Only LAN or carrier data counts, as for the daily gift and the rate window.
        /// </summary>
        public static bool NetworkReachable
        {
            get { return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork; }
        }

        /// <summary>
        /// Throws when the server cannot be reached or its answer cannot be read; callers catch it.
        /// </summary>
        public static DateTime GetNistDateTime()
        {
            string answer;
            using (var client = new TcpClient(Host, Port))
            using (var reader = new StreamReader(client.GetStream()))
            {
                answer = reader.ReadToEnd();
            }
            // The line reads "MJD YY-MM-DD HH:MM:SS TT L H msADV UTC(NIST) *"; date and time are fields 2 and 3.
            string[] fields = answer.Split(new[] { ' ', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            return DateTime.ParseExact(fields[1] + " " + fields[2], "yy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
        }
    }
}
