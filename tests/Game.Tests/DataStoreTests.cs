/*
 * Checks DataStore's get, set and delete, and that a stored value beats the default given to the
 * getter.
 */
using drataVio.core;
using Xunit;

namespace Game.Tests
{
    public class DataStoreTests
    {
        [Fact]
        public void AbsentKeysGiveTheDefaultAndStoredValuesWin()
        {
            Assert.Null(DataStore.GetString("tests.text"));
            Assert.Equal(5, DataStore.GetInt("tests.number", 5));
            DataStore.SetString("tests.text", "de");
            DataStore.SetInt("tests.number", 0);
            Assert.Equal("de", DataStore.GetString("tests.text", "en"));
            // A stored 0 is returned, not taken for an absent key.
            Assert.Equal(0, DataStore.GetInt("tests.number", 5));
            DataStore.DeleteKey("tests.number");
            Assert.Equal(5, DataStore.GetInt("tests.number", 5));
        }
    }
}
