// Stand-in for the Unity engine's web request (WWWForm and WWW). There is no network: a request
// hands its url and form to the backend stand-in, and its answer is there on the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public class WWWForm
    {
        public readonly Dictionary<string, string> fields = new Dictionary<string, string>();
        public readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();

        public void AddField(string fieldName, string value) { fields[fieldName] = value; }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { files[fieldName] = contents; }
    }

    public class WWW : CustomYieldInstruction
    {
        readonly int frame;
        public string url { get; private set; }
        public string text { get; private set; }
        public string error { get; private set; }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            frame = Time.frameCount;
            Debug.Log("request: " + (form.fields.TryGetValue("api", out string api) ? api : url));
            string err;
            text = Backend.Answer(url, form.fields, out err);
            error = err;
        }

        public bool isDone { get { return Time.frameCount > frame; } }

        public override bool keepWaiting { get { return !isDone; } }
    }
}
