// Stand-in for Plugin.PushNotification (the NuGet package is not served here): the phone's push channel as the app sees it
// through CrossPushNotification.Current: registration with a token kept in the device's data folder (push-token.txt), the
// events the app subscribes to, and Deliver/Open/Delete, which the device program calls when a push message arrives or
// its notification is tapped or swiped away.
using System;
using System.Collections.Generic;
using System.IO;
using DeviceHub;

namespace Plugin.PushNotification
{
    public class PushNotificationDataEventArgs : EventArgs
    {
        public PushNotificationDataEventArgs(IDictionary<string, object> data) { Data = data; }
        public IDictionary<string, object> Data { get; }
    }

    public class PushNotificationResponseEventArgs : EventArgs
    {
        public PushNotificationResponseEventArgs(IDictionary<string, object> data, string identifier = "")
        {
            Data = data;
            Identifier = identifier;
        }

        public IDictionary<string, object> Data { get; }
        public string Identifier { get; }
    }

    public class PushNotificationTokenEventArgs : EventArgs
    {
        public PushNotificationTokenEventArgs(string token) { Token = token; }
        public string Token { get; }
    }

    public class PushNotificationErrorEventArgs : EventArgs
    {
        public PushNotificationErrorEventArgs(string message) { Message = message; }
        public string Message { get; }
    }

    public static class CrossPushNotification
    {
        public static DevicePushNotifications Current { get; } = new DevicePushNotifications();
    }

    public sealed class DevicePushNotifications
    {
        static readonly object Gate = new object();
        static string TokenFile => Phone.PathOf("push-token.txt");

        public event EventHandler<PushNotificationDataEventArgs> OnNotificationReceived;
        public event EventHandler<PushNotificationResponseEventArgs> OnNotificationOpened;
        public event EventHandler<PushNotificationDataEventArgs> OnNotificationDeleted;
        public event EventHandler<PushNotificationTokenEventArgs> OnTokenRefresh;
        public event EventHandler<PushNotificationErrorEventArgs> OnNotificationError;

        /// <summary>The device's push token, kept in push-token.txt once registered; null before that.</summary>
        public string Token
        {
            get
            {
                lock (Gate)
                {
                    if (!File.Exists(TokenFile)) return null;
                    var token = File.ReadAllText(TokenFile).Trim();
                    return token.Length == 0 ? null : token;
                }
            }
        }

        /// <summary>Registers the device: the stored token, or a new one made once when there is none (which needs the
        /// network); raises OnTokenRefresh with it, or OnNotificationError when no token can be had.</summary>
        public void RegisterForPushNotifications()
        {
            string token = Token;
            if (token == null)
            {
                if (!Phone.Online)
                {
                    OnNotificationError?.Invoke(this, new PushNotificationErrorEventArgs("No network: the push token could not be obtained."));
                    return;
                }
                token = Guid.NewGuid().ToString("N");
                lock (Gate) File.WriteAllText(TokenFile, token);
            }
            OnTokenRefresh?.Invoke(this, new PushNotificationTokenEventArgs(token));
        }

        /// <summary>Unregisters: the token is deleted; the next registration makes a new one.</summary>
        public void UnregisterForPushNotifications()
        {
            lock (Gate)
            {
                if (File.Exists(TokenFile)) File.Delete(TokenFile);
            }
        }

        /// <summary>Device side: a push message arrives with its data. Returns false (nothing arrives) while the device
        /// is not registered.</summary>
        public bool Deliver(IDictionary<string, object> data)
        {
            if (Token == null) return false;
            var copy = new Dictionary<string, object>(data ?? new Dictionary<string, object>());
            Phone.Notice("push", string.Join(", ", copy));
            OnNotificationReceived?.Invoke(this, new PushNotificationDataEventArgs(copy));
            return true;
        }

        /// <summary>Device side: the user swipes away the notification of a push message with this data.</summary>
        public void Delete(IDictionary<string, object> data)
        {
            OnNotificationDeleted?.Invoke(this, new PushNotificationDataEventArgs(new Dictionary<string, object>(data ?? new Dictionary<string, object>())));
        }

        /// <summary>Device side: the user taps the notification of a push message with this data.</summary>
        public void Open(IDictionary<string, object> data, string identifier = "")
        {
            OnNotificationOpened?.Invoke(this, new PushNotificationResponseEventArgs(new Dictionary<string, object>(data ?? new Dictionary<string, object>()), identifier));
        }
    }
}
