// Stand-in for the Unity engine's script attributes and WWW (web requests and their helpers) that the game calls.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    /// <summary>A web request: an HTTP GET of the URL, done at once (not in the background), so it is done when yielded.</summary>
    public class WWW : CustomYieldInstruction
    {
        /// <summary>Reads the URL at once. Only files and this machine's servers are reachable here, as the network is this machine's.</summary>
        public WWW(string url)
        {
            try
            {
                Uri uri = new Uri(url);
                if (!uri.IsFile && !uri.IsLoopback)
                    throw new System.Net.WebException("host unreachable: " + uri.Host);
                using (var client = new System.Net.WebClient { Encoding = System.Text.Encoding.UTF8 })
                    text = client.DownloadString(url);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public bool isDone { get { return true; } }
        public string text { get; private set; }
        public string error { get; private set; }
        public override bool keepWaiting { get { return false; } }

        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
    }
}
