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

        [Fact]
        public void DeviceInfoTextsFollowTheModuleValues()
        {
            ReactDeviceInfo info = new ReactDeviceInfo();
            info.RawPersonalityTypeValue = CurveSetTypes.React_Tow;
            info.AutoLearnModeValue = 2;
            Assert.Equal("REACT Tow", info.PersonalityDescription);
            Assert.False(info.IsCaliforniaEdition);
            Assert.Equal("Learning Min. - Learned Max.", info.AutoLearnStatusText);
            info.RawPersonalityTypeValue |= 0x80;
            info.AutoLearnModeValue = 7;
            Assert.True(info.IsCaliforniaEdition);
            Assert.Equal("Unknown", info.AutoLearnStatusText);
        }

        [Fact]
        public void CurveSetTypesNameTheCurveSets()
        {
            Assert.Equal("Off-Road", CurveSetTypes.PersonalityDescription(1033));
            Assert.Equal("React", CurveSetTypes.PersonalityDescription(5));
            System.Data.DataTable table = CurveSetTypes.PersonalityCurveSets();
            Assert.Equal(CurveSetTypes.CurveSetListValues.Length, table.Rows.Count);
            for (int i = 0; i < table.Rows.Count; i++)
            {
                Assert.Equal(CurveSetTypes.CurveSetListValues[i], table.Rows[i]["PersonalityCurveSetId"]);
                Assert.Equal(CurveSetTypes.CurveSetList[i], table.Rows[i]["PersonalityCurveSetName"]);
            }
        }
    }
}
