/*
 * Turns multiplayer messages into bytes and back with BinaryFormatter; ByteArrayToObject returns
 * whatever type was serialized, so callers test or cast it. Only types marked [Serializable] can
 * be sent.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Assets.GoogleMultiplayer
{
    public static class SocketMessages
    {
        public static byte[] ObjectToByteArray(object obj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, obj);
                return stream.ToArray();
            }
        }

        public static object ByteArrayToObject(byte[] bytes)
        {
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                return new BinaryFormatter().Deserialize(stream);
            }
        }
    }
}
