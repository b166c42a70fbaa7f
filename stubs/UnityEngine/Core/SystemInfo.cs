// Stand-in for UnityEngine.SystemInfo and JsonUtility (Unity engine): a 4 GB device; JSON read into public fields as Unity's serializer does.
using System.Text.Json;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static int systemMemorySize
        {
            get { return 4096; }
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, s_Options);
        }
    }
}
