using ReactSharedObjects;
using Xunit;

namespace IxtaVio.Tests
{
    public class ReactSharedObjectsTests
    {
        [Fact]
        public void DataLogByteDecodesModeAndPoint()
        {
            ReactDatalogDataReceivedEventArgs e = new ReactDatalogDataReceivedEventArgs(0x85);
            Assert.Equal(3, e.Mode);
            Assert.Equal(5, e.DataPointUpperIndex);
        }
    }
}
