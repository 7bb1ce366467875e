// Stand-in for the outside SocketLib library: the delegates the form's network code uses.
namespace SocketLib.Lib
{
    public class NetEvent
    {
        public delegate bool DataSendHandler(byte[] data);

        public delegate void DataReceivedHandler(object sender, byte[] data);
    }
}
