// Stand-in for Umeng analytics: each call prints the event it would send.
using System;

namespace Umeng
{
    public class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Console.WriteLine("[umeng] start " + appKey + " channel " + channelId);
        }

        public static void Event(string eventId, string label)
        {
            Console.WriteLine("[umeng] event " + eventId + " " + label);
        }
    }

    public class GA : Analytics
    {
        public enum PaySource { Source20 = 20 }

        /// <summary>
        /// Source and price are ignored here, whereas Umeng reports them with the payment.
        /// </summary>
        public static void Pay(double cash, PaySource source, string item, int amount, double price)
        {
            Console.WriteLine("[umeng] pay " + cash + " " + item + " x" + amount);
        }

        public static void Use(string item, int amount, double price)
        {
            Console.WriteLine("[umeng] use " + item + " x" + amount);
        }
    }
}
