using System.Net.NetworkInformation;
using System.Threading;

namespace obmeno.Util
{
    public static class CheckInternetConnection
    {
        /// <summary>
        /// Sends a Ping to see, if there is a Internet Connection. The Host www.google.de is used, if there is no answer, a new Ping is sended, Standard-timeout is 30 ms.
        /// </summary>
        /// <returns>True, if the Ping was successfull, else false.</returns>
        public static bool GetStatus()
        {
            return GetStatus(30);
        }

        /// <summary>
        /// Sends a Ping to see, if there is a Internet Connection. The Host www.google.de is used, if there is no answer, a new Ping is sended, Standard-cycle is 5.
        /// </summary>
        /// <param name="timeout">The timeout.</param>
        /// <returns>True, if the Ping was successfull, else false.</returns>
        public static bool GetStatus(int timeout)
        {
            return GetStatus(timeout, 5);
        }


        /// <summary>
        /// Sends a Ping to see, if there is a Internet Connection. The Host www.google.de is used, only if there is no answer, a new Ping is sended.
        /// </summary>
        /// <param name="timeout">The timeout.</param>
        /// <param name="cycle">The cycle.</param>
        /// <returns>True, if the Ping was successfull, else false.</returns>
        public static bool GetStatus(int timeout, int cycle)
        {
            Ping ping = new Ping();
            try
            {
                // The timeout is in milliseconds; the default is 30.
                PingReply pingReply = ping.Send("www.google.de", timeout);
                int i;
                // Up to cycle extra pings follow a failure, so at most cycle + 1 pings are sent.
                // Example: timeout 30 with cycle 5 sleeps 6 ms between tries.
                for (i = 0; i < cycle && pingReply.Status != IPStatus.Success; i++)
                {
                    Thread.Sleep(timeout / cycle);
                    pingReply = ping.Send("www.google.de", timeout);
                }
                if (pingReply.Status == IPStatus.Success)
                    return true;

                return false;
            }
            catch
            {
                return false; 
            }

        }

    }
}
