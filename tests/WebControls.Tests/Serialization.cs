// Used by the test pages: a BinaryFormatter round trip of a control, as a page would store it.
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace WebControls.Tests
{
    public static class Serialization
    {
        public static T RoundTrip<T>(T control)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, control);
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }
    }
}
