// Stand-in for the Unity engine's web requests (WWW, WWWForm, UnityWebRequest): real HTTP, carried out
// when the request is made, so that the coroutine that yields it goes on at the next frame.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public class WWW
    {
        internal static readonly HttpClient _http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        public readonly string url;
        public string text, error;

        public WWW(string url)
        {
            this.url = url;
            try { text = _http.GetStringAsync(url).Result; }
            catch (Exception e) { error = e.GetBaseException().Message; }
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { _fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        string _url;
        WWWForm _form;
        public string error;

        public static UnityWebRequest Post(string uri, WWWForm formData) { return new UnityWebRequest { _url = uri, _form = formData }; }

        public UnityWebRequest Send()
        {
            try { WWW._http.PostAsync(_url, new FormUrlEncodedContent(_form._fields)).Result.EnsureSuccessStatusCode(); }
            catch (Exception e) { error = e.GetBaseException().Message; }
            return this;
        }

        public void Dispose() { }
    }
}
