/*
 * Checks the curve set names looked up by id, and the table of every curve set built from the id
 * and name arrays. Each row must hold the id and the name found at the same index in those arrays.
 */
using ReactSharedObjects;
using Xunit;

namespace IxtaVio.Tests
{
    public class ReactSharedObjectsTests
    {
        [Fact]
        public void CurveSetTypesNameTheCurveSets()
        {
            Assert.Equal("Off-Road", CurveSetTypes.PersonalityDescription(1033));
            Assert.Equal("React", CurveSetTypes.PersonalityDescription(5));
            System.Data.DataTable table = CurveSetTypes.PersonalityCurveSets();
            // One row per id, so the two parallel arrays and the table must stay the same length.
            Assert.Equal(CurveSetTypes.CurveSetListValues.Length, table.Rows.Count);
            for (int i = 0; i < table.Rows.Count; i++)
            {
                Assert.Equal(CurveSetTypes.CurveSetListValues[i], table.Rows[i]["PersonalityCurveSetId"]);
                Assert.Equal(CurveSetTypes.CurveSetList[i], table.Rows[i]["PersonalityCurveSetName"]);
            }
        }
    }
}
