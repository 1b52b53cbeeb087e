// Stand-in for Firebase Cloud Messaging (namespace Firebase.Messaging): topic subscriptions are written to the log;
// no token and no message arrive unless the host or a test delivers one with FirebaseMessaging.Deliver.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Messaging
{
    public class FirebaseMessage
    {
        public IDictionary<string, string> Data { get; internal set; }
        public string From { get; internal set; }
    }

    public sealed class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(FirebaseMessage msg) { Message = msg; }

        public FirebaseMessage Message { get; private set; }
    }

    public sealed class TokenReceivedEventArgs : EventArgs
    {
        public TokenReceivedEventArgs(string token) { Token = token; }

        public string Token { get; private set; }
    }

    public static class FirebaseMessaging
    {
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;

        public static void Subscribe(string topic)
        {
            Debug.Log("[Firebase] subscribed to topic " + topic);
        }

        /// <summary>
        /// Entry point for the host and tests: a push message with this data, from this sender, arrives now and is
        /// handed to the MessageReceived handlers.
        /// </summary>
        public static void Deliver(IDictionary<string, string> data, string from)
        {
            FirebaseMessage message = new FirebaseMessage();
            message.Data = new Dictionary<string, string>(data);
            message.From = from;
            Debug.Log("[Firebase] message received from " + from);
            if (MessageReceived != null) MessageReceived(null, new MessageReceivedEventArgs(message));
        }
    }
}
