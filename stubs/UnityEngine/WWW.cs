// Stand-in for Unity's engine: WWW (file:// read from disk, http(s) through HttpClient) and WWWForm.
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, System.IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<byte[]> download;
        byte[] data;
        string failure;

        public WWW(string url)
        {
            if (url.StartsWith("file://"))
            {
                string path = url.Substring("file://".Length);
                if (File.Exists(path))
                    data = File.ReadAllBytes(path);
                else
                    failure = "Couldn't open file " + path;
            }
            else
                download = client.GetByteArrayAsync(url);
        }

        public bool isDone
        {
            get { return download == null || download.IsCompleted; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        public string error
        {
            get
            {
                if (download != null && download.IsCompleted && !download.IsCompletedSuccessfully)
                    return download.Exception.GetBaseException().Message;
                return failure;
            }
        }

        public byte[] bytes
        {
            get
            {
                if (download != null && download.IsCompletedSuccessfully)
                    return download.Result;
                return data ?? new byte[0];
            }
        }

        public void LoadImageIntoTexture(Texture2D texture)
        {
            texture.LoadImage(bytes);
        }

        public void Dispose()
        {
        }
    }

    public class WWWForm
    {
        readonly Dictionary<string, string> fieldValues = new Dictionary<string, string>();
        readonly Dictionary<string, byte[]> binary = new Dictionary<string, byte[]>();

        public IReadOnlyDictionary<string, string> fields { get { return fieldValues; } }
        public IReadOnlyDictionary<string, byte[]> binaryData { get { return binary; } }

        public void AddField(string fieldName, string value)
        {
            // A repeated field name replaces the earlier value here, while Unity's WWWForm keeps
            // both fields.
            fieldValues[fieldName] = value;
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            // fileName is ignored and a repeated name replaces the earlier data here, while
            // Unity's WWWForm sends the file name with the data and keeps every entry.
            binary[fieldName] = contents;
        }
    }
}
