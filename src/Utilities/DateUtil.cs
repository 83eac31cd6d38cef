/*
 * Fetches the current time over TCP from daytime servers on port 13 and parses their fixed-column
 * reply. Each of up to five attempts picks a random server and starts an asynchronous connect. It
 * then waits on a shared ManualResetEvent that CallBackMethod sets once the connect completes or
 * fails, and a static flag written by the callback tells the loop whether the socket connected.
 * The wait grows with each attempt. If no attempt yields an accepted reply, an exception is thrown
 * instead of a date being returned.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using System.IO;

namespace RootSnap.Utilities
{
    public class DateUtil
    {
        /// <summary>
        /// These fields are shared by every call and by the connect callback; the event is reset
        /// before each attempt.
        /// </summary>
        static ManualResetEvent TimeoutObject = new ManualResetEvent(false);
        static bool IsConnectionSuccessful = false;
        static Exception socketException = new Exception("Unknown");
        

        public static DateTime GetNISTDate(bool convertToLocalTime)
        {
            Random r = new Random(DateTime.Now.Millisecond);

            DateTime result = DateTime.MaxValue;

            string result_string = string.Empty;
            // The five attempts wait 500, 1000, 1500, 2000 and 2500 ms. Each value bounds the
            // connect wait and the socket send and receive timeouts.
            int TimeoutMilliseconds = 500;


            //List of known time servers:
            //http://tf.nist.gov/tf-cgi/servers.cgi

            //A random server is picked on each attempt to improve reliability
            string[] retryServers = new string[] { "64.90.182.55", "206.246.118.250", "207.200.81.113", "128.138.188.172", "64.113.32.5", "64.147.116.229", "64.125.78.85", "128.138.188.172" };
           
            int retries = 0;
            while (retries < 5)
            {
                try
                {
                    TcpClient client = new TcpClient();
                    client.ReceiveTimeout = TimeoutMilliseconds;
                    client.SendTimeout = TimeoutMilliseconds;

                    TimeoutObject.Reset();
                    client.BeginConnect(retryServers[r.Next(0, retryServers.Length)], 13, new AsyncCallback(CallBackMethod), client);

                    // Continues only if the callback signalled within the timeout and reported a
                    // connection. Otherwise the thrown exception is caught below and the next
                    // attempt starts.
                    if (TimeoutObject.WaitOne(TimeoutMilliseconds, false) && IsConnectionSuccessful)
                    {

                        StreamReader reader = new StreamReader(client.GetStream());
                        result_string = reader.ReadToEnd();
                        reader.Close();
                        //Just being complete with closing all streams
                        if (result_string.Length > 47 && result_string.Substring(38, 9).Equals("UTC(NIST)"))
                        {
                            // A reply is accepted only if it is longer than 47 characters and has
                            // "UTC(NIST)" at offset 38. The fields are then read at fixed offsets:
                            // the first at 1–5, the two-digit year at 7, and month, day, hour,
                            // minute and second at 10, 13, 16, 19 and 22.
                            int jd = int.Parse(result_string.Substring(1, 5));
                            int yr = int.Parse(result_string.Substring(7, 2));
                            int mo = int.Parse(result_string.Substring(10, 2));
                            int dy = int.Parse(result_string.Substring(13, 2));
                            int hr = int.Parse(result_string.Substring(16, 2));
                            int mm = int.Parse(result_string.Substring(19, 2));
                            int sc = int.Parse(result_string.Substring(22, 2));

                            // The century depends on the first field. For example, "59000" with
                            // year "24" gives 2024, while a first field of 51544 or less adds 1999
                            // instead.
                            if (jd > 51544) yr += 2000;
                            else yr += 1999;

                            result = new DateTime(yr, mo, dy, hr, mm, sc);
                            // The parsed value has unspecified kind, which ToLocalTime treats as
                            // UTC.
                            if (convertToLocalTime) result = result.ToLocalTime();

                            break;
                        }
                    }
                    else
                    {
                        //particular server also can be unreachable
                        throw new TimeoutException("Connect timeout Exception", socketException);
                    }
                }
                catch (Exception e)
                {
                }
                TimeoutMilliseconds += 500;
                retries++;
            }

            if (result == DateTime.MaxValue)
            {
                throw new Exception("Error communicating with servers while authenticating software.");
            }

            return result;
        }


        /// <summary>
        /// Sets the success flag only after EndConnect completes without throwing. Any exception is
        /// kept as the inner exception of the next timeout. The finally block sets the event so the
        /// waiting loop wakes even on failure.
        /// </summary>
        private static void CallBackMethod(IAsyncResult asyncresult)
        {
            try
            {
                IsConnectionSuccessful = false;
                TcpClient tcpclient = asyncresult.AsyncState as TcpClient;

                if (tcpclient.Client != null)
                {
                    tcpclient.EndConnect(asyncresult);
                    IsConnectionSuccessful = true;
                }
            }
            catch (Exception ex)
            {
                IsConnectionSuccessful = false;
                socketException = ex;
            }
            finally
            {
                TimeoutObject.Set();
            }
        }
    }
}
