using System;

namespace ProtectionSystem.Builder.Environment
{
    /// <summary>
    /// Builder output: Console writes to the process console, Client sends tagged messages through
    /// the current Communicator.
    /// </summary>
    public class Output
    {
        public static void UninitializeAction()
        {
            // Output holds no per-action state; messages already went to the console or client.
        }

        public class Console
        {
            public static void Message(string message)
            {
                System.Console.WriteLine(message);
            }
        }

        public class Client
        {
            public static void Message(string message, string details)
            {
                Send("Message", message, details);
            }

            public static void Fatal(string message, string details)
            {
                Send("Fatal", message, details);
            }

            private static void Send(string type, string message, string details)
            {
                Communicator.Instance.SendClientMessage(type, message);
                if (details.Length > 0) Communicator.Instance.SendClientMessage("Details", details);
            }
        }
    }
}
