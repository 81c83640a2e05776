/*
 * Checks that Localization.Get fills &&name&& placeholders from name–value pairs and marks a
 * missing key with # and an odd argument count with #ERROR#.
 */
using System.Collections.Generic;
using drataVio.models;
using Xunit;

namespace Game.Tests
{
    public class LocalizationTests
    {
        [Fact]
        public void GetFillsArgumentsAndMarksMissingKeysAndBadArguments()
        {
            var i18n = new Localization(new Dictionary<string, string> { ["left"] = "&&name&& has &&n&& left" }, 1);
            Assert.Equal("&&name&& has &&n&& left", i18n.Get("left"));
            Assert.Equal("Ann has 3 left", i18n.Get("left", "name", "Ann", "n", 3));
            Assert.Equal("#nope", i18n.Get("nope"));
            // Here the name has no value.
            Assert.Equal("#ERROR#left", i18n.Get("left", "name"));
        }
    }
}
